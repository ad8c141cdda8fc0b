/*
 * Plays online tables from the main menu of a signed-in session against the table server at
 * GAME_SERVER_URL. SignIn waits until progress data has arrived and the button lock is off. Dealt
 * waits for a dealt hand, and Row opens a room by its title. Moves are made by Table console taps
 * and drags at screen pixels. Friend seats a second player through its own websocket.
 * SocketEventsReachTheTable instead feeds made-up frames straight to SocketController to reach
 * each event branch.
 */
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Online tables from the start's scene, the table server in-process.
public class OnlineTableTests
{
    static TestGame SignIn()
    {
        TestGame game = new TestGame().Boot("9876500001", "asha1234");
        // Waiting for the progress reply and the lock means the first menu event of a test is
        // never swallowed by the lock.
        Assert.True(Until(() => game.Output.Contains("Response of GetPlayerProgressData") && !Menu.IsButtonLock(), 15));
        return game;
    }

    /// <summary>
    /// A table counts as dealt once the in-game manager exists, the header text starts with
    /// "Points" and the hand holds 13 cards.
    /// </summary>
    static void Dealt() => Assert.True(Until(() => InGameManager.instance != null && Table.Points.StartsWith("Points") && Table.Hand.Count == 13, 20));

    /// <summary>
    /// User names in the order GetAllPlayers returns them, which the tests compare against the
    /// expected seating.
    /// </summary>
    static string[] Seats => InGameManager.instance.GetAllPlayers().Select(player => player.playerCards.playerData.userName).ToArray();

    /// <summary>
    /// Null while the socket message screen is closed, so a test can assert that the message has
    /// gone.
    /// </summary>
    static string SocketMessage => Table.IsOpen(InGameScreens.SocketMessage) ? Table.ScreenText(InGameScreens.SocketMessage) : null;

    static string Friends(PlayWithFriendsScreen panel)
    {
        // The panel's enum name is used as the child's name under the PlayWithFriends clone.
        Transform text = InGameUiManager.instance.screenParent.Find("PlayWithFriends(Clone)/" + panel + "/Text");
        // Returns null when the text is missing or inactive, which tells a hidden panel apart from
        // an empty one.
        return text != null && text.gameObject.activeInHierarchy ? text.GetComponent<Text>().text : null;
    }

    static void Row(int mode, string title)
    {
        MainMenuRoomHandller.instance.OnChangeMode(mode);
        // Rows appear after the mode change, so the wait must come before searching them.
        Assert.True(Until(() => MainMenuRoomHandller.instance.roomsContainer.childCount > 0));
        // First throws when no row has that title, which fails the test at the lookup.
        Enumerable.Range(0, MainMenuRoomHandller.instance.roomsContainer.childCount).Select(MainMenuRoomHandller.instance.roomsContainer.GetChild)
            .First(row => row.Find("Title").GetComponent<Text>().text == title).GetComponent<Button>().onClick.Invoke();
    }

    // takes the stack's card (the one the server gave for this turn) and discards the first card
    static void PlayATurn(TestGame game)
    {
        Table.WaitMyTurn();
        // The stack's top id is noted before the tap, so the test can check that the drawn card
        // lands as the fourteenth card of the hand.
        int top = CardsManager.GetCardFrom(CardType.Stack).serverCardObject.cardId;
        Table.Console("tap " + Table.Pixel(Table.Slot(CardType.Stack).transform.position));
        Assert.Equal(top, Table.Hand[13].GetCardData().serverCardObject.cardId);
        // Half a second of frames lets the draw settle before the drag starts.
        StandIn.Player.RunFor(0.5f);
        Card card = Table.Hand[0];
        Table.Console("drag " + Table.Pixel(card.transform.position) + " " + Table.Pixel(Table.Slot(CardType.DiscardedCard).transform.position));
        // Discarding the first card brings the hand back to 13, and the server must log the
        // PutCard.
        Assert.Equal(13, Table.Hand.Count);
        Assert.True(Until(() => game.Output.Contains("socket PutCard from Asha Verma")));
    }

    // a friends table made with CREATE_ROOM and the friends room; returns its code
    static string CreateFriendsTable()
    {
        // CREATE_ROOM sets up creating rather than joining, so choosing the friends row opens a
        // new table that shows its code.
        Menu.HandleUiEvents(MainMenuButtonEvent.CREATE_ROOM);
        Row((int)GameMode.PLAY_WITH_FRIENDS, "Friends 20");
        Assert.True(Until(() => InGameManager.instance != null && Friends(PlayWithFriendsScreen.RoomCode) != null, 10));
        Assert.Equal("Waiting for opponents...", SocketMessage);
        // The code is taken as the six characters after a twelve-character prefix of the panel's
        // text.
        return Friends(PlayWithFriendsScreen.RoomCode).Substring(12, 6);
    }

