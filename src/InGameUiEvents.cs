/// <summary>
/// Names twelve in-game UI events plus NULL at value twelve.
/// </summary>
public enum InGameUiEvents
{
    Leave_Room,
    Discard,
    Finish,
    Group,
    Drop,
    Next,
    Sort,
    GoToLobby,
    QuitGame,
    Settings,
    Chat,
    Scoreboard,
    NULL,
}
