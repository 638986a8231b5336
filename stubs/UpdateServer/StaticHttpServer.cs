// Stand-in for the product's update server (the server the DIPUS.xml paths name). It serves the
// files of one folder over plain HTTP on 127.0.0.1, on a free port: the app file,
// component{GUID}.xml and the packages. GET only, one request per connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public sealed class StaticHttpServer : IDisposable
    {
        private readonly string _root;
        private readonly TcpListener _listener;
        private readonly Thread _thread;

        public StaticHttpServer(string rootFolder)
        {
            _root = Path.GetFullPath(rootFolder);
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            _thread = new Thread(AcceptLoop) { IsBackground = true };
            _thread.Start();
        }

        // host:port, the form DIPUS.xml paths start with.
        public string HostAndPort
        {
            get { return "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
                    string header;
                    while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                    {
                    }
                    string file = requestLine.Length >= 2 && requestLine[0] == "GET" ? MapPath(requestLine[1]) : null;
                    if (file == null || !File.Exists(file))
                    {
                        Respond(stream, "404 Not Found", Encoding.ASCII.GetBytes("Not Found"));
                    }
                    else
                    {
                        Respond(stream, "200 OK", File.ReadAllBytes(file));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        // The file under the root folder that the request path names, or null when it leaves the folder.
        private string MapPath(string target)
        {
            int query = target.IndexOfAny(new[] { '?', '#' });
            string path = Uri.UnescapeDataString(query < 0 ? target : target.Substring(0, query)).TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(_root, path.Replace('/', Path.DirectorySeparatorChar)));
            return full.StartsWith(_root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? full : null;
        }

        private static void Respond(Stream stream, string status, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
