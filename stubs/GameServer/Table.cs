// Stand-in for the game's server: the table over Socket.IO 5 / Engine.IO 4 on a WebSocket. After
// storeClientInfo it sends the room and the confirm request, then plays one plain hand against the
// client's own answers and the house's bot, and offers the next one.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class SocketClient
    {
        readonly WebSocket ws;
        readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
        internal readonly ConcurrentDictionary<ulong, TaskCompletionSource<JsonNode>> pending = new ConcurrentDictionary<ulong, TaskCompletionSource<JsonNode>>();
        internal ulong userId, roomId, confirmRpc, confirmGame;
        /// <summary>Cancelled when the client folds the hand being played.</summary>
        internal CancellationTokenSource fold = new CancellationTokenSource();
        internal readonly string sid = Guid.NewGuid().ToString("N");

        public SocketClient(WebSocket ws) { this.ws = ws; }

        public async Task Send(string packet)
        {
            await sending.WaitAsync();
            try
            {
                if (ws.State == WebSocketState.Open) await ws.SendAsync(Encoding.UTF8.GetBytes(packet), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException) { }
            finally { sending.Release(); }
        }

        public Task Emit(string name, JsonNode data) { return Send("42" + new JsonArray(name, data).ToJsonString()); }

        public async Task Run(Table table)
        {
            await Send("0" + new JsonObject { ["sid"] = sid, ["upgrades"] = new JsonArray(), ["pingInterval"] = 25000, ["pingTimeout"] = 20000, ["maxPayload"] = 1000000 }.ToJsonString());
            using var stop = new CancellationTokenSource();
            // Only the server's pings are sent here; a client's pong "3" is never checked, so the
            // pingTimeout in the open packet is not enforced. An Engine.IO 4 server, by contrast,
            // closes a session whose pong does not arrive within pingInterval plus pingTimeout.
            _ = Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                {
                    await Task.Delay(25000, stop.Token).ContinueWith(_ => { });
                    if (!stop.IsCancellationRequested) await Send("2");
                }
            });
            var buffer = new byte[64 * 1024];
            var message = new List<byte>();
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult r = await ws.ReceiveAsync(buffer, CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    message.AddRange(buffer.Take(r.Count));
                    if (!r.EndOfMessage) continue;
                    string packet = Encoding.UTF8.GetString(message.ToArray());
                    message.Clear();
                    // A namespace named in a "40" or "41" packet is ignored, so every connect is
                    // answered as the default namespace. A "41" here also ends the whole
                    // WebSocket, whereas a Socket.IO 5 server only closes that namespace's socket
                    // and leaves the Engine.IO connection open.
                    if (packet == "2") await Send("3");
                    else if (packet.StartsWith("40")) await Send("40" + new JsonObject { ["sid"] = sid }.ToJsonString());
                    else if (packet.StartsWith("41")) break;
                    else if (packet.StartsWith("42"))
                    {
                        var frame = JsonNode.Parse(packet.Substring(2)).AsArray();
                        await table.OnEvent(this, (string)frame[0], frame.Count > 1 ? frame[1] : null);
                    }
                }
            }
            catch (WebSocketException) { }
            finally
            {
                stop.Cancel();
                table.Leave(this);
                foreach (var p in pending.Values) p.TrySetCanceled();
                if (ws.State == WebSocketState.Open) await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ContinueWith(_ => { });
            }
        }
    }

    public class Table
    {
        static readonly string[] Ranks = { "6", "7", "8", "9", "10", "j", "q", "k", "a" };
        static readonly string[] Suits = { "c", "d", "h", "s" };

        readonly State state;
        readonly List<SocketClient> clients = new List<SocketClient>();
        readonly Random random = new Random();

        public Table(State state) { this.state = state; }

        static ulong Now() { return State.Now(); }

        /// <summary>A test's own call: sends any event to every socket of a room, as "rpc" (or the channel given) with this method.</summary>
        public Task Push(ulong roomId, string method, JsonObject body, string channel = "rpc")
        {
            body["jsonrpc"] = 2;
            body["method"] = method;
            body["id"] ??= state.NextId();
            return Task.WhenAll(Room(roomId).Select(c => c.Emit(channel, body.DeepClone())));
        }

        List<SocketClient> Room(ulong roomId)
        {
            lock (clients) return clients.Where(c => c.roomId == roomId).ToList();
        }

        internal void Leave(SocketClient c)
        {
            lock (clients) clients.Remove(c);
        }

        Task Rpc(SocketClient c, string method, JsonObject p)
        {
            return c.Emit("rpc", new JsonObject { ["jsonrpc"] = 2, ["method"] = method, ["id"] = state.NextId(), ["params"] = p });
        }

        Task Ret(SocketClient c, JsonNode id, JsonObject result, string error = null)
        {
            var body = new JsonObject { ["jsonrpc"] = 2, ["id"] = id?.DeepClone() };
            if (error != null) body["error"] = new JsonObject { ["message"] = error }; else body["result"] = result;
            return c.Emit("rpc_ret", body);
        }

        /// <summary>Sends a request and waits for the client's answer on rpc_&lt;id&gt;.</summary>
        async Task<JsonNode> Ask(SocketClient c, string method, JsonObject p)
        {
            ulong id = state.NextId();
            var answer = new TaskCompletionSource<JsonNode>(TaskCreationOptions.RunContinuationsAsynchronously);
            c.pending[id] = answer;
            await c.Emit("rpc", new JsonObject { ["jsonrpc"] = 2, ["method"] = method, ["id"] = id, ["params"] = p });
            try { return await answer.Task.WaitAsync(c.fold.Token); }
            finally { c.pending.TryRemove(id, out _); }
        }

        /// <summary>The room and its seats, to every client at the table.</summary>
        async Task RoomUpdate(RoomRecord room)
        {
            JsonObject info = state.Locked(() => state.RoomInfo(room));
            foreach (SocketClient c in Room(room.Id)) await Rpc(c, "game_room_update", new JsonObject { ["gameRoomId"] = room.Id, ["gameRoom"] = info.DeepClone() });
        }

        Task Balance(SocketClient c, RoomRecord room)
        {
            uint balance = state.Locked(() => room.Chips(c.userId));
            return c.Emit("rpc", new JsonObject
            {
                ["jsonrpc"] = 2, ["method"] = "game_balance", ["id"] = state.NextId(),
                ["result"] = new JsonObject { ["gameRoomId"] = room.Id, ["timestamp"] = Now(), ["userId"] = c.userId, ["balance"] = balance },
            });
        }

        async Task Confirm(SocketClient c, RoomRecord room)
        {
            JsonObject type = state.RoomType(room.Type);
            uint min = (uint)type["min_bid"];
            uint table = state.Locked(() => room.Chips(c.userId));
            c.confirmRpc = state.NextId();
            c.confirmGame = state.NextId();
            await c.Emit("rpc_conf", new JsonObject
            {
                ["jsonrpc"] = 2, ["method"] = "game_confirm", ["id"] = c.confirmRpc,
                ["params"] = new JsonObject
                {
                    ["gameId"] = c.confirmGame, ["minimumStartBet"] = min, ["autoconfirm"] = 0, ["timestamp"] = Now(), ["timeout"] = 30,
                    ["needRecharge"] = table < min ? min - table : 0,
                },
            });
        }

        public async Task OnEvent(SocketClient c, string name, JsonNode data)
        {
            if (name.StartsWith("rpc_") && ulong.TryParse(name.Substring(4), out ulong answered))
            {
                if (c.pending.TryRemove(answered, out var waiting)) waiting.TrySetResult(data);
                return;
            }
            if (name != "rpc" || data == null) return;
            JsonObject p = data["params"] as JsonObject ?? new JsonObject();
            RoomRecord room = state.Locked(() => state.Room(c.roomId));
            switch ((string)data["method"])
            {
                case "storeClientInfo":
                    c.userId = (ulong)p["userId"];
                    c.roomId = (ulong)p["gameRoomId"];
                    room = state.Locked(() => state.Room(c.roomId));
                    if (room == null) return;
                    lock (clients) clients.Add(c);
                    await RoomUpdate(room);
                    await Balance(c, room);
                    await Confirm(c, room);
                    break;

                case "game_join":
                    await Ret(c, data["id"], new JsonObject { ["gameId"] = (ulong)p["gameId"], ["confirmation"] = 1 });
                    if (room != null && (ulong)data["id"] == c.confirmRpc) _ = Task.Run(() => PlayHand(c, room, c.confirmGame));
                    break;

                case "charge":
                {
                    uint amount = (uint)p["amount"];
                    string refused = state.Locked(() =>
                    {
                        UserRecord u = state.User(c.userId);
                        if (room == null || u == null) return "Unknown room";
                        if (amount > u.Balance) return "Not enough chips";
                        u.Balance -= amount;
                        room.TableBalance[u.Id] = room.Chips(u.Id) + amount;
                        return null;
                    });
                    await Ret(c, data["id"], new JsonObject { ["statusCode"] = 0, ["message"] = "" }, refused);
                    if (refused == null) await Balance(c, room);
                    break;
                }

                case "skip_blind":
                    await Ret(c, data["id"], new JsonObject { ["gameId"] = (ulong)p["gameId"], ["сonfirmation"] = 1 });
                    break;

                case "game_room_quit":
                    state.Locked(() =>
                    {
                        if (room == null) return 0;
                        for (int i = 0; i < 9; i++) if (room.Seats[i] == c.userId) room.Seats[i] = 0;
                        UserRecord u = state.User(c.userId);
                        if (u != null && room.TableBalance.Remove(u.Id, out uint left)) u.Balance += left;
                        return 0;
                    });
                    await Ret(c, data["id"], new JsonObject { ["gameRoomId"] = c.roomId, ["сonfirmation"] = 1 });
                    Leave(c);
                    if (room != null) await RoomUpdate(room);
                    break;

                case "bet_fold":
                    c.fold?.Cancel();
                    break;

                case "message_send":
                    foreach (SocketClient other in Room(c.roomId))
                    {
                        await Rpc(other, "message", new JsonObject { ["userID"] = (ulong)p["userId"], ["message"] = (string)p["message"] });
                    }
                    break;
            }
        }

        static int Rank(string card) { return Array.IndexOf(Ranks, card.Substring(0, card.Length - 1)); }
        static string Suit(string card) { return card.Substring(card.Length - 1); }

        /// <summary>Whether answer beats led: a higher card of the led suit, or a trump on a plain card.</summary>
        static bool Beats(string answer, string led, string trump)
        {
            if (Suit(answer) == Suit(led)) return Rank(answer) > Rank(led);
            return Suit(answer) == Suit(trump);
        }

        async Task PlayHand(SocketClient c, RoomRecord room, ulong gameId)
        {
            JsonObject type = state.RoomType(room.Type);
            uint min = (uint)type["min_bid"], max = (uint)type["bid_threshold"];
            ulong me = c.userId, bot = state.Locked(() => state.Bot.Id);
            ulong started = Now();
            var deck = Ranks.SelectMany(r => Suits.Select(s => r + s)).OrderBy(_ => random.Next()).ToList();
            string[] mine = deck.Take(3).ToArray(), bots = deck.Skip(3).Take(3).ToArray();
            string trump = deck[6];
            uint bank = 0;
            ulong winner = bot;
            bool cut = false;
            c.fold = new CancellationTokenSource();
            try
            {
                await Rpc(c, "game_start", new JsonObject { ["gameId"] = gameId, ["timestamp"] = Now(), ["timeout"] = 15 });
                await Ask(c, "slide_card_deck_request", new JsonObject { ["gameId"] = gameId, ["timestamp"] = Now(), ["timeout"] = 15 });
                await Rpc(c, "slide_card_deck", new JsonObject { ["gameId"] = gameId });
                cut = true;
                await Rpc(c, "set_dealer", new JsonObject { ["dealerId"] = bot, ["bank"] = bank, ["startBank"] = bank });
                await Rpc(c, "card_distribution", new JsonObject { ["gameId"] = gameId, ["userID"] = me, ["card1"] = mine[0], ["card2"] = mine[1], ["card3"] = mine[2] });
                await Rpc(c, "trump_declare", new JsonObject { ["gameId"] = gameId, ["trump"] = trump });
                // The client lays the deal out in 2 s for up to 2 seated players, 3 s for up to 5 and 4 s above.
                int seated = state.Locked(() => room.Seats.Count(s => s != 0));
                await Task.Delay(500 + (seated <= 2 ? 2000 : seated <= 5 ? 3000 : 4000), c.fold.Token);

                bank += min;
                await Rpc(c, "bet", new JsonObject { ["gameId"] = gameId, ["userID"] = bot, ["bet"] = min, ["betBlind"] = 0, ["betPass"] = 0, ["betFold"] = 0, ["betVar"] = 1, ["bank"] = bank });

                uint table = state.Locked(() => room.Chips(me));
                await Rpc(c, "user_turn", new JsonObject { ["gameId"] = gameId, ["userID"] = me, ["requestedActionType"] = 1, ["timestamp"] = Now(), ["timeout"] = 30 });
                JsonNode betAnswer = await Ask(c, "bet_request", new JsonObject
                {
                    ["gameId"] = gameId, ["minimumBet"] = min, ["maximumBet"] = max, ["betStep"] = min, ["betBlind"] = 0, ["betPass"] = 0,
                    ["needRecharge"] = table < min ? min - table : 0, ["timestamp"] = Now(), ["timeout"] = 30,
                });
                JsonNode bp = betAnswer?["params"];
                uint bet = (uint)bp["bet"];
                bool fold = (int)bp["betFold"] == 1;
                if (!fold)
                {
                    state.Locked(() => room.TableBalance[me] = table - Math.Min(bet, table));
                    bank += bet;
                }
                await Rpc(c, "bet", new JsonObject
                {
                    ["gameId"] = gameId, ["userID"] = me, ["bet"] = bet, ["betBlind"] = (int)bp["betBlind"], ["betPass"] = 0,
                    ["betFold"] = fold ? 1 : 0, ["betVar"] = bet > min ? 2 : 1, ["bank"] = bank,
                });
                await Balance(c, room);

                if (!fold)
                {
                    await Rpc(c, "user_turn", new JsonObject { ["gameId"] = gameId, ["userID"] = me, ["requestedActionType"] = 2, ["timestamp"] = Now(), ["timeout"] = 30 });
                    JsonNode act = await Ask(c, "user_act_request", new JsonObject
                    {
                        ["gameId"] = gameId, ["userId"] = me, ["possibleChoise1"] = mine[0], ["possibleChoise2"] = mine[1], ["possibleChoise3"] = mine[2],
                        ["timestamp"] = Now(), ["timeout"] = 30,
                    });
                    string card = (string)act?["result"]?["card"];
                    if (!mine.Contains(card)) card = mine[0];
                    await Rpc(c, "user_act", new JsonObject { ["gameId"] = gameId, ["userID"] = me, ["card"] = card, ["betFold"] = 0 });
                    string answer = bots.FirstOrDefault(b => Beats(b, card, trump)) ?? bots.OrderBy(Rank).First();
                    await Rpc(c, "user_act", new JsonObject { ["gameId"] = gameId, ["userID"] = bot, ["card"] = answer, ["betFold"] = 0 });
                    winner = Beats(answer, card, trump) ? bot : me;
                    await Rpc(c, "game_round", new JsonObject { ["gameId"] = gameId, ["userID"] = winner });
                }
            }
            catch (TaskCanceledException) when (c.fold.IsCancellationRequested)
            {
                // A fold takes the player out of the hand, and the house's bot, the only one left, wins it.
                // A deck cut that the player was asked for is done without them.
                if (!cut) await Rpc(c, "slide_card_deck", new JsonObject { ["gameId"] = gameId });
                await Rpc(c, "bet", new JsonObject
                {
                    ["gameId"] = gameId, ["userID"] = me, ["bet"] = 0, ["betBlind"] = 0, ["betPass"] = 0, ["betFold"] = 1, ["betVar"] = 1, ["bank"] = bank,
                });
            }
            catch (TaskCanceledException)
            {
                return;
            }

            var over = new JsonObject
            {
                ["id"] = gameId, ["playersCount"] = 2, ["userWinnerId"] = winner, ["restart"] = 0, ["bank"] = bank, ["hasAZI"] = 0,
                ["gameRoomId"] = room.Id, ["startedAt"] = started, ["endedAt"] = Now(), ["trump"] = trump, ["dealerId"] = bot, ["maxBetUserId"] = me,
            };
            ulong[] players = { me, bot };
            for (int i = 0; i < 9; i++) over["userPlayer" + (i + 1)] = new JsonObject { ["id"] = i < players.Length ? players[i] : 0, ["status"] = i < players.Length ? 1 : 0 };
            await Rpc(c, "game_over", over);

            state.Locked(() =>
            {
                if (winner == me) room.TableBalance[me] = room.Chips(me) + bank;
                UserRecord u = state.User(me);
                u.GameCount++;
                u.GameTime += (long)Math.Ceiling((Now() - started) / 60000.0);
                return 0;
            });
            await Balance(c, room);
            await Task.Delay(2000);
            await Confirm(c, room);
        }
    }
}
