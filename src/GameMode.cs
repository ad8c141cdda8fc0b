/// <summary>
/// Names five game modes; ONLINE is zero and therefore the default.
/// </summary>
public enum GameMode
{
    ONLINE,
    PLAY_WITH_FRIENDS,
    FUN_MODE,
    TOURNAMENT,
    OFFLINE,
}
