/// <summary>
/// Serializable player identity: numeric id, display name and socket id.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int userId;
    public string userName;
    public string socketId;
}
