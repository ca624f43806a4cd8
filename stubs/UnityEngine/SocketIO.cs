// Stand-in for BestHTTP's Socket.IO client: one WebSocket to the game's server, each text frame a JSON array [event, args...].
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BestHTTP.SocketIO.Transports
{
    /// <summary>
    /// A SocketManager opens one ClientWebSocket on a worker task. Emits made before it opens wait
    /// in a list, then all sends are chained in order on one task. Received frames are read to
    /// their end, parsed, decoded to plain objects and posted through the host to the main thread,
    /// where handlers run unless that connection was closed or replaced. The gate lock guards the
    /// pending list and the switch to open between the threads.
    /// </summary>
    public enum TransportTypes { Polling, WebSocket }
}

namespace BestHTTP.SocketIO
{
    using BestHTTP.SocketIO.Transports;

    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);

    public enum SocketIOEventTypes { Unknown = -1, Connect = 0, Disconnect = 1, Error = 4 }

    public enum SocketIOErrors { Unknown = 0, Internal = 5, User = 6 }

    public sealed class SocketOptions
    {
        /// <summary>
        /// Reconnection, ReconnectionAttempts and ConnectWith are never read: the stub always uses
        /// a WebSocket and never reconnects on its own, unlike BestHTTP.
        /// </summary>
        public bool AutoConnect { get; set; } = true;
        public bool Reconnection { get; set; } = true;
        public int ReconnectionAttempts { get; set; } = int.MaxValue;
        public TransportTypes ConnectWith { get; set; } = TransportTypes.Polling;
    }

    public sealed class Packet { }

    public sealed class Error
    {
        public Error(SocketIOErrors code, string msg)
        {
            Code = code;
            Message = msg;
        }

        public SocketIOErrors Code { get; private set; }
        public string Message { get; private set; }

        public override string ToString() => $"Code: {Code} Message: \"{Message}\"";
    }

    public sealed class Socket
    {
        readonly SocketManager manager;
        readonly Dictionary<string, List<SocketIOCallback>> handlers = new Dictionary<string, List<SocketIOCallback>>();

        internal Socket(SocketManager manager) => this.manager = manager;

        public void On(string eventName, SocketIOCallback callback)
        {
            if (!handlers.TryGetValue(eventName, out var list)) handlers[eventName] = list = new List<SocketIOCallback>();
            list.Add(callback);
        }

        public void On(SocketIOEventTypes type, SocketIOCallback callback) => On(type.ToString().ToLowerInvariant(), callback);

        public Socket Emit(string eventName, params object[] args)
        {
            var frame = new List<object> { eventName };
            frame.AddRange(args);
            manager.Send(JsonConvert.SerializeObject(frame));
            return this;
        }

        internal SocketIOCallback[] Handlers(string eventName) => handlers.TryGetValue(eventName, out var list) ? list.ToArray() : new SocketIOCallback[0];

        internal void Call(SocketIOCallback[] list, object[] args)
        {
            // Each callback gets a new empty Packet along with the decoded arguments, whereas
            // BestHTTP's packet carries the payload.
            foreach (var callback in list) callback(this, new Packet(), args);
        }

        internal void Clear() => handlers.Clear();
    }

    public sealed class SocketManager
    {
        sealed class Connection
        {
            public readonly ClientWebSocket ws = new ClientWebSocket();
            public volatile bool open;
            public bool closed;
            public Task sending = Task.CompletedTask;
        }

        readonly Uri uri;
        readonly object gate = new object();
        readonly List<string> pending = new List<string>(); // emits made while opening, sent on open
        Connection conn; // main thread only

        public SocketManager(Uri uri, SocketOptions options)
        {
            this.uri = new UriBuilder(uri) { Scheme = uri.Scheme == "https" || uri.Scheme == "wss" ? "wss" : "ws" }.Uri;
            Socket = new Socket(this);
            if (options.AutoConnect) Open();
        }

        public Socket Socket { get; }

        public void Open()
        {
            if (conn != null) return;
            var c = conn = new Connection();
            Task.Run(() => Run(c));
        }

        // Raises "disconnect" if the socket was open, then forgets all handlers; Open connects again.
        public void Close()
        {
            var c = conn;
            conn = null;
            if (c != null)
            {
                lock (gate)
                {
                    pending.Clear();
                    c.closed = true;
                    if (c.open)
                    {
                        var list = Socket.Handlers("disconnect");
                        UnityEngine.Host.Post(() => Socket.Call(list, new object[0]));
                        c.sending = c.sending.ContinueWith(_ => c.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None)).Unwrap();
                    }
                    else c.ws.Abort();
                    c.open = false;
                }
            }
            Socket.Clear();
        }

        internal void Send(string frame)
        {
            lock (gate)
            {
                if (conn == null) return; // closed: dropped
                if (conn.open) Queue(conn, frame);
                else pending.Add(frame);
            }
        }

        static void Queue(Connection c, string frame)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(frame);
            c.sending = c.sending.ContinueWith(_ => c.ws.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
        }

        // Runs the handlers on the main thread, unless this connection was closed or replaced meanwhile.
        // "end" marks the connection gone (failed or dropped by the server), so Open connects again.
        void Post(Connection c, bool end, string eventName, params object[] args) => UnityEngine.Host.Post(() =>
        {
            if (conn != c) return;
            if (end)
            {
                conn = null;
                lock (gate) pending.Clear();
            }
            Socket.Call(Socket.Handlers(eventName), args);
        });

        async Task Run(Connection c)
        {
            try
            {
                await c.ws.ConnectAsync(uri, CancellationToken.None);
            }
            catch (Exception e)
            {
                Post(c, true, "error", new Error(SocketIOErrors.Internal, e.Message));
                return;
            }
            lock (gate)
            {
                if (c.closed) return;
                c.open = true;
                foreach (string frame in pending) Queue(c, frame);
                pending.Clear();
            }
            Post(c, false, "connect");
            try
            {
                var buffer = new byte[8192];
                var message = new MemoryStream();
                while (true)
                {
                    WebSocketReceiveResult r = await c.ws.ReceiveAsync(buffer, CancellationToken.None);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        if (c.ws.State == WebSocketState.CloseReceived) await c.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        break;
                    }
                    message.Write(buffer, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var reader = new JsonTextReader(new StringReader(Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length))) { DateParseHandling = DateParseHandling.None };
                    message.SetLength(0);
                    var array = (JArray)JToken.ReadFrom(reader);
                    var args = new object[array.Count - 1];
                    for (int i = 1; i < array.Count; i++) args[i - 1] = Decode(array[i]);
                    Post(c, false, (string)array[0], args);
                }
            }
            catch (Exception) { }
            c.open = false;
            Post(c, true, "disconnect");
        }

        // JSON object -> Dictionary<string,object>, array -> List<object>, number -> double, string, bool, null.
        static object Decode(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var d = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)t).Properties()) d[p.Name] = Decode(p.Value);
                    return d;
                case JTokenType.Array:
                    var l = new List<object>();
                    foreach (JToken e in (JArray)t) l.Add(Decode(e));
                    return l;
                case JTokenType.Integer:
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Boolean: return t.Value<bool>();
                case JTokenType.Null: return null;
                default: return t.ToString();
            }
        }
    }
}
