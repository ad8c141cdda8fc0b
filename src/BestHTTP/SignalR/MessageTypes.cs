/*
 * Names seven message kinds; KeepAlive is zero and so the default.
 */
namespace BestHTTP.SignalR
{
    public enum MessageTypes
    {
        KeepAlive,
        Data,
        Multiple,
        Result,
        Failure,
        MethodCall,
        Progress
    }
}
