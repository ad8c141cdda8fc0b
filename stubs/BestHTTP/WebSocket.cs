// Stand-in for the BestHTTP library's WebSocket, written for this project: the members the table's
// SocketController calls, over .NET's ClientWebSocket. Open, message, closed and error events are
// raised on the main thread between frames. A URL aimed at the game's servers goes to the base in
// GAME_SERVER_URL (see StandIn.Net), http becoming ws.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, string reason);

    public class WebSocket
    {
        readonly Uri uri;
        readonly ClientWebSocket socket = new ClientWebSocket();
        readonly object sendLock = new object();
        Task sending = Task.CompletedTask;
        volatile bool isClosing;

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        public WebSocket(Uri uri)
        {
            this.uri = new Uri(Regex.Replace(StandIn.Net.Redirect(uri.ToString()), "^http", "ws"));
        }

        public bool IsOpen => socket.State == WebSocketState.Open;

        public void Open()
        {
            Task.Run(Receive);
        }

        public void Send(string message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            Then(() => socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None));
        }

        public void Close()
        {
            isClosing = true;
            if (IsOpen)
            {
                Then(() => socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None));
            }
            else
            {
                socket.Abort();
            }
        }

        void Then(Func<Task> action)
        {
            lock (sendLock) sending = sending.ContinueWith(_ => action()).Unwrap();
        }

        async Task Receive()
        {
            try
            {
                await socket.ConnectAsync(uri, CancellationToken.None);
                StandIn.Player.MainThread(() => OnOpen?.Invoke(this));
                byte[] buffer = new byte[8192];
                while (true)
                {
                    MemoryStream text = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                        text.Write(buffer, 0, result.Count);
                    } while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (socket.State == WebSocketState.CloseReceived)
                        {
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        }
                        StandIn.Player.MainThread(() => OnClosed?.Invoke(this, (ushort)(result.CloseStatus ?? WebSocketCloseStatus.NormalClosure), result.CloseStatusDescription ?? ""));
                        return;
                    }
                    // Binary frames are decoded as UTF-8 and passed to OnMessage in this stub,
                    // unlike BestHTTP, which raises OnBinary for them.
                    string message = Encoding.UTF8.GetString(text.ToArray());
                    StandIn.Player.MainThread(() => OnMessage?.Invoke(this, message));
                }
            }
            catch (Exception e)
            {
                if (!isClosing)
                {
                    StandIn.Player.MainThread(() => OnError?.Invoke(this, e.Message));
                }
            }
        }
    }
}
