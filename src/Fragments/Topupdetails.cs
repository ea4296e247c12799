/*
 * Shows the data add-on purchase screen for one vehicle and passes a chosen package on to the
 * confirmation screen. On view creation it fetches the offer table and overwrites the built-in
 * offer ids and prices for the three sizes. It shows the registration, model and phone, and picks
 * a vehicle image from substrings of the chassis code. It then fetches the SIM's remaining data
 * balance and shows it in GB or MB; if that fails, it shows placeholder text and an error dialog.
 * Both HTTP calls block the UI thread until they return. Each size button bundles the offer, the
 * price, the vehicle data and the raw balance, then opens Topupconfirmation on the back stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using Java.Util;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using Newtonsoft.Json;
using SQLite;

namespace WELVONOR.Fragments
{
    public class Topupdetails : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Set in OnCreateView and read by the click handlers, so the buttons must only fire after
        /// the view has been created.
        /// </summary>
        string chassis;
        string iccid;
        /// <summary>
        /// Holds the raw balance string from the server, or "0" when none came back; it is
        /// forwarded unformatted to the confirmation screen.
        /// </summary>
        string cbal;

        private TextView TopupPhone;
        private TextView TopupRegno;
        private TextView TopupModel;

        private TextView TopupBalance;
        private Button Topup1gb;
        private Button Topup3gb;
        private Button Topup5gb;
        private TextView onegbtext;
        private TextView threegbtext;
        private TextView fivegbtext;

        /// <summary>
        /// These defaults remain in use when the offer table is empty or unreachable, or when no
        /// entry's description names a size.
        /// </summary>
        string offer1G = "29902000";
        string price1G = "8.00";
        string offer3G = "29902001";
        string price3G = "21.00";
        string offer5G = "29902002";
        string price5G = "30.00";

        public TopUpList topup { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static Topupdetails NewInstance()
        {
            var frag1 = new Topupdetails { Arguments = new Bundle() };
            return frag1;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.TopUp, container, false);

            // The match is a case-sensitive substring test, so an entry whose description contains
            // several size tags sets several sizes. When two entries match the same size, the
            // later one in the list wins.
            foreach (TopUpList ao in GetTopUpList())
            {
                if (ao.Description.Contains("Proton(1G)"))
                {
                    offer1G = ao.OfferId;
                    price1G = ao.Price;
                }
                if (ao.Description.Contains("Proton(3G)"))
                {
                    offer3G = ao.OfferId;
                    price3G = ao.Price;
                }
                if (ao.Description.Contains("Proton(5G)"))
                {
                    offer5G = ao.OfferId;
                    price5G = ao.Price;
                }
            }

            onegbtext = view.FindViewById<TextView>(Resource.Id.onegbtext);
            onegbtext.Text = "RM " + price1G;
            threegbtext = view.FindViewById<TextView>(Resource.Id.threegbtext);
            threegbtext.Text = "RM " + price3G;
            fivegbtext = view.FindViewById<TextView>(Resource.Id.fivegbtext);
            fivegbtext.Text = "RM " + price5G;

            TopupRegno = view.FindViewById<TextView>(Resource.Id.topupregno);
            TopupRegno.Text = Arguments.GetString("regno");
            chassis = Arguments.GetString("chassis");
            iccid = Arguments.GetString("iccid");

            ImageView carImage = view.FindViewById<ImageView>(Resource.Id.topupbikeimg);
            // Tests run in this order and the first substring found decides the image; a chassis
            // matching none keeps the layout's default image. A null chassis argument would throw
            // here.
            if (chassis.Contains("BT3"))
                carImage.SetImageResource(Resource.Drawable.x70pro_170x100);
            else if (chassis.Contains("BH6L"))
                carImage.SetImageResource(Resource.Drawable.X70r_170x100);
            else if (chassis.Contains("BH6S"))
                carImage.SetImageResource(Resource.Drawable.X50_170x100);
            else if (chassis.Contains("L6T"))
                carImage.SetImageResource(Resource.Drawable.S70_170x100);
            else if (chassis.Contains("PL17"))
                carImage.SetImageResource(Resource.Drawable.S70_170x100);
            else if (chassis.Contains("FZ6"))
                carImage.SetImageResource(Resource.Drawable.FR5_170x100);
            else if (chassis.Contains("PL1DG"))
                carImage.SetImageResource(Resource.Drawable.S50_170x100);

            TopupModel = view.FindViewById<TextView>(Resource.Id.topupmodel);
            TopupModel.Text = Arguments.GetString("model");

            TopupPhone = view.FindViewById<TextView>(Resource.Id.topupphone);
            // The phone view is filled only when a phone number is stored; otherwise it keeps the
            // layout's text.
            if (WELVONOR.Net.Helpers.Settings.UserPhone.Length > 0)
                TopupPhone.Text = "" + WELVONOR.Net.Helpers.Settings.UserPhone;

            TopupBalance = view.FindViewById<TextView>(Resource.Id.topupbalance);

            // A null balance means the request failed, returned a non-success status, or sent JSON
            // without a balance field.
            CreditBalance creditbalance = CheckCreditBalance(iccid);
            if (creditbalance.balance != null)
            {
                cbal = creditbalance.balance;
                // The balance is divided by 1048576 to get GB. For example, "2097152" gives 2,
                // which is shown as "2.00GB".
                decimal bal = Convert.ToDecimal(creditbalance.balance) / 1048576;
                if (bal >= 1) { TopupBalance.Text = String.Format("{0:N2}",bal) + "GB"; }
                else
                {                    
                    // Below 1 GB the quotient is scaled by 1000 and truncated. For example,
                    // "524288" gives 0.5 and then 500, which is shown as "500MB".
                    bal = Convert.ToDecimal(creditbalance.balance) /1048576 * 1000;
                    TopupBalance.Text = Math.Truncate(bal).ToString() + "MB"; 
                }
            }
            else
            {
                // Setting "0" gives the confirmation screen a numeric balance string even when the
                // lookup failed.
                cbal = "0";
                TopupBalance.Text = "-- GB";

                View layout = base.LayoutInflater.Inflate(Resource.Layout.informationDialog, null);
                TextView msg = (TextView)layout.FindViewById(Resource.Id.informationMsg);
                msg.SetText(Resource.String.stoploading);
                AndroidX.AppCompat.App.AlertDialog.Builder alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(base.Activity, Resource.Style.Theme_AppCompat_Light_Dialog_Alert);
                alertDialog.SetView(layout);
                alertDialog.SetTitle("Oppss..Something is wrong");
                // The OK handler disposes of the builder; the dialog itself was already shown from
                // Create().
                alertDialog.SetNeutralButton("OK", (sender, e) =>
                   alertDialog.Dispose()

                );
                alertDialog.Create().Show();
            }
            
                       

            // Handlers are attached only after the offer and balance fields are set, so a click
            // always sends the values resolved above.
            Topup1gb = view.FindViewById<Button>(Resource.Id.topup1gb);
            Topup1gb.Click += Topup1gb_Click;
            Topup3gb = view.FindViewById<Button>(Resource.Id.topup3gb);
            Topup3gb.Click += Topup3gb_Click;
            Topup5gb = view.FindViewById<Button>(Resource.Id.topup5gb);
            Topup5gb.Click += Topup5gb_Click;
            
            return view;
        }
        /// <summary>
        /// The regno and model are read back from the text views that OnCreateView filled from the
        /// arguments. The other values come from the fields.
        /// </summary>
        private void Topup1gb_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            var prompt = new Topupconfirmation();

            var bundle = new Bundle();
            bundle.PutString("Description", "Proton(1G)");
            bundle.PutString("OfferId", offer1G);
            bundle.PutString("Amount", price1G);
            bundle.PutString("regno", TopupRegno.Text.ToString());
            bundle.PutString("model", TopupModel.Text.ToString());
            bundle.PutString("Balance", cbal);
            bundle.PutString("iccid", iccid);
            bundle.PutString("chassis", chassis);
            prompt.Arguments = bundle;
            transaction.Replace(Resource.Id.frame_layout, prompt);
            // Unlike the result screens, this adds the transaction to the back stack, so Back on
            // the confirmation screen returns here.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        /// <summary>
        /// Same as the 1G handler, but with the 3G description tag, offer id and price.
        /// </summary>
        private void Topup3gb_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            var prompt = new Topupconfirmation();

            var bundle = new Bundle();
            bundle.PutString("Description", "Proton(3G)");
            bundle.PutString("OfferId", offer3G);
            bundle.PutString("Amount", price3G);
            bundle.PutString("regno", TopupRegno.Text.ToString());
            bundle.PutString("model", TopupModel.Text.ToString());
            bundle.PutString("Balance", cbal);
            bundle.PutString("iccid", iccid);
            bundle.PutString("chassis", chassis);
            prompt.Arguments = bundle;
            transaction.Replace(Resource.Id.frame_layout, prompt);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        /// <summary>
        /// Same as the 1G handler, but with the 5G description tag, offer id and price.
        /// </summary>
        private void Topup5gb_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            var prompt = new Topupconfirmation();

            var bundle = new Bundle();
            bundle.PutString("Description", "Proton(5G)");
            bundle.PutString("OfferId", offer5G);
            bundle.PutString("Amount", price5G);
            bundle.PutString("regno", TopupRegno.Text.ToString());
            bundle.PutString("model", TopupModel.Text.ToString());
            bundle.PutString("Balance", cbal);
            bundle.PutString("iccid", iccid);
            bundle.PutString("chassis", chassis);
            prompt.Arguments = bundle;
            transaction.Replace(Resource.Id.frame_layout, prompt);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        
        /// <summary>
        /// POSTs with the ICCID and user token in the query string. A non-success status or a failed
        /// request gives an empty CreditBalance with a null balance, which sends OnCreateView down
        /// the error-dialog branch.
        /// </summary>
        CreditBalance CheckCreditBalance(string ICCID)
        {
            // The ICCID comes from the regno-linked order passed in the arguments, and the user
            // token from stored settings. Both are concatenated into the query string as they are.
            string url = "https://topup-api.example/api/CreditBalv2?ICCID=" + ICCID + "&access_token=" + WELVONOR.Net.Helpers.Settings.UserToken;
            // A new HttpClient is made for each call, and the full URL doubles as the base address
            // and the request URI.
            var httpClient = new HttpClient();
            httpClient.BaseAddress = new System.Uri(url);
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, httpClient.BaseAddress);

            // The request asks for JSON and sends the version header that the service's table
            // endpoints expect, as in GetTopUpList.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");


            var httpResponseMessage = default(HttpResponseMessage);
            // Blocks on .Result; a network exception gives an empty result, like a non-success
            // status.
            try
            {
                httpResponseMessage = httpClient.SendAsync(httpRequestMessage).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new CreditBalance();
            }

            CreditBalance creditbal = new CreditBalance();
            // For a success response, the body is parsed into CreditBalance by matching its
            // lowercase property names to the JSON keys.
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                creditbal = JsonConvert.DeserializeObject<CreditBalance>(httpResponseMessage.Content.ReadAsStringAsync().Result);

            }

            return creditbal;
        }
        /// <summary>
        /// Fetches the top-up offer table; a non-success status or a failed request gives an empty
        /// list, which keeps the field defaults.
        /// </summary>
        List<TopUpList> GetTopUpList()
        {
            // A plain GET on the offer table; it is called once per view creation, before any
            // prices are shown.
            string url = "https://topup-api.example/tables/TopUpList";
            var httpClient = new HttpClient();
            httpClient.BaseAddress = new System.Uri(url);
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, httpClient.BaseAddress);

            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var httpResponseMessage = default(HttpResponseMessage);
            try
            {
                httpResponseMessage = httpClient.SendAsync(httpRequestMessage).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new List<TopUpList>();
            }

            List<TopUpList> datalist = new List<TopUpList>();
            if (httpResponseMessage.IsSuccessStatusCode)
            {
                // Each element must carry the Description, OfferId and Price values that the loop
                // in OnCreateView reads.
                datalist = JsonConvert.DeserializeObject<List<TopUpList>>(httpResponseMessage.Content.ReadAsStringAsync().Result);

            }

            return datalist;
        }
    }
    /// <summary>
    /// Holds the credit-balance reply; only balance is read on this screen, as a numeric string
    /// holding a count of data units.
    /// </summary>
    public class CreditBalance
    {
        public CreditBalance() { }
        public string status { get; set; }
        public string iccid { get; set; }
        public string balance { get; set; }
        public string total { get; set; }
    }
}
