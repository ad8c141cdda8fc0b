// Stand-in for the game's table server: the web socket at "/" of online, friends and tournament
// tables. Frames are JSON text {"event","data"}. Client: PLAY_GAME {userId,userName,room: RoomData
// (enums as numbers), roomCode (a friends joiner)}, Re_Join {userId,tableId}, TakeCard {cardType: Stack|DiscardedCard},
// PutCard {cardType: DiscardedCard|FinishCard, card, groups, points}, Drop {}, Chat {receiverId,...}.
// Server: ON_PRIVATE_ROOM_DETAILS_FOUND {roomCode, message?}, MATCH_MAKING_COUNT_DOWN {time},
// BOTS_DETAILS {players}, PLAY_GAME {tableId,players,cards,room}, JOKER_CARD_DETAILS [card],
// DISCARDED_CARD_DATA card|null, ON_TURN_CHANGE {userId,card (the stack's top, to that player)},
// PLAYER_TURN_COUNT_DOWN {userId,time}, TABLE_RESULT {tableId,winner,players: {userId,userName,points,drop}}, ON_CHAT_RESPONSE_FOUND
// (the chat with senderId), ON_RE_JOIN_SCCESS {tableId,players,cards,room,joker: [card],openCard,turn: {userId,card}}
// or {message} when the table is over. A card: {cardId,cardIndex,cardTitle,cardType,cardValue}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    class Seat
    {
        public int userId;
        public string userName;
        public WebSocket socket;
        public Task sending = Task.CompletedTask;
        public List<JObject> hand = new List<JObject>();
        public bool played;
        public int? dropPoints;
    }

    class Table
    {
        // a player's turn runs out here 3 s after the client's own 45 s timer, so the client's timeout play counts
        const int MATCH_MAKING_TIME = 3, TURN_TIME = 48, BOT_TURN_MS = 1500, ONLINE_MODE = 0, FRIENDS_MODE = 1;
        static readonly string[] TITLES = { "ace", "king", "queen", "jack", "ten", "nine", "eight", "seven", "six", "five", "four", "three", "two" };
        static readonly string[] TYPES = { "spade", "heart", "club", "diamond" };
        static readonly string[] BOTS = { "Kiran", "Neha", "Arjun", "Pooja", "Sameer" };
        static int lastTableId = 5800;

        readonly List<Table> tables;
        readonly List<Seat> seats = new List<Seat>();
        readonly List<JObject> stack = new List<JObject>(), pile = new List<JObject>();
        string key, roomCode, tableId;
        int size, turn;
        bool dealt, taken, over;
        JObject joker, lastTaken, room;
        JArray players;
        TaskCompletionSource<bool> turnDone = new TaskCompletionSource<bool>();

        Table(List<Table> tables) => this.tables = tables;

        // One connection: its frames are handled under the lock of the server's table list.
        public static async Task Accept(HttpContext context, List<Table> tables, JArray rooms, CancellationToken stopping)
        {
            using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
            Seat seat = new Seat { socket = socket };
            Table table = null;
            byte[] buffer = new byte[8192];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    MemoryStream text = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(buffer, stopping);
                        text.Write(buffer, 0, result.Count);
                    } while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    try
                    {
                        JObject frame = JObject.Parse(Encoding.UTF8.GetString(text.ToArray()));
                        string name = (string)frame["event"];
                        Console.WriteLine("socket " + name + " from " + (seat.userName ?? "new player"));
                        lock (tables)
                        {
                            if (name == "PLAY_GAME" && table == null)
                            {
                                table = Join(tables, rooms, seat, frame["data"]);
                            }
                            else if (name == "Re_Join" && table == null)
                            {
                                table = Rejoin(tables, seat, frame["data"]);
                            }
                            else if (seat.socket != null)
                            {
                                table?.OnAction(seat, name, frame["data"]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("socket frame not understood: " + e.Message);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                socket.Abort();
            }
            catch (WebSocketException e)
            {
                Console.WriteLine("socket closed: " + e.Message);
            }
            lock (tables) table?.Leave(seat);
            if (socket.State == WebSocketState.CloseReceived)
            {
                await seat.sending.ContinueWith(_ => socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None)).Unwrap();
            }
        }

        static Table Join(List<Table> tables, JArray rooms, Seat seat, JToken data)
        {
            seat.userId = (int)data["userId"];
            seat.userName = (string)data["userName"];
            JObject room = (JObject)data["room"] ?? new JObject();
            string code = (string)data["roomCode"];
            Table table;
            if (code != null)
            {
                table = tables.FirstOrDefault(t => t.roomCode == code && !t.dealt);
                if (table == null)
                {
                    Send(seat, "ON_PRIVATE_ROOM_DETAILS_FOUND", new JObject { ["roomCode"] = code, ["message"] = "Room not found" });
                    return null;
                }
            }
            else
            {
                bool isFriends = room.Value<int?>("gameMode") == FRIENDS_MODE;
                // PLAY_NOW sends a room of nulls: its quick table is played in the first online room
                room = isFriends || room.Value<string>("roomId") != null ? room : (JObject)rooms.First(r => (int)r["gameMode"] == ONLINE_MODE);
                string key = room.Value<string>("gameMode") + "/" + room.Value<string>("roomId") + "/" + room.Value<string>("playersCount");
                table = isFriends ? null : tables.FirstOrDefault(t => t.key == key && !t.dealt && t.seats.Count < t.size);
                if (table == null)
                {
                    table = new Table(tables) { key = key, room = room, size = Math.Clamp(int.TryParse(room.Value<string>("playersCount"), out int n) ? n : 2, 2, 6) };
                    tables.Add(table);
                    if (isFriends)
                    {
                        do { table.roomCode = Random.Shared.Next(100000, 1000000).ToString(); } while (tables.Count(t => t.roomCode == table.roomCode) > 1);
                        Send(seat, "ON_PRIVATE_ROOM_DETAILS_FOUND", new JObject { ["roomCode"] = table.roomCode });
                    }
                    else
                    {
                        table.seats.Add(seat);
                        _ = table.Run();
                        return table;
                    }
                }
            }
            table.seats.Add(seat);
            if (table.roomCode != null && table.seats.Count == table.size)
            {
                _ = table.Run();
            }
            return table;
        }

        // A player back at the table it left takes its seat again and gets the table as it stands.
        static Table Rejoin(List<Table> tables, Seat seat, JToken data)
        {
            Table table = tables.FirstOrDefault(t => t.tableId == (string)data["tableId"] && !t.over);
            Seat held = table?.seats.FirstOrDefault(s => s.userId == (int)data["userId"]);
            if (held == null)
            {
                Send(seat, "ON_RE_JOIN_SCCESS", new JObject { ["message"] = "Table not found" });
                return null;
            }
            seat.userId = held.userId;
            seat.userName = held.userName;
            seat.hand = held.hand;
            seat.played = held.played;
            seat.dropPoints = held.dropPoints;
            table.seats[table.seats.IndexOf(held)] = seat;
            Seat turnSeat = table.seats[table.turn];
            Send(seat, "ON_RE_JOIN_SCCESS", new JObject
            {
                ["tableId"] = table.tableId,
                ["players"] = table.players,
                ["cards"] = new JArray(seat.hand),
                ["room"] = table.room,
                ["joker"] = new JArray(table.joker),
                ["openCard"] = table.pile.LastOrDefault(),
                ["turn"] = new JObject { ["userId"] = turnSeat.userId, ["card"] = turnSeat == seat ? table.stack.LastOrDefault() : null },
            });
            Console.WriteLine("table " + table.tableId + " rejoined by " + seat.userName);
            return table;
        }

        async Task Run()
        {
            for (int time = MATCH_MAKING_TIME; roomCode == null && time > 0; time--)
            {
                lock (tables) Broadcast("MATCH_MAKING_COUNT_DOWN", new JObject { ["time"] = time });
                await Task.Delay(1000);
            }
            lock (tables)
            {
                if (!tables.Contains(this))
                {
                    return;
                }
                Deal();
            }
            while (true)
            {
                Seat seat;
                lock (tables)
                {
                    if (over || !tables.Contains(this))
                    {
                        tables.Remove(this);
                        return;
                    }
                    seat = seats[turn];
                    taken = false;
                    turnDone = new TaskCompletionSource<bool>();
                    if (stack.Count == 0)
                    {
                        stack.AddRange(pile.Take(pile.Count - 1).OrderBy(c => Random.Shared.Next()));
                        pile.RemoveRange(0, pile.Count - 1);
                    }
                    foreach (Seat s in seats)
                    {
                        Send(s, "ON_TURN_CHANGE", new JObject { ["userId"] = seat.userId, ["card"] = s == seat ? stack.Last() : null });
                    }
                }
                // the server's own players play at once; a player's turn runs on the timer, at the table or away from it
                if (seat.userId < 0)
                {
                    await Task.Delay(BOT_TURN_MS);
                }
                for (int time = TURN_TIME; seat.userId >= 0 && time > 0 && !turnDone.Task.IsCompleted; time--)
                {
                    lock (tables) Broadcast("PLAYER_TURN_COUNT_DOWN", new JObject { ["userId"] = seat.userId, ["time"] = time });
                    await Task.WhenAny(turnDone.Task, Task.Delay(1000));
                }
                lock (tables)
                {
                    if (!turnDone.Task.IsCompleted && !over)
                    {
                        if (!taken)
                        {
                            Take(seat, "Stack");
                        }
                        Put(seat, lastTaken);
                    }
                    do { turn = (turn + 1) % seats.Count; } while (seats[turn].dropPoints != null);
                }
            }
        }

        // Empty seats get the server's players; a shuffled two-deck shoe with two jokers; 13 cards each.
        void Deal()
        {
            for (int i = seats.Count; i < size; i++)
            {
                seats.Add(new Seat { userId = -i, userName = BOTS[i - 1] });
            }
            players = new JArray(seats.Select(s => new JObject { ["userId"] = s.userId, ["userName"] = s.userName, ["socketId"] = "" + s.userId }));
            if (seats.Any(s => s.socket == null))
            {
                Broadcast("BOTS_DETAILS", new JObject { ["players"] = new JArray(players.Where(p => (int)p["userId"] <= 0)) });
            }
            tableId = "" + Interlocked.Increment(ref lastTableId);
            List<JObject> shoe = new List<JObject>();
            for (int id = 0; id < 106; id++)
            {
                int index = id % 53;
                shoe.Add(index == 52
                    ? Card(id, 52, "jocker", "jocker", 0)
                    : Card(id, index, TITLES[index % 13], TYPES[index / 13], index % 13 <= 4 ? 10 : 14 - index % 13));
            }
            stack.AddRange(shoe.OrderBy(c => Random.Shared.Next()));
            joker = stack.First(c => (string)c["cardTitle"] != "jocker");
            stack.Remove(joker);
            Broadcast("JOKER_CARD_DETAILS", new JArray(joker));
            foreach (Seat seat in seats)
            {
                seat.hand = stack.GetRange(0, 13);
                stack.RemoveRange(0, 13);
                Send(seat, "PLAY_GAME", new JObject { ["tableId"] = tableId, ["players"] = players, ["cards"] = new JArray(seat.hand), ["room"] = room });
            }
            pile.Add(stack[0]);
            stack.RemoveAt(0);
            dealt = true;
            Broadcast("DISCARDED_CARD_DATA", pile.Last());
            Console.WriteLine("table " + tableId + " dealt to " + string.Join(", ", seats.Select(s => s.userName)));
        }

        static JObject Card(int id, int index, string title, string type, int value) =>
            new JObject { ["cardId"] = id, ["cardIndex"] = index, ["cardTitle"] = title, ["cardType"] = type, ["cardValue"] = value };

        void OnAction(Seat seat, string name, JToken data)
        {
            if (name == "Chat")
            {
                data["senderId"] = "" + seat.userId;
                Broadcast("ON_CHAT_RESPONSE_FOUND", data);
                return;
            }
            if (!dealt || over || seats[turn] != seat)
            {
                return;
            }
            string cardType = (string)data["cardType"];
            if (name == "TakeCard" && !taken)
            {
                Take(seat, cardType);
            }
            else if (name == "PutCard" && taken)
            {
                JObject card = seat.hand.FirstOrDefault(c => (int)c["cardId"] == (int)data["card"]["cardId"]);
                if (card == null)
                {
                    return;
                }
                if (cardType == "FinishCard")
                {
                    Finish(seat, card, (int)data["points"]);
                }
                else
                {
                    Put(seat, card);
                }
            }
            else if (name == "Drop" && !taken)
            {
                Drop(seat);
            }
        }

        void Take(Seat seat, string cardType)
        {
            List<JObject> from = cardType == "DiscardedCard" ? pile : stack;
            if (from.Count == 0)
            {
                return;
            }
            lastTaken = from.Last();
            from.RemoveAt(from.Count - 1);
            seat.hand.Add(lastTaken);
            taken = seat.played = true;
            if (from == pile)
            {
                Broadcast("DISCARDED_CARD_DATA", pile.LastOrDefault());
            }
        }

        void Put(Seat seat, JObject card)
        {
            seat.hand.Remove(card);
            pile.Add(card);
            Broadcast("DISCARDED_CARD_DATA", card);
            turnDone.TrySetResult(true);
        }

        // A drop before the player's first card costs the room's first drop, after it the middle drop;
        // the player sits out the rest of the deal, which ends when one player, or only the server's own
        // players, are left in it: the first of them wins as a declarer.
        void Drop(Seat seat)
        {
            seat.dropPoints = room.Value<int>(seat.played ? "middleDrop" : "firstDrop");
            Console.WriteLine("table " + tableId + ": " + seat.userName + " drops, " + seat.dropPoints + " points");
            List<Seat> left = seats.Where(s => s.dropPoints == null).ToList();
            if (left.Count == 1 || left.All(s => s.userId < 0))
            {
                Finish(left[0], null, 0);
            }
            turnDone.TrySetResult(true);
        }

        // The declarer's points are the ones it sends (more than 0 is a wrong show); a dropper's are its
        // drop's; the others' are their cards' values, jokers free, at most 80. A tie goes to the declarer,
        // after a wrong show to the others.
        void Finish(Seat declarer, JObject card, int points)
        {
            declarer.hand.Remove(card);
            Dictionary<Seat, int> result = seats.ToDictionary(s => s, s => s.dropPoints ?? (s == declarer
                ? (points > 0 ? 80 : 0)
                : Math.Min(80, s.hand.Where(c => (string)c["cardTitle"] != "jocker" && (string)c["cardTitle"] != (string)joker["cardTitle"]).Sum(c => (int)c["cardValue"]))));
            Seat winner = seats.Where(s => s.dropPoints == null).OrderBy(s => result[s]).ThenBy(s => (s == declarer) == (points > 0)).First();
            Broadcast("TABLE_RESULT", new JObject
            {
                ["tableId"] = tableId,
                ["winner"] = winner.userId,
                ["players"] = new JArray(seats.Select(s => new JObject { ["userId"] = s.userId, ["userName"] = s.userName, ["points"] = result[s], ["drop"] = s.dropPoints != null })),
            });
            Console.WriteLine("table " + tableId + " won by " + winner.userName);
            over = true;
            turnDone.TrySetResult(true);
        }

        // A player who leaves keeps the seat (a turn left after taking a card ends with that card); the
        // server plays it until the player rejoins. A table nobody waits at is dropped.
        void Leave(Seat seat)
        {
            seat.socket = null;
            if (dealt && !over && seats[turn] == seat && taken)
            {
                Put(seat, lastTaken);
            }
            if (!dealt && seats.Remove(seat) && seats.Count == 0)
            {
                tables.Remove(this);
            }
        }

        // forceLeftPlayer: the player leaves the dealt table as when its socket leaves it, and its
        // connection no longer plays there; null, or why it is refused.
        public static string ForceLeave(List<Table> tables, string tableId, string userId)
        {
            lock (tables)
            {
                Table table = tables.FirstOrDefault(t => t.dealt && t.tableId == tableId);
                Seat seat = table?.seats.FirstOrDefault(s => "" + s.userId == userId);
                if (seat == null)
                {
                    return table == null ? "Table not found" : "Player is not at this table";
                }
                table.Leave(seat);
                return null;
            }
        }

        void Broadcast(string name, JToken data)
        {
            foreach (Seat seat in seats)
            {
                Send(seat, name, data);
            }
        }

        static void Send(Seat seat, string name, JToken data)
        {
            WebSocket socket = seat.socket;
            if (socket == null)
            {
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(new JObject { ["event"] = name, ["data"] = data }.ToString(Formatting.None));
            seat.sending = seat.sending.ContinueWith(_ => socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
        }
    }
}
