/// <summary>
/// Names fifteen in-game screens plus NULL, which is value fifteen rather than zero.
/// </summary>
public enum InGameScreens
{
    Loading,
    SocketMessage,
    DiscardPopUp,
    GroupPopUp,
    SendCard,
    MeldCard,
    ResultScreen,
    MessageScreen,
    OpenCardHistory,
    LeavePopUp,
    Settings,
    Chat,
    PLAY_WITH_FRIENDS,
    Emoji,
    Scoreboard,
    NULL
}