    [Fact]
    public void PlayNowPlaysToTheResultAndLobby()
    {
        using TestGame game = SignIn();
        // A friends table is made and quit first, so PLAY_NOW runs after returning from a table.
        CreateFriendsTable();
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.QuitGame);
        Assert.True(Until(() => InGameManager.instance == null && Menu != null));
        Menu.HandleUiEvents(MainMenuButtonEvent.PLAY_NOW);
        // The count shown while waiting must read 2 before the deal.
        Assert.True(Until(() => InGameManager.instance != null && SocketMessage == "Waiting for opponents... 2", 10));
        Dealt();
        Assert.Equal(new[] { "Asha Verma", "Kiran" }, Seats);
        Assert.Null(SocketMessage);
        // The joker and discard slots must show the sprites of the cards CardsManager holds.
        Assert.Equal(CardsManager.GetWildJokerCard().cardsSprite, Table.Slot(CardType.WILD_JOKER_CARD).GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(CardsManager.GetDiscardedCardObject().cardsSprite, Table.Slot(CardType.DiscardedCard).GetComponent<SpriteRenderer>().sprite);
        // The hand ids are sorted so the comparison after rejoining ignores the order the cards
        // are laid out in.
        int[] hand = Table.Hand.Select(card => card.GetCardData().cardId).OrderBy(id => id).ToArray();
        int joker = CardsManager.GetWildJokerCard().cardId;
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.QuitGame);
        // Quitting a running table leaves it available as the previous game, and the current game
        // button rejoins it with the same hand and joker.
        Assert.True(Until(() => game.Output.Contains("Previous game available = True")));
        Menu.OnClickOnCurrentGame();
        Assert.True(Until(() => game.Output.Contains("rejoined by Asha Verma")));
        Dealt();
        Assert.Equal(hand, Table.Hand.Select(card => card.GetCardData().cardId).OrderBy(id => id));
        Assert.Equal(joker, CardsManager.GetWildJokerCard().cardId);
        PlayATurn(game);
        int discarded = CardsManager.GetDiscardedCardObject().cardId;
        Table.WaitMyTurn();
        // After the player's turn the opponent plays, so the discard on top must have changed by
        // the next turn.
        Assert.NotEqual(discarded, CardsManager.GetDiscardedCardObject().cardId);

