/// <summary>
/// Serializable table settings; PreviousGameStatus reads one from JSON to offer a resume. The entry
/// amount, drops and commission are strings, while cardDropPoint is an int.
/// </summary>
[System.Serializable]
public class RoomData
{
    public string roomId;
    public string title;
    public string subtitle;
    public string requireAmountForEntry;
    public string playersCount;
    public string values;
    public string valueType;
    public string maxPointLimit;
    public string firstDrop;
    public string middleDrop;
    public string commission;
    public string tournamentRemainingTime;
    public int cardDropPoint;
    public int gameOrPoint;
    public int currentRound;
    public bool isRoomJoiner;
    public bool isDropAvailable;
    public GameMode gameMode;
    public GameType gameType;
}
