/// <summary>
/// Names four game states plus NULL at four; GAME_RUNNING is zero.
/// </summary>
public enum InGameState
{
    GAME_RUNNING,
    CARD_SUBMISSION,
    RESULT,
    LOADING_GAME,
    NULL,
}
