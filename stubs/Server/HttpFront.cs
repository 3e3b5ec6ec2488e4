// Stand-in server: the HTTP side — the login server LoginUI.cs calls (/official/login,
// /serverAction/list) and the resource update server ResUpdater.cs calls (/version.txt,
// /{resVersion}/Android/crc.txt, /{resVersion}/Android/{name}). Plain HTTP/1.1 GET, one request
// per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace StandIn
{
    internal class HttpFront
    {
        readonly StandInServer _server;
        readonly TcpListener _listener;

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public HttpFront(StandInServer server, int port)
        {
            _server = server;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            try { _listener.Stop(); } catch (Exception) { }
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);
                    var requestLine = reader.ReadLine();
                    if (requestLine == null)
                        return;
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
                    var parts = requestLine.Split(' ');
                    var (status, type, body) = parts.Length >= 2 && (parts[0] == "GET" || parts[0] == "HEAD")
                        ? Handle(parts[1])
                        : (405, "text/plain", Encoding.UTF8.GetBytes("method not allowed"));
                    var head = $"HTTP/1.1 {status} {(status == 200 ? "OK" : status == 404 ? "Not Found" : "Error")}\r\n" +
                               $"Content-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
                    var headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (parts[0] != "HEAD")
                        stream.Write(body, 0, body.Length);
                    stream.Flush();
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            }
        }

        (int, string, byte[]) Handle(string target)
        {
            string path = target, query = "";
            int q = target.IndexOf('?');
            if (q >= 0) { path = target.Substring(0, q); query = target.Substring(q + 1); }
            path = Uri.UnescapeDataString(path);
            var args = ParseQuery(query);
            _server.Log("HTTP GET " + target);

            if (path == "/official/login")
                return Json(_server.HttpLogin(Arg(args, "channelUname"), Arg(args, "pwd")));
            if (path == "/serverAction/list")
                return Json(new[] { _server.ServerEntry() }.Concat(_server.OtherServers).ToArray());

            var res = _server.Resources;
            if (path == "/version.txt")
                return (200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(res.VersionText()));
            var prefix = "/" + res.ResVersion() + "/Android/";
            if (path.StartsWith(prefix, StringComparison.Ordinal))
            {
                var name = path.Substring(prefix.Length);
                if (name == "crc.txt")
                    return (200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(res.CrcText()));
                var file = res.FindFile(name);
                if (file != null)
                    return (200, "application/octet-stream", File.ReadAllBytes(file));
            }
            return (404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }

        static (int, string, byte[]) Json(object o) =>
            (200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(o,
                new JsonSerializerOptions { IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));

        static string Arg(Dictionary<string, string> args, string name) => args.TryGetValue(name, out var v) ? v : null;

        static Dictionary<string, string> ParseQuery(string query)
        {
            var d = new Dictionary<string, string>();
            foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                var value = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                d[key] = value;
            }
            return d;
        }
    }
}
