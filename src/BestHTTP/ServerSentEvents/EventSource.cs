/*
 * Declares the event source's six connection states and the callback signatures for state changes,
 * retries, general events, errors, plain messages and named events.
 */
using BestHTTP.Extensions;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Initial is zero, so a fresh States field reads Initial.
    /// </summary>
    public enum States
    {
        Initial,
        Connecting,
        Open,
        Retrying,
        Closing,
        Closed
    }

    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
    public delegate bool OnRetryDelegate(EventSource eventSource);

    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);

}
