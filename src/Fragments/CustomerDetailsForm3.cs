/*
 * Final, confirmation step of a test drive booking. OnCreateView starts a location lookup that
 * stores coordinates in Settings. It also reads the booking fields that the previous step placed
 * in Arguments and shows them read-only, with the appointment rebuilt as a DateTime. submit_Click
 * requires the terms checkbox and internet access, then awaits PostTFAsync, which posts the
 * booking and the stored coordinates as JSON. The result is toasted and the back stack is cleared
 * to HomeMain. The back button pops one step, and OnBackPressed pushes a fresh
 * CustomerDetailsForm2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Plugin.DeviceInfo;
using SQLite;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using WELVONOR.Net.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Media;
using Plugin.Share;
using Android.Content;
using Android.Content.PM;
using Xamarin.Essentials;
using Android.Runtime;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Fragment For Test Drive Request Submission
    /// </summary>
    public class CustomerDetailsForm3 : AndroidX.Fragment.App.Fragment
    {
        string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "welvonor.db");

        EditText mDateEditText;
        Java.Util.Calendar mCurrentDate;

        List<OutletSalesAdvisor> saList = new List<OutletSalesAdvisor>();
        List<OutletSalesAdvisor> saList2 = new List<OutletSalesAdvisor>();
        /// <summary>
        /// Copies of the Arguments values. date and time are parsed again at submit. The submitted
        /// name, phone, e-mail and comments come from the views instead, and the outlet is sent by
        /// outletCode.
        /// </summary>
        private string name = string.Empty;
        private string phone = string.Empty;
        private string email = string.Empty;
        private string model = string.Empty;
        private string date = string.Empty;
        private string time = string.Empty;
        private string state = string.Empty;
        private string city = string.Empty;
        private string outlet = string.Empty;
        private string outletCode = string.Empty;
        private string salesadvisor = string.Empty;
        private string salesadvisorName = string.Empty;
        private string comments = string.Empty;

        List<string> outletState;
        List<string> outletCity;
        List<string> outletName;
        List<string> CDModel;
        List<string> selEmpStatus;
        private TextView CDname;
        private TextView CDhp;
        private TextView CDemail;
        private TextView Model;
        private TextView TestDate;
        private EditText TimeTxt;
        private Spinner TestState;
        private Spinner TestCity;
        private TextView TestOutlet;
        private TextView salesAdvisor;
        private TextView comment;
        private Button submit;
        OutletSalesAdvisor sa;
        CheckBox checkbox;
        private TextView terms;
        Button bckCD1;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // With RetainInstance false the fragment is recreated along with its activity, and
            // OnCreateView fills its fields again from Arguments.
            RetainInstance = false;
        }

        public static CustomerDetailsForm3 NewInstance()
        {
            // Only an empty Bundle is attached. Callers must add the keys OnCreateView reads
            // before the view is created, or the date parse there fails.
            var fragment = new CustomerDetailsForm3 { Arguments = new Bundle() };

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Not awaited: the view is built at once, and this continuation runs on the UI context
            // whenever the lookup completes.
            Xamarin.Essentials.Geolocation.GetLocationAsync().ContinueWith(x =>
            {
                // Result rethrows if the lookup faulted, which ends only this continuation. A null
                // location leaves the stored coordinates as they were.
                Xamarin.Essentials.Location result = x.Result;
                if (result != null)
                {
                    // Settings is written only when the text of the value differs, so an unchanged
                    // location does not rewrite it.
                    if (Settings.UserLatitude != result.Latitude.ToString())
                    {
                        Settings.UserLatitude = result.Latitude.ToString();
                    }

                    if (Settings.UserLongitude != result.Longitude.ToString())
                    {
                        Settings.UserLongitude = result.Longitude.ToString();
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            View rootView = inflater.Inflate(Resource.Layout.custdetails3, container, false);

            // Kept in fields because submit_Click parses date and time again when building the
            // request.
            date = Arguments.GetString("appointmentDate");
            time = Arguments.GetString("testtime");
            outlet = Arguments.GetString("outlet");
            outletCode = Arguments.GetString("outletcode");
            salesadvisor = Arguments.GetString("salesAdvisor");
            salesadvisorName = Arguments.GetString("salesAdvisorName");
            model = Arguments.GetString("model");
            name = Arguments.GetString("name");
            email = Arguments.GetString("email");
            phone = Arguments.GetString("phone");
            comments = Arguments.GetString("comments");

            // Rebuilds the appointment from step two's strings. The date is "d - M - yyyy", so
            // parts are [day, month, year] and Convert.ToInt32 ignores the surrounding spaces;
            // e.g. "5 - 3 - 2024" and "14:30" give 5 March 2024 14:30. A null or malformed
            // argument throws here.
            var dform2Date = date.Split('-');
            var dform2Time = time.Split(':');
            var dform2DT = new DateTime(System.Convert.ToInt32(dform2Date[2]), System.Convert.ToInt32(dform2Date[1]), System.Convert.ToInt32(dform2Date[0]), System.Convert.ToInt32(dform2Time[0]), System.Convert.ToInt32(dform2Time[1]), 0);

            TestDate = rootView.FindViewById<TextView>(Resource.Id.CDFTestDate);
            // Displayed as dd-MM-yyyy HH:mm:ss.
            TestDate.Text = dform2DT.ToString("dd-MM-yyyy HH:mm:ss");
            TestOutlet = rootView.FindViewById<TextView>(Resource.Id.CDFoutletname);
            TestOutlet.Text = Arguments.GetString("outlet");
            Model = rootView.FindViewById<TextView>(Resource.Id.CDFModel);
            Model.Text = Arguments.GetString("model");
            // These views are filled straight from Arguments and are the source of the name,
            // e-mail, phone and comment that PostTFAsync receives.
            CDname = rootView.FindViewById<TextView>(Resource.Id.CDFED_name);
            CDname.Text = Arguments.GetString("name");
            CDemail = rootView.FindViewById<TextView>(Resource.Id.CDFED_email);
            CDemail.Text = Arguments.GetString("email");
            CDhp = rootView.FindViewById<TextView>(Resource.Id.CDFED_hp);
            CDhp.Text = Arguments.GetString("phone");
            comment = rootView.FindViewById<TextView>(Resource.Id.CDFED_comment);
            comment.Text = Arguments.GetString("comments");

            bckCD1 = rootView.FindViewById<Button>(Resource.Id.form24_btn_backFromForm31);
            // Back pops one entry and returns to whatever transaction showed this step.
            bckCD1.Click += BckCD1_Click;

            submit = rootView.FindViewById<Button>(Resource.Id.form4_btn_submit1);
            submit.Click += submit_Click;

            checkbox = rootView.FindViewById<CheckBox>(Resource.Id.v2_tc_checkbox_welvonor);
            // Only gives feedback; whether the terms are accepted is checked again in
            // submit_Click.
            checkbox.Click += (object o, EventArgs e) => {

                if (checkbox.Checked)
                {
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(Activity, "Agreed with term & condition.", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(Activity, "Bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                    }
                }
                else
                {
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(Activity, "Please agree with term & condition.", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(Activity, "Sila bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                    }
                }
            };

            terms = rootView.FindViewById<TextView>(Resource.Id.v2_tc_footer);
            // Tapping the footer opens the full terms; it does not change the checkbox.
            terms.Click += Terms_Click;

            return rootView;
        }

        private void Terms_Click(object sender, EventArgs e)
        {
            // Inflated with no parent because the alert dialog provides the container.
            View view = base.LayoutInflater.Inflate(Resource.Layout.Terms2, null);
            view.FindViewById<TextView>(Resource.Id.Terms2).SetText(Resource.String.ZALBELIA2CD3);
            AndroidX.AppCompat.App.AlertDialog.Builder termsDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.Theme_AppCompat_Dialog_Alert);
            termsDialog.SetView(view);
            termsDialog.SetTitle("Term and Condition");
            // OK closes the dialog, as any alert button does, and disposes the builder that
            // created it.
            termsDialog.SetNeutralButton("OK", (c, ev) =>
            {
                termsDialog.Dispose();
            });
            termsDialog.Create().Show();
        }
        /// <summary>
        /// Submits the request: terms must be accepted and internet available, then the POST runs
        /// behind a non-cancellable progress dialog, its result is shown, and the stack is cleared
        /// back to HomeMain.
        /// </summary>
        private async void submit_Click(object sender, EventArgs e)
        {
            // This is the first check, so the terms message takes precedence over the connection
            // message.
            if (!checkbox.Checked)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please agree with term & condition.", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                }
                return;
            }

            // Parsed again from the stored strings rather than from the displayed TestDate text,
            // so the submitted time matches what the user picked.
            var dform3Date = date.Split('-');
            var dform3Time = time.Split(':');
            var dform3DT = new DateTime(System.Convert.ToInt32(dform3Date[2]), System.Convert.ToInt32(dform3Date[1]), System.Convert.ToInt32(dform3Date[0]), System.Convert.ToInt32(dform3Time[0]), System.Convert.ToInt32(dform3Time[1]), 0);

            var caNetwork = Connectivity.NetworkAccess;
            // Only full internet access passes; a constrained or local-only connection is treated
            // as offline.
            if (caNetwork != NetworkAccess.Internet)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                }
                return;
            }

            // Non-cancellable, so the user cannot leave mid-request. It is hidden after the
            // try/catch, which means it closes even when the post throws.
            ProgressDialog progress = new ProgressDialog(Activity);
            progress.Indeterminate = true;
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.SetMessage("Loading... Please wait...");
            progress.SetCancelable(false);
            progress.Show();

            string status;
            try
            {
                // The outlet is identified by outletCode rather than by the outlet name shown on
                // screen, and the advisor by its id string.
                status = await PostTFAsync(dform3DT, outletCode, salesadvisor, model, CDname.Text.ToString(), CDhp.Text.ToString(), CDemail.Text.ToString(), comment.Text.ToString());
            }
            catch (Exception)
            {
                // Any exception, such as a failure inside SendAsync, produces the same text that
                // PostTFAsync returns for a non-201 reply.
                status = "Failed to submit.";
            }

            progress.Hide();
            // The status text is shown and navigation to HomeMain happens for both success and
            // failure.
            Toast.MakeText(Activity, status, ToastLength.Long).Show();
            // Pops every back-stack entry so Back from HomeMain does not return into the booking
            // steps.
            FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

            // Replaced without AddToBackStack, so HomeMain becomes the base entry once the stack
            // is empty.
            FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
            HomeMain mainPage = new HomeMain();
            fragmentTransaction.Replace(Resource.Id.frame_layout, mainPage);
            fragmentTransaction.Commit();
        }

        /// <summary>
        /// Sends the booking as a JSON object of string fields; returns "Success" only for HTTP 201
        /// Created, any other status gives the failure text.
        /// </summary>
        private async Task<string> PostTFAsync(DateTime appointmentDate, string outletCode, string salesadvisor, string model, string name,
            string phone, string email, string comments)
        {

            var client = new HttpClient();
            client.BaseAddress = new Uri("https://salesbackend.example//tables/SalesInquiry");
            Dictionary<string, string>
                       dictionary = new Dictionary<string, string>();
            // Sent as local time with no offset, in ISO-like form, e.g. 2024-03-05T14:30:00.
            dictionary.Add("appointmentDate", appointmentDate.ToString("yyyy-MM-ddTHH:mm:ss"));
            dictionary.Add("outlet", outletCode);
            // A null advisor is sent as an empty string; other null fields are serialised as JSON
            // null.
            dictionary.Add("salesAdvisor", salesadvisor ?? "");
            dictionary.Add("model", model);
            dictionary.Add("name", name);
            dictionary.Add("phone", phone);
            dictionary.Add("email", email);
            dictionary.Add("comments", comments);
            // Coordinates come from Settings as last stored by the location lookup, not from a
            // fresh fix.
            dictionary.Add("latitude", Settings.UserLatitude);
            // If the lookup started in OnCreateView has not finished yet, the values stored by an
            // earlier lookup are sent.
            dictionary.Add("longitude", Settings.UserLongitude);

            var content =
            new StringContent(JsonConvert.SerializeObject(dictionary), System.Text.Encoding.UTF8, "application/json");

            var message = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress)
            {
                Content = content
            };
            client.DefaultRequestHeaders.Accept
                        .Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // Version header expected by the backend's table API alongside the JSON Accept header.
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
            HttpResponseMessage response = await client.SendAsync(message);

            // Equals on the enum compares the status values, so this matches only 201; a 200 OK
            // also counts as failure.
            if (response.StatusCode.Equals(System.Net.HttpStatusCode.Created))
            {
                return "Success";
            }
            else
            {
                return "Failed to submit.";
            }

        }

        private void BckCD1_Click(object sender, EventArgs e)
        {
            // Pops the transaction that showed this fragment and returns to the previous step with
            // its entries as they were.
            FragmentManager.PopBackStack();
        }

        /// <summary>
        /// Not an override, so it runs only if the host activity calls it. It pushes a new
        /// CustomerDetailsForm2 with no Arguments rather than popping, and the earlier entries stay
        /// on the stack beneath it.
        /// </summary>
        public void OnBackPressed()
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            CustomerDetailsForm2 previousStep = new CustomerDetailsForm2();
            transaction.Replace(Resource.Id.frame_layout, previousStep);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }

    /// <summary>
    /// Sales advisor record; the DataMember names map the properties to camelCase JSON keys.
    /// </summary>
    public class OutletSalesAdvisor
    {
        [System.Runtime.Serialization.DataMember(Name = "staffId")]
        public string StaffId { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "userId")]
        public string UserId { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "userName")]
        public string UserName { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "email")]
        public string Email { get; set; }
    }
}
