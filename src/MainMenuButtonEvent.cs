/// <summary>
/// Names twenty-eight main-menu button events plus NULL at twenty-eight; TURNAMENT (two) and
/// TOURNAMENT (twenty-four) are distinct members.
/// </summary>
public enum MainMenuButtonEvent
{
    HOME,
    GAME,
    TURNAMENT,
    SETTINGS,
    PLAY_NOW,
    PLAYER_PROFILE,
    UPDATE_APP,
    QUIT_GAME,
    HELP,
    PRIVATE_TABLE,
    CREATE_ROOM,
    JOIN_ROOM,
    ADD_CASH,
    ROOMS,
    SELECT_TABLE,
    CARD_BUTTON,
    SUPPORT_BUTTON,
    SCRATCH_CARD_POINTS,
    SHARE,
    FORTUNE_WHEEL,
    IDENTITY,
    AMBIENCE,
    COUPON,
    LEADERBOARD,
    TOURNAMENT,
    FACEBOOK,
    Withdrawl,
    Transaction,
    NULL,
}
