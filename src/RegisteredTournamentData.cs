public class RegisteredTournamentData
{
    public string tournamentId;
    public int roundNo;
    public string roundStatus;
    public bool isEntered;
}
