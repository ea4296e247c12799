/*
 * Second step of a contest entry. The fragment reads name, e-mail, phone, IC number, registration
 * and RO number from its Arguments and adds the Facebook link typed here. It posts them all as one
 * JSON Contest object. Submit_Click checks the link and connectivity, shows a non-cancellable
 * spinner while PostContestAsync runs, and then toasts the returned text. Whatever the result, it
 * empties the back stack and HomeMain replaces the main frame.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android.App;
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
    /// Step two of the contest entry: takes the entry's Facebook link, submits the entry with
    /// step one's details and returns to HomeMain.
    /// </summary>
    public class Contest2 : AndroidX.Fragment.App.Fragment
    {
        EditText txtFBUrl;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Contest2, container, false);
            txtFBUrl = view.FindViewById<EditText>(Resource.Id.txtContestFBUrl);
            view.FindViewById<Button>(Resource.Id.btnContestSubmit).Click += Submit_Click;
            return view;
        }

        private async void Submit_Click(object sender, EventArgs e)
        {
            // Only checks that the field is not empty; the text is not checked as a link.
            if (string.IsNullOrEmpty(txtFBUrl.Text))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Facebook link is mandatory", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Pautan Facebook ini wajib diisi", ToastLength.Short).Show();
                return;
            }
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
            progress.SetCancelable(false);
            progress.Show();

            // Arguments must hold these keys from step one; a missing key leaves that property
            // null.
            var contest = new WELVONOR.Helpers.Contest
            {
                Name = Arguments.GetString("name"),
                Email = Arguments.GetString("email"),
                Phone = Arguments.GetString("phone"),
                ICNo = Arguments.GetString("icNo"),
                RegNo = Arguments.GetString("regNo"),
                RONo = Arguments.GetString("roNo"),
                FBUrl = txtFBUrl.Text
            };
            // The returned text is shown as is, so the success and failure wording comes from
            // PostContestAsync.
            var status = await PostContestAsync(contest);
            progress.Hide();
            Toast.MakeText(Activity, status, ToastLength.Long).Show();

            // Popping with a null name and the inclusive flag removes every back-stack entry, so
            // Back from HomeMain cannot reopen either contest step.
            FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            // Replaced without AddToBackStack, so HomeMain becomes the base of the emptied stack.
            transaction.Replace(Resource.Id.frame_layout, new HomeMain());
            transaction.Commit();
        }

        private async Task<string> PostContestAsync(WELVONOR.Helpers.Contest contest)
        {
            var client = new HttpClient();
            client.BaseAddress = new Uri("https://feedback.example//tables/Contest");
            var content = new StringContent(JsonConvert.SerializeObject(contest), Encoding.UTF8, "application/json");
            var message = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(message);
            // Only 201 Created maps to "Success"; every other status gives the failure text.
            return response.StatusCode == HttpStatusCode.Created ? "Success" : "Failed to submit.";
        }
    }
}
