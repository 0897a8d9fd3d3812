// Stand-in for the Unity SocketIO asset's SocketIOComponent: it hands the connection on to the
// SocketIOClient package (Engine.IO 4 over WebSocket) and delivers received events to the
// handlers on the main thread, in Update, as Unity code expects.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SocketIOClient.Common;
using UnityEngine;
using UnityEngine.Networking;

namespace SocketIO
{
    public class SocketIOComponent : MonoBehaviour
    {
        public string url = "ws://127.0.0.1:4567/socket.io/?EIO=4&transport=websocket";

        readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        readonly ConcurrentQueue<SocketIOEvent> received = new ConcurrentQueue<SocketIOEvent>();
        SocketIOClient.SocketIO client;
        Task sending = Task.CompletedTask;

        public bool IsConnected { get { return client != null && client.Connected; } }

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!handlers.TryGetValue(ev, out var list)) handlers[ev] = list = new List<Action<SocketIOEvent>>();
            list.Add(callback);
        }

        /// <summary>Connects to url, mapped by GAME_SERVER.</summary>
        void Start()
        {
            var uri = new Uri(ServerAddress.Map(url));
            var server = new UriBuilder(uri.Scheme == "wss" ? "https" : "http", uri.Host, uri.Port).Uri;
            // Start always connects, with no autoConnect switch, and with reconnection off a
            // dropped link stays down; the asset's component connects only when autoConnect is set
            // and keeps trying to reconnect.
            client = new SocketIOClient.SocketIO(server, new SocketIOClient.SocketIOOptions
            {
                Path = uri.AbsolutePath.TrimEnd('/'),
                Transport = TransportProtocol.WebSocket,
                EIO = EngineIO.V4,
                Reconnection = false,
            });
            client.OnConnected += (s, e) => received.Enqueue(new SocketIOEvent("open"));
            client.OnDisconnected += (s, reason) =>
            {
                received.Enqueue(new SocketIOEvent("close", new JSONObject(Newtonsoft.Json.JsonConvert.SerializeObject(reason))));
                received.Enqueue(new SocketIOEvent("disconnect", new JSONObject(Newtonsoft.Json.JsonConvert.SerializeObject(reason))));
            };
            client.OnError += (s, error) => received.Enqueue(new SocketIOEvent("error", new JSONObject(Newtonsoft.Json.JsonConvert.SerializeObject(error))));
            client.OnAny((name, ctx) =>
            {
                JArray frame = JArray.Parse(ctx.RawText);
                string data = frame.Count > 1 ? frame[1].ToString(Newtonsoft.Json.Formatting.None) : "null";
                received.Enqueue(new SocketIOEvent(name, new JSONObject(data)));
                return Task.CompletedTask;
            });
            sending = client.ConnectAsync().ContinueWith(t =>
            {
                if (t.IsFaulted) received.Enqueue(new SocketIOEvent("error", new JSONObject(Newtonsoft.Json.JsonConvert.SerializeObject(t.Exception.GetBaseException().Message))));
            });
        }

        void Update()
        {
            while (received.TryDequeue(out SocketIOEvent e))
            {
                if (!handlers.TryGetValue(e.name, out var list)) continue;
                foreach (Action<SocketIOEvent> h in list.ToArray()) h(e);
            }
        }

        /// <summary>Sends the JSON text as the event's data, in the order of the calls.</summary>
        public void EmitJSON(string ev, string json)
        {
            JsonElement data = JsonDocument.Parse(json).RootElement.Clone();
            lock (this)
            {
                sending = sending.ContinueWith(_ => IsConnected ? client.EmitAsync(ev, new object[] { data }) : Task.CompletedTask).Unwrap();
            }
        }

        public void Close()
        {
            SocketIOClient.SocketIO c = client;
            if (c == null) return;
            lock (this)
            {
                sending = sending.ContinueWith(_ => c.Connected ? c.DisconnectAsync() : Task.CompletedTask).Unwrap();
            }
        }

        void OnDestroy()
        {
            Close();
        }
    }
}
