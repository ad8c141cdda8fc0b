// Stand-in for the BestHTTP networking library, written for this project: the types that the
// files under src/BestHTTP name (as parameter and property types only). No member of them is
// called, so they are empty. BestHTTP.WebSocket: see WebSocket.cs.
namespace BestHTTP
{
    public class HTTPRequest { }
    public class HTTPResponse { }
    internal class ConnectionBase { }
}

namespace BestHTTP.Futures { public interface IFuture<T> { } }

namespace BestHTTP.ServerSentEvents
{
    public class EventSource { }
    public class Message { }
}

namespace BestHTTP.SignalR { public class Connection { } }

namespace BestHTTP.SignalR.Hubs { public class Hub { } }

namespace BestHTTP.SignalR.Messages
{
    public interface IServerMessage { }
    public class ClientMessage { }
    public class MethodCallMessage { }
    public class ResultMessage { }
    public class FailureMessage { }
    public class ProgressMessage { }
}

namespace BestHTTP.SignalR.Authentication { public interface IAuthenticationProvider { } }

namespace BestHTTP.SignalR.JsonEncoders { internal static class NamespacePlaceholder { } }
