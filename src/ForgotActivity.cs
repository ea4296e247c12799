/*
 * Lets a user ask for a password reset by e-mail. OnCreate wires the reset button to Reset_Click.
 * Reset_Click checks connectivity and the e-mail text, then disables the button behind a
 * non-cancellable spinner and awaits PostForgotAsync. PostForgotAsync returns the service's body
 * on a success status; on any other status it builds a JSON object of the same shape itself, so
 * Reset_Click parses every reply the same way. When status is true the activity opens
 * LoginActivity and finishes itself; otherwise it shows the messages field as a toast.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using WELVONOR.Data;
using WELVONOR.Net.Helpers;

namespace WELVONOR
{
    /// <summary>
    /// Asks the sign-in service to reset the password of an e-mail, then returns to the login
    /// screen.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/Icon", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class ForgotActivity : BaseActivity
    {
        /// <summary>
        /// Kept as a field so Reset_Click can disable it while a request is running and enable it
        /// again afterwards, which stops repeated taps from sending a second request.
        /// </summary>
        private Button btnReset;

        protected override int LayoutResource => Resource.Layout.ForgotActivity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            btnReset = FindViewById<Button>(Resource.Id.btnResetPassword);
            btnReset.Click += Reset_Click;
        }

        private async void Reset_Click(object sender, EventArgs e)
        {
            // Connectivity is checked before the field is read, so an offline tap shows only the
            // connection message. Only full internet access gets past this check.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                // Any LocaleLanguage other than "en" gets the Malay text, here and in each message
                // below.
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Please check your internet connection..", ToastLength.Short).Show();
                else
                    Toast.MakeText(this, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                return;
            }

            var email = FindViewById<EditText>(Resource.Id.etForgotEmail).Text;
            if (string.IsNullOrEmpty(email))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Please enter email", ToastLength.Long).Show();
                else
                    Toast.MakeText(this, "Sila masukkan e-mel", ToastLength.Long).Show();
                return;
            }
            // Empty input is caught first, so Validation.isValidEmail only ever sees non-empty
            // text.
            if (!Validation.isValidEmail(email))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Please enter valid email", ToastLength.Long).Show();
                else
                    Toast.MakeText(this, "Sila masukkan e-mel yang sah", ToastLength.Long).Show();
                return;
            }

            btnReset.Enabled = false;
            ProgressDialog progress = new ProgressDialog(this);
            progress.Indeterminate = true;
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.SetMessage("Loading... Please wait...");
            progress.SetCancelable(false);
            progress.Show();

            var response = await PostForgotAsync(email);
            progress.Hide();
            btnReset.Enabled = true;

            // Both branches of PostForgotAsync yield an object with status and messages, so this
            // cast reads the same field for server replies and for locally built failures.
            JObject results = JObject.Parse(response);
            if ((bool)results["status"])
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Password reset, please check your email.", ToastLength.Long).Show();
                else
                    Toast.MakeText(this, "Kata laluan ditetapkan semula, sila semak e-mel anda.", ToastLength.Long).Show();

                var intent = new Intent(this, typeof(LoginActivity));
                // With ClearTop, an existing LoginActivity lower in the task is brought forward
                // and the activities above it are removed. Finish then drops this screen, so Back
                // does not return to the reset form.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Finish();
            }
            else
            {
                // For a non-success HTTP status this is the reason phrase that PostForgotAsync
                // placed in messages.
                Toast.MakeText(this, (string)results["messages"], ToastLength.Long).Show();
            }
        }

        private async Task<string> PostForgotAsync(string email)
        {
            var client = new HttpClient();
            // The same URI serves as the client's base address and as the request target below.
            client.BaseAddress = new Uri("https://app-backend.example/" + "/api/forgotpassword");
            // Sent form-encoded as a single email field, unlike the JSON bodies that the table
            // posts use.
            var content = new FormUrlEncodedContent(new Dictionary<string, string> { { "email", email } });
            var req = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var response = await client.SendAsync(req);
            // Any 2xx status returns the body unchanged; the caller expects it to be JSON with a
            // boolean status.
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            // Builds a failure reply in the service's own shape. For example, a 404 gives
            // {"status": false, "messages": "Not Found"}, which Reset_Click then shows as a toast.
            return new JObject { ["status"] = false, ["messages"] = response.ReasonPhrase }.ToString();
        }
    }
}
