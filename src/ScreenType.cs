/// <summary>
/// Names twenty-five screens plus NULL at twenty-five; MAIN_MENU is zero, so an unset field reads
/// as MAIN_MENU.
/// </summary>
public enum ScreenType
{
    MAIN_MENU,
    TOP_MENU,
    BOTTOM_MENU,
    PRIVATE_ROOM,
    GAMES,
    SETTINGS,
    MESSAGE,
    LOADING,
    REGISTRATION,
    SPLASH,
    PLAYER_PROFILE,
    FETCHING_DATA,
    PAYMENT,
    TABLE_SELECTION,
    TUTORIAL,
    ROOM_SELECTION,
    HOW_TO_PLAY,
    CARD_SELECTION,
    SUPPORT,
    FORTUNE_WHEEL,
    IDENTITY_SCREEN,
    AMBIENCE,
    COUPON_SCREEN,
    LEADERBOARD,
    TOURNAMENT,
    NULL
}
