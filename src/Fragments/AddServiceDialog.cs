/*
 * Records a service visit for one of the signed-in user's cars. OnCreateView reads the local
 * SQLite MyCarList table and fills the registration spinner with the user's distinct, non-deleted
 * cars. The date field opens a picker capped at today, and OnDateSet writes the chosen date as
 * dd/MM/yyyy. Save_Click checks the inputs in order, builds a dictionary of string fields and
 * awaits PostMyServiceAsync, which posts JSON and succeeds only on HTTP 201. A successful save
 * dismisses the dialog and raises DialogClosed.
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
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using SQLite;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Xamarin.Essentials;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Adds a service record (a line without chassis) for one of the signed-in user's cars through
    /// the tables service, then closes; DialogClosed tells the caller to resync.
    /// </summary>
    public class AddServiceDialog : AndroidX.Fragment.App.DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public event EventHandler DialogClosed;
        /// <summary>
        /// Local SQLite file that holds the MyCarList table read in OnCreateView. It lives in the
        /// Personal folder.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// Registration numbers shown in the spinner. An empty list blocks saving in Save_Click.
        /// </summary>
        List<string> mycarlist;
        Spinner spinRegNo;
        EditText txtDate, txtWorkshop, txtMileage, txtDescription, txtAmount;
        Button btnSave;

        public static AddServiceDialog NewInstance() => new AddServiceDialog { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.AddServiceDialog, container, false);
            spinRegNo = view.FindViewById<Spinner>(Resource.Id.spinAddServiceRegNo);
            txtDate = view.FindViewById<EditText>(Resource.Id.txtAddServiceDate);
            txtWorkshop = view.FindViewById<EditText>(Resource.Id.txtAddServiceWorkshop);
            txtMileage = view.FindViewById<EditText>(Resource.Id.txtAddServiceMileage);
            txtDescription = view.FindViewById<EditText>(Resource.Id.txtAddServiceDescription);
            txtAmount = view.FindViewById<EditText>(Resource.Id.txtAddServiceAmount);
            btnSave = view.FindViewById<Button>(Resource.Id.btnAddServiceSave);

            var email = Settings.UserEmail.ToUpper();
            // ToList loads the whole table before the Where, so the filter runs in memory.
            // Distinct turns a car listed more than once into a single spinner entry.
            mycarlist = new SQLiteConnection(dbPath).Table<MyCarList>().ToList()
                .Where(x => x.Email.ToUpper() == email && x.Deleted == false).Select(s => s.CarRegNo).Distinct().ToList();
            spinRegNo.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, mycarlist);

            txtDate.Click += delegate
            {
                var now = DateTime.Now;
                // The picker takes 0-based months, so now.Month - 1 opens it on the current month.
                var dp = new DatePickerDialog(Activity, this, now.Year, now.Month - 1, now.Day);
                // MaxDate takes milliseconds since the Unix epoch. Here it is computed from the
                // current local time, so days after today cannot be picked.
                dp.DatePicker.MaxDate = (long)(now - new DateTime(1970, 1, 1)).TotalMilliseconds;
                dp.Show();
            };
            btnSave.Click += Save_Click;
            view.FindViewById<Button>(Resource.Id.btnAddServiceCancel).Click += delegate { Dismiss(); };
            return view;
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // The picker reports 0-based months, hence month + 1. For example, month 2 and day 5
            // give "05/03" followed by the year.
            txtDate.Text = new DateTime(year, month + 1, dayOfMonth).ToString("dd/MM/yyyy");
        }

        private async void Save_Click(object sender, EventArgs e)
        {
            string message = null;
            // The checks stop at the first failure. Mileage must parse as an int and amount as a
            // decimal, but the typed text is what gets sent. These messages are English only.
            if (mycarlist.Count == 0)
                message = "Please add your car first";
            else if (string.IsNullOrEmpty(txtDate.Text))
                message = "Please select date";
            else if (string.IsNullOrEmpty(txtWorkshop.Text))
                message = "Please enter workshop";
            else if (!int.TryParse(txtMileage.Text, out _))
                message = "Please enter mileage";
            else if (string.IsNullOrEmpty(txtDescription.Text))
                message = "Please enter description";
            else if (!decimal.TryParse(txtAmount.Text, out _))
                message = "Please enter amount";
            else if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                message = "Please check your internet connection..";
            if (message != null)
            {
                Toast.MakeText(Activity, message, ToastLength.Short).Show();
                return;
            }

            // Disabled across the await so a second tap cannot post the same record twice.
            btnSave.Enabled = false;
            // Quantity is always "1". RODate is sent as the dd/MM/yyyy text, and Mileage and
            // TotalInvoice as the entered strings. An empty car list already returned above, so
            // SelectedItem refers to one of the user's cars.
            var data = new Dictionary<string, string>
            {
                { "RegNo", spinRegNo.SelectedItem.ToString() },
                { "RODate", txtDate.Text },
                { "OutletName", txtWorkshop.Text },
                { "Mileage", txtMileage.Text },
                { "MaterialDescription", txtDescription.Text },
                { "Quantity", "1" },
                { "TotalInvoice", txtAmount.Text }
            };
            var saved = await PostMyServiceAsync(data);
            Toast.MakeText(Activity, saved ? "Success" : "Failed to submit.", ToastLength.Long).Show();
            btnSave.Enabled = true;
            if (saved)
            {
                Dismiss();
                DialogClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        private async Task<bool> PostMyServiceAsync(Dictionary<string, string> data)
        {
            var client = new HttpClient();
            // Authenticates with the user's token in the query string, the same way as the car
            // post.
            client.BaseAddress = new Uri("https://mobile-api.example/tables/MyServiceList?access_token=" + Settings.UserToken);
            var content = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
            var message = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(message);
            // Only 201 Created counts as saved; any other status keeps the dialog open.
            return response.StatusCode == HttpStatusCode.Created;
        }
    }
}
