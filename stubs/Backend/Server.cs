// Stands in for the app's web services: an HTTP proxy on 127.0.0.1 that terminates TLS for the app's hosts and routes requests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public class Request
    {
        public string Method, Host, Path, RawQuery, Body = "";
        public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Q(string key) { return Query.TryGetValue(key, out var v) ? v : null; }

        public Dictionary<string, string> Form() { return Server.ParseQuery(Body); }

        public JObject Json()
        {
            try { return Store.Parse(Body); } catch { return new JObject(); }
        }
    }

    public class Response
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public byte[] Body = new byte[0];

        public static Response Text(int status, string text, string type = "application/json")
        {
            return new Response { Status = status, ContentType = type, Body = Encoding.UTF8.GetBytes(text ?? "") };
        }

        public static Response Json(JToken json, int status = 200) { return Text(status, json.ToString(Newtonsoft.Json.Formatting.None)); }
    }

    public class Server
    {
        static readonly ConcurrentDictionary<string, X509Certificate2> Leaves = new ConcurrentDictionary<string, X509Certificate2>();
        static X509Certificate2 ca;

        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly ConcurrentDictionary<TcpClient, bool> clients = new ConcurrentDictionary<TcpClient, bool>();
        readonly IWebProxy previousProxy;
        readonly Routes routes;

        public int Port { get; private set; }

        /// <summary>The billing stand-in's switch: card payments answer unpaid unless a test sets this.</summary>
        public bool Paid { get; set; }

        public Store Store { get; private set; }

        Server(string dataFile)
        {
            string dir = System.IO.Path.GetDirectoryName(typeof(Server).Assembly.Location);
            Store = new Store(dataFile ?? System.IO.Path.Combine(dir, "data.json"));
            routes = new Routes(this);
            if (ca == null)
                ca = X509Certificate2.CreateFromPemFile(System.IO.Path.Combine(dir, "ca.pem"), System.IO.Path.Combine(dir, "ca.key"));
            previousProxy = HttpClient.DefaultProxy;
        }

        /// <summary>Loads the data file (default: data.json beside this assembly), listens on 127.0.0.1 and points HttpClient.DefaultProxy at it.</summary>
        public static Server Start(string dataFile = null)
        {
            var s = new Server(dataFile);
            s.listener.Start();
            s.Port = ((IPEndPoint)s.listener.LocalEndpoint).Port;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + s.Port);
#pragma warning disable SYSLIB0014
            WebRequest.DefaultWebProxy = HttpClient.DefaultProxy;
            _ = s.AcceptLoop();
            return s;
        }

        /// <summary>Stops listening, closes open connections and gives HttpClient its previous proxy back.</summary>
        public void Stop()
        {
            HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = previousProxy;
            listener.Stop();
            foreach (var c in clients.Keys) c.Close();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(); } catch { return; }
                clients[c] = true;
                _ = Task.Run(() => Serve(c));
            }
        }

        async Task Serve(TcpClient c)
        {
            try
            {
                Stream stream = c.GetStream();
                var reader = new HttpReader(stream);
                string tunnelHost = null;
                while (true)
                {
                    var req = await reader.ReadRequest();
                    if (req == null) break;
                    if (req.Method == "CONNECT")
                    {
                        tunnelHost = req.Path.Split(':')[0];
                        await Write(stream, "HTTP/1.1 200 Connection Established\r\n\r\n");
                        var ssl = new SslStream(stream);
                        await ssl.AuthenticateAsServerAsync(Leaf(tunnelHost));
                        stream = ssl;
                        reader = new HttpReader(stream);
                        continue;
                    }
                    if (tunnelHost != null && string.IsNullOrEmpty(req.Host)) req.Host = tunnelHost;
                    Response resp;
                    try { resp = routes.Handle(req); }
                    catch (Exception e) { resp = Response.Text(500, e.Message, "text/plain"); }
                    bool close = req.Headers.TryGetValue("Connection", out var conn) && conn.Equals("close", StringComparison.OrdinalIgnoreCase)
                        || req.Headers.TryGetValue("Proxy-Connection", out var pconn) && pconn.Equals("close", StringComparison.OrdinalIgnoreCase);
                    await Write(stream, "HTTP/1.1 " + resp.Status + " " + Reason(resp.Status) + "\r\nContent-Type: " + resp.ContentType
                        + "\r\nContent-Length: " + resp.Body.Length + "\r\n" + (close ? "Connection: close\r\n" : "") + "\r\n");
                    await stream.WriteAsync(resp.Body, 0, resp.Body.Length);
                    await stream.FlushAsync();
                    if (close) break;
                }
            }
            catch (Exception) { }
            finally
            {
                clients.TryRemove(c, out _);
                c.Close();
            }
        }

        static Task Write(Stream s, string text)
        {
            var b = Encoding.ASCII.GetBytes(text);
            return s.WriteAsync(b, 0, b.Length);
        }

        static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 201: return "Created";
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 404: return "Not Found";
                case 409: return "Conflict";
                default: return status < 400 ? "OK" : "Error";
            }
        }

        static X509Certificate2 Leaf(string host)
        {
            return Leaves.GetOrAdd(host, h =>
            {
                using (var key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
                {
                    var req = new CertificateRequest("CN=" + h, key, HashAlgorithmName.SHA256);
                    var san = new SubjectAlternativeNameBuilder();
                    san.AddDnsName(h);
                    req.CertificateExtensions.Add(san.Build());
                    req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                    req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                    var serial = new byte[12];
                    RandomNumberGenerator.Fill(serial);
                    serial[0] &= 0x7f;
                    using (var cert = req.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), serial))
                    using (var withKey = cert.CopyWithPrivateKey(key))
                        return X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pkcs12), null);
                }
            });
        }

        public static Dictionary<string, string> ParseQuery(string q)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in (q ?? "").Split('&'))
            {
                if (part.Length == 0) continue;
                int i = part.IndexOf('=');
                string k = i < 0 ? part : part.Substring(0, i), v = i < 0 ? "" : part.Substring(i + 1);
                d[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
            }
            return d;
        }

        /// <summary>Reads HTTP/1.1 requests (Content-Length bodies) from a stream.</summary>
        class HttpReader
        {
            readonly Stream s;
            readonly byte[] buf = new byte[16384];
            int pos, len;

            public HttpReader(Stream s) { this.s = s; }

            async Task<int> ReadByte()
            {
                if (pos == len)
                {
                    len = await s.ReadAsync(buf, 0, buf.Length);
                    pos = 0;
                    if (len <= 0) return -1;
                }
                return buf[pos++];
            }

            async Task<string> ReadLine()
            {
                var sb = new StringBuilder();
                while (true)
                {
                    int b = await ReadByte();
                    if (b < 0) return sb.Length == 0 ? null : sb.ToString();
                    if (b == '\n') return sb.ToString().TrimEnd('\r');
                    sb.Append((char)b);
                }
            }

            async Task<byte[]> ReadBytes(long n)
            {
                var ms = new MemoryStream();
                while (ms.Length < n)
                {
                    if (pos == len && await ReadByte() >= 0) pos--;
                    if (pos == len) throw new EndOfStreamException();
                    int take = (int)Math.Min(len - pos, n - ms.Length);
                    ms.Write(buf, pos, take);
                    pos += take;
                }
                return ms.ToArray();
            }

            public async Task<Request> ReadRequest()
            {
                string line;
                do { line = await ReadLine(); if (line == null) return null; } while (line.Length == 0);
                var parts = line.Split(' ');
                var req = new Request { Method = parts[0].ToUpperInvariant() };
                while ((line = await ReadLine()) != null && line.Length > 0)
                {
                    int i = line.IndexOf(':');
                    if (i > 0) req.Headers[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
                string target = parts.Length > 1 ? parts[1] : "/";
                req.Headers.TryGetValue("Host", out req.Host);
                if (req.Method == "CONNECT") { req.Path = target; return req; }
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    int start = target.IndexOf("//") + 2, slash = target.IndexOf('/', start);
                    req.Host = slash < 0 ? target.Substring(start) : target.Substring(start, slash - start);
                    target = slash < 0 ? "/" : target.Substring(slash);
                }
                if (req.Host != null && req.Host.Contains(":")) req.Host = req.Host.Substring(0, req.Host.IndexOf(':'));
                int q = target.IndexOf('?');
                req.RawQuery = q < 0 ? "" : target.Substring(q + 1);
                string path = q < 0 ? target : target.Substring(0, q);
                while (path.Contains("//")) path = path.Replace("//", "/");
                req.Path = Uri.UnescapeDataString(path);
                req.Query = ParseQuery(req.RawQuery);

                byte[] body;
                // Only a Content-Length body is read here. A request sent with chunked transfer
                // encoding gets an empty Body, and its chunk bytes stay in the buffer to be read
                // as the next request line. An HTTP/1.1 server would instead decode the chunks
                // into the body.
                if (req.Headers.TryGetValue("Content-Length", out var cl) && long.TryParse(cl, out var n))
                    body = await ReadBytes(n);
                else
                    body = new byte[0];
                req.Body = Encoding.UTF8.GetString(body);
                return req;
            }
        }
    }
}
