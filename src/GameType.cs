/// <summary>
/// Names three serializable game types; POINT is zero and the default.
/// </summary>
[System.Serializable]
public enum GameType
{
    POINT,
    BEST_OF,
    POOL
}
