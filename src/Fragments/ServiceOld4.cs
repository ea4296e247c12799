/*
 * Shows a read-only summary of a service booking, requires a terms checkbox to be ticked, and
 * posts the booking as JSON to a remote table endpoint. OnCreate takes the ServiceBooking from the
 * fragment arguments. NewInstance only creates an empty Bundle, so the booking has to be added
 * under "Appointment" before OnCreate runs. OnCreateView then fills the labels, looking up the
 * outlet's name in a local SQLite database. Submit checks the checkbox and the network, shows a
 * spinner, awaits PostSBAsync, toasts its result text and recreates the activity; Reset only
 * recreates the activity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace WELVONOR.Fragments
{
    public class ServiceOld4 : AndroidX.Fragment.App.Fragment, IBackButtonListener
    {
        TextView termsSV;
        CheckBox checkbox;
        /// <summary>
        /// Local database file in the personal documents folder, opened in OnCreateView only to
        /// turn the booking's outlet code into a display name.
        /// </summary>
        string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");

        /// <summary>
        /// This empty instance is replaced in OnCreate by the booking read from the arguments.
        /// </summary>
        ServiceBooking svcForm = new ServiceBooking();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The stored object must be a ServiceBooking or the cast throws; every later label and
            // the posted body read from this field.
            svcForm = (ServiceBooking)Arguments.GetSerializable("Appointment");
        }

        public static ServiceOld4 NewInstance()
        {
            var frag = new ServiceOld4 { Arguments = new Bundle() };
            return frag;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var conn = new SQLite.SQLiteConnection(dbPath);
            View view = inflater.Inflate(Resource.Layout.svc_frag4, container, false);
            TextView locationtv = view.FindViewById<TextView>(Resource.Id.catOutlet);
            // First() throws if no Outlet row has this code, so the outlet must exist in the local
            // table before the summary can be built.
            locationtv.Text = conn.Table<Outlet>().Where(s => s.OutletCode == svcForm.Outlet).First().OutletName.ToString();
            view.FindViewById<TextView>(Resource.Id.catModel).Text = $"{svcForm.Model}";
            view.FindViewById<TextView>(Resource.Id.catSvcPkg).Text = $"{svcForm.ServicePackage}";
            // Uses the default ToString format of the current culture, unlike the fixed format
            // sent by PostSBAsync.
            view.FindViewById<TextView>(Resource.Id.catAppDate).Text = $"{svcForm.BookingDate.ToString()}";
            view.FindViewById<TextView>(Resource.Id.catRegNo).Text = $"{svcForm.RegNo}";
            view.FindViewById<TextView>(Resource.Id.catMileage).Text = $"{svcForm.Mileage}";
            view.FindViewById<TextView>(Resource.Id.catName).Text = $"{svcForm.Name}";
            view.FindViewById<TextView>(Resource.Id.catEmail).Text = $"{svcForm.Email}";
            view.FindViewById<TextView>(Resource.Id.catPhoneNo).Text = $"{svcForm.PhoneNo}";
            checkbox = view.FindViewById<CheckBox>(Resource.Id.tnccheckboxSbmt);
            // This handler only gives feedback; Sbmt_Click reads Checked again itself, so the
            // toast has no effect on whether submitting is allowed.
            checkbox.Click += delegate
            {
                if (checkbox.Checked == true)
                {
                    // Any locale value other than "en" gets the Malay text, the same rule used by
                    // every message in this class.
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
            termsSV = view.FindViewById<TextView>(Resource.Id.tncreadSbmt);
            termsSV.Click += TermsSV_Click;
            Button submitBtn = view.FindViewById<Button>(Resource.Id.submitBtnSbmt);
            Button resetBtn = view.FindViewById<Button>(Resource.Id.resetBtnSbmt);
            submitBtn.Click += Sbmt_Click;
            resetBtn.Click += Rst_Click;
            return view;
        }

        private void TermsSV_Click(object sender, EventArgs e)
        {
            View myView = LayoutInflater.Inflate(Resource.Layout.dilogTermOverall, null);
            // The dialog body is the booking terms string resource, placed in a custom layout and
            // shown with the app's alert theme.
            myView.FindViewById<TextView>(Resource.Id.dtoText).SetText(Resource.String.tnc_bookaservice);
            var alertDialog = new AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(myView);
            alertDialog.SetTitle("Term and Condition");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Declared async void because it is a click handler; failures from the post are caught
        /// below so they do not escape the handler.
        /// </summary>
        private async void Sbmt_Click(object sender, EventArgs e)
        {
            if (!checkbox.Checked)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please agree with term & conditions", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                }
            }
            else
            {
                // Anything short of full Internet access, such as local-only or constrained
                // access, stops the submit before any dialog or request.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                    }
                }
                else
                {
                    // Create your progressbar
                    var progress = new Android.App.ProgressDialog(Activity);
                    progress.Indeterminate = true;
                    progress.SetProgressStyle(Android.App.ProgressDialogStyle.Spinner);
                    progress.SetMessage("Loading... Please wait...");
                    progress.SetCancelable(false); // disable dialog dismiss when touched outside
                    progress.Show();

                    // The spinner cannot be dismissed by touch, so it stays up until the post
                    // finishes; a network failure counts as a failed submit.
                    string result;
                    try
                    {
                        // A thrown exception and a non-Created response both end as the same
                        // "Failed to submit." text.
                        result = await PostSBAsync();
                    }
                    catch (Exception)
                    {
                        result = "Failed to submit.";
                    }

                    progress.Hide();

                    Toast.MakeText(Activity, result, ToastLength.Long).Show();
                    // Recreating the activity runs after success and after failure alike, so the
                    // booking steps start over either way.
                    Activity.Recreate();
                }
            }
        }

        private void Rst_Click(object sender, EventArgs e)
        {
            // Reset discards the booking in progress by rebuilding the whole activity.
            Activity.Recreate();
        }

        async Task<string> PostSBAsync()
        {
            // A new client is made on each submit; BaseAddress holds the full endpoint, so the
            // request below posts straight to it.
            HttpClient client = new HttpClient();
            string databaseURLSB = "https://booking-backend.example/tables/ServiceBook";
            client.BaseAddress = new Uri(databaseURLSB);

            // The keys are the field names in the posted JSON body, and every value is sent as a
            // string.
            var data = new Dictionary<string, string>()
            {
                { "Outlet", svcForm.Outlet},
                { "Model", svcForm.Model},
                { "SvcPkg", svcForm.ServicePackage},
                { "BookDate", svcForm.BookingDate.ToString("yyyy-MM-ddTHH:mm:ss")},
                { "RegNo", svcForm.RegNo},
                { "Mileage", svcForm.Mileage},
                { "Name", svcForm.Name},
                { "Email", svcForm.Email},
                { "Phone", svcForm.PhoneNo},
            };
            // The dictionary serializes to a flat JSON object of string fields and is sent as
            // UTF-8 with a JSON content type.
            var content = new System.Net.Http.StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress)
            {
                Content = content
            };

            // The headers are set on the client before SendAsync, so they go out with this
            // request.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
            var response = await client.SendAsync(request);

            // Only 201 Created counts as success; 200 OK or any other status returns the failure
            // text.
            if (response.StatusCode.Equals(System.Net.HttpStatusCode.Created ))
            {
                return "Success";
            }
            else
            {
                return "Failed to submit.";
            }
        }

        /// <summary>
        /// Back pops this step, which returns to the previous one.
        /// </summary>
        public void OnBackPressed()
        {
            // Pops the top entry of the back stack, so this step is left without submitting.
            FragmentManager.PopBackStack();
        }
    }
}
