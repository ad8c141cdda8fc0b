/*
 * Keeps one WebSocket to the table server per table. StartSocket drops any old socket, stores the
 * room code and connects. On open, the code either asks to rejoin the saved table or sends
 * PLAY_GAME with the user, room and code. Each incoming message is a JSON object with event and
 * data: a few events change the socket state and every other event goes to InGameManager.
 * socketState is shared by all handlers: NULL means no socket is wanted, so late callbacks are
 * ignored; a loss in any other state schedules Connect again. Outgoing actions and chat go through
 * SendEvent in the same envelope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP.WebSocket;
using LitJson;
using UnityEngine;

//the table server's web socket of online, friends and tournament tables: sends the player's actions and hands the server's events to the table
public class SocketController : MonoBehaviour
{
    public static SocketController instance;
    /// <summary>
    /// Indexed by (int)SocketState, so its order must follow that enum. An empty entry makes
    /// SetSocketState hide the message screen instead of showing text.
    /// </summary>
    private static readonly string[] SOCKET_MESSAGES = { "Connecting...", "Waiting for opponents...", "", "", "Reconnecting...", "" };
    private WebSocket webSocket;
    /// <summary>
    /// While NULL, OnMessageReceived and OnSocketLost do nothing.
    /// </summary>
    private SocketState socketState = SocketState.NULL;
    private string roomCode = "";

    void Awake()
    {
        instance = this;
    }

    void OnDisable()
    {
        CloseSocket();
    }

    //a joiner of a friends table passes the room code it was given, even an empty one; other tables pass null
    public void StartSocket(string privateRoomCode)
    {
        // Sets NULL and detaches the old socket first, so its late close or error callbacks fail
        // the socket != webSocket check in OnSocketLost.
        CloseSocket();
        // Kept for reconnects: OnSocketOpen resends it in PLAY_GAME on every open.
        roomCode = privateRoomCode;
        SetSocketState(SocketState.Connecting);
        Connect();
    }

    void Connect()
    {
        Debug.Log("Connecting to the table server");
        // Each attempt builds a fresh WebSocket bound to these handlers; OnSocketLost compares the
        // sender with webSocket to drop callbacks from earlier ones.
        webSocket = new WebSocket(new Uri(GameConstants.COMMON_API_URL));
        webSocket.OnOpen = OnSocketOpen;
        webSocket.OnMessage = OnMessageReceived;
        // A close is treated like an error, and its close code is dropped.
        webSocket.OnClosed = (socket, code, message) => OnSocketLost(socket, message);
        webSocket.OnError = OnSocketLost;
        webSocket.Open();
    }

    //no reconnection after this
    void CloseSocket()
    {
        socketState = SocketState.NULL;
        if (webSocket != null)
        {
            // The field is cleared before Close, so the close callback finds a different socket
            // and returns early.
            WebSocket oldSocket = webSocket;
            webSocket = null;
            oldSocket.Close();
        }
    }

    //back at a table left with Leave_Room (OnClickOnCurrentGame), the table server is asked for the seat it holds
    void OnSocketOpen(WebSocket socket)
    {
        Debug.Log("Socket connected");
        SetSocketState(SocketState.WaitingForOpponent);
        // The previous-match flag is turned off before the rejoin is sent. A rejoin answer
        // carrying a message calls this method again.
        if (GlobalGameManager.instance.IsPreviousTableAvailable())
        {
            GlobalGameManager.instance.TogglePreviousMatchStatus(false);
            // The table id comes from PlayerPrefs, or is empty when none was saved.
            SendEvent(FireBaseEvents.Re_Join.ToString(), new RejoinData { userId = "" + GlobalGameManager.USER_ID, tableId = PlayerPrefsData.GetString(PrefsKey.TableId, "") });
            return;
        }
        SendEvent(SocketEvetns.PLAY_GAME.ToString(), new Dictionary<string, object>
        {
            ["userId"] = GlobalGameManager.USER_ID,
            ["userName"] = GlobalGameManager.instance.GetPlayerPersonalDetails().userName,
            ["room"] = GlobalGameManager.instance.GetRoomDetails(),
            ["roomCode"] = roomCode,
        });
    }

    //the connection is tried again until the server answers; the table starts anew then
    void OnSocketLost(WebSocket socket, string reason)
    {
        // Skips a socket that is no longer current, and any loss after CloseSocket, so a
        // deliberate close never reconnects.
        if (socket != webSocket || socketState == SocketState.NULL)
        {
            return;
        }
        Debug.LogError("Socket lost : " + reason);
        webSocket = null;
        // Stopped so that no turn timeout fires while disconnected.
        Timer.instance.StopTimer();
        SetSocketState(SocketState.ReConnecting);
        // One Connect per loss, after the delay. Connect makes the new socket current, so its
        // failure lands here again.
        Invoke("Connect", GameConstants.MAX_WAITING_TIME_TO_START_RECONNECT_PROTOCOl);
    }

    public void OnMessageReceived(WebSocket socket, string message)
    {
        // Messages arriving after CloseSocket (state NULL) are dropped.
        if (socketState == SocketState.NULL)
        {
            return;
        }
        Debug.Log("Socket message = " + message);
        JsonData response = JsonMapper.ToObject(message);
        // The name must match a SocketEvetns member exactly; Enum.Parse throws on any other text.
        SocketEvetns eventName = (SocketEvetns)Enum.Parse(typeof(SocketEvetns), response["event"].ToString());
        JsonData data = response["data"];
        switch (eventName)
        {
            case SocketEvetns.MATCH_MAKING_COUNT_DOWN:
                // The countdown is appended to the waiting text: a time of 12 shows "Waiting for
                // opponents... 12".
                InGameUiManager.instance.ShowSocketMessage(SOCKET_MESSAGES[(int)SocketState.WaitingForOpponent] + " " + data["time"]);
                break;

            case SocketEvetns.ON_PRIVATE_ROOM_DETAILS_FOUND:
                // A message key means the code was refused: the socket is closed and the join
                // screen shows the server's text. Otherwise the room-code screen shows the code to
                // share.
                if (data.Keys.Contains("message"))
                {
                    SetSocketState(SocketState.NULL);
                    CloseSocket();
                    InGameUiManager.instance.ShowPlayWithFriendsScreen(PlayWithFriendsScreen.JoinRoom, data["message"].ToString());
                }
                else
                {
                    InGameUiManager.instance.ShowPlayWithFriendsScreen(PlayWithFriendsScreen.RoomCode, "Room code : " + data["roomCode"] + "\nShare this code with your friends");
                }
                break;

            //a table that is over is not rejoined: a new one is asked for
            case SocketEvetns.ON_RE_JOIN_SCCESS when data.Keys.Contains("message"):
                OnSocketOpen(socket);
                break;

            case SocketEvetns.PLAY_GAME:
            case SocketEvetns.ON_RE_JOIN_SCCESS:
                // Only a game start or an accepted rejoin sets Game_Running before the data is
                // handed on.
                SetSocketState(SocketState.Game_Running);
                InGameManager.instance.OnSocketEventFound(eventName, data);
                break;

            case SocketEvetns.TABLE_RESULT:
                // Closed before the result is handed on, so the server's following close does not
                // start a reconnect.
                CloseSocket();
                InGameManager.instance.OnSocketEventFound(eventName, data);
                break;

            default:
                InGameManager.instance.OnSocketEventFound(eventName, data);
                break;
        }
    }

    void SetSocketState(SocketState state)
    {
        socketState = state;
        Debug.Log("Socket state = " + state);
        if (SOCKET_MESSAGES[(int)state].Length > 0)
        {
            InGameUiManager.instance.ShowSocketMessage(SOCKET_MESSAGES[(int)state]);
        }
        else
        {
            InGameUiManager.instance.ToggleScreen(InGameScreens.SocketMessage, false);
        }
    }

    //a finish sends the groups and their points
    public void SendPlayerAction(PlayerAction playerAction, CardType cardType, CardData cardData = null, List<List<Card>> cardGroups = null, int points = 0)
    {
        // cardType is always sent as its enum name; card, groups and points are added only when
        // given.
        Dictionary<string, object> data = new Dictionary<string, object> { ["cardType"] = cardType.ToString() };
        if (cardData != null)
        {
            data["card"] = cardData.serverCardObject;
        }
        if (cardGroups != null)
        {
            // Each group becomes a list of server card objects in the given order; points go only
            // with groups.
            data["groups"] = cardGroups.Select(group => group.Select(card => card.GetCardData().serverCardObject).ToList()).ToList();
            data["points"] = points;
        }
        SendEvent(playerAction.ToString(), data);
    }

    public void SendChatMessage(string receiverId, string message, string messageType, string emojiName)
    {
        SendEvent(InGameUiEvents.Chat.ToString(), new Dictionary<string, object> { ["receiverId"] = receiverId, ["message"] = message, ["messageType"] = messageType, ["emojiName"] = emojiName });
    }

    public void SendEvent(string eventName, object data)
    {
        // Same event-and-data envelope that OnMessageReceived parses, serialized by LitJson.
        string message = JsonMapper.ToJson(new Dictionary<string, object> { ["event"] = eventName, ["data"] = data });
        Debug.Log("Socket send = " + message);
        // While connecting, reconnecting or closed, the message is only logged and is not queued.
        if (webSocket != null && webSocket.IsOpen)
        {
            webSocket.Send(message);
        }
    }
}
