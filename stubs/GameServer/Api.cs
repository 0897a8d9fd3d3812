// Stand-in for the game's server: the JSON-RPC methods of POST /api, answered from the state in
// the shapes that the client reads. A failed call answers a JSON-RPC error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class RpcError : Exception
    {
        public readonly int Code;
        public RpcError(int code, string message) : base(message) { Code = code; }
    }

    public class Api
    {
        const int PageSize = 10;
        static readonly HashSet<string> Protected = new HashSet<string>
        {
            "profile_get", "profile_edit", "avatar_upload", "balance_get", "notification_list", "game_room_list",
            "game_room_search", "game_room_create", "game_room_join", "user_connection_list", "user_connection_add",
            "user_connection_remove", "in-app_purchase",
        };

        readonly State state;

        public Api(State state) { this.state = state; }

        public ulong? UserOf(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Bearer ")) return null;
            return state.Locked(() => state.Sessions.TryGetValue(authorization.Substring(7), out ulong id) ? id : (ulong?)null);
        }

        public JsonObject Handle(JsonObject request, string authorization)
        {
            JsonNode id = request["id"]?.DeepClone();
            try
            {
                string method = (string)request["method"];
                JsonObject p = request["params"] as JsonObject ?? new JsonObject();
                ulong? user = UserOf(authorization);
                if (Protected.Contains(method) && user == null) throw new RpcError(401, "Unauthorized");
                JsonNode result = state.Locked(() => Call(method, p, user ?? 0));
                return new JsonObject { ["jsonrpc"] = "2.0", ["result"] = result, ["id"] = id };
            }
            catch (RpcError e)
            {
                return new JsonObject { ["jsonrpc"] = "2.0", ["error"] = new JsonObject { ["code"] = e.Code, ["message"] = e.Message }, ["id"] = id };
            }
        }

        static string Str(JsonObject p, string key) { return p[key]?.ToString(); }
        static string Need(JsonObject p, string key) { return Str(p, key) ?? throw new RpcError(400, "Missing parameter " + key); }

        static ulong Num(JsonObject p, string key)
        {
            return ulong.TryParse(p[key]?.ToString(), out ulong v) ? v : throw new RpcError(400, "Bad parameter " + key);
        }

        static string Code() { return RandomNumberGenerator.GetInt32(100000, 1000000).ToString(); }

        /// <summary>Sends the code by "SMS" (the console); only the registration answer carries it too, as its window checks it.</summary>
        JsonObject CodeAnswer(string phone, bool withCode)
        {
            string code = Code();
            state.Codes[phone] = code;
            Console.WriteLine("SMS to " + phone + ": " + code);
            ulong now = State.Now();
            var answer = new JsonObject { ["timestamp"] = now, ["expirationTimestamp"] = now + 60000 };
            if (withCode) answer["code"] = code;
            return answer;
        }

        JsonNode Call(string method, JsonObject p, ulong userId)
        {
            UserRecord me = state.User(userId);
            switch (method)
            {
                case "get_phone_codes":
                    return state.Countries.DeepClone();

                case "is_unique":
                {
                    string value = Str(p, "fieldValue") ?? "";
                    bool taken = Str(p, "objectName") == "GameRoom"
                        ? state.Rooms.Any(r => r.Name.Equals(value, StringComparison.OrdinalIgnoreCase))
                        : state.Users.Any(u => u.Nickname.Equals(value, StringComparison.OrdinalIgnoreCase));
                    return new JsonObject { ["isUnique"] = taken ? 0 : 1 };
                }

                case "phone_sms_confirm":
                {
                    string phone = Need(p, "phone");
                    if (state.Users.Any(u => u.Phone == phone)) throw new RpcError(409, "This number already exists");
                    return CodeAnswer(phone, true);
                }

                case "password_recovery":
                {
                    string phone = Need(p, "phone");
                    if (!state.Users.Any(u => u.Phone == phone)) throw new RpcError(404, "Unknown phone");
                    return CodeAnswer(phone, false);
                }

                case "password_update":
                {
                    string phone = Str(p, "phone"), password = Str(p, "password") ?? "";
                    UserRecord u = state.Users.FirstOrDefault(x => x.Phone == phone) ?? throw new RpcError(404, "Unknown phone");
                    if (!state.Codes.TryGetValue(phone, out string code) || code != Str(p, "code")) throw new RpcError(403, "Wrong code");
                    if (password.Length < 6) throw new RpcError(400, "Password too short");
                    u.Password = password;
                    state.Codes.Remove(phone);
                    return new JsonObject { ["phone"] = phone, ["updated"] = State.Now() };
                }

                case "sign_up":
                {
                    string phone = Str(p, "phone"), nickname = Str(p, "nickname") ?? "", password = Str(p, "password") ?? "";
                    if (string.IsNullOrEmpty(phone) || state.Users.Any(u => u.Phone == phone)) throw new RpcError(409, "This number already exists");
                    if (nickname.Length < 4 || state.Users.Any(u => u.Nickname.Equals(nickname, StringComparison.OrdinalIgnoreCase))) throw new RpcError(409, "Nickname is taken");
                    if (password.Length < 6) throw new RpcError(400, "Password too short");
                    if (Str(p, "licenceAccepted") != "1") throw new RpcError(400, "Licence not accepted");
                    var u = new UserRecord
                    {
                        Id = state.NextId(), Phone = phone, Password = password, Nickname = nickname, About = Str(p, "about") ?? "",
                        CountryId = (int)Num(p, "countryId"), Lang = Str(p, "lang"), Balance = 10000, Created = State.Now(),
                    };
                    state.Users.Add(u);
                    return state.UserInfo(u);
                }

                case "sign_in":
                {
                    string phone = Str(p, "phone"), password = Str(p, "password");
                    UserRecord u = state.Users.FirstOrDefault(x => x.Phone == phone && !x.Bot && x.Password == password)
                        ?? throw new RpcError(403, "Wrong phone or password");
                    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                    state.Sessions[token] = u.Id;
                    JsonObject info = state.UserInfo(u);
                    info["accessToken"] = token;
                    return new JsonObject { ["user"] = info };
                }

                case "profile_get":
                {
                    UserRecord u = state.User(Num(p, "id")) ?? throw new RpcError(404, "Unknown user");
                    return new JsonObject { ["user"] = state.UserInfo(u) };
                }

                case "profile_edit":
                {
                    string nickname = Str(p, "nickname") ?? "", password = Str(p, "password") ?? "";
                    if (nickname.Length < 4) throw new RpcError(400, "Nickname too short");
                    if (state.Users.Any(u => u != me && u.Nickname.Equals(nickname, StringComparison.OrdinalIgnoreCase))) throw new RpcError(409, "Nickname is taken");
                    ulong avatar = Num(p, "avatarId");
                    if (avatar != 0 && !state.Avatars.ContainsKey(avatar)) throw new RpcError(404, "Unknown avatar");
                    me.Nickname = nickname;
                    me.About = Str(p, "about") ?? "";
                    me.CountryId = (int)Num(p, "countryId");
                    me.AvatarId = avatar == 0 ? me.AvatarId : avatar;
                    if (password.Length > 0) me.Password = password;
                    return state.UserInfo(me);
                }

                case "balance_get":
                    return new JsonObject { ["balance"] = me.Balance };

                case "notification_list":
                    return new JsonObject { ["page"] = (int)Num(p, "page"), ["countPages"] = 1, ["perPage"] = PageSize, ["count"] = 0, ["list"] = new JsonArray() };

                case "game_room_list":
                {
                    int page = (int)Num(p, "page");
                    var rooms = state.Rooms;
                    return new JsonObject
                    {
                        ["page"] = page, ["totalPages"] = Pages(rooms), ["totalElements"] = rooms.Count, ["size"] = PageSize, ["content"] = Page(rooms, page),
                    };
                }

                case "game_room_search":
                {
                    int page = (int)Num(p, "page");
                    string query = Str(p, "query") ?? "";
                    var rooms = state.Rooms.Where(r => r.Name.Contains(query, StringComparison.OrdinalIgnoreCase)).ToList();
                    return new JsonObject
                    {
                        ["query"] = query, ["page"] = page, ["countPages"] = Pages(rooms), ["perPage"] = PageSize, ["count"] = rooms.Count, ["list"] = Page(rooms, page),
                    };
                }

                case "game_room_create":
                {
                    string name = Str(p, "name") ?? "", password = Str(p, "password");
                    bool privacy = Str(p, "privacy") == "1";
                    int type = (int)Num(p, "type");
                    byte capacity = (byte)Num(p, "capacity");
                    if (name.Length < 3 || state.Rooms.Any(r => r.Name.Equals(name, StringComparison.OrdinalIgnoreCase))) throw new RpcError(409, "This name of the room already exists");
                    if (privacy && (password ?? "").Length < 6) throw new RpcError(400, "Password too short");
                    if (!state.RoomTypes.Any(t => (int)t["type"] == type)) throw new RpcError(400, "Unknown room type");
                    if (capacity != 3 && capacity != 5 && capacity != 9) throw new RpcError(400, "Bad capacity");
                    RoomRecord room = state.AddRoom(name, privacy, type, (byte)Num(p, "unusedСardSuit"), capacity, privacy ? password : null, me.Id);
                    JsonObject info = state.RoomInfo(room);
                    info["password"] = room.Password;
                    info["updated"] = room.Created;
                    return info;
                }

                case "game_room_join":
                {
                    RoomRecord room = state.Room(Num(p, "id")) ?? throw new RpcError(404, "Unknown room");
                    if (room.Privacy && Str(p, "password") != room.Password) throw new RpcError(403, "Wrong room password");
                    if (!room.Seats.Contains(me.Id))
                    {
                        int seat = Array.IndexOf(room.Seats, 0UL);
                        if (seat < 0 || seat >= room.Capacity) throw new RpcError(409, "The room is full");
                        room.Seats[seat] = me.Id;
                    }
                    return new JsonObject { ["statusCode"] = 1, ["gameRoom"] = state.RoomInfo(room) };
                }

                case "help_get":
                    return state.Help.DeepClone();

                case "user_connection_list":
                {
                    var mine = state.Connections.Where(c => c.OwnerId == me.Id).ToList();
                    return new JsonObject
                    {
                        ["page"] = (int)Num(p, "page"), ["countPages"] = 1, ["perPage"] = mine.Count, ["count"] = mine.Count,
                        ["list"] = new JsonArray(mine.Select(c => (JsonNode)Link(c)).ToArray()),
                        ["userList"] = new JsonArray(mine.Select(c => (JsonNode)Friend(state.User(c.FriendId))).ToArray()),
                    };
                }

                case "user_connection_add":
                {
                    UserRecord friend = state.User(Num(p, "userFriendId")) ?? throw new RpcError(404, "Unknown user");
                    var c = new Connection { Id = state.NextId(), OwnerId = me.Id, FriendId = friend.Id, Created = State.Now() };
                    state.Connections.Add(c);
                    return Link(c);
                }

                case "user_connection_remove":
                {
                    ulong id = Num(p, "id");
                    int removed = state.Connections.RemoveAll(c => c.Id == id && c.OwnerId == me.Id);
                    if (removed == 0) throw new RpcError(404, "Unknown connection");
                    return new JsonObject { ["statusCode"] = 1 };
                }

                case "in-app_purchase":
                {
                    string token = Str(p, "transactionToken") ?? "";
                    bool paid = state.PaidPurchases.Remove(token);
                    if (paid) me.Balance += uint.TryParse(new string((Str(p, "productId") ?? "").Where(char.IsDigit).ToArray()), out uint chips) ? chips : 0;
                    return new JsonObject { ["balance"] = me.Balance, ["сonfirmation"] = paid ? 1 : 0, ["timestamp"] = State.Now() };
                }

                default:
                    throw new RpcError(-32601, "Method not found: " + method);
            }
        }

        static JsonObject Link(Connection c)
        {
            return new JsonObject { ["id"] = c.Id, ["userOwnerId"] = c.OwnerId, ["userFriendId"] = c.FriendId, ["created"] = c.Created, ["updated"] = c.Created };
        }

        /// <summary>The user as the connection list sends it: the flags as numbers, no avatar id.</summary>
        JsonObject Friend(UserRecord u)
        {
            JsonObject f = state.UserInfo(u);
            f["phoneValid"] = 1;
            f["licenceAccepted"] = 1;
            f.Remove("avatarId");
            return f;
        }

        static int Pages(List<RoomRecord> rooms) { return (rooms.Count + PageSize - 1) / PageSize; }

        JsonArray Page(List<RoomRecord> rooms, int page)
        {
            return new JsonArray(rooms.Skip((page - 1) * PageSize).Take(PageSize).Select(r => (JsonNode)state.RoomInfo(r)).ToArray());
        }

        /// <summary>avatar_upload: the image is kept and served at the path the answer gives.</summary>
        public JsonObject Upload(string fileName, byte[] bytes, string authorization)
        {
            ulong? user = UserOf(authorization);
            if (user == null) return new JsonObject { ["jsonrpc"] = "2.0", ["error"] = new JsonObject { ["code"] = 401, ["message"] = "Unauthorized" }, ["id"] = null };
            return state.Locked(() =>
            {
                ulong id = state.NextId();
                string file = id + System.IO.Path.GetExtension(fileName ?? ".png");
                state.Avatars[id] = (file, bytes, user.Value);
                ulong now = State.Now();
                return new JsonObject
                {
                    ["jsonrpc"] = "2.0", ["id"] = null,
                    ["result"] = new JsonObject { ["url"] = "avatars/" + file, ["id"] = id, ["userId"] = user.Value, ["created"] = now, ["updated"] = now },
                };
            });
        }
    }
}
