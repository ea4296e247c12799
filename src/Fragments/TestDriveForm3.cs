/*
 * Ends the test-drive booking. The arguments from the earlier steps are shown read-only. Submit
 * checks them and the network, then posts them as JSON to a sales-inquiry table behind a blocking
 * spinner, reports the outcome in a toast and resets navigation to HomeMain. The outlet name the
 * user picked is turned back into its code through the local SQLite Outlet table, and the saved
 * user position goes with the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using SQLite;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Xamarin.Essentials;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Last step of the test-drive form: shows the details from step one and submits them as a
    /// sales inquiry, then returns to HomeMain.
    /// </summary>
    public class TestDriveForm3 : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Local SQLite database in the documents folder; it is read only for the Outlet lookup.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        /// <summary>
        /// Set in OnCreateView and read again by Submit_Click and PostTDAsync, so both see the same
        /// bundle.
        /// </summary>
        Bundle args;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.TestDriveForm3, container, false);
            // A fragment opened without arguments gets an empty bundle. The fields then show
            // nothing, the outlet line shows only its separators, and Submit stops at the name and
            // date check.
            args = Arguments ?? new Bundle();

            view.FindViewById<TextView>(Resource.Id.tdName).Text = args.GetString("Name");
            view.FindViewById<TextView>(Resource.Id.tdEmail).Text = args.GetString("Email");
            view.FindViewById<TextView>(Resource.Id.tdPhone).Text = args.GetString("Phone");
            view.FindViewById<TextView>(Resource.Id.tdDate).Text = args.GetString("TestdriveDate");
            view.FindViewById<TextView>(Resource.Id.tdAdvisor).Text = args.GetString("SaName");
            view.FindViewById<TextView>(Resource.Id.tdOutletName).Text = args.GetString("Outlet") + ", " + args.GetString("City") + ", " + args.GetString("State");

            view.FindViewById<Button>(Resource.Id.btnTestDriveSubmit).Click += Submit_Click;
            return view;
        }

        private async void Submit_Click(object sender, EventArgs e)
        {
            // Only the name and the date are required; email, phone, advisor and outlet may be
            // empty.
            if (string.IsNullOrEmpty(args.GetString("Name")) || string.IsNullOrEmpty(args.GetString("TestdriveDate")))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please complete the test drive form", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila lengkapkan borang pandu uji", ToastLength.Short).Show();
                return;
            }
            // Any state other than full Internet access, including constrained access, stops the
            // submit here.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                return;
            }

            ProgressDialog progress = new ProgressDialog(Activity);
            progress.Indeterminate = true;
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.SetMessage("Loading... Please wait...");
            // The user cannot dismiss the spinner, so the screen stays blocked until PostTDAsync
            // returns.
            progress.SetCancelable(false);
            progress.Show();

            var status = await PostTDAsync();
            progress.Hide();
            Toast.MakeText(Activity, status, ToastLength.Long).Show();

            // Popping with a null name and the inclusive flag clears the whole back stack.
            // HomeMain then replaces the frame without being added to the stack, so Back cannot
            // return to the form.
            FragmentManager.PopBackStack(null, AndroidX.Fragment.App.FragmentManager.PopBackStackInclusive);
            var transaction = FragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_layout, new HomeMain());
            transaction.Commit();
        }

        /// <summary>
        /// Sends the request as a sales inquiry; the date is "d - M - yyyy" and the outlet name is
        /// looked up for its code.
        /// </summary>
        private async Task<string> PostTDAsync()
        {
            // The parts are day, month and year in that order, and Convert.ToInt32 ignores the
            // spaces around the dashes. The time is midnight, so appointmentDate always ends in
            // T00:00:00.
            var d = args.GetString("TestdriveDate").Split('-');
            var date = new DateTime(Convert.ToInt32(d[2]), Convert.ToInt32(d[1]), Convert.ToInt32(d[0]));
            var outletName = args.GetString("Outlet");
            // Takes the first outlet whose stored name equals the chosen one; with none, the name
            // itself is sent in place of a code.
            var outlet = new SQLiteConnection(dbPath).Table<Outlet>().Where(x => x.OutletName == outletName).FirstOrDefault();

            // model and comments always go empty. latitude and longitude are the saved position,
            // or the Settings defaults when none was saved.
            var dictionary = new Dictionary<string, string>
            {
                { "appointmentDate", date.ToString("yyyy-MM-ddTHH:mm:ss") },
                { "outlet", outlet == null ? outletName : outlet.OutletCode },
                { "salesAdvisor", args.GetString("SaName") },
                { "model", "" },
                { "name", args.GetString("Name") },
                { "phone", args.GetString("Phone") },
                { "email", args.GetString("Email") },
                { "comments", "" },
                { "latitude", Settings.UserLatitude },
                { "longitude", Settings.UserLongitude }
            };

            var client = new HttpClient();
            client.BaseAddress = new Uri("https://salesbackend.example//tables/SalesInquiry");
            var content = new StringContent(JsonConvert.SerializeObject(dictionary), System.Text.Encoding.UTF8, "application/json");
            var message = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(message);
            // Only 201 Created counts as success; any other status gives the failure text, which
            // Submit_Click shows as it is.
            return response.StatusCode == HttpStatusCode.Created ? "Success" : "Failed to submit.";
        }
    }
}
