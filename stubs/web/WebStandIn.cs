// Stand-in for the web sites the program fetches (item and description pages, the supplier's
// login and shop listings, image hosts). It is an HTTP proxy on 127.0.0.1: the program reaches it
// through http_proxy, and each GET of http://<host>/<path> is answered with the file
// sites/<host>/<path> (index.html for a path ending in "/"; the query is not used). A POST of the
// login form to the supplier's /c/user/ answers as the site does.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebStandIn
{
    /// <summary>
    /// Accepts loopback connections on the port given as the first argument and serves each one on
    /// its own thread: one request is read, then one answer is written with Connection: close. The
    /// answer is a file from the sites folder (the second argument, default "sites"), a JSON login
    /// reply for POST, or a 404 page.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string sites = Path.GetFullPath(args.Length > 1 ? args[1] : "sites");
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("web stand-in on 127.0.0.1:" + port + " serving " + sites);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, sites)).Start();
            }
        }

        private static void Serve(TcpClient client, string sites)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    string[] request = ReadLine(stream).Split(' ');
                    if (request.Length < 3)
                    {
                        return;
                    }
                    int length = 0;
                    for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        {
                            length = int.Parse(line.Substring(15).Trim());
                        }
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        read += stream.Read(body, read, length - read);
                    }
                    Uri uri = new Uri(request[1]);
                    if (request[0] == "POST")
                    {
                        bool login = uri.AbsolutePath == "/c/user/" && Encoding.UTF8.GetString(body).StartsWith("m=submitLogin&");
                        // Every POST gets 200 and a fresh session cookie, whatever the path; only
                        // the body's code, 0 or 1, tells success from failure.
                        Answer(stream, "200 OK", "text/html; charset=utf-8", "Set-Cookie: session=" + Guid.NewGuid().ToString("N") + "; path=/\r\n",
                            Encoding.UTF8.GetBytes(login ? "{\"code\":0,\"msg\":\"操作成功\"}" : "{\"code\":1,\"msg\":\"登录失败\"}"));
                        return;
                    }
                    string path = Uri.UnescapeDataString(uri.AbsolutePath);
                    string file = Path.GetFullPath(Path.Combine(sites, uri.Host, path.TrimStart('/') + (path.EndsWith("/") ? "index.html" : "")));
                    if (!file.StartsWith(sites + Path.DirectorySeparatorChar) || !File.Exists(file))
                    {
                        Answer(stream, "404 Not Found", "text/html; charset=utf-8", "", Encoding.UTF8.GetBytes("<html><body>404</body></html>"));
                        return;
                    }
                    string type = file.EndsWith(".jpg") ? "image/jpeg" : file.EndsWith(".gif") ? "image/gif" : "text/html; charset=utf-8";
                    Answer(stream, "200 OK", type, "", File.ReadAllBytes(file));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }

        private static void Answer(Stream stream, string status, string type, string headers, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
                + "\r\n" + headers + "Connection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
