/*
 * Wraps the shop's web API in static helper calls that block until they finish. Each call builds a
 * URL from the shared base address, sends it with a new HttpClient and turns the reply into app
 * models. Read calls expect a JSON object: its "Table" array, or "Table1" for product images, is
 * deserialized into a list, and single-item calls keep the first row of that list. Write calls put
 * every value in the query string of a POST with no body and return the raw reply text or a parsed
 * flag. SaveAddress alone passes exceptions on; every other method catches them and returns its
 * starting default, so callers get an empty list, a blank model, zero, "" or "0". No call needs
 * another to run first, but all of them read the public static fields, so reassigning ApiUrl
 * redirects every later request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Newtonsoft.Json;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// Every member is static, and the only shared state is the four public string fields, which
    /// any code can reassign while the app runs.
    /// </summary>
    public class ApiHelper
    {
        /// <summary>
        /// Base address that every request URL starts with, joined by plain concatenation; it ends
        /// with a slash, so endpoint paths are appended straight after it.
        /// </summary>
        public static string ApiUrl = "https://shop.example/APIShop_DEV/api/";
        /// <summary>
        /// Recipient sent as the to parameter of every complaint posted by SaveComplaint.
        /// </summary>
        public static string To = "shop@shop.example";
        /// <summary>
        /// Copy recipient sent as the cc parameter by SaveComplaint.
        /// </summary>
        public static string CC = "shop@shop.example";
        /// <summary>
        /// Sender display name sent as fromName by SaveComplaint; the From argument of that method
        /// supplies the sender address itself.
        /// </summary>
        public static string FromName = "Online Shop";
        /// <summary>
        /// Posts one customer address to CustAddress/Post and returns the reply text, or "" when
        /// the status is not a success. Null text fields are sent as empty values, and the two
        /// selected ids go out as plain integers. Any exception from building the URI, sending or
        /// reading the reply is passed on to the caller.
        /// </summary>
        public static string SaveAddress(string Name, string Address1, string Address2, string City,
                string Postcode, int stateASelected, int countryASelected, string Phoneno, string Email)
        {
            // Stays empty when the server answers with a non-success status, so an empty result
            // means the server rejected the request, not that the connection failed.
            string returnValue = string.Empty;
            try
            {
                // Each call creates and disposes its own client, so the headers set below apply to
                // this one request only.
                using (var client = new HttpClient())
                {
                    // Asks for JSON and sends a fixed User-Agent; every method in the class sets
                    // these same two headers.
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    // Each text value is percent-encoded, so a name like "A&B" goes out as "A%26B"
                    // and cannot split into a new parameter; null becomes an empty value through
                    // ?? "".
                    var parameter = "Name=" + Uri.EscapeDataString(Name ?? "") + "&Address1=" + Uri.EscapeDataString(Address1 ?? "") +
                        "&Address2=" + Uri.EscapeDataString(Address2 ?? "") + "&City=" + Uri.EscapeDataString(City ?? "") +
                        "&Postcode=" + Uri.EscapeDataString(Postcode ?? "") + "&stateASelected=" + stateASelected + "&countryASelected=" + countryASelected +
                        "&Phoneno=" + Uri.EscapeDataString(Phoneno ?? "") + "&Email=" + Uri.EscapeDataString(Email ?? "");
                    // The parameters travel in the URL of a POST with no content, so the server
                    // has to read them from the query string.
                    var request = ApiUrl + "CustAddress/Post?" + parameter;
                    var httpRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(request));

                    // .Result blocks the calling thread until the response has arrived.
                    var response = client.SendAsync(httpRequest).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        returnValue = response.Content.ReadAsStringAsync().Result;

                    }
                }
            }
            catch (Exception)
            {
                returnValue = "";
                // throw with no operand rethrows the caught exception with its original stack
                // trace, so callers must handle network and URI errors themselves.
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Loads the saved addresses of the signed-in customer. The email is read from
        /// Settings.UserEmail, not passed as an argument, and a null email is sent as an empty
        /// value.
        /// </summary>
        public static List<AddressCustomer> GetAddressCustomerList()
        {
            List<AddressCustomer> AddressCustomerList = new List<AddressCustomer>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "CustAddress/AddressCustomer?customerEmail=" + Uri.EscapeDataString(WELVONOR.Net.Helpers.Settings.UserEmail ?? "");
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        // The reply must be a JSON object such as {"Table":[{...},{...}]}. Its
                        // "Table" member is written back to JSON text and deserialized, giving a
                        // two-item list in this case. A missing "Table" makes the indexer return
                        // null, the ToString call then throws, and the catch keeps the empty list.
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        AddressCustomerList = JsonConvert.DeserializeObject<List<AddressCustomer>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // A non-success status, malformed JSON and network errors all end here with the empty
            // list created at the start.
            return AddressCustomerList;
        }

        /// <summary>
        /// Fetches the full country list with no parameters, unpacking Table the same way as the
        /// customer address call and falling back to an empty list the same way.
        /// </summary>
        public static List<AddressCountry> GetAddressCountryList()
        {
            List<AddressCountry> AddressCountryList = new List<AddressCountry>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "CustAddress/AddressCountry";
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        AddressCountryList = JsonConvert.DeserializeObject<List<AddressCountry>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return AddressCountryList;
        }


        /// <summary>
        /// Fetches the states of one country; the argument is sent as the CountryId query value.
        /// </summary>
        public static List<AddressState> GetAddressStateList(int CountryCode)
        {
            List<AddressState> AddressStateList = new List<AddressState>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    // The integer is appended as it is, so 12 gives AddressState?CountryId=12, and
                    // zero or negative ids are sent too.
                    var request = ApiUrl + "CustAddress/AddressState?CountryId=" + CountryCode;
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        AddressStateList = JsonConvert.DeserializeObject<List<AddressState>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return AddressStateList;
        }

        /// <summary>
        /// Fetches the top-level category list from the category endpoint, with no parameters.
        /// </summary>
        public static List<CategoryDetails> GetCategoryList()
        {
            List<CategoryDetails> CategoryList = new List<CategoryDetails>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "category";

                    var response = client.GetAsync(request).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        CategoryList = JsonConvert.DeserializeObject<List<CategoryDetails>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return CategoryList;
        }

        /// <summary>
        /// Asks ProductImage/Get about one product but reads the reply's second result set,
        /// "Table1", as color codes, and ignores whatever "Table" holds. If "Table1" is missing,
        /// the result is an empty list.
        /// </summary>
        public static List<ColorCodeModel> GetColorCode(int productid)
        {
            List<ColorCodeModel> ColorCodeList = new List<ColorCodeModel>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "ProductImage/Get?id=" + productid;
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        ColorCodeList = JsonConvert.DeserializeObject<List<ColorCodeModel>>(data["Table1"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return ColorCodeList;
        }
        /// <summary>
        /// When IsSubCategory is true, asks category/get for the children of CategoryId. When it is
        /// false, CategoryId is ignored and the same top-level list as GetCategoryList is fetched.
        /// </summary>
        public static List<CategoryDetails> GetCategoryBySubCatId(int CategoryId, bool IsSubCategory)
        {
            List<CategoryDetails> CategoryList = new List<CategoryDetails>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    string api;
                    if (IsSubCategory)
                    {
                        api = ApiUrl + "category/get?catId=" + CategoryId;
                    }
                    else
                    {
                        api = ApiUrl + "category";
                    }

                    var response = client.GetAsync(api).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        CategoryList = JsonConvert.DeserializeObject<List<CategoryDetails>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return CategoryList;
        }

        /// <summary>
        /// Lists the products of one category, optionally narrowed by search text.
        /// </summary>
        public static List<ProductListing> GetProductList(int CategoryId, string SearchText)
        {
            List<ProductListing> ProductsList = new List<ProductListing>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    string api;
                    // A null or "" search leaves out searchText. A whitespace-only string is not
                    // empty, so it is escaped and sent: " " becomes "%20".
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        api = ApiUrl + "product/get?id=" + CategoryId;
                    }
                    else
                    {
                        // For category 4 and the text "red shoe", this builds
                        // product/get?id=4&searchText=red%20shoe.
                        api = ApiUrl + "product/get?id=" + CategoryId + "&searchText=" + Uri.EscapeDataString(SearchText);
                    }
                    var response = client.GetAsync(api).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        ProductsList = JsonConvert.DeserializeObject<List<ProductListing>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return ProductsList;
        }

        /// <summary>
        /// Loads one product for its single page view and returns the first row of the reply's
        /// Table.
        /// </summary>
        public static ProductListing GetProductById(int Id)
        {
            List<ProductListing> ProductsList = new List<ProductListing>();
            // Returned unchanged when the call fails, so the method never returns null; on failure
            // callers get this default-constructed instance.
            ProductListing Product = new ProductListing();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    string api;
                    api = ApiUrl + "ProductSinglePage?id=" + Id;
                    var response = client.GetAsync(api).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        ProductsList = JsonConvert.DeserializeObject<List<ProductListing>>(data["Table"].ToString());
                        // An empty Table makes [0] throw ArgumentOutOfRangeException, which the
                        // catch absorbs, so the default instance comes back; rows after the first
                        // are ignored.
                        Product = ProductsList[0];
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return Product;
        }

        /// <summary>
        /// Posts a finished order to ConfirmOrder/Post and returns the reply text. The order's
        /// status ids, totals, line values and addresses all travel in the query string.
        /// </summary>
        public static string SaveOrder(ConfirmOrderDetails confirmOrderDetails)
        {
            string returnValue = string.Empty;

            try
            {
                // Every field is copied into a local before the client is created. A null
                // confirmOrderDetails throws at this point, and the catch turns that into "".
                string email = confirmOrderDetails.email;
                int orderStatusId = confirmOrderDetails.orderStatusId;
                int shippingStatusId = confirmOrderDetails.shippingStatusId;
                int paymentStatusId = confirmOrderDetails.paymentStatusId;

                decimal orderSubtotalInclTax = confirmOrderDetails.orderSubtotalInclTax;
                decimal orderSubtotalExclTax = confirmOrderDetails.orderSubtotalExclTax;
                decimal orderTax = confirmOrderDetails.orderTax;
                decimal orderTotal = confirmOrderDetails.orderTotal;

                // The line values arrive already formatted as strings and are escaped as they are,
                // so their format is whatever the caller built.
                string productId = confirmOrderDetails.productId;
                string quantity = confirmOrderDetails.quantity;
                string unitPriceInclTax = confirmOrderDetails.unitPriceInclTax;
                string unitPriceExclTax = confirmOrderDetails.unitPriceExclTax;
                string priceInclTax = confirmOrderDetails.priceInclTax;
                string priceExclTax = confirmOrderDetails.priceExclTax;

                decimal OrderShippingInclTax = confirmOrderDetails.OrderShippingInclTax;
                decimal OrderShippingExclTax = confirmOrderDetails.OrderShippingExclTax;
                decimal OrderSubTotalDiscountInclTax = confirmOrderDetails.OrderSubTotalDiscountInclTax;
                decimal OrderSubTotalDiscountExclTax = confirmOrderDetails.OrderSubTotalDiscountExclTax;
                // The billing and shipping values are sent under the names billingId and
                // shippingId.
                string BillingAddress = confirmOrderDetails.BillingAddress;
                string ShippingAddress = confirmOrderDetails.ShippingAddress;

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    // Decimal totals are written with the invariant culture, so 12.50 is sent as
                    // "12.50" whatever the device's culture.
                    var parameter = "email=" + Uri.EscapeDataString(email ?? "") + "&billingId=" + Uri.EscapeDataString(BillingAddress ?? "") + "&shippingId=" + Uri.EscapeDataString(ShippingAddress ?? "") +
                        "&orderStatusId=" + orderStatusId + "&shippingStatusId=" + shippingStatusId + "&paymentStatusId=" + paymentStatusId
                        + "&orderSubtotalInclTax=" + orderSubtotalInclTax.ToString(CultureInfo.InvariantCulture) + "&orderSubtotalExclTax=" + orderSubtotalExclTax.ToString(CultureInfo.InvariantCulture) +
                        "&orderTax=" + orderTax.ToString(CultureInfo.InvariantCulture) + "&orderTotal=" + orderTotal.ToString(CultureInfo.InvariantCulture) + "&productId=" + Uri.EscapeDataString(productId ?? "") + "&quantity=" + Uri.EscapeDataString(quantity ?? "") +
                        "&unitPriceInclTax=" + Uri.EscapeDataString(unitPriceInclTax ?? "") + "&unitPriceExclTax=" + Uri.EscapeDataString(unitPriceExclTax ?? "")
                        + "&priceInclTax=" + Uri.EscapeDataString(priceInclTax ?? "") + "&priceExclTax=" + Uri.EscapeDataString(priceExclTax ?? "") +
                        "&OrderShippingInclTax=" + OrderShippingInclTax.ToString(CultureInfo.InvariantCulture) + "&OrderShippingExclTax=" + OrderShippingExclTax.ToString(CultureInfo.InvariantCulture)
                        + "&OrderSubTotalDiscountInclTax=" + OrderSubTotalDiscountInclTax.ToString(CultureInfo.InvariantCulture) +
                        "&OrderSubTotalDiscountExclTax=" + OrderSubTotalDiscountExclTax.ToString(CultureInfo.InvariantCulture);
                    var request = ApiUrl + "ConfirmOrder/Post?" + parameter;
                    var httpRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(request));

                    var response = client.SendAsync(httpRequest).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        returnValue = response.Content.ReadAsStringAsync().Result;

                    }

                }
            }

            catch (Exception ex)
            {
                // Network errors, URI errors and unreadable replies all give "", the same value as
                // a non-success status, so callers cannot tell these cases apart.
                returnValue = "";
            }
            return returnValue;
        }

        /// <summary>
        /// Lists the reviews of one product, sending the id as ProductId.
        /// </summary>
        public static List<ProductReviewsDetails> GetProductReviewsById(int ProductId)
        {
            List<ProductReviewsDetails> ReviewsList = new List<ProductReviewsDetails>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");


                    var request = ApiUrl + "ProductReview/Get?ProductId=" + ProductId;

                    var response = client.GetAsync(request).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        ReviewsList = JsonConvert.DeserializeObject<List<ProductReviewsDetails>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return ReviewsList;
        }

        /// <summary>
        /// Posts one review and returns the server's true or false answer, or false on any failure.
        /// </summary>
        public static bool SaveProductReview(ProductReviewsDetails productReviewsDetails)
        {

            bool returnValue = false;

            try
            {
                using (var client = new HttpClient())
                {

                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    // Only the free-text fields are escaped; ProductId and Rating are numbers,
                    // turned into text with ToString and appended as they are.
                    string EmailId = Uri.EscapeDataString(productReviewsDetails.EmailId ?? "");
                    string ProductId = productReviewsDetails.ProductId.ToString();
                    string ReviewText = Uri.EscapeDataString(productReviewsDetails.ReviewText ?? "");
                    string Rating = productReviewsDetails.Rating.ToString();


                    var parameter = "EmailId=" + EmailId + "&ProductId=" + ProductId +
                        "&ReviewText=" + ReviewText + "&Rating=" + Rating;
                    var request = ApiUrl + "/ProductReview/Post?" + parameter;
                    var httpRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(request));

                    var response = client.SendAsync(httpRequest).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        // bool.Parse accepts only "true" or "false", in any letter case and with
                        // surrounding white space. Any other body, including a JSON-quoted
                        // "\"true\"", throws, and the catch turns that into false.
                        returnValue = bool.Parse(response.Content.ReadAsStringAsync().Result);
                    }
                }
            }

            catch (Exception ex)
            {
                returnValue = false;
            }
            return returnValue;


        }


        /// <summary>
        /// Lists the orders of the given email; a search string, when present, is sent as the value
        /// parameter.
        /// </summary>
        public static List<MyOrder> GetMyOrderList(string Email, string SearchText)
        {
            List<MyOrder> MyOrderList = new List<MyOrder>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = "";
                    // Trim is used only for this test. A whitespace-only search sends no value,
                    // but a real search is sent untrimmed. A null SearchText throws on Trim, and
                    // the catch returns an empty list.
                    if (!string.IsNullOrEmpty(SearchText.Trim()))
                        request = ApiUrl + "MyOrder/Get?email=" + Uri.EscapeDataString(Email ?? "") + "&value=" + Uri.EscapeDataString(SearchText);
                    else
                        request = ApiUrl + "MyOrder/Get?email=" + Uri.EscapeDataString(Email ?? "");

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        MyOrderList = JsonConvert.DeserializeObject<List<MyOrder>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return MyOrderList;
        }

        /// <summary>
        /// Asks orderlimit/get about the given user and reads the plain-text body as a decimal
        /// amount, or 0 on any failure.
        /// </summary>
        public static decimal CheckPurchaseLimit(string UserName)
        {
            decimal PurchaseAmount = 0;
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "orderlimit/get?EmailId=" + Uri.EscapeDataString(UserName ?? "");

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = response.Content.ReadAsStringAsync().Result;
                        // decimal.Parse reads the text with the device's current culture, unlike
                        // the invariant formatting used in SaveOrder. An empty body throws, and
                        // the catch keeps 0.
                        if (data == null)
                            PurchaseAmount = 0;
                        else
                            PurchaseAmount = decimal.Parse(data);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return PurchaseAmount;
        }


        /// <summary>
        /// Sends the same MyOrder/Get request as GetMyOrderList; the search text is only not
        /// trimmed for the test. A whitespace-only value is therefore sent, and a null one simply
        /// leaves out value.
        /// </summary>
        public static List<MyOrder> GetAllOrders(string Email, string SearchText)
        {
            List<MyOrder> MyOrderList = new List<MyOrder>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    var request = "";
                    if (!string.IsNullOrEmpty(SearchText))
                        request = ApiUrl + "MyOrder/Get?email=" + Uri.EscapeDataString(Email ?? "") + "&value=" + Uri.EscapeDataString(SearchText);
                    else
                        request = ApiUrl + "MyOrder/Get?email=" + Uri.EscapeDataString(Email ?? "");

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        MyOrderList = JsonConvert.DeserializeObject<List<MyOrder>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return MyOrderList;
        }

        /// <summary>
        /// The order id is sent as the id of OrderProduct/Get, which
        /// lists the products of one order.
        /// </summary>
        public static List<ProductDetail> GetAllProductByOrderId(int OrderId)
        {
            List<ProductDetail> OrderProductList = new List<ProductDetail>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "OrderProduct/Get?id=" + OrderId;
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        OrderProductList = JsonConvert.DeserializeObject<List<ProductDetail>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return OrderProductList;
        }

        /// <summary>
        /// Loads one order's header row from Order/Get. It returns a default instance when the call
        /// fails or Table is empty, because the index error is caught.
        /// </summary>
        public static MyOrderDetail GetOrderDetail(int OrderId)
        {
            List<MyOrderDetail> MyorderDetailList = new List<MyOrderDetail>();
            MyOrderDetail MyorderDetail = new MyOrderDetail();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "Order/Get?id=" + OrderId;

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);
                        MyorderDetailList = JsonConvert.DeserializeObject<List<MyOrderDetail>>(data["Table"].ToString());
                        // Only the first row is kept; any further rows in Table are dropped.
                        MyorderDetail = MyorderDetailList[0];
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return MyorderDetail;
        }

        /// <summary>
        /// Loads the payment record of one order from payment/Get and keeps only the first row.
        /// Failure or an empty Table gives a default-constructed instance, never null.
        /// </summary>
        public static PaymentInformation GetOrderPaymentDetail(int OrderId)
        {
            List<PaymentInformation> PaymentList = new List<PaymentInformation>();
            PaymentInformation Payment = new PaymentInformation();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "payment/Get?id=" + OrderId;

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        PaymentList = JsonConvert.DeserializeObject<List<PaymentInformation>>(data["Table"].ToString());
                        Payment = PaymentList[0];
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return Payment;
        }

        /// <summary>
        /// Sends the same Order/Get request as GetOrderDetail.
        /// </summary>
        public static MyOrderDetail GetOrderDetailsByOrderId(int OrderId)
        {
            List<MyOrderDetail> MyorderDetailList = new List<MyOrderDetail>();
            MyOrderDetail MyorderDetail = new MyOrderDetail();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "Order/Get?id=" + OrderId;

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);
                        MyorderDetailList = JsonConvert.DeserializeObject<List<MyOrderDetail>>(data["Table"].ToString());
                        MyorderDetail = MyorderDetailList[0];
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return MyorderDetail;
        }

        /// <summary>
        /// Loads the feedback data for one product within one order, sending both ids. As with the
        /// other single-row calls, an empty result gives a default instance.
        /// </summary>
        public static FeedbackDetails GetProductDetailsForFeedback(int OrderId, int ProductId)
        {
            List<FeedbackDetails> FeedbackList = new List<FeedbackDetails>();
            FeedbackDetails Feedback = new FeedbackDetails();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "ProductFeedback/Get?orderId=" + OrderId + "&productId=" + ProductId;
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);
                        FeedbackList = JsonConvert.DeserializeObject<List<FeedbackDetails>>(data["Table"].ToString());
                        Feedback = FeedbackList[0];
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return Feedback;
        }

        /// <summary>
        /// Lists the complaint types from ComplaintType/Get, or an empty list on any failure.
        /// </summary>
        public static List<ComplaintType> GetAllComplaintType()
        {
            List<ComplaintType> AllComplaintList = new List<ComplaintType>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    
                    var request = ApiUrl + "ComplaintType/Get";

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        AllComplaintList = JsonConvert.DeserializeObject<List<ComplaintType>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return AllComplaintList;
        }

        /// <summary>
        /// Lists the cart of the user whose email is held in Constants.email, a different source
        /// from the Settings.UserEmail read by GetAddressCustomerList.
        /// </summary>
        public static List<ProductCartListModel> GetProductCartList()
        {
            List<ProductCartListModel> CustomerProductList = new List<ProductCartListModel>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    var UserEmail = Constants.email;
                    // With no email, no request is made and the empty list is returned, so a
                    // signed-out user gets an empty cart.
                    if (!string.IsNullOrEmpty(UserEmail))
                    {
                        var request = ApiUrl + "cart/Get?email=" + Uri.EscapeDataString(UserEmail);
                        var response = client.GetAsync(request).Result;

                        if (response.IsSuccessStatusCode)
                        {
                            var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                            CustomerProductList = JsonConvert.DeserializeObject<List<ProductCartListModel>>(data["Table"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return CustomerProductList;
        }


        /// <summary>
        /// Asks cart/Get for a quantity tied to one product id and turns the plain-text body into
        /// an int.
        /// </summary>
        public static int GetProductQuantity(int productid)
        {
            int returnValue = 0;
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    // Ids of zero or below skip the request entirely and return 0.
                    if (productid > 0)
                    {
                        var request = ApiUrl + "cart/Get?productId=" + productid;
                        var response = client.GetAsync(request).Result;

                        if (response.IsSuccessStatusCode)
                        {
                            // Convert.ToInt32 turns a body like "3" into 3; a non-numeric or
                            // decimal body throws, and the catch leaves 0.
                            returnValue = Convert.ToInt32(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return returnValue;
        }


        /// <summary>
        /// Lists the FAQ entries from FAQDetails/Get, or an empty list on any failure.
        /// </summary>
        public static List<FAQDetails> GetAllQuestionsForFAQ()
        {
            List<FAQDetails> allFAQ = new List<FAQDetails>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");

                    var request = ApiUrl + "FAQDetails/Get";
                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        allFAQ = JsonConvert.DeserializeObject<List<FAQDetails>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return allFAQ;
        }


        /// <summary>
        /// Reads the highest complaint id the server reports, sent as a plain-text integer.
        /// </summary>
        public static int GetMaxComplaintId()
        {
            int maxId = 0;
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "Complaint/get";

                    var response = client.GetAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {
                        var data = response.Content.ReadAsStringAsync().Result;
                        // An empty body leaves 0; text that is not an integer throws inside the
                        // try, which also leaves 0.
                        if(!string.IsNullOrEmpty(data))
                            maxId = int.Parse(data);
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
            return maxId;
        }

        /// <summary>
        /// Posts a complaint to Complaint/post as a POST with no body and returns the reply text.
        /// The shared To, CC and FromName values are added to the caller's fields.
        /// </summary>
        public static string SaveComplaint(string From, string Subject, string Message, string TicketId, string OrderId, string PurchaseDate, 
            string ProductQuantity, string ProductName)
        {

            // Here the failure value is "0" rather than "", returned both for a non-success status
            // and for any exception.
            string returnValue = "0";

            try
            {
                using (var client = new HttpClient())
                {

                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    
                    // Every value, including the class-level recipients, goes through
                    // EscapeDataString, so spaces and line breaks in the message are sent as %20
                    // and %0A sequences.
                    var request = ApiUrl + "Complaint/post?from=" + Uri.EscapeDataString(From ?? "") + "&to=" + Uri.EscapeDataString(To ?? "") + "&cc=" + Uri.EscapeDataString(CC ?? "") +
                          "&subject=" + Uri.EscapeDataString(Subject ?? "") + "&ticketId=" + Uri.EscapeDataString(TicketId ?? "") +
                          "&fromName=" + Uri.EscapeDataString(FromName ?? "") + "&orderId=" + Uri.EscapeDataString(OrderId ?? "") + "&purchaseDate=" + Uri.EscapeDataString(PurchaseDate ?? "")
                          + "&productQuantity=" + Uri.EscapeDataString(ProductQuantity ?? "") + "&productName=" + Uri.EscapeDataString(ProductName ?? "") + "&message=" + Uri.EscapeDataString(Message ?? "");
                    var httpRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(request));

                    var response = client.SendAsync(httpRequest).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        returnValue = response.Content.ReadAsStringAsync().Result;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Fetches notification entries by POSTing, with no body or parameters, to CouponCode/Post
        /// and reading its Table as NotificationDetails.
        /// </summary>
        public static List<NotificationDetails> GetNotification()
        {
            List<NotificationDetails> NotificationList = new List<NotificationDetails>();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    var request = ApiUrl + "/CouponCode/Post";
                    var httpRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(request));
                    var response = client.SendAsync(httpRequest).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        NotificationList = JsonConvert.DeserializeObject<List<NotificationDetails>>(data["Table"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The only catch in the class that reports the error: the message goes to standard
                // output, and the empty list is still returned.
                Console.WriteLine(ex.Message);
            }
            return NotificationList;
        }

        /// <summary>
        /// Looks up one coupon by its numeric code and returns the first matching row as a
        /// NotificationDetails.
        /// </summary>
        public static NotificationDetails ApplyCouponCode(int couponCode)
        {
            NotificationDetails coupon = new NotificationDetails();
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("User-Agent", "MyShop Official");
                    // The code is appended as an integer, so 1234 gives
                    // CouponCode/Get?couponCode=1234.
                    var request = ApiUrl + "/CouponCode/Get?couponCode=" + couponCode;
                    var response = client.GetAsync(request).Result;
                    if (response.IsSuccessStatusCode)
                    {
                        var data = Newtonsoft.Json.Linq.JObject.Parse(response.Content.ReadAsStringAsync().Result);

                        var couponList = JsonConvert.DeserializeObject<List<NotificationDetails>>(data["Table"].ToString());
                        // An unknown code gives an empty Table, the index throws, and the default
                        // instance created above is returned.
                        coupon = couponList[0];
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return coupon;
        }
    }
}
