/*
 * Shows the payment summary from Arguments ("Id", "Amount", "paymentType") and starts the payment
 * at once. Pay posts these values to the gateway. It then chooses the result screen from the Id
 * prefix and the outcome, and replaces this fragment with it. The user cannot come back here with
 * Back, because the replacement is not put on the back stack.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Card payment of a shop order ("Id" = "order_" + order id) or a data top-up ("Id" = the
    /// top-up order number): sends Id, Amount and paymentType to the payment gateway, then opens
    /// the result screen.
    /// </summary>
    public class PaymentActivity : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PaymentActivity, container, false);
            view.FindViewById<TextView>(Resource.Id.txtPaymentOrder).Text = Arguments.GetString("Id");
            view.FindViewById<TextView>(Resource.Id.txtPaymentAmount).Text = "RM " + Arguments.GetString("Amount");
            view.FindViewById<TextView>(Resource.Id.txtPaymentType).Text = Arguments.GetString("paymentType");
            // Pay is not awaited: the view is returned at once, and the screen changes later when
            // the gateway answers.
            Pay();
            return view;
        }

        private async void Pay()
        {
            var id = Arguments.GetString("Id");
            var paid = await PostPaymentAsync(id, Arguments.GetString("Amount"), Arguments.GetString("paymentType"));
            // The fragment may have been detached while waiting for the gateway. With no Activity,
            // the result screen is not shown.
            if (Activity == null)
                return;
            var status = paid ? "Successful" : "Unsuccessful";

            Fragment result;
            var args = new Bundle();
            // Routing example: an Id of "order_42" opens ThankYouFragment with MyOrderId "42" and
            // the amount. Any other Id is a top-up and is passed on unchanged.
            if (id.StartsWith("order_"))
            {
                result = new ThankYouFragment();
                args.PutString("MyOrderId", id.Substring("order_".Length));
                args.PutString("MyOrderAmount", Arguments.GetString("Amount"));
            }
            else
            {
                // Top-ups get a separate screen for success and for failure. Shop orders use
                // ThankYouFragment for both and tell them apart by MyOrderStatus.
                result = paid ? new Topupthankyou() : (Fragment)new TopupFailed();
                args.PutString("MyOrderId", id);
            }
            // Every result screen gets "Successful" or "Unsuccessful".
            args.PutString("MyOrderStatus", status);
            result.Arguments = args;

            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_layout, result);
            transaction.Commit();
        }

        /// <summary>
        /// True only when the gateway answers that the payment went through.
        /// </summary>
        private async Task<bool> PostPaymentAsync(string id, string amount, string paymentType)
        {
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("https://payment-gateway.example/api/Payment");
                var data = new Dictionary<string, string> { { "Id", id }, { "Amount", amount }, { "paymentType", paymentType } };
                var content = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
                var message = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                var response = await client.SendAsync(message);
                // Both conditions must hold: a success status code and a body whose "status" is
                // exactly "Paid". A missing "status" reads as null and gives false. A body that is
                // not JSON throws and is caught below.
                return response.IsSuccessStatusCode && (string)JObject.Parse(await response.Content.ReadAsStringAsync())["status"] == "Paid";
            }
            catch (Exception)
            {
                // Network errors, bad JSON and any other exception all count as an unpaid result,
                // so the user sees the Unsuccessful path.
                return false;
            }
        }
    }
}
