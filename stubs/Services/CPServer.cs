// Stand-in for the maker's cross-promotion servers (the config API and the resource file host): a
// tiny HTTP/1.1 server on 127.0.0.1 serving a folder. A POST to /p answers the file p.json, a GET or
// HEAD of /p the file p (a GET honours "Range: bytes=N-"); anything else is 404. Every request is logged.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityStandIn;

namespace SelbeRix.Ads
{
    public static class CPServer
    {
        private static TcpListener listener;
        private static string root;

        /// <summary>Serves the folder (started once, on an ephemeral port) and maps the game's hosts to it.</summary>
        public static int Start(string folder)
        {
            root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Task.Run(Accept);
            }
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            WebHosts.Ports["cp-api.example"] = port;
            WebHosts.Ports["cp-res.example"] = port;
            return port;
        }

        private static async Task Accept()
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var head = new StringBuilder();
                while (!head.ToString().EndsWith("\r\n\r\n"))
                {
                    int b = stream.ReadByte();
                    if (b < 0) return;
                    head.Append((char)b);
                }
                string[] lines = head.ToString().Split("\r\n");
                string[] request = lines[0].Split(' ');
                string method = request[0];
                string path = request[1].StartsWith("/") ? request[1] : new Uri(request[1]).PathAndQuery;
                path = Uri.UnescapeDataString(path.Split('?')[0]);
                int length = 0;
                long from = 0;
                bool ranged = false;
                foreach (string line in lines)
                {
                    int colon = line.IndexOf(':');
                    if (colon < 0) continue;
                    string name = line.Substring(0, colon).Trim().ToLowerInvariant();
                    string value = line.Substring(colon + 1).Trim();
                    if (name == "content-length") length = int.Parse(value);
                    if (name == "range" && value.StartsWith("bytes="))
                    {
                        ranged = true;
                        from = long.Parse(value.Substring(6).Split('-')[0]);
                    }
                }
                byte[] body = new byte[length];
                for (int read = 0; read < length;)
                {
                    int n = stream.Read(body, read, length - read);
                    if (n <= 0) return;
                    read += n;
                }

                string file = Path.GetFullPath(root + path.TrimStart('/') + (method == "POST" ? ".json" : ""));
                bool found = (method == "GET" || method == "HEAD" || method == "POST") && file.StartsWith(root) && File.Exists(file);
                byte[] data = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
                ranged = found && ranged && method == "GET" && from < data.Length;
                int status = !found ? 404 : ranged ? 206 : 200;
                var reply = new StringBuilder("HTTP/1.1 " + status + (status == 404 ? " Not Found" : status == 206 ? " Partial Content" : " OK") + "\r\n");
                reply.Append("Content-Type: " + (file.EndsWith(".json") ? "application/json" : "application/octet-stream") + "\r\n");
                if (ranged)
                {
                    reply.Append("Content-Range: bytes " + from + "-" + (data.Length - 1) + "/" + data.Length + "\r\n");
                    data = data.AsSpan((int)from).ToArray();
                }
                reply.Append("Content-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
                // Logged before the answer, so the log holds the request by the time the game has its answer.
                Debug.Log("cp-server: " + method + " " + path + " " + status + (method == "POST" ? " " + Encoding.UTF8.GetString(body) : ""));
                byte[] bytes = Encoding.ASCII.GetBytes(reply.ToString());
                stream.Write(bytes, 0, bytes.Length);
                if (method != "HEAD") stream.Write(data, 0, data.Length);
            }
        }
    }
}
