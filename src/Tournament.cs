/*
 * Holds one tournament's details as public fields: fees and prize as floats, drop points and round
 * numbers as ints, a DateTime start and flags for the player's registration and progress.
 */
using System;

[System.Serializable]
public class Tournament
{
    public string tournamentId;
    public string title;
    public string desc;
    public float entryFee;
    public float winningPrice;
    public float commission;
    public int playerLimitInRoom;
    public int maxRegistrationLimitInTournament;
    public int totalRegisteredUsers;
    public int roundNo;
    public int userRoundNo;
    public int roundDuration;
    public int cardDropTime;
    public int firstDropPoint;
    public int middleDropPoint;
    public int maxPointLimit;
    public int gameOrPoint;
    public string valueType;
    public DateTime startTime;
    public GameType gameType;
    public bool isTournamentEnded;
    public bool isRegistered;
    public bool isEntered;
    public bool isLost;
    public bool isDropAvailable;
}
