// Stand-in server: the game's login, resource and game servers in one program, usable from the
// command line (Program.cs) and in-process from tests. Listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PBProtocol;
using protobuf;

namespace StandIn
{
    public class ServerOptions
    {
        /// <summary>HTTP port (login and resources); 0 picks a free port.</summary>
        public int HttpPort = 8900;
        /// <summary>TCP game server port; 0 picks a free port.</summary>
        public int TcpPort = 9000;
        /// <summary>The folder served as resources, and whose "data" bundle holds the tables.</summary>
        public string Folder = DefaultFolder();
        /// <summary>Seed of the server's dice (fish, twinkle, line break, wheel); null: time based.</summary>
        public int? Seed;
        /// <summary>Gold of a new player.</summary>
        public int StartGold = 1000;
        /// <summary>Fish in the scene on enter or refresh.</summary>
        public int SceneFishCount = 6;
        /// <summary>Seconds the fisherman is away after his task's reward is taken.</summary>
        public int FishManAwaySeconds = 300;
        /// <summary>Chance in percent that a caught fish is its twinkle kind (before boosts).</summary>
        public int TwinkleChance = 10;
        /// <summary>Seconds an open set of tasks stays before the fisherman brings new ones.</summary>
        public int TaskStaySeconds = 1800;
        /// <summary>Tasks the fisherman gives.</summary>
        public int TaskCount = 3;
        /// <summary>Write what happens to the console.</summary>
        public bool Verbose;

