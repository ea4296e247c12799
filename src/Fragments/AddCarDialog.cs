/*
 * Collects a car's registration and chassis numbers and posts them to the tables service.
 * Save_Click checks both fields and then connectivity. It upper-cases the values and awaits
 * PostMyCarAsync, which sends a JSON object with CarRegNo and Chassis. A save succeeds only on
 * HTTP 201 Created. On success the dialog dismisses itself and raises DialogClosed. On failure it
 * stays open with the entered values, so the user can try again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using WELVONOR.Net.Helpers;
using Xamarin.Essentials;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Registers a car (registration and chassis number) for the signed-in user with the tables
    /// service, then closes; DialogClosed tells the caller to resync.
    /// </summary>
    public class AddCarDialog : DialogFragment
    {
        /// <summary>
        /// Raised only after a successful save and after Dismiss, so cancelling or a failed post
        /// never triggers the caller's resync.
        /// </summary>
        public event EventHandler DialogClosed;
        EditText txtRegNo, txtChassis;
        Button btnSave;

        public static AddCarDialog NewInstance() => new AddCarDialog { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.AddCarDialog, container, false);
            txtRegNo = view.FindViewById<EditText>(Resource.Id.txtAddCarRegNo);
            txtChassis = view.FindViewById<EditText>(Resource.Id.txtAddCarChassis);
            btnSave = view.FindViewById<Button>(Resource.Id.btnAddCarSave);
            btnSave.Click += Save_Click;
            // Cancel dismisses without raising DialogClosed.
            view.FindViewById<Button>(Resource.Id.btnAddCarCancel).Click += delegate { Dismiss(); };
            return view;
        }

        private async void Save_Click(object sender, EventArgs e)
        {
            // The checks run in field order and stop at the first failure, so each tap shows at
            // most one message.
            if (string.IsNullOrEmpty(txtRegNo.Text))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please enter car registered number", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila masukkan nombor pendaftaran kereta", ToastLength.Short).Show();
                return;
            }
            if (string.IsNullOrEmpty(txtChassis.Text))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please enter chassis number", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila masukkan nombor casis", ToastLength.Short).Show();
                return;
            }
            // Connectivity is checked only once both fields are filled.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                return;
            }

            // Disabled across the await so a second tap cannot post the same car twice.
            btnSave.Enabled = false;
            // Both values are stored upper-cased; for example, "abc 123" is sent as "ABC 123".
            var saved = await PostMyCarAsync(txtRegNo.Text.ToUpper(), txtChassis.Text.ToUpper());
            Toast.MakeText(Activity, saved ? "Success" : "Failed to submit.", ToastLength.Long).Show();
            btnSave.Enabled = true;
            if (saved)
            {
                Dismiss();
                DialogClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        private async Task<bool> PostMyCarAsync(string regNo, string chassis)
        {
            var client = new HttpClient();
            // The user's token travels as the access_token query parameter, so Settings.UserToken
            // must be set before saving.
            client.BaseAddress = new Uri("https://mobile-api.example/tables/MyCarList?access_token=" + Settings.UserToken);
            var data = new Dictionary<string, string> { { "CarRegNo", regNo }, { "Chassis", chassis } };
            var content = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
            var message = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(message);
            // Any other status, including 200 OK, counts as a failure and leaves the dialog open.
            return response.StatusCode == HttpStatusCode.Created;
        }
    }
}
