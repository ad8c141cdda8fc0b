/// <summary>
/// Carries a user id with that player's progress as one string.
/// </summary>
public class SetPlayerProgressRequestData
{
    public string userId;
    public string playerProgress;
}