        /// <summary>The repo's StreamingAssets/: the first one found going up from the program's folder.</summary>
        public static string DefaultFolder()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "StreamingAssets");
                    if (Directory.Exists(candidate) && File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                        return candidate;
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        }
    }

    public class StandInServer : IDisposable
    {
        public const string Host = "127.0.0.1";
        /// <summary>Game server id given by the login and the server list.</summary>
        public const int GameServerId = 1;
        /// <summary>HTTP login success, as LoginUI checks it.</summary>
        public const int LoginOk = 1;

        public ServerOptions Options { get; }
        public GameTables Tables { get; private set; }
        public ResourceFolder Resources { get; }
        public int HttpPort => _http.Port;
        public int TcpPort => ((IPEndPoint)_tcp.LocalEndpoint).Port;
        /// <summary>http://127.0.0.1:{HttpPort}: the login and resource server address.</summary>
        public string HttpAddress => "http://" + Host + ":" + HttpPort;

        /// <summary>The server's clock (boosts, cooldowns, the fisherman's return); a test may set it to move time on.</summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

        /// <summary>False leaves every ReqHeart unanswered, as a server that stopped responding.</summary>
        public bool AnswerHeart { get; set; } = true;

        /// <summary>Raised on a connection's thread for every request handled (user name, id, message).</summary>
        public event Action<string, PBProtocol.PBProtocol, object> Received;

        readonly HttpFront _http;
        readonly TcpListener _tcp;
        readonly Dictionary<string, PlayerState> _players = new Dictionary<string, PlayerState>();
        readonly List<Connection> _connections = new List<Connection>();
        readonly GameRules _rules;
        int _nextAccId = 10001;
        volatile bool _running;

        public StandInServer(ServerOptions options = null)
        {
            Options = options ?? new ServerOptions();
            Resources = new ResourceFolder(Options.Folder);
            Tables = GameTables.Load(Path.Combine(Resources.Root, "data"));
            _http = new HttpFront(this, Options.HttpPort);
            _tcp = new TcpListener(IPAddress.Loopback, Options.TcpPort);
            _rules = new GameRules(this, Options.Seed.HasValue ? new Random(Options.Seed.Value) : new Random());
        }

        /// <summary>A server for tests: serves that folder on free loopback ports, already started.</summary>
        public static StandInServer Start(string folder, int? seed = null)
        {
            var server = new StandInServer(new ServerOptions { HttpPort = 0, TcpPort = 0, Folder = folder ?? ServerOptions.DefaultFolder(), Seed = seed });
            server.Start();
            return server;
        }

        public void Start()
        {
            _running = true;
            _http.Start();
            _tcp.Start();
            Task.Run(AcceptLoop);
            Log($"stand-in server: http {HttpAddress}, tcp {Host}:{TcpPort}, folder {Resources.Root}");
        }

        public void Stop()
        {
            _running = false;
            _http.Stop();
            try { _tcp.Stop(); } catch (Exception) { }
            lock (_connections)
            {
                foreach (var c in _connections)
                    c.Close();
                _connections.Clear();
            }
        }

        public void Dispose() => Stop();

        internal void Log(string text)
        {
            if (Options.Verbose)
                Console.WriteLine(text);
        }

        // ---------------------------------------------------------------- HTTP login

        /// <summary>
        /// /official/login: the first login of a name sets its password (a guest's is "y"); a later
        /// login with another password is refused with the tips code of invalid login data.
        /// </summary>
        internal Dictionary<string, object> HttpLogin(string name, string password)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
                return new Dictionary<string, object> { ["code"] = RefusedLoginCode() };
            PlayerState p;
            lock (_players)
            {
                if (!_players.TryGetValue(name, out p))
                {
                    p = new PlayerState { UserName = name, Password = password, AccId = _nextAccId++ };
                    _rules.NewPlayer(p);
                    _players[name] = p;
                }
            }
            lock (p)
            {
                if (p.Password != password)
                    return new Dictionary<string, object> { ["code"] = RefusedLoginCode() };
                p.SessionKey = Guid.NewGuid().ToString("N");
                return new Dictionary<string, object>
                {
                    ["code"] = LoginOk, ["id"] = GameServerId, ["ip"] = Host, ["port"] = TcpPort,
                    ["sessionKey"] = p.SessionKey, ["username"] = p.UserName, ["accId"] = p.AccId,
                    ["inputName"] = p.Info.nick_name, ["name"] = p.UserName, ["status"] = 0,
                };
            }
        }

        /// <summary>The code a refused login carries: "login data invalid" of the tips table.</summary>
        public int RefusedLoginCode() => Tables.tips.Contains(2000) || Tables.tips.Count == 0 ? 2000 : Tables.tips.First(t => t != LoginOk);

        /// <summary>Entries /serverAction/list gives after this server's own (fields of Engine.serverAck); a test may add some.</summary>
        public List<Dictionary<string, object>> OtherServers { get; } = new List<Dictionary<string, object>>();

        /// <summary>This server's entry of /serverAction/list (fields of Engine.serverAck).</summary>
        internal Dictionary<string, object> ServerEntry() => new Dictionary<string, object>
        {
            ["id"] = GameServerId, ["ip"] = Host, ["name"] = "127.0.0.1", ["old"] = 0,
            ["port"] = TcpPort, ["showid"] = GameServerId, ["status"] = 0,
        };

        // ---------------------------------------------------------------- TCP

        async Task AcceptLoop()
        {
            while (_running)
            {
                TcpClient client;
                try { client = await _tcp.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                var c = new Connection(client);
                lock (_connections)
                    _connections.Add(c);
                var thread = new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "stand-in session" };
                thread.Start();
            }
        }

        void ReadLoop(Connection c)
        {
            while (c.Read(out short seq, out short id, out byte[] body))
            {
                try
                {
                    _rules.Handle(c, seq, (PBProtocol.PBProtocol)id, body);
                }
                catch (Exception e)
                {
                    Console.WriteLine("stand-in server: message " + id + " failed: " + e);
                }
            }
            c.Close();
            var p = c.Player;
            if (p != null)
                lock (p)
                    if (p.Connection == c)
                        p.Connection = null;
            lock (_connections)
                _connections.Remove(c);
            Log("connection closed" + (p != null ? " (" + p.UserName + ")" : ""));
        }

        internal void RaiseReceived(PlayerState p, PBProtocol.PBProtocol id, object msg) => Received?.Invoke(p?.UserName, id, msg);

        internal PlayerState FindBySession(string userName, string sessionKey)
        {
            lock (_players)
                return _players.TryGetValue(userName ?? "", out var p) && p.SessionKey != null && p.SessionKey == sessionKey ? p : null;
        }

        /// <summary>
        /// Sends a message to the player's connection with the next server seq, and keeps it until the
        /// client acknowledges it (ReqHeart / ReqReLogin), to resend it after a relogin.
        /// </summary>
        internal bool Send(PlayerState p, PBProtocol.PBProtocol id, object message)
        {
            byte[] frame;
            Connection c;
            lock (p)
            {
                p.ServerSeq = (short)(p.ServerSeq == short.MaxValue ? 1 : p.ServerSeq + 1);
                frame = Connection.Frame(p.ServerSeq, (short)id, message);
                p.Unacked.Add((p.ServerSeq, frame));
                c = p.Connection;
            }
            Log($"-> {p.UserName} {id}");
            return c != null && c.Write(frame);
        }

        /// <summary>Sends a reply that takes no seq of its own (AckHeart, AckReLogin): it carries the last one.</summary>
        internal bool SendUncounted(Connection c, PlayerState p, PBProtocol.PBProtocol id, object message)
        {
            short seq;
            lock (p) seq = p.ServerSeq;
            return c.Write(Connection.Frame(seq, (short)id, message));
        }

        // ---------------------------------------------------------------- API for tests

        /// <summary>The crc that crc.txt lists for a served file (null when the file is not served).</summary>
        public string Crc(string name) => Resources.Files().Find(e => e.name == name)?.crc;

        /// <summary>The player of that user name (null if none has logged in over HTTP).</summary>
        public PlayerState GetPlayer(string userName)
        {
            lock (_players)
                return _players.TryGetValue(userName ?? "", out var p) ? p : null;
        }

        /// <summary>All players known, in no order.</summary>
        public List<PlayerState> Players
        {
            get { lock (_players) return _players.Values.ToList(); }
        }

        /// <summary>The players with an open game connection.</summary>
        public List<PlayerState> OnlinePlayers => Players.Where(p => p.Online).ToList();

        /// <summary>Changes a player's state under its lock; with <paramref name="push"/> the client is told the new profile and bag.</summary>
        public void ModifyPlayer(string userName, Action<PlayerState> change, bool push = true)
        {
            var p = GetPlayer(userName) ?? throw new ArgumentException("no player " + userName);
            lock (p)
                change(p);
            if (push)
                _rules.PushState(p);
        }

        /// <summary>Pushes any message to a player (false when the player is not connected).</summary>
        public bool Push(string userName, PBProtocol.PBProtocol id, object message)
        {
            var p = GetPlayer(userName);
            return p != null && p.Online && Send(p, id, message);
        }

        public bool PushDisconnect(string userName, int code) =>
            Push(userName, PBProtocol.PBProtocol.AckDisconnect, new AckDisconnect { code = code });

        public bool PushTips(string userName, int? tipsId, string content = null) =>
            Push(userName, PBProtocol.PBProtocol.AckTips, new AckTips { tips_id = tipsId, tips_content = content });

        public bool PushReddot(string userName, int uiId, int state) =>
            Push(userName, PBProtocol.PBProtocol.AckReddot, new AckReddot { ui_id = uiId, state = state });

        public bool PushNotifyFish(string userName, int type, int? fishId, int? boxId = null) =>
            Push(userName, PBProtocol.PBProtocol.AckNotifyFish, new AckNotifyFish { type = type, fish_id = fishId, box_id = boxId });

        /// <summary>Adds fish of these sizes to the player's scene and tells the client (AckAddFish).</summary>
        public bool PushAddFish(string userName, params int[] sizes)
        {
            var p = GetPlayer(userName);
            if (p == null)
                return false;
            var ack = new AckAddFish();
            lock (p)
            {
                p.SceneFish.AddRange(sizes);
                ack.fish_size.AddRange(sizes);
            }
            return p.Online && Send(p, PBProtocol.PBProtocol.AckAddFish, ack);
        }

        /// <summary>Closes the player's game connection from the server side (the session stays known for a relogin).</summary>
        public bool DropConnection(string userName)
        {
            var p = GetPlayer(userName);
            Connection c;
            if (p == null)
                return false;
            lock (p)
                c = p.Connection;
            if (c == null)
                return false;
            c.Close();
            return true;
        }

        /// <summary>Forgets the player's session: a relogin with it is then refused.</summary>
        public void EndSession(string userName)
        {
            var p = GetPlayer(userName);
            if (p != null)
                lock (p)
                    p.SessionKey = null;
        }
    }
}
