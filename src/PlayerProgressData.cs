/// <summary>
/// Match counts per game type; GetPlayerProgressData resizes both arrays to one slot per GameType.
/// </summary>
[System.Serializable]
public class PlayerProgressData
{
    public int[] totalMatches;
    public int[] winMatches;
}
