// Stands in for the app's web services: sign-in, the mobile tables service, booking, feedback, top-up, payment, videos and files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public partial class Routes
    {
        readonly Server server;
        readonly Store store;

        public Routes(Server server)
        {
            this.server = server;
            store = server.Store;
        }

        public Response Handle(Request r)
        {
            string path = r.Path.TrimEnd('/'), p = path.ToLowerInvariant();
            lock (store.Lock)
            {
                if (p.StartsWith("/apishop_dev/api")) return Shop(r, p.Substring(16).Trim('/'));
                if (p.StartsWith("/version/") && p.EndsWith(".json")) return Version(p.Substring(9, p.Length - 14));
                if (p.StartsWith("/tables/"))
                {
                    string table = path.Substring(8).Split('/')[0];
                    if (r.Method == "GET") return TableGet(r, table);
                    if (r.Method == "POST") return TablePost(r, table);
                }
                switch (r.Method + " " + p)
                {
                    case "POST /api/register": return Register(r.Form());
                    case "POST /api/login": return Login(r.Form());
                    case "GET /api/myprofile": return MyProfile(r);
                    case "POST /api/forgotpassword": return Forgot(r);
                    case "POST /api/ihuvinv2": return Ihu(r);
                    case "POST /api/creditbalv2": return CreditBalance(r);
                    case "POST /api/tporder": return TopUpOrder(r);
                    case "POST /api/payment": return Payment(r);
                    case "POST /api/serviceslot": return ServiceSlot(r.Form());
                    case "POST /api/serviceapt": return ServiceApt(r.Json());
                    case "POST /api/checkro": return CheckRO(r.Json());
                }
                if (r.Method == "GET") return File(r);
                return Response.Text(404, "");
            }
        }

        string User(Request r) { return store.TokenEmail(r.Q("access_token")); }

        static Response Unauthorized() { return Response.Text(401, ""); }

        JObject FindUser(string email)
        {
            return store.Rows("User").FirstOrDefault(u => Store.Is(u, "email", email));
        }

        // ---- sign-in and registration ----

        Response Register(Dictionary<string, string> f)
        {
            f.TryGetValue("email", out var email);
            f.TryGetValue("password", out var password);
            f.TryGetValue("confirmpassword", out var confirm);
            f.TryGetValue("username", out var name);
            f.TryGetValue("phoneno", out var phone);
            f.TryGetValue("icno", out var icno);
            string error = string.IsNullOrWhiteSpace(email) || !email.Contains("@") ? "Please enter a valid e-mail address."
                : string.IsNullOrEmpty(password) ? "Please enter a password."
                : password != confirm ? "Password and confirm password do not match."
                : FindUser(email.Trim()) != null ? "This e-mail is already registered."
                : null;
            if (error != null) return Response.Json(new JObject { ["status"] = false, ["messages"] = error });
            email = email.Trim();
            store.Insert("User", new JObject
            {
                ["username"] = name ?? "", ["email"] = email, ["phoneNo"] = phone ?? "", ["icNo"] = icno ?? "",
                ["avatar"] = null, ["password"] = Store.HashPassword(email, password)
            });
            return Response.Json(new JObject { ["status"] = true, ["messages"] = "Registration successful. Please log in with " + email + "." });
        }

        Response Login(Dictionary<string, string> f)
        {
            f.TryGetValue("email", out var email);
            f.TryGetValue("password", out var password);
            var user = FindUser((email ?? "").Trim());
            if (user == null || Store.Get(user, "password") != Store.HashPassword(Store.Get(user, "email"), password ?? ""))
                return Response.Json(new JObject { ["status"] = false, ["token"] = "Invalid e-mail or password." });
            string name = Store.Get(user, "username");
            return Response.Json(new JObject { ["status"] = true, ["token"] = store.IssueToken(Store.Get(user, "email"), name), ["username"] = name });
        }

        Response MyProfile(Request r)
        {
            var user = FindUser(User(r));
            if (user == null) return Unauthorized();
            return Response.Json(new JObject
            {
                ["username"] = Store.Get(user, "username"), ["email"] = Store.Get(user, "email"),
                ["phoneNo"] = Store.Get(user, "phoneNo"), ["avatar"] = Store.Get(user, "avatar")
            });
        }

        Response Forgot(Request r)
        {
            r.Form().TryGetValue("email", out var email);
            var user = FindUser((email ?? "").Trim());
            if (user == null) return Response.Json(new JObject { ["status"] = false, ["messages"] = "This e-mail is not registered." });
            store.Insert("PasswordReset", new JObject { ["email"] = Store.Get(user, "email") });
            return Response.Json(new JObject { ["status"] = true, ["messages"] = "A link to reset your password has been sent to " + Store.Get(user, "email") + "." });
        }

        // ---- the mobile tables service ----

        Response TableGet(Request r, string table)
        {
            IEnumerable<JObject> rows;
            string user = User(r), vin = r.Q("VIN");
            switch (table.ToLowerInvariant())
            {
                case "mycarlist":
                case "tporderhistory":
                    if (user == null) return Unauthorized();
                    rows = store.Rows(table).Where(x => Store.Is(x, "Email", user));
                    break;
                case "myservicelist":
                    if (user == null) return Unauthorized();
                    rows = MyServices(user);
                    break;
                case "servicerecall":
                    if (user == null) return Unauthorized();
                    rows = store.Rows(table).Where(x => Store.Is(x, "vin", vin));
                    break;
                case "servicevoucherv2":
                    if (user == null) return Unauthorized();
                    rows = store.Rows(table).Where(x => Store.Is(x, "chassis", vin));
                    break;
                case "youtube":
                    rows = store.Rows(table).Select(Video);
                    break;
                default:
                    rows = store.Rows(table);
                    break;
            }
            rows = rows.ToList();
            foreach (var kv in r.Query.Where(kv => !kv.Key.Equals("access_token", StringComparison.OrdinalIgnoreCase) && !kv.Key.Equals("VIN", StringComparison.OrdinalIgnoreCase)))
                if (rows.Any(x => Store.Prop(x, kv.Key) != null)) rows = rows.Where(x => Store.Is(x, kv.Key, kv.Value)).ToList();
            return Response.Json(new JArray(rows.Select(x => x.DeepClone())));
        }

        /// <summary>The user's own service records plus the workshop's repair-order lines of the user's cars (marked deleted once the car is).</summary>
        IEnumerable<JObject> MyServices(string user)
        {
            var cars = store.Rows("MyCarList").Where(c => Store.Is(c, "Email", user) && !string.IsNullOrEmpty(Store.Get(c, "Chassis"))).ToList();
            foreach (var row in store.Rows("MyServiceList"))
            {
                if (Store.Is(row, "Email", user)) yield return row;
                else if (string.IsNullOrEmpty(Store.Get(row, "Email")) && cars.Any(c => Store.Is(c, "Chassis", Store.Get(row, "Chassis"))))
                {
                    var copy = (JObject)row.DeepClone();
                    Store.Set(copy, "Email", user);
                    if (!cars.Any(c => Store.Is(c, "Chassis", Store.Get(row, "Chassis")) && !Store.Deleted(c))) Store.Set(copy, "Deleted", true);
                    yield return copy;
                }
            }
        }

        Response TablePost(Request r, string table)
        {
            string user = User(r);
            switch (table.ToLowerInvariant())
            {
                case "deletemycar": return SoftDelete(user, "MyCarList", r.Q("id"));
                case "deletemyservice": return SoftDelete(user, "MyServiceList", r.Q("Id"));
                case "mycarlist": return AddCar(user, r.Json());
                case "myservicelist": return AddService(user, r.Json());
                case "servicebook": return ServiceBook(r.Json());
            }
            var row = r.Json();
            return Response.Json(store.Insert(table, row), 201);
        }

        Response SoftDelete(string user, string table, string id)
        {
            if (user == null) return Unauthorized();
            var row = store.Rows(table).FirstOrDefault(x => Store.Is(x, "Id", id) && Store.Is(x, "Email", user) && !Store.Deleted(x));
            if (row == null) return Response.Text(404, "");
            Store.Set(row, "Deleted", true);
            Store.Set(row, "UpdatedAt", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            return Response.Json(row);
        }

        Response AddCar(string user, JObject body)
        {
            if (user == null) return Unauthorized();
            string reg = (Store.Get(body, "CarRegNo") ?? "").Replace(" ", "").ToUpperInvariant();
            string chassis = (Store.Get(body, "Chassis") ?? "").Trim().ToUpperInvariant();
            if (reg.Length == 0) return Response.Json(new JObject { ["error"] = "Car registration number is required." }, 400);
            if (store.Rows("MyCarList").Any(c => Store.Is(c, "Email", user) && !Store.Deleted(c)
                    && (Store.Is(c, "RegNo", reg) || chassis.Length > 0 && Store.Is(c, "Chassis", chassis))))
                return Response.Json(new JObject { ["error"] = "This car is already in your list." }, 409);
            var car = (JObject)body.DeepClone();
            var vehicle = store.Rows("Vehicle").FirstOrDefault(v => chassis.Length > 0 ? Store.Is(v, "Chassis", chassis) : Store.Is(v, "RegNo", reg));
            if (vehicle != null)
                foreach (var p in vehicle.Properties()) if (Store.Get(car, p.Name) == null) car[p.Name] = p.Value.DeepClone();
            Store.Set(car, "RegNo", reg);
            Store.Set(car, "CarRegNo", reg);
            Store.Set(car, "Chassis", chassis.Length > 0 ? chassis : Store.Get(car, "Chassis"));
            Store.Set(car, "Email", user);
            Store.Set(car, "Deleted", false);
            if (Store.Get(car, "CustomerName") == null) car["CustomerName"] = Store.Get(FindUser(user), "username");
            return Response.Json(store.Insert("MyCarList", car), 201);
        }

        Response AddService(string user, JObject body)
        {
            if (user == null) return Unauthorized();
            string reg = (Store.Get(body, "RegNo") ?? "").Replace(" ", "").ToUpperInvariant();
            if (!store.Rows("MyCarList").Any(c => Store.Is(c, "Email", user) && !Store.Deleted(c) && Store.Is(c, "RegNo", reg)))
                return Response.Json(new JObject { ["error"] = "Car " + reg + " is not in your list." }, 400);
            var row = (JObject)body.DeepClone();
            Store.Set(row, "RegNo", reg);
            Store.Set(row, "Email", user);
            Store.Set(row, "Chassis", "");
            Store.Set(row, "Deleted", false);
            row["RONumber"] = "M" + DateTime.Now.ToString("yyMMdd") + (store.Rows("MyServiceList").Count + 1).ToString("D4");
            DateTime date = ParseDate(Store.Get(row, "RODate")) ?? DateTime.Today;
            row["RORefDate"] = date.ToString("yyyy-MM-ddTHH:mm:ss");
            return Response.Json(store.Insert("MyServiceList", row), 201);
        }

        /// <summary>A safety-video row with its age put into words.</summary>
        static JObject Video(JObject row)
        {
            var v = (JObject)row.DeepClone();
            var published = ParseDate(Store.Get(v, "PublishedAt"));
            if (published != null)
            {
                var age = DateTime.Now - published.Value;
                Store.Set(v, "PublishedAtHumanized", age.TotalDays >= 365 ? Ago((int)(age.TotalDays / 365), "year") : age.TotalDays >= 30 ? Ago((int)(age.TotalDays / 30), "month")
                    : age.TotalDays >= 1 ? Ago((int)age.TotalDays, "day") : age.TotalHours >= 1 ? Ago((int)age.TotalHours, "hour") : "just now");
            }
            if (Store.Get(v, "StandardThumbnailUrl") == null) v["StandardThumbnailUrl"] = "https://i.ytimg.com/vi/" + Store.Get(v, "VideoId") + "/sddefault.jpg";
            return v;
        }

        static string Ago(int n, string unit) { return n + " " + unit + (n == 1 ? "" : "s") + " ago"; }

        static readonly string[] DateFormats = { "yyyy-M-d", "d - M - yyyy", "d-M-yyyy", "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd" };

        public static DateTime? ParseDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            if (DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return null;
        }

        // ---- files: stubs/Backend/files/<host>/<path> or files/<path> ----

        Response File(Request r)
        {
            string rel = r.Path.TrimStart('/');
            var byHost = FileAt(Path.Combine(r.Host ?? "", rel));
            return byHost.Status == 200 ? byHost : FileAt(rel);
        }

        Response FileAt(string rel)
        {
            string full = Path.GetFullPath(Path.Combine(store.FilesDir, rel));
            if (rel.Length == 0 || !full.StartsWith(Path.GetFullPath(store.FilesDir)) || !System.IO.File.Exists(full)) return Response.Text(404, "", "text/plain");
            string ext = Path.GetExtension(full).ToLowerInvariant();
            string type = ext == ".png" ? "image/png" : ext == ".jpg" || ext == ".jpeg" ? "image/jpeg" : ext == ".pdf" ? "application/pdf"
                : ext == ".json" ? "application/json" : "application/octet-stream";
            return new Response { ContentType = type, Body = System.IO.File.ReadAllBytes(full) };
        }

        Response Version(string platform)
        {
            var row = store.Rows("AppVersion").FirstOrDefault(x => Store.Is(x, "platform", platform));
            return row == null ? Response.Text(404, "") : Response.Json(new JObject { ["version"] = Store.Get(row, "version") });
        }
    }
}