        Table.Console("tap " + Table.Pixel(Table.Slot(CardType.Stack).transform.position));
        Card taken = Table.Hand[13];
        Card[] cards = Table.Hand.Take(13).ToArray();
        // The first 13 cards are grouped in slices of 4, 3, 3 and 3 (indices 0–3, 4–6, 7–9 and
        // 10–12), which covers all of them. The drawn fourteenth card is then dragged onto the
        // finish slot to show.
        Table.Rig(Table.Hand, Table.VALID_HAND);
        foreach (var (first, count) in new[] { (0, 4), (4, 3), (7, 3), (10, 3) })
        {
            Array.ForEach(cards[first..(first + count)], card => InGameManager.instance.OnSelectCard(card, PlayerAction.PutCard));
            InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Group);
        }
        StandIn.Player.RunFor(0.5f);
        Table.Console("drag " + Table.Pixel(taken.transform.position) + " " + Table.Pixel(Table.Slot(CardType.FinishCard).transform.position));
        Assert.True(Until(() => Table.IsOpen(InGameScreens.ResultScreen)));
        Assert.Contains("\"cardType\":\"FinishCard\"", game.Output);
        // A valid show gives the winner 0 points. The opponent's line must carry the points the
        // client holds for that player.
        Assert.Equal("Asha Verma : 0 Winner\nKiran : " + InGameManager.instance.GetAllPlayers()[1].playerCards.points + " \nWinner : Asha Verma", Table.ScreenText(InGameScreens.ResultScreen));

        // Next deals a new round. Dropping on one's own turn costs 20 points and gives the win to
        // the opponent.
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Next);
        Dealt();
        Table.WaitMyTurn();
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Drop);
        Assert.True(Until(() => Table.IsOpen(InGameScreens.ResultScreen)));
        Assert.Contains("socket Drop from Asha Verma", game.Output);
        Assert.Contains("Asha Verma drops, 20 points", game.Output);
        Assert.Equal("Asha Verma : 20 Drop\nKiran : 0 Winner\nWinner : Kiran", Table.ScreenText(InGameScreens.ResultScreen));
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.GoToLobby);
        Assert.True(Until(() => InGameManager.instance == null && Menu != null));
        // Back in the lobby the previous game has ended, so the current game popup shows its
        // no-game object.
        StandIn.Player.RunFor(0.5f);
        Menu.ToggleCurrentGamePopUp(true);
        Assert.True(Until(() => Menu.noGameObject.activeSelf));
    }

    [Fact]
    public void OnlineRoomSeatsItsPlayers()
    {
        using TestGame game = SignIn();
        Row((int)GameMode.FUN_MODE, "Fun Table");
        Dealt();
        // The fun table fills all six seats, and every seat object is active.
        Assert.Equal(6, Seats.Length);
        Assert.Equal(6, InGameManager.instance.seats.Count(seat => seat.gameObject.activeSelf));
        Assert.Contains("\"roomId\":\"U1\"", game.Output);
        Table.WaitMyTurn();
        CardData open = CardsManager.GetDiscardedCardObject();
        // Tapping the discard slot takes the open card, which becomes the fourteenth card.
        Table.Console("tap " + Table.Pixel(Table.Slot(CardType.DiscardedCard).transform.position));
        Assert.Equal(open.cardId, Table.Hand[13].GetCardData().cardId);
        // A discard can also be made by selecting a card and pressing Discard. The turn then
        // passes away from the local user.
        InGameManager.instance.OnSelectCard(Table.Hand[0], PlayerAction.PutCard);
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Discard);
        Assert.True(Until(() => game.Output.Contains("socket PutCard from Asha Verma") && InGameManager.instance.GetCurrentTurn() != GlobalGameManager.USER_ID));
    }

    [Fact]
    public void FriendsTableShowsItsCodeAndDealsWhenJoined()
    {
        using TestGame game = SignIn();
        string code = CreateFriendsTable();
        using Friend ravi = new Friend();
        // The friend joins with the code shown on the table and gets its own 13 cards. The code
        // panel is hidden once the table deals.
        ravi.Send("PLAY_GAME", new { userId = 2002, userName = "Ravi", roomCode = code });
        Assert.Equal(13, ravi.Receive("PLAY_GAME")["cards"].Count());
        Dealt();
        Assert.Equal(new[] { "Asha Verma", "Ravi" }, Seats);
        Assert.Null(Friends(PlayWithFriendsScreen.RoomCode));
    }

    [Fact]
    public void FriendsTableJoinedWithTheCode()
    {
        using TestGame game = SignIn();
        using Friend ravi = new Friend();
        // Here the friend creates the private room, and the code comes back to that friend in
        // ON_PRIVATE_ROOM_DETAILS_FOUND.
        ravi.Send("PLAY_GAME", new { userId = 2002, userName = "Ravi", room = new { gameMode = (int)GameMode.PLAY_WITH_FRIENDS, playersCount = "2" } });
        string code = (string)ravi.Receive("ON_PRIVATE_ROOM_DETAILS_FOUND")["roomCode"];
        Menu.HandleUiEvents(MainMenuButtonEvent.JOIN_ROOM);
        Assert.True(Until(() => InGameManager.instance != null && Friends(PlayWithFriendsScreen.JoinRoom) == "Enter the room code", 10));
        // An empty code and "000000" must end in "Room not found". Only the real code seats the
        // players, and each attempt first shows the typed code in the details panel.
        foreach (string typed in new[] { "", "000000", code })
        {
            InGameUiManager.instance.screenParent.Find("PlayWithFriends(Clone)/JoinRoom/Code").GetComponent<InputField>().text = typed;
            InGameUiManager.instance.OnClickOnJoinRoom();
            Assert.Equal("Room code : " + typed + "\nWaiting for the table to fill", Friends(PlayWithFriendsScreen.RoomDetails));
            Assert.True(Until(() => Friends(PlayWithFriendsScreen.JoinRoom) == "Room not found" || InGameManager.instance.GetAllPlayers().Count > 0));
        }
        Dealt();
        Assert.Equal(new[] { "Asha Verma", "Ravi" }, Seats);
    }

    [Fact]
    public void TournamentPlayOpensATableThatPlays()
    {
        using TestGame game = SignIn();
        Menu.ToggleScreen(ScreenType.TOURNAMENT, true);
        // Child 3 of the list is used, so the wait needs more than three children and the loading
        // screen gone.
        Assert.True(Until(() => TournamentManager.instance != null && TournamentManager.instance.container.childCount > 3 && !Showing(ScreenType.LOADING)));
        TournamentManager.instance.container.GetChild(3).GetComponent<Button>().onClick.Invoke();
        // The button must read PLAY before it is pressed; the table that opens is in TOURNAMENT
        // mode with room id T4.
        Assert.True(Until(() => !Showing(ScreenType.LOADING) && TournamentManager.instance.tournamentButtonText.text == "PLAY"));
        TournamentManager.instance.OnClickOnTournamentButton();
        Dealt();
        Assert.Equal(GameMode.TOURNAMENT, GlobalGameManager.instance.GetGameMode());
        Assert.Contains("\"roomId\":\"T4\"", game.Output);
        PlayATurn(game);
    }

    [Fact]
    public void EmojiIsRelayedToTheReceiversSeat()
    {
        using TestGame game = SignIn();
        Menu.HandleUiEvents(MainMenuButtonEvent.PLAY_NOW);
        Dealt();
        InGameUiManager.instance.HandleUiEvents(InGameUiEvents.Chat);
        StandIn.Player.RunFor(0.2f);
        // The console click targets the third emoji button of the Popular panel by its path and
        // index.
        Table.Console("click GamePlay(Clone)/Canvas/Screens/Emoji(Clone)/Popular/EmojiButton(Clone)#2");
        Image emoji = Table.Bot.seat.Find("Emoji").GetComponent<Image>();
        // The emoji is not shown at the moment of the click; it appears on the receiving seat only
        // after the server relays it.
        Assert.False(emoji.gameObject.activeSelf);
        Assert.True(Until(() => emoji.gameObject.activeSelf));
        Assert.Equal("Wink", emoji.sprite.name);
        Assert.Contains("socket Chat from Asha Verma", game.Output);
    }

    [Fact]
    public void ServerStopShowsReconnectingUntilItIsBack()
    {
        using TestGame game = SignIn();
        Menu.HandleUiEvents(MainMenuButtonEvent.PLAY_NOW);
        Dealt();
        // The message must show "Reconnecting..." and still show it after
        // MAX_WAITING_TIME_TO_START_RECONNECT_PROTOCOl plus half a second.
        game.StopServer();
        Assert.True(Until(() => SocketMessage == "Reconnecting..."));
        StandIn.Player.RunFor(GameConstants.MAX_WAITING_TIME_TO_START_RECONNECT_PROTOCOl + 0.5f);
        Assert.Equal("Reconnecting...", SocketMessage);
        // With the server back, the client waits again and sends PLAY_GAME a second time.
        // Splitting the log on that frame then gives 3 parts.
        game.StopServer(true);
        Assert.True(Until(() => SocketMessage == "Waiting for opponents... 1", 10));
        Assert.True(Until(() => game.Output.Split("Socket message = {\"event\":\"PLAY_GAME\"").Length == 3));
        Dealt();
    }

    // each server event's branch, fed to a friends table that waits for its friend
    [Fact]
    public void SocketEventsReachTheTable()
    {
        using TestGame game = SignIn();
        CreateFriendsTable();
        // Feed builds the same event and data frame the server sends and hands it to
        // OnMessageReceived, so no socket is involved. Null data is sent as a JSON null.
        void Feed(string name, object data) => SocketController.instance.OnMessageReceived(null, new JObject { ["event"] = name, ["data"] = data == null ? null : JToken.FromObject(data) }.ToString());
        // cardIndex repeats the id; the sprite name is built from it, e.g. index 9 with spade and
        // five gives "09_spade_five".
        object Card(int id, string title, string type) => new { cardId = id, cardIndex = id, cardTitle = title, cardType = type, cardValue = 5 };
        Feed("MATCH_MAKING_COUNT_DOWN", new { time = 7 });
        Assert.Equal("Waiting for opponents... 7", SocketMessage);
        Feed("JOKER_CARD_DETAILS", new[] { Card(9, "five", "spade") });
        Assert.Equal("09_spade_five", Table.Slot(CardType.WILD_JOKER_CARD).GetComponent<SpriteRenderer>().sprite.name);
        // The players are sent in a different order from the seating. The table seats the local
        // user first and keeps the listed order after that, wrapping round.
        Feed("PLAY_GAME", new
        {
            tableId = "5801",
            players = new[] { new { userId = 2002, userName = "Ravi", socketId = "2002" }, new { userId = 1001, userName = "Asha Verma", socketId = "1001" }, new { userId = -2, userName = "Neha", socketId = "-2" } },
            cards = Enumerable.Range(0, 13).Select(i => Card(i, "two", "heart")),
            room = new { },
        });
        // A null discard shows the empty card sprite.
        Feed("DISCARDED_CARD_DATA", null);
        Assert.Equal("EmptyCard", Table.Slot(CardType.DiscardedCard).GetComponent<SpriteRenderer>().sprite.name);
        // A turn change for the local user carries the stack card, here a king.
        Feed("ON_TURN_CHANGE", new { userId = 1001, card = Card(40, "king", "club") });
        Dealt();
        Assert.Equal(new[] { "Asha Verma", "Neha", "Ravi" }, Seats);
        Assert.True(Table.IsMyTurn);
        Assert.Equal(CardNumber.KING, CardsManager.GetCardFrom(CardType.Stack).cardNumber);
        Feed("DISCARDED_CARD_DATA", Card(41, "queen", "diamond"));
        Assert.Equal(CardNumber.QUEEN, CardsManager.GetDiscardedCardObject().cardNumber);
        // On another player's turn the pending action is cleared and that player's seat, index 2,
        // shows its timer.
        Feed("ON_TURN_CHANGE", new { userId = 2002, card = (object)null });
        Assert.Equal(PlayerAction.NULL, DragHandller.instance.playerAction);
        Assert.True(InGameManager.instance.GetAllPlayers()[2].seat.Find("Timer").gameObject.activeSelf);
        // A chat addressed to socket id "-2" shows its emoji on the seat of the player with that
        // id, index 1.
        Feed("ON_CHAT_RESPONSE_FOUND", new { receiverId = "-2", message = "", messageType = "", emojiName = "Cool", senderId = "2002" });
        Assert.Equal("Cool", InGameManager.instance.GetAllPlayers()[1].seat.Find("Emoji").GetComponent<Image>().sprite.name);
        // The result lists players in seat order. The winner shows its points, a dropped player
        // shows Drop, and the remaining player is shown as Wrong Show.
        Feed("TABLE_RESULT", new { winner = 1001, players = new[] { new { userId = 2002, points = 80, drop = false }, new { userId = 1001, points = 12, drop = false }, new { userId = -2, points = 40, drop = true } } });
        Assert.Equal("Asha Verma : 12 Winner\nNeha : 40 Drop\nRavi : 80 Wrong Show\nWinner : Asha Verma", Table.ScreenText(InGameScreens.ResultScreen));
        // A countdown of 1 closes the waiting message instead of showing it.
        Feed("MATCH_MAKING_COUNT_DOWN", new { time = 1 });
        Assert.Null(SocketMessage);
    }

    // a second player of the table, speaking the table server's frames
    sealed class Friend : IDisposable
    {
        readonly ClientWebSocket socket = new ClientWebSocket();

        /// <summary>
        /// Replacing "http" with "ws" turns the server URL into its websocket address, and the
        /// constructor blocks until connected.
        /// </summary>
        public Friend() => socket.ConnectAsync(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL").Replace("http", "ws")), CancellationToken.None).Wait();

        /// <summary>
        /// Each frame is one text message holding the event name and its data.
        /// </summary>
        public void Send(string name, object data) =>
            socket.SendAsync(Encoding.UTF8.GetBytes(new JObject { ["event"] = name, ["data"] = JToken.FromObject(data) }.ToString()), WebSocketMessageType.Text, true, CancellationToken.None).Wait();

        // the data of the next frame of that event, the game running meanwhile
        public JToken Receive(string name)
        {
            // Each receive must fit its whole frame in this 64 KiB buffer, because the bytes read
            // are parsed as a single JSON object.
            byte[] buffer = new byte[65536];
            while (true)
            {
                Task<WebSocketReceiveResult> received = socket.ReceiveAsync(buffer, CancellationToken.None);
                // Until keeps the game running while waiting, so frames the game causes can still
                // arrive. The assert fails the test if none comes.
                Assert.True(Until(() => received.IsCompleted));
                JObject frame = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, received.Result.Count));
                // Frames of other events are read and dropped until one with the wanted name
                // arrives.
                if ((string)frame["event"] == name)
                {
                    return frame["data"];
                }
            }
        }

        public void Dispose() => socket.Dispose();
    }
}
