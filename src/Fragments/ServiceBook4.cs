/*
 * Shows the last step of a service booking: a read-only summary of the ServiceAppointment passed
 * in the fragment arguments, a terms popup, and submit and reset buttons. OnCreate takes the
 * appointment from Arguments, and OnCreateView fills in the summary, looking up the outlet name in
 * the local SQLite database. PostSBAsync posts the appointment as JSON. Both submit and reset end
 * by recreating the hosting activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using WELVONOR.Net.Models;
using System.Net.Http;
using Newtonsoft.Json;
using SQLite;
using WELVONOR.Net.Services;
using WELVONOR.Net.Helpers;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;


namespace WELVONOR.Fragments
{
    public class ServiceBook4 : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Local SQLite file in the app's personal folder; OnCreateView reads its Outlet table.
        /// </summary>
        string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// The caller must put a ServiceAppointment under "Appointment" in Arguments. OnCreate
        /// replaces this instance with that entry, and every summary line reads from it.
        /// </summary>
        private ServiceAppointment svcForm = new ServiceAppointment();
        private TextView termsSV;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your fragment here
            svcForm = this.Arguments.GetSerializable("Appointment") as ServiceAppointment;
        }
        /// <summary>
        /// Returns a ServiceBook3 with an empty Arguments bundle; it does not build this fragment.
        /// </summary>
        public static ServiceBook3 NewInstance()
        {
            var frag1 = new ServiceBook3 { Arguments = new Bundle() };
            return frag1;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A new connection is opened each time the view is created, for the outlet lookup
            // below.
            SQLiteConnection db1 = new SQLiteConnection(dbPath);
            View view = inflater.Inflate(Resource.Layout.servicebook4, container, false);
            view.FindViewById<TextView>(Resource.Id.sbk4date).Text = svcForm.BookingDate.ToString("dd-MM-yyyy");
            view.FindViewById<TextView>(Resource.Id.sbk4tym).Text = svcForm.BookingStartTime.ToString();
            // First throws if no Outlet row has the appointment's Outletcode, so the local table
            // must already hold that outlet before this screen opens.
            view.FindViewById<TextView>(Resource.Id.sbk4otlt).Text = db1.Table<Outlet>().Where(s => s.OutletCode == svcForm.Outletcode).First().OutletName.ToString();
            // Each ToString here throws on a null field, so every property shown must already be
            // set by the earlier booking steps.
            view.FindViewById<TextView>(Resource.Id.sbk4servtype).Text = svcForm.ServicePackageCode.ToString();
            view.FindViewById<TextView>(Resource.Id.sbk4servtypedesc).Text = svcForm.ComplaintDesc.ToString();
            view.FindViewById<TextView>(Resource.Id.sbk4carregno).Text = svcForm.CarRegNo.ToString();
            view.FindViewById<TextView>(Resource.Id.sbk4ownname).Text = svcForm.OwnerName.ToString();
            view.FindViewById<TextView>(Resource.Id.sbk4ownemail).Text = svcForm.OwnerEmail.ToString();
            view.FindViewById<TextView>(Resource.Id.sbk4ownnum).Text = svcForm.OwnerMobileNo.ToString();

            termsSV = view.FindViewById<TextView>(Resource.Id.termsSV);
            termsSV.Click += TermsSV_Click;

            // Actions when click buttons
            Button btnSbmt = view.FindViewById<Button>(Resource.Id.btnSbmtSBo4);
            Button btnRst = view.FindViewById<Button>(Resource.Id.btnRstSBo4);
            btnSbmt.Click += Sbmt_Click;
            btnRst.Click += Rst_Click;

            return view;
        }

        private void TermsSV_Click(object sender, EventArgs e)
        {
            // Inflated with a null parent because the dialog, not a layout, hosts the terms view.
            View view = LayoutInflater.Inflate(Resource.Layout.popup_terms, null);
            TextView tvt = (TextView)view.FindViewById(Resource.Id.tvt);
            tvt.SetText(Resource.String.PopupTermsCFSV);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Term and Condition");
            alertDialog.SetNeutralButton("OK", delegate {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        private async void Sbmt_Click(object sender, EventArgs e)
        {
            // Because this handler is async void, an exception from the request is caught here
            // and counts as a failed submit.
            string result;
            try
            {
                result = await PostSBAsync();
            }
            catch (Exception)
            {
                result = "Failed to submit.";
            }
            Toast.MakeText(Activity, result, ToastLength.Long).Show();

            // Recreate rebuilds the activity, dropping this fragment and the entered booking
            // whether or not the post worked.
            Activity.Recreate();
        }

        private void Rst_Click(object sender, EventArgs e)
        {
            // Reset discards the booking the same way, by rebuilding the activity.
            Activity.Recreate();
        }

        /// <summary>
        /// Posts the appointment as a flat JSON object of string values, using a new HttpClient per
        /// call. It reports Success only for 200 OK; any other status gives the failure text, and
        /// thrown exceptions reach Sbmt_Click.
        /// </summary>
        private async Task<String> PostSBAsync()
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://carservice-api.example//api/ServiceApt");

            Dictionary<string, string> fields = new Dictionary<string, string>();

            // In this custom format the T is copied as a literal, giving an ISO-like local time
            // with no offset; CreatedDate below uses the same pattern.
            fields.Add("BookingDate", svcForm.BookingDate.ToString("yyyy-MM-ddTHH:mm:ss"));
            fields.Add("BookingStartTime", svcForm.BookingStartTime.ToString());
            fields.Add("BookingEndTime", svcForm.BookingEndTime.ToString());
            fields.Add("CarRegNo", svcForm.CarRegNo); ;
            fields.Add("OwnerName", svcForm.OwnerName);
            fields.Add("OwnerMobileNo", svcForm.OwnerMobileNo);
            fields.Add("OwnerEmail", svcForm.OwnerEmail);
            fields.Add("Outletcode", svcForm.Outletcode);
            fields.Add("SAUserID", svcForm.SAUserID);
            fields.Add("BayNumber", svcForm.BayNumber);
            fields.Add("ServicePackageCode", svcForm.ServicePackageCode);
            fields.Add("ComplaintQty", svcForm.ComplaintQty);
            fields.Add("ComplaintDesc", svcForm.ComplaintDesc);
            // CreatedBy, CreatedDate and BookingStatus are set here rather than taken from the
            // appointment. CreatedDate uses the device's local clock at submit time.
            fields.Add("CreatedBy", "SoldaTixV2API");
            fields.Add("CreatedDate", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            fields.Add("BookingStatus", "1010");
            fields.Add("ChassisNo", svcForm.ChassisNo);
            fields.Add("Duration", svcForm.Duration.ToString());

            var json = JsonConvert.SerializeObject(fields);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress);
            request.Content = content;

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(request);


            // Success here means 200 OK, unlike HelpForm, which expects 201 Created.
            if (response.StatusCode.Equals(HttpStatusCode.OK))
            {
                return "Success";
            }
            else
            {
                return "Failed to submit.";
            }
        }
    }
}
