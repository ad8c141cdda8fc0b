/*
 * Names three transports; WebSocket is zero and therefore the default value.
 */
namespace BestHTTP.SignalR
{
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}
