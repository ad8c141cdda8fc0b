/// <summary>
/// Names three player roles; RealPlayer is zero and Null is three.
/// </summary>
public enum PlayerRole
{
    RealPlayer,
    OnlinePlayer,
    Bot,
    Null,
}
