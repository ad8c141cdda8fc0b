/// <summary>
/// Names five serializable socket states plus NULL at value five.
/// </summary>
[System.Serializable]
public enum SocketState
{
    Connecting,
    WaitingForOpponent,
    Game_Running,
    InitializingCards,
    ReConnecting,
    NULL,
}
