// Stands in for the app's web services: service booking and slots, feedback, car connectivity, top-up and card payment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public partial class Routes
    {
        static int? Minutes(string time)
        {
            return TimeSpan.TryParse(time ?? "", CultureInfo.InvariantCulture, out var t) ? (int)t.TotalMinutes : (int?)null;
        }

        static string Clock(int minutes) { return TimeSpan.FromMinutes(minutes).ToString(@"hh\:mm\:ss"); }

        int PackageMinutes(string package)
        {
            var row = store.Rows("ServicePackage").FirstOrDefault(p => Store.Is(p, "PkgName", package));
            return double.TryParse(Store.Get(row ?? new JObject(), "Hours"), NumberStyles.Any, CultureInfo.InvariantCulture, out var h) ? (int)(h * 60) : 60;
        }

        /// <summary>The bays taken at an outlet on a day: (bay, from, to) in minutes after midnight.</summary>
        List<(string bay, int from, int to)> Busy(string outlet, DateTime day)
        {
            var busy = new List<(string, int, int)>();
            foreach (var a in store.Rows("ServiceApt").Where(a => Store.Is(a, "Outletcode", outlet) && ParseDate(Store.Get(a, "BookingDate"))?.Date == day))
                busy.Add((Store.Get(a, "BayNumber"), Minutes(Store.Get(a, "BookingStartTime")) ?? 0, Minutes(Store.Get(a, "BookingEndTime")) ?? 0));
            foreach (var b in store.Rows("ServiceBook").Where(b => Store.Is(b, "Outlet", outlet) && Store.Get(b, "BayNumber") != null))
            {
                var at = ParseDate(Store.Get(b, "BookDate"));
                if (at?.Date == day) busy.Add((Store.Get(b, "BayNumber"), (int)at.Value.TimeOfDay.TotalMinutes, (int)at.Value.TimeOfDay.TotalMinutes + PackageMinutes(Store.Get(b, "SvcPkg"))));
            }
            return busy;
        }

        List<JObject> Bays(string outlet) { return store.Rows("ServiceBay").Where(b => Store.Is(b, "OutletCode", outlet)).ToList(); }

        static bool Free(List<(string bay, int from, int to)> busy, string bay, int from, int to)
        {
            return !busy.Any(b => b.bay == bay && b.from < to && from < b.to);
        }

        /// <summary>Whether the outlet works that day: not a federal, state or outlet holiday, and open on that weekday.</summary>
        bool Open(JObject outlet, DateTime day)
        {
            string code = Store.Get(outlet, "OutletCode"), state = Store.Get(outlet, "State");
            bool holiday = store.Rows("Holiday").Any(h => DateTime.TryParse(Store.Get(h, "DateFrom"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) && d.Date == day
                && (Store.Is(h, "State", "FEDERAL") || Store.Is(h, "State", state) || Store.Is(h, "TYPE", "OUT") && Store.Is(h, "State", code)));
            return !holiday && !Store.Is(outlet, "Open" + day.DayOfWeek.ToString().Substring(0, 3), "N");
        }

        Response ServiceSlot(Dictionary<string, string> f)
        {
            string Field(string k) { return f.TryGetValue(k, out var v) ? v : null; }
            var day = ParseDate(Field("DesiredDate"));
            int? start = Minutes(Field("StartTime")), end = Minutes(Field("EndTime"));
            int step = int.TryParse(Field("Interval"), out var i) && i > 0 ? i : 15;
            int length = double.TryParse(Field("DesiredLength"), NumberStyles.Any, CultureInfo.InvariantCulture, out var l) ? (int)Math.Ceiling(l) : 0;
            var outlet = store.Rows("Outlet").FirstOrDefault(o => Store.Is(o, "OutletCode", Field("SelectedOutlet")));
            if (day == null || start == null || end == null || length <= 0 || outlet == null) return Response.Text(400, "");
            var slots = new JArray();
            if (Open(outlet, day.Value.Date))
            {
                var busy = Busy(Field("SelectedOutlet"), day.Value.Date);
                for (int t = start.Value; t + length <= end.Value; t += step)
                    foreach (var bay in Bays(Field("SelectedOutlet")))
                        if (Free(busy, Store.Get(bay, "BayNumber"), t, t + length))
                            slots.Add(new JObject { ["bayNumber"] = Store.Get(bay, "BayNumber"), ["sa"] = Store.Get(bay, "SA"), ["from"] = Clock(t), ["to"] = Clock(t + length) });
            }
            return Response.Json(slots);
        }

        Response ServiceApt(JObject b)
        {
            var day = ParseDate(Store.Get(b, "BookingDate"));
            int? from = Minutes(Store.Get(b, "BookingStartTime")), to = Minutes(Store.Get(b, "BookingEndTime"));
            string outlet = Store.Get(b, "Outletcode"), bay = Store.Get(b, "BayNumber");
            if (day == null || from == null || to == null || to <= from || string.IsNullOrEmpty(Store.Get(b, "CarRegNo")) || !Bays(outlet).Any(x => Store.Is(x, "BayNumber", bay)))
                return Response.Json(new JObject { ["error"] = "Booking date, time, car and bay are required." }, 400);
            if (!Free(Busy(outlet, day.Value.Date), bay, from.Value, to.Value))
                return Response.Json(new JObject { ["error"] = "That bay is already booked at that time." }, 409);
            return Response.Json(store.Insert("ServiceApt", b), 200);
        }

        Response ServiceBook(JObject b)
        {
            var at = ParseDate(Store.Get(b, "BookDate"));
            string code = Store.Get(b, "Outlet");
            if (at == null || !store.Rows("Outlet").Any(o => Store.Is(o, "OutletCode", code)) || string.IsNullOrEmpty(Store.Get(b, "RegNo")) || string.IsNullOrEmpty(Store.Get(b, "Name")))
                return Response.Json(new JObject { ["error"] = "Outlet, date, car number and name are required." }, 400);
            var bays = Bays(code);
            if (bays.Count > 0)
            {
                int from = (int)at.Value.TimeOfDay.TotalMinutes, to = from + PackageMinutes(Store.Get(b, "SvcPkg"));
                var busy = Busy(code, at.Value.Date);
                var bay = bays.Select(x => Store.Get(x, "BayNumber")).FirstOrDefault(x => Free(busy, x, from, to));
                if (bay == null) return Response.Json(new JObject { ["error"] = "No bay is free at that time." }, 409);
                b["BayNumber"] = bay;
            }
            return Response.Json(store.Insert("ServiceBook", b), 201);
        }

        Response CheckRO(JObject b)
        {
            string ro = Store.Get(b, "SId");
            if (string.IsNullOrEmpty(ro)) return Response.Json(new JObject { ["errors"] = "RO number is required." }, 400);
            bool used = store.Rows("CommonFeedback").Any(f => Store.Is(f, "SId", ro));
            return Response.Json(new JObject { ["errors"] = used ? "No" : "Yes" });
        }

        // ---- car connectivity and top-up ----

        Response Ihu(Request r)
        {
            if (User(r) == null) return Unauthorized();
            var row = store.Rows("IHU").FirstOrDefault(x => Store.Is(x, "vin", r.Q("VIN")));
            return Response.Json(new JObject
            {
                ["Result"] = row == null ? "NOT FOUND" : "OK",
                ["ihuCode"] = row == null ? "" : Store.Get(row, "ihuCode"),
                ["iccid"] = row == null ? "" : Store.Get(row, "iccid")
            });
        }

        /// <summary>A SIM's data balance row; balance and total are in KB (the app divides by 1048576 for GB).</summary>
        JObject Sim(string iccid) { return store.Rows("SimBalance").FirstOrDefault(x => Store.Is(x, "iccid", iccid)); }

        Response CreditBalance(Request r)
        {
            if (User(r) == null) return Unauthorized();
            var sim = Sim(r.Q("ICCID"));
            return Response.Json(new JObject
            {
                ["status"] = sim == null ? "NOT FOUND" : "OK", ["iccid"] = r.Q("ICCID"),
                ["balance"] = sim == null ? null : Store.Get(sim, "balance"), ["total"] = sim == null ? null : Store.Get(sim, "total")
            });
        }

        Response TopUpOrder(Request r)
        {
            string user = User(r);
            if (user == null) return Unauthorized();
            var b = r.Json();
            if (Sim(Store.Get(b, "IccId")) == null || string.IsNullOrEmpty(Store.Get(b, "OfferId")) || string.IsNullOrEmpty(Store.Get(b, "Amount")))
                return Response.Json(new JObject { ["error"] = "Unknown SIM or offer." }, 400);
            var rows = store.Rows("TPOrderHistory");
            string orderNo = "TP" + DateTime.Now.ToString("yyMMdd") + (rows.Count + 1).ToString("D4");
            var order = (JObject)b.DeepClone();
            order["Email"] = user;
            order["OrderNo"] = orderNo;
            order["OrderDate"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            order["OrderStatus"] = 0;
            order["PaymentStatus"] = 0;
            store.Insert("TPOrderHistory", order);
            return Response.Json(new JObject { ["orderno"] = orderNo, ["iccid"] = Store.Get(b, "IccId") });
        }

        /// <summary>The card-payment gateway (billing stand-in): unpaid unless a test set Server.Paid.</summary>
        Response Payment(Request r)
        {
            var b = r.Json();
            string id = Store.Get(b, "Id");
            if (string.IsNullOrEmpty(id)) return Response.Json(new JObject { ["error"] = "Order id is required." }, 400);
            bool paid = server.Paid;
            store.Insert("Payment", new JObject { ["OrderId"] = id, ["Amount"] = Store.Get(b, "Amount"), ["paymentType"] = Store.Get(b, "paymentType"), ["Paid"] = paid });
            var order = store.Rows("TPOrderHistory").FirstOrDefault(o => Store.Is(o, "OrderNo", id));
            if (order != null)
            {
                Store.Set(order, "PaymentStatus", paid ? 4 : 3);
                if (paid)
                {
                    Store.Set(order, "OrderStatus", 4);
                    var gb = Regex.Match(Store.Get(order, "Description") ?? "", @"\((\d+)G\)");
                    var sim = Sim(Store.Get(order, "IccId"));
                    if (gb.Success && sim != null)
                    {
                        long add = long.Parse(gb.Groups[1].Value) << 20;
                        Store.Set(sim, "balance", (long.Parse(Store.Get(sim, "balance") ?? "0") + add).ToString());
                        Store.Set(sim, "total", (long.Parse(Store.Get(sim, "total") ?? "0") + add).ToString());
                    }
                }
            }
            var shop = id.StartsWith("order_") ? store.Rows("ShopOrder").FirstOrDefault(o => Store.Is(o, "OrderId", id.Substring(6))) : null;
            if (shop != null) Store.Set(shop, "PaymentStatus", paid ? "Paid" : "Pending");
            return Response.Json(new JObject { ["Id"] = id, ["Amount"] = Store.Get(b, "Amount"), ["paid"] = paid, ["status"] = paid ? "Paid" : "Unpaid" });
        }
    }
}
