/*
 * Runs one step of a service booking: it takes the date, package hours, outlet, three complaint
 * texts and a ServiceAppointment from Arguments. It adds half an hour per complaint to get the
 * service length. On a pool thread it then posts that length, the date and the outlet to a slot
 * service, and on the UI thread it fills a spinner with the distinct start times found. Picking a
 * time writes bay, service adviser and start and end times onto the shared appointment. Next fills
 * in the complaints and contact fields, checks that none is empty and hands everything to
 * ServiceBook4; Back, or OK on the "no slot" dialog, opens a new ServiceBook1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Provider;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Android.Util;
using Android.Database.Sqlite;
using System.Globalization;
using WELVONOR.Helpers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using static Android.App.DatePickerDialog;
using Android.Graphics.Drawables;
using System.Net.Http.Headers;
using WELVONOR.Net.Helpers;
using AndroidX.AppCompat.App;
using TimePickerDialog1 = Android.App.TimePickerDialog;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace WELVONOR.Fragments
{
    public class ServiceBook3 : AndroidX.Fragment.App.Fragment
    {
        Spinner listSlot;
        EditText nameTxt;
        EditText emailTxt;
        EditText phoneTxt;
        EditText carnoTxt;
        ProgressBar progress;
        /// <summary>
        /// Written by GetSlotAsync on a pool thread and read afterwards on the UI thread; null or
        /// empty means no slots were found.
        /// </summary>
        List<ServiceSlot> itemSlot;
        ServiceSlotListAdapter adapters;
        /// <summary>
        /// OnCreate replaces this instance with the one from Arguments, and all later steps write
        /// onto that object.
        /// </summary>
        private ServiceAppointment svcForm = new ServiceAppointment();
        string packageHours;
        string outlet;
        string sdate;
        string complaint1;
        string complaint2;
        string complaint3;
        string bayNo;
        string saName;
        string sFrom;
        string sTo;
        /// <summary>
        /// Service length in hours: package hours plus 0.5 for each complaint longer than one
        /// character.
        /// </summary>
        double stime;
        Button nxt2;
        Button bck;

        private static string OutletCode = "outletcode";
        private static string ServiceDate = "sdate";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // All three complaint keys must be present, because their Length is read below and in
            // Nxt2_Click; a missing one throws NullReferenceException.
            sdate = Arguments.GetString("ServiceDate");
            packageHours = Arguments.GetString("ServicePackage");
            outlet = Arguments.GetString("Outlet");
            complaint1 = Arguments.GetString("Complaint1");
            complaint2 = Arguments.GetString("Complaint2");
            complaint3 = Arguments.GetString("Complaint3");
            // If "Appointment" is missing or of another type, svcForm becomes null, and the first
            // property write in listSlot_ItemSelected or Nxt2_Click throws.
            svcForm = (Arguments.GetSerializable("Appointment") as ServiceAppointment);

            // Uses the current culture; a null string gives 0, while text that is not a number
            // throws FormatException.
            stime = Convert.ToDouble(packageHours);

            // Example: package "2" with complaints "Noise", "" and "Leak" gives 2 + 0.5 + 0.5 =
            // 3.0; a one-character complaint adds nothing.
            if (complaint1.Length > 1)
                stime = (stime + 0.5);

            if (complaint2.Length > 1)
                stime = (stime + 0.5);

            if (complaint3.Length > 1)
                stime = (stime + 0.5);
        }
        /// <summary>
        /// Returns a fragment whose Arguments is an empty bundle, so a caller must add every key
        /// OnCreate reads before the fragment is created.
        /// </summary>
        public static ServiceBook3 NewInstance()
        {
            var fragment = new ServiceBook3 { Arguments = new Bundle() };
            Bundle args = new Bundle();
            fragment.Arguments = args;
            return fragment;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.service_appointment3, null);
            listSlot = view.FindViewById<Spinner>(Resource.Id.ListTime);
            carnoTxt = view.FindViewById<EditText>(Resource.Id.txt13);
            nameTxt = view.FindViewById<EditText>(Resource.Id.name);
            emailTxt = view.FindViewById<EditText>(Resource.Id.email);
            phoneTxt = view.FindViewById<EditText>(Resource.Id.phone);
            
            // Contact fields are filled from stored settings only when a value exists, and the
            // user can still edit them.
            if(WELVONOR.Net.Helpers.Settings.UserPhone.Length>0)
                phoneTxt.Text = WELVONOR.Net.Helpers.Settings.UserPhone;
            if (WELVONOR.Net.Helpers.Settings.UserEmail.Length > 0)
                emailTxt.Text = WELVONOR.Net.Helpers.Settings.UserEmail;
            if (WELVONOR.Net.Helpers.Settings.UserName.Length > 0)
                nameTxt.Text = WELVONOR.Net.Helpers.Settings.UserName;

            progress = view.FindViewById<ProgressBar>(Resource.Id.progressBar2);
            // The spinner stays visible until LoadSlotsAsync hides it on either the empty or the
            // filled path.
            progress.Visibility = ViewStates.Visible;

            nxt2 = view.FindViewById<Button>(Resource.Id.btnNext2);
            nxt2.Click += Nxt2_Click;
            bck = view.FindViewById<Button>(Resource.Id.btnBack);
            bck.Click += Bck_Click;

            // The slot request starts once the views exist and runs on a pool thread so the
            // network call does not block. The list is filled later through RunOnUiThread.
            ThreadPool.QueueUserWorkItem(o => LoadSlotsAsync(sdate, stime.ToString(), outlet));

            return view;
        }

        /// <summary>
        /// Waits for GetSlotAsync, then moves to the UI thread to show either a "no slot" dialog or
        /// the list of start times.
        /// </summary>
        private async Task LoadSlotsAsync(string selectedDate, string serviceLength, string selectedOutlet)
        {
            await GetSlotAsync(selectedDate, serviceLength, selectedOutlet);
            Activity.RunOnUiThread(() =>
            {
                if (itemSlot == null || itemSlot.Count == 0)
                {
                    progress.Visibility = ViewStates.Gone;
                    AlertDialog.Builder alert = new AlertDialog.Builder(Activity,Resource.Style.MyAlertDialogTheme2);
                    alert.SetTitle("No slot for appointment");
                    alert.SetMessage("Sorry we are unable to locate available slot for " + selectedDate + ".");
                    // OK replaces the action_service container with a new ServiceBook1 rather than
                    // popping the back stack, and this step stays reachable through Back.
                    alert.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        var trans = FragmentManager.BeginTransaction();
                        var s = new ServiceBook1();
                        trans.Replace(Resource.Id.action_service, s);
                        trans.AddToBackStack(null);
                        trans.Commit();
                    });
                    // CANCEL only closes the dialog and leaves this step open with an empty
                    // spinner.
                    alert.SetNegativeButton("CANCEL", (senderAlert, args) =>
                    {
                        return;
                    });
                    Dialog dialog = alert.Create();
                    dialog.Show();
                }
                else
                {
                    var list = itemSlot.ToList();
                    // Sorting compares the from strings as text; zero-padded "HH:mm:ss" values
                    // such as "08:15:00" and "13:00:00" sort in time order.
                    itemSlot = list.OrderBy(x => x.from).ToList();
                    // Slots from several bays with the same start time appear as one entry, and
                    // the selection handler picks the first of them in sorted order.
                    List<string> startTimes = itemSlot.Select(s => s.from).Distinct().ToList();
                    var adapters = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItemSingleChoice, startTimes);
                    listSlot.Adapter = adapters;
                    // The handler is attached only on the filled path, so svcForm gets slot
                    // details only when slots exist and an item is selected.
                    listSlot.ItemSelected += listSlot_ItemSelected;
                    listSlot.Invalidate();
                    listSlot.RefreshDrawableState();
                    progress.Visibility = ViewStates.Gone;
                }
            });
        }

        /// <summary>
        /// Maps the selected start time back to a slot and copies its bay, adviser and times onto
        /// the shared appointment.
        /// </summary>
        void listSlot_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string selectedFrom = listSlot.GetItemAtPosition(e.Position)?.ToString();
            // The lookup by start text returns the first matching slot; the positional fallback is
            // used only when no slot matches, for example when the spinner item is null.
            ServiceSlot chosen = itemSlot.FirstOrDefault(x => x.from == selectedFrom) ?? itemSlot.ElementAt(e.Position);
            Bundle slot = new Bundle();

            // An unparsable time leaves DateTime at its default, so TimeOfDay is zero; "09:30:00"
            // gives 9 hours 30 minutes.
            DateTime.TryParseExact(chosen.from, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var startDateTime);
            TimeSpan timeStart = startDateTime.TimeOfDay;

            DateTime.TryParseExact(chosen.to, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var endDateTime);
            TimeSpan timeEnd = endDateTime.TimeOfDay;

            svcForm.BayNumber = chosen.bayNumber;
            svcForm.SAUserID = chosen.sa;
            svcForm.BookingStartTime = timeStart;
            svcForm.BookingEndTime = timeEnd;
        }

        /// <summary>
        /// Builds the bundle and fills svcForm before the checks, so svcForm already holds the
        /// typed values even when a check fails and no navigation happens.
        /// </summary>
        private void Nxt2_Click(object sender, EventArgs e)
        {
            // Disabled at once so a second tap cannot start another transaction; each failed check
            // turns it back on.
            nxt2.Enabled = false;
            var trans = FragmentManager.BeginTransaction();
            var s = new ServiceBook4();
            Bundle next3 = new Bundle();
            next3.PutString("BayNo", bayNo);
            next3.PutString("SaName", saName);
            next3.PutString("SFrom", sFrom);
            next3.PutString("STo", sTo);
            next3.PutString("Outlet", outlet);
            next3.PutString("ServiceDate", sdate);
            next3.PutString("ServicePackage", packageHours);
            next3.PutString("Complaint1", complaint1);
            next3.PutString("Complaint2", complaint2);
            next3.PutString("Complaint3", complaint3);
            // Empty complaints leave null entries, which Join writes as nothing: "Noise", "" and
            // "Leak" give "Noise,,Leak", so the position of each complaint is kept.
            var arrayComplaint = new string[3];
            if (complaint1.Length > 0)
                arrayComplaint[0] = complaint1;
            if (complaint2.Length > 0)
                arrayComplaint[1] = complaint2;
            if (complaint3.Length > 0)
                arrayComplaint[2] = complaint3;
            svcForm.ComplaintDesc = string.Join(",", arrayComplaint);

            svcForm.CarRegNo = carnoTxt.Text;
            svcForm.OwnerName = nameTxt.Text;
            svcForm.OwnerEmail = emailTxt.Text;
            svcForm.OwnerMobileNo = phoneTxt.Text;

            // The same svcForm object that listSlot_ItemSelected filled goes forward, carrying
            // bay, adviser, times, complaints and contact fields.
            next3.PutSerializable("Appointment", svcForm);
            s.Arguments = next3;

            // The checks run in the order car number, name, email, phone; the first empty field
            // shows its toast and stops. Only emptiness is checked, not format.
            if (string.IsNullOrEmpty(carnoTxt.Text))
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please enter car registered number", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila masukkan nombor pendaftaran kenderaan", ToastLength.Short).Show();
                nxt2.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(nameTxt.Text))
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please enter full name", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila masukkan nama penuh", ToastLength.Short).Show();
                nxt2.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(emailTxt.Text))
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please enter email", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila masukkan e-mel", ToastLength.Short).Show();
                nxt2.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(phoneTxt.Text))
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please enter phone number", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila masukkan no. tel", ToastLength.Short).Show();
                nxt2.Enabled = true;
                return;
            }

            // On success the button stays disabled, because this fragment is replaced by
            // ServiceBook4.
            trans.Replace(Resource.Id.action_service, s);
            trans.AddToBackStack(null);
            trans.Commit();

        }

        /// <summary>
        /// Opens a new ServiceBook1 rather than popping the back stack, and puts this step on the
        /// back stack.
        /// </summary>
        private void Bck_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            var s = new ServiceBook1();
            trans.Replace(Resource.Id.action_service, s);
            trans.AddToBackStack(null);
            trans.Commit();

        }
        /// <summary>
        /// Posts a form request for slots and stores the deserialized list in itemSlot; any failure
        /// is swallowed.
        /// </summary>
        private async Task GetSlotAsync(String selectedDate,String serviceLength, String selectedOutlet)
        {

            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new System.Uri("https://service-api.example//api/serviceslot");

                    var values = new Dictionary<string, string>();
                    // The hours string is parsed back with the same current culture that formatted
                    // it; 3.0 hours becomes 3 × 60 − 1 = 179 minutes.
                    double timelengthinmin = (Convert.ToDouble(serviceLength) * 60) - 1;

                    // The day window 08:15 to 17:00 and the 15-minute interval are fixed here and
                    // sent with every request.
                    values.Add("StartTime", "08:15");
                    values.Add("EndTime", "17:00");
                    values.Add("Interval", "15");

                    values.Add("DesiredDate", selectedDate);
                    values.Add("DesiredLength", timelengthinmin.ToString());
                    values.Add("SelectedOutlet", selectedOutlet);


                    // FormUrlEncodedContent sends the values as application/x-www-form-urlencoded
                    // in the POST body.
                    var request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = new FormUrlEncodedContent(values) };
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
                    // The default headers are added before SendAsync, so this request carries
                    // them.
                    var response = await client.SendAsync(request);

                    var result = "";
                    if (response.IsSuccessStatusCode)
                    {
                        result = await response.Content.ReadAsStringAsync();
                    }

                    // A failed status leaves result empty, and deserializing an empty string
                    // returns null. Any exception also leaves itemSlot unchanged. LoadSlotsAsync
                    // treats null or an empty list as "no slot".
                    itemSlot = JsonConvert.DeserializeObject<List<ServiceSlot>>(result);

                }
            }
            catch (Exception)
            {
            }
        }

    }
}
