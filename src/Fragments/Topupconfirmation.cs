/*
 * Shows a summary of a chosen top-up offer (registration, model, phone, description, amount) taken
 * from the fragment's arguments, and asks for a payment method. Back rebuilds the same argument
 * set for the details screen and replaces the frame with it. Confirm checks for internet access
 * and a real payment choice, then posts the order through ConfirmOrder. If it receives an order
 * number, it clears the back stack and opens the payment fragment with that number, the amount and
 * the chosen method. Failures are reported with toasts in English or Malay, depending on the
 * locale setting.
 */
using Android.Content;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net.Http;
using WELVONOR.Helpers;
using Newtonsoft.Json;
using FFImageLoading;
using Xamarin.Essentials;
using WELVONOR.Net.Helpers;
using System;
using System.Text;
using Android.Runtime;

namespace WELVONOR.Fragments
{
    public class Topupconfirmation : Fragment
    {
        TextView DataAddons;
        TextView TopupRegno;
        TextView TopupModel;
        TextView TopupPhone;
        TextView TopupAmount;
        /// <summary>
        /// Copied from the arguments in OnCreateView and kept so both click handlers and
        /// ConfirmOrder receive the same values.
        /// </summary>
        string chassis, iccid, regno, cbal, OfferId, Amount, Description;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public static Topupconfirmation NewInstance()
        {
            return new Topupconfirmation { Arguments = new Bundle() };
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.Topupconfirmation, container, false);
            chassis = this.Arguments.GetString("chassis");
            iccid = this.Arguments.GetString("iccid");
            regno = this.Arguments.GetString("regno");
            Description = this.Arguments.GetString("Description");
            OfferId = this.Arguments.GetString("OfferId");
            Amount = this.Arguments.GetString("Amount");
            cbal = this.Arguments.GetString("Balance");

            TopupRegno = view.FindViewById<TextView>(Resource.Id.txt_regno_confr_topup);
            TopupRegno.Text = regno;

            TopupModel = view.FindViewById<TextView>(Resource.Id.txt_model_confr_topup);
            TopupModel.Text = this.Arguments.GetString("model");

            TopupPhone = view.FindViewById<TextView>(Resource.Id.txt_phone_confr_topup);
            // The phone line is filled only when a stored user phone exists; otherwise the
            // layout's own text remains.
            if (Settings.UserPhone.Length > 0)
            {
                TopupPhone.Text = Settings.UserPhone + "";
            }

            DataAddons = view.FindViewById<TextView>(Resource.Id.txt_Description_confr_topup);
            DataAddons.Text = this.Arguments.GetString("Description");

            TopupAmount = view.FindViewById<TextView>(Resource.Id.txt_Amount_confr);
            TopupAmount.Text = Amount;

            // The first entry is a prompt, not a payment method, and the confirm handler rejects
            // it.
            JavaList<string> source = new JavaList<string> { "Payment Method", "Master/Visa Card", "American Express" };

            view.FindViewById<Spinner>(Resource.Id.ddltopupGateway).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, source);

            Button btnback = view.FindViewById<Button>(Resource.Id.btnback_confr_topup);
            btnback.Click += (sender, e) => {
                var fragment = new Topupdetails();

                Bundle args = new Bundle();
                // Registration and model come from the displayed text and the other values from
                // the fields, so the details screen gets back the keys it passed in.
                args.PutString("regno", TopupRegno.Text + "");
                args.PutString("chassis", chassis);
                args.PutString("iccid", iccid);
                args.PutString("model", TopupModel.Text + "");
                args.PutString("Description", Description);
                args.PutString("OfferId", OfferId);
                args.PutString("Amount", Amount);
                args.PutString("Balance", cbal);
                fragment.Arguments = args;

                var transaction = Activity.SupportFragmentManager.BeginTransaction();

                transaction.Replace(Resource.Id.frame_layout, fragment);

                // The back stack is emptied after the transaction is built but before it is
                // committed, so the replace happens on an empty stack.
                FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
                transaction.Commit();
            };

