// Stand-in for the game's server: its state, kept in memory and seeded from the files in Data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class UserRecord
    {
        public ulong Id;
        public string Phone, Password, Nickname, About = "", Lang;
        public int CountryId;
        public uint Balance;
        public ulong? AvatarId;
        public long GameTime;
        public ulong GameCount;
        public bool Bot;
        public ulong Created;
    }

    public class RoomRecord
    {
        public ulong Id;
        public string Name, Password;
        public bool Privacy;
        public int Type;
        public byte UnusedCardSuit, Capacity;
        public ulong OwnerId;
        public ulong Created;
        public readonly ulong[] Seats = new ulong[9];
        public readonly Dictionary<ulong, uint> TableBalance = new Dictionary<ulong, uint>();

        /// <summary>The chips that the user has brought to this table.</summary>
        public uint Chips(ulong user) { return TableBalance.TryGetValue(user, out uint b) ? b : 0; }
    }

    public class Connection
    {
        public ulong Id, OwnerId, FriendId, Created;
    }

    public class State
    {
        readonly object gate = new object();
        ulong nextId = 1;
        public readonly List<UserRecord> Users = new List<UserRecord>();
        public readonly List<RoomRecord> Rooms = new List<RoomRecord>();
        public readonly List<Connection> Connections = new List<Connection>();
        public readonly Dictionary<string, ulong> Sessions = new Dictionary<string, ulong>();
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        public readonly Dictionary<ulong, (string file, byte[] bytes, ulong user)> Avatars = new Dictionary<ulong, (string, byte[], ulong)>();
        public readonly HashSet<string> PaidPurchases = new HashSet<string>();
        public readonly JsonArray Countries, RoomTypes, Help;

        public State(string dataDir)
        {
            JsonNode Read(string f) => JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, f)));
            Countries = Read("countries.json").AsArray();
            RoomTypes = Read("room_types.json").AsArray();
            Help = Read("help.json").AsArray();
            foreach (JsonNode u in Read("users.json").AsArray())
            {
                Users.Add(new UserRecord
                {
                    Id = NextId(), Phone = (string)u["phone"], Password = (string)u["password"], Nickname = (string)u["nickname"],
                    CountryId = (int)u["countryId"], Balance = (uint)u["balance"], Bot = u["bot"] != null && (bool)u["bot"], Created = Now(),
                });
            }
            foreach (JsonNode r in Read("rooms.json").AsArray())
            {
                AddRoom((string)r["name"], (bool)r["privacy"], (int)r["type"], (byte)(int)r["unusedCardSuit"], (byte)(int)r["capacity"], (string)r["password"], 0);
            }
        }

        public T Locked<T>(Func<T> f) { lock (gate) return f(); }

        public ulong NextId() { lock (gate) return nextId++; }

        public static ulong Now() { return (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        public UserRecord Bot { get { return Users.First(u => u.Bot); } }

        public UserRecord User(ulong id) { return Users.FirstOrDefault(u => u.Id == id); }

        public RoomRecord Room(ulong id) { return Rooms.FirstOrDefault(r => r.Id == id); }

        /// <summary>Every room seats the house's bot, so that a hand has an opponent.</summary>
        public RoomRecord AddRoom(string name, bool privacy, int type, byte suit, byte capacity, string password, ulong owner)
        {
            var room = new RoomRecord
            {
                Id = NextId(), Name = name, Privacy = privacy, Type = type, UnusedCardSuit = suit, Capacity = capacity,
                Password = password, OwnerId = owner, Created = Now(),
            };
            room.Seats[0] = Bot.Id;
            Rooms.Add(room);
            return room;
        }

        /// <summary>A test's own call: the store's check of this purchase answers paid from now on.</summary>
        public void MarkPaid(string transactionToken) { lock (gate) PaidPurchases.Add(transactionToken); }

        public JsonObject RoomType(int type)
        {
            return (JsonObject)RoomTypes.First(t => (int)t["type"] == type).DeepClone();
        }

        public JsonObject RoomInfo(RoomRecord r)
        {
            var o = new JsonObject
            {
                ["id"] = r.Id, ["name"] = r.Name, ["created"] = r.Created, ["privacy"] = r.Privacy, ["type"] = r.Type,
                ["unusedСardSuit"] = r.UnusedCardSuit, ["capacity"] = r.Capacity, ["playersCount"] = r.Seats.Count(s => s != 0),
                ["userOwnerId"] = r.OwnerId, ["type_info"] = RoomType(r.Type),
            };
            for (int i = 0; i < 9; i++)
            {
                UserRecord u = r.Seats[i] == 0 ? null : User(r.Seats[i]);
                o["userPlayer" + (i + 1)] = u == null ? null : new JsonObject
                {
                    ["id"] = u.Id, ["avatarURI"] = AvatarUri(u), ["phone"] = u.Phone, ["nickname"] = u.Nickname,
                };
            }
            return o;
        }

        public string AvatarUri(UserRecord u)
        {
            return u.AvatarId is ulong id && Avatars.TryGetValue(id, out var a) ? "avatars/" + a.file : null;
        }

        /// <summary>The user as profile_edit answers it; sign_in and profile_get wrap it in "user".</summary>
        public JsonObject UserInfo(UserRecord u)
        {
            return new JsonObject
            {
                ["id"] = u.Id, ["phone"] = u.Phone, ["phoneValid"] = true, ["countryId"] = u.CountryId, ["nickname"] = u.Nickname,
                ["about"] = u.About, ["licenceAccepted"] = true, ["avatarURI"] = AvatarUri(u), ["avatarId"] = u.AvatarId,
                ["lang"] = u.Lang, ["gameTime"] = u.GameTime, ["gameCount"] = u.GameCount, ["gameStatusId"] = 1,
                ["created"] = u.Created, ["updated"] = u.Created,
            };
        }
    }
}
