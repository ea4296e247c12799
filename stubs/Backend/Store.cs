// Stands in for the app's web services: their store, the data file's tables plus the rows the app posts, and the sign-in tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public class Store
    {
        readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
        readonly byte[] secret = RandomNumberGenerator.GetBytes(32);
        public readonly object Lock = new object();
        public readonly string FilesDir;

        public Store(string dataFile)
        {
            var data = Parse(File.ReadAllText(dataFile));
            foreach (var p in data.Properties())
                tables[p.Name] = p.Value.Children<JObject>().ToList();
            string beside = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "files");
            FilesDir = Directory.Exists(beside) ? beside : Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location), "files");
        }

        /// <summary>Parses a JSON object, keeping date-like text as text.</summary>
        public static JObject Parse(string json)
        {
            using (var reader = new Newtonsoft.Json.JsonTextReader(new StringReader(json)) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None })
                return JObject.Load(reader);
        }

        /// <summary>The rows of a table (the live list; hold Lock while changing it).</summary>
        public List<JObject> Rows(string table)
        {
            lock (Lock)
            {
                if (!tables.TryGetValue(table, out var rows)) tables[table] = rows = new List<JObject>();
                return rows;
            }
        }

        /// <summary>Adds a row, giving it the next numeric Id and a creation time when it has none.</summary>
        public JObject Insert(string table, JObject row)
        {
            lock (Lock)
            {
                var rows = Rows(table);
                if (Get(row, "Id") == null)
                    row["Id"] = rows.Select(r => long.TryParse(Get(r, "Id"), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
                if (Get(row, "CreatedAt") == null) row["CreatedAt"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                if (Get(row, "Deleted") == null) row["Deleted"] = false;
                rows.Add(row);
                return row;
            }
        }

        public static JProperty Prop(JObject row, string column)
        {
            return row.Properties().FirstOrDefault(p => p.Name.Equals(column, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A column's value as text (column names matched without case); null when absent or null.</summary>
        public static string Get(JObject row, string column)
        {
            var p = Prop(row, column);
            if (p == null || p.Value.Type == JTokenType.Null) return null;
            return p.Value.Type == JTokenType.Date ? ((DateTime)p.Value).ToString("o") : Convert.ToString(((JValue)p.Value).Value, CultureInfo.InvariantCulture);
        }

        public static void Set(JObject row, string column, JToken value)
        {
            var p = Prop(row, column);
            if (p != null) p.Value = value; else row[column] = value;
        }

        public static bool Is(JObject row, string column, string value)
        {
            return string.Equals(Get(row, column), value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool Deleted(JObject row) { return Is(row, "Deleted", "True"); }

        // Sign-in tokens: JWT-shaped (header.payload.signature), HMAC-signed with this run's secret.
        public string IssueToken(string email, string username)
        {
            var payload = new JObject { ["email"] = email, ["username"] = username, ["exp"] = DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds() };
            string head = B64("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"), body = B64(payload.ToString(Newtonsoft.Json.Formatting.None));
            return head + "." + body + "." + Sign(head + "." + body);
        }

        /// <summary>The e-mail of a well-signed, unexpired token's user; null otherwise.</summary>
        public string TokenEmail(string token)
        {
            var parts = (token ?? "").Split('.');
            if (parts.Length != 3 || Sign(parts[0] + "." + parts[1]) != parts[2]) return null;
            var payload = JObject.Parse(Encoding.UTF8.GetString(FromB64(parts[1])));
            if ((long)payload["exp"] <= DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return null;
            return (string)payload["email"];
        }

        string Sign(string text)
        {
            using (var h = new HMACSHA256(secret))
                return B64(h.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        static string B64(string s) { return B64(Encoding.UTF8.GetBytes(s)); }

        static string B64(byte[] b) { return Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_'); }

        static byte[] FromB64(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4));
        }

        public static string HashPassword(string email, string password)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant() + ":" + password)));
        }
    }
}
