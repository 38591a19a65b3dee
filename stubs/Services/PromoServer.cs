// Stand-in for the promo-settings server: a plain HTTP server on loopback that serves the files of
// the promo/ folder shipped beside it. The game reaches it as its HTTP proxy, so the request line
// carries the full address; only the path is used.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Promo
{
    public sealed class PromoServer
    {
        private readonly TcpListener _listener;
        private readonly string _root = Path.Combine(AppContext.BaseDirectory, "promo");

        private PromoServer()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
        }

        public string Address { get { return "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/"; } }

        public static PromoServer Start()
        {
            var server = new PromoServer();
            server._listener.Start();
            Task.Run(server.Accept);
            return server;
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var request = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                var parts = request.Split(' ');
                var path = parts.Length > 1 ? parts[1] : "/";
                if (Uri.TryCreate(path, UriKind.Absolute, out var uri)) path = uri.AbsolutePath;
                var file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(path).TrimStart('/')));
                byte[] body;
                string status;
                if (file.StartsWith(_root + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                    status = "200 OK";
                }
                else
                {
                    body = Encoding.ASCII.GetBytes("not found");
                    status = "404 Not Found";
                }
                var head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", status, body.Length));
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