            Button confirmorder = view.FindViewById<Button>(Resource.Id.btnConfirm_order_topup);
            confirmorder.Click += (sender, e) =>
            {
                // Network access is checked first, and with no internet nothing is posted.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {

                    // The argument is a string, so the N2 format leaves it unchanged and the
                    // amount is passed on exactly as given.
                    var amounttopup = string.Format("{0:N2}", this.Arguments.GetString("Amount"));

                    var paymentType = view.FindViewById<Spinner>(Resource.Id.ddltopupGateway).SelectedItem.ToString();
                    if (paymentType == "Payment Method")
                    {
                        if (Settings.LocaleLanguage == "en")
                            Toast.MakeText(Activity, "Please select payment method", ToastLength.Short).Show();
                        else
                            Toast.MakeText(Activity, "Sila pilih kaedah pembayaran", ToastLength.Short).Show();
                        confirmorder.Enabled = true;
                        return;
                    }
                    else
                    {
                        // Waits until the POST completes, because ConfirmOrder blocks on the
                        // response.
                        var OrderNo = ConfirmOrder(regno, cbal, OfferId, Amount, Description, iccid, chassis);
                        // Both an empty result and "0" count as no order.
                        if (!string.IsNullOrEmpty(OrderNo) && OrderNo != "0" && OrderNo.Length > 0)
                        {
                            // The back stack is cleared before the payment screen replaces the
                            // frame, so Back does not lead to this confirmation.
                            FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                            var fragment = new PaymentActivity();

                            Bundle args = new Bundle();
                            args.PutString("Id", OrderNo); ;
                            args.PutString("Amount", amounttopup);
                            args.PutString("paymentType", paymentType);
                            fragment.Arguments = args;

                            var transaction = Activity.SupportFragmentManager.BeginTransaction();
                            transaction.Replace(Resource.Id.frame_layout, fragment);
                            transaction.Commit();

                        }
                        else
                        {
                            if (Settings.LocaleLanguage == "en")
                                Toast.MakeText(Activity, "Order is not confirm", ToastLength.Short).Show();
                            else
                                Toast.MakeText(Activity, "Pesanan tidak sah", ToastLength.Short).Show();
                        }

                    }

                }
                else
                {
                    if (Settings.LocaleLanguage == "en")
                        Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                    else
                        Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                }
            };

            return view;
        }

        /// <summary>
        /// Posts the top-up order as JSON and returns the "orderno" field of the response, or an
        /// empty string when the status is not a success or the request fails.
        /// </summary>
        private static string ConfirmOrder(string regno, string cbal, string OfferId, string Amount, string Description, string iccid, string chassis)
        {
            try
            {
                string orderNumber = string.Empty;
                using (var httpClient = new HttpClient())
                {
                    // The access token goes in the query string of the base address, and the
                    // request below is sent to that full address.
                    httpClient.BaseAddress = new System.Uri("https://mobileapi.example/api/TPOrder" + "?access_token=" + Settings.UserToken);
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
                    // Dictionary keys become JSON property names, so the body is a flat object
                    // with name, telephone and email followed by the top-up fields.
                    var parms = new Dictionary<string, string>()
                    {
                        { "Name",Settings.UserName},
                        { "Telephone", Settings.UserPhone },
                        { "Email", Settings.UserEmail },
                    };
                    parms.Add("OfferId", OfferId);
                    parms.Add("Description", Description);
                    parms.Add("Amount", Amount);
                    parms.Add("RegNo", regno);
                    parms.Add("IccId", iccid);
                    parms.Add("DataBalance", cbal);
                    parms.Add("vin", chassis);

                    var json = JsonConvert.SerializeObject(parms);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var xx = new HttpMethod("POST");

                    using (var request = new HttpRequestMessage(xx, httpClient.BaseAddress)
                    {
                        Content = content
                    })

                    {
                        HttpResponseMessage result = null;
                        // Waiting on Result blocks the calling thread until the response arrives,
                        // and any exception from the send is handled by the catch below.
                        result = httpClient.SendAsync(request).Result;
                        if (result.IsSuccessStatusCode)
                        {
                            string jsonResult = result.Content.ReadAsStringAsync().Result;
                            // Serves only as a shape for DeserializeAnonymousType, and only
                            // orderno is read from the reply.
                            var resultObj = new
                            {
                                orderno = string.Empty,
                                iccid = string.Empty
                            };
                            var a = JsonConvert.DeserializeAnonymousType(jsonResult, resultObj);

                            orderNumber = a.orderno;
                        }

                    }
                }

                return orderNumber;
            }
            catch (Exception ex)
            {
                // A failed request gives no order number, which the click handler reports as an
                // order not confirmed.
                Console.WriteLine(ex.Message);
                return string.Empty;
            }

        }


    }
}
