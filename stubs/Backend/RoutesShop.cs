// Stands in for the app's web services: the shop API (FAQ, catalogue, addresses, orders, settings, complaints), replies in its {"Table":[…]} form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public partial class Routes
    {
        static Response Table(IEnumerable<JObject> rows, string name = "Table")
        {
            return Response.Json(new JObject { [name] = new JArray(rows.Select(x => x.DeepClone())) });
        }

        static decimal Dec(string s) { return decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0; }

        Response Shop(Request r, string call)
        {
            if (call.StartsWith("api/")) call = call.Substring(4);
            string email = r.Q("email") ?? r.Q("emailId") ?? r.Q("customerEmail");
            var orders = store.Rows("ShopOrder");
            switch (r.Method + " " + call)
            {
                case "GET faqdetails/get": return Table(store.Rows("FAQDetails"));
                case "GET category": return Table(Categories(null));
                case "GET product/get":
                    return Table(store.Rows("ShopProduct").Where(p => Store.Is(p, "CategoryId", r.Q("id"))
                        && (Store.Get(p, "Name") ?? "").IndexOf(r.Q("searchText") ?? "", StringComparison.OrdinalIgnoreCase) >= 0));
                case "GET productsinglepage": return Table(store.Rows("ShopProduct").Where(p => Store.Is(p, "Id", r.Q("id"))));
                case "GET custaddress/addresscustomer": return Table(store.Rows("CustAddress").Where(a => Store.Is(a, "Email", email)).Select(a => new JObject { ["id"] = a["Id"], ["name"] = a["Name"] }));
                case "GET custaddress/addresscountry": return Table(store.Rows("ShopCountry"));
                case "GET custaddress/addressstate": return Table(store.Rows("ShopState").Where(s => Store.Is(s, "CountryId", r.Q("CountryId"))));
                case "POST custaddress/post":
                    if (string.IsNullOrEmpty(r.Q("Name")) || string.IsNullOrEmpty(r.Q("Address1")) || string.IsNullOrEmpty(r.Q("Email"))) return Response.Text(400, "");
                    return Response.Text(200, Store.Get(store.Insert("CustAddress", JObject.FromObject(r.Query)), "Id"));
                case "GET shippingcost/get":
                    var address = store.Rows("CustAddress").FirstOrDefault(a => Store.Is(a, "Id", r.Q("shippingAddress")));
                    if (address == null) return Response.Text(200, "0");
                    var fee = store.Rows("ShopState").FirstOrDefault(s => Store.Is(s, "id", Store.Get(address, "stateASelected")));
                    return Response.Text(200, ((r.Q("productQty") ?? "").Split(',').Sum(q => Dec(q)) * Dec(Store.Get(fee ?? new JObject(), "ShippingFee") ?? "5")).ToString(CultureInfo.InvariantCulture));
                case "POST confirmorder/post": return ConfirmOrder(r);
                case "GET myorder/get":
                    string value = r.Q("value") ?? "";
                    return Table(orders.Where(o => Store.Is(o, "Email", email) && (value.Length == 0 || Store.Is(o, "OrderId", value) || Store.Is(o, "OrderStatus", value)))
                        .Select(o => new JObject { ["OrderId"] = o["OrderId"], ["TotalProduct"] = o["TotalProduct"], ["CheckoutPrice"] = o["OrderTotal"], ["OrderStatus"] = o["OrderStatus"], ["OrderDate"] = o["OrderDate"] }));
                case "GET order/get": return Table(orders.Where(o => Store.Is(o, "OrderId", r.Q("id"))));
                case "GET orderproduct/get": return Table(store.Rows("ShopOrderLine").Where(l => Store.Is(l, "OrderId", r.Q("id"))));
                case "GET payment/get":
                    return Table(orders.Where(o => Store.Is(o, "OrderId", r.Q("id"))).Select(o => new JObject
                    {
                        ["OrderId"] = o["OrderId"], ["BillingAddress"] = AddressText(Store.Get(o, "BillingId")),
                        ["ShippingAddress"] = AddressText(Store.Get(o, "ShippingId")), ["PaymentType"] = o["PaymentStatus"]
                    }));
                case "GET usersetting/get":
                    var s = store.Rows("UserSetting").FirstOrDefault(x => Store.Is(x, "Email", email));
                    return Table(new[] { s ?? new JObject { ["Offer"] = true, ["Shipment"] = true, ["PushNotification"] = true } });
                case "POST usersetting/post":
                    if (string.IsNullOrEmpty(email)) return Response.Text(400, "false");
                    store.Rows("UserSetting").RemoveAll(x => Store.Is(x, "Email", email));
                    store.Insert("UserSetting", new JObject
                    {
                        ["Email"] = email, ["Offer"] = Store.Is(JObject.FromObject(r.Query), "offer", "True"),
                        ["Shipment"] = Store.Is(JObject.FromObject(r.Query), "shipment", "True"), ["PushNotification"] = Store.Is(JObject.FromObject(r.Query), "pushNote", "True")
                    });
                    return Response.Text(200, "true");
                case "GET complaint/get": return Response.Text(200, store.Rows("Complaint").Select(c => Dec(Store.Get(c, "ticketId"))).DefaultIfEmpty(0).Max().ToString(CultureInfo.InvariantCulture));
                case "POST complaint/post":
                    if (string.IsNullOrEmpty(r.Q("message")) || string.IsNullOrEmpty(r.Q("ticketId"))) return Response.Text(200, "0");
                    return Response.Text(200, Store.Get(store.Insert("Complaint", JObject.FromObject(r.Query)), "Id"));
            }
            return Response.Text(404, "");
        }

        IEnumerable<JObject> Categories(string parent)
        {
            return store.Rows("ShopCategory").Where(c => Store.Is(c, "ParentId", parent)).Select(c =>
            {
                var copy = (JObject)c.DeepClone();
                copy["TotalCount"] = store.Rows("ShopProduct").Count(p => Store.Is(p, "CategoryId", Store.Get(c, "Id")));
                return copy;
            });
        }

        string AddressText(string id)
        {
            var a = store.Rows("CustAddress").FirstOrDefault(x => Store.Is(x, "Id", id));
            return a == null ? "" : string.Join(", ", new[] { "Name", "Address1", "Address2", "City", "Postcode" }.Select(k => Store.Get(a, k)).Where(v => !string.IsNullOrEmpty(v)));
        }

        /// <summary>Saves an order from the comma lists of product ids, quantities and prices; answers the new order id.</summary>
        Response ConfirmOrder(Request r)
        {
            var ids = (r.Q("productId") ?? "").Split(',');
            var qty = (r.Q("quantity") ?? "").Split(',');
            var price = (r.Q("priceInclTax") ?? "").Split(',');
            if (string.IsNullOrEmpty(r.Q("email")) || ids.Length != qty.Length || ids.Any(string.IsNullOrEmpty)) return Response.Text(200, "0");
            var products = ids.Select(id => store.Rows("ShopProduct").FirstOrDefault(p => Store.Is(p, "Id", id))).ToList();
            for (int i = 0; i < ids.Length; i++)
                if (products[i] == null || Dec(qty[i]) <= 0 || Dec(qty[i]) > Dec(Store.Get(products[i], "StockQuantity"))) return Response.Text(200, "0");
            int orderId = (int)store.Rows("ShopOrder").Select(o => Dec(Store.Get(o, "OrderId"))).DefaultIfEmpty(0).Max() + 1;
            for (int i = 0; i < ids.Length; i++)
            {
                Store.Set(products[i], "StockQuantity", (Dec(Store.Get(products[i], "StockQuantity")) - Dec(qty[i])).ToString(CultureInfo.InvariantCulture));
                store.Insert("ShopOrderLine", new JObject
                {
                    ["OrderId"] = orderId, ["ProductId"] = (int)Dec(ids[i]), ["ProductName"] = Store.Get(products[i], "Name"), ["ImageId"] = Store.Get(products[i], "PictureId"),
                    ["MimeType"] = Store.Get(products[i], "MimeType"), ["Color"] = Store.Get(products[i], "Color"), ["ProductQuantity"] = (int)Dec(qty[i]),
                    ["TotalPrice"] = i < price.Length ? price[i] : "0", ["Status"] = true
                });
            }
            store.Insert("ShopOrder", new JObject
            {
                ["OrderId"] = orderId, ["Email"] = r.Q("email"), ["BillingId"] = r.Q("billingId"), ["ShippingId"] = r.Q("shippingId"),
                ["TotalProduct"] = qty.Sum(q => (int)Dec(q)), ["SubTotal"] = r.Q("orderSubtotalInclTax"), ["SaleTax"] = r.Q("orderTax"), ["TaxPercentage"] = "0",
                ["ShippingHandlingCharge"] = r.Q("OrderShippingInclTax"), ["Discount"] = r.Q("OrderSubTotalDiscountInclTax"), ["OrderTotal"] = r.Q("orderTotal"),
                ["OrderStatus"] = "Pending", ["PaymentStatus"] = "Pending", ["OrderDate"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), ["TrackingNumber"] = "", ["Courier"] = ""
            });
            return Response.Text(200, orderId.ToString());
        }
    }
}
