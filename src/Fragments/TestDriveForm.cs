/*
 * Shows the first step of a test drive request: name, email and phone are prefilled from Settings,
 * a date comes from a picker dialog, and state, city and outlet come from three linked spinners
 * fed by Outlet rows read once from a local SQLite database. Each spinner list starts with a
 * prompt, so a selected position minus one indexes the matching list field. The state and city
 * handlers rebuild the lists below them. The next button checks the fields in a fixed order and,
 * when all are filled, opens TestDriveForm3 with the values in a Bundle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using FFImageLoading.Views;
using Java.Util;   //Calendar
using SQLite;
using WELVONOR.Net.Models;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Acts as its own date set listener, so the dialog opened from the date field reports the
    /// chosen day back to OnDateSet.
    /// </summary>
    public class TestDriveForm : AndroidX.Fragment.App.Fragment, DatePickerDialog.IOnDateSetListener
    {
        EditText mDateEditText;
        /// <summary>
        /// Assigned only when the date field is clicked. OnDateSet writes the chosen day into it,
        /// and the dialog that calls OnDateSet is created only after that assignment.
        /// </summary>
        Calendar mCurrentDate;

        /// <summary>
        /// Values behind the state, city and outlet spinners, without the prompt row. Spinner
        /// position p maps to index p - 1, and the handlers replace these lists as selections
        /// narrow them.
        /// </summary>
        List<string> outletState;
        List<string> outletCity;
        List<string> outletName;

        /// <summary>
        /// Database file in the personal documents folder; its Outlet table supplies every spinner
        /// value.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        /// <summary>
        /// Current selections that are passed to the next step. An empty value means nothing is
        /// chosen and fails validation in tstNxt1_Click.
        /// </summary>
        string state = string.Empty;
        string city = string.Empty;
        string outlet = string.Empty;

        TextView tstnxt1;
        /// <summary>
        /// TestDate and mDateEditText are looked up by the same id, so they refer to one view.
        /// </summary>
        EditText TestName, TestEmail, TestPhone, TestDate, TestAdvisor;
        Spinner TestState, TestCity, TestOutlet;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_testdrive_form, container, false);

            mDateEditText = view.FindViewById<EditText>(Resource.Id.date);

            TestName = view.FindViewById<EditText>(Resource.Id.TestName);
            TestEmail = view.FindViewById<EditText>(Resource.Id.TestEmail);
            TestPhone = view.FindViewById<EditText>(Resource.Id.TestPhone);
            TestDate = view.FindViewById<EditText>(Resource.Id.date);
            TestAdvisor = view.FindViewById<EditText>(Resource.Id.TestAdvisor);

            TestState = view.FindViewById<Spinner>(Resource.Id.items_state);
            TestCity = view.FindViewById<Spinner>(Resource.Id.items_city);
            TestOutlet = view.FindViewById<Spinner>(Resource.Id.items_outlet);

            // A field is prefilled only when the matching setting has at least one character.
            if (Settings.UserPhone.Length > 0)
            {
                TestPhone.Text = Settings.UserPhone.ToString();
            }
            if (Settings.UserEmail.Length > 0)
            {
                TestEmail.Text = Settings.UserEmail.ToString();
            }
            if (Settings.UserName.Length > 0)
            {
                TestName.Text = Settings.UserName.ToString();
            }

            mDateEditText.Click += (c, e) =>
            {
                // A fresh Calendar instance makes the dialog open on the current day.
                mCurrentDate = Calendar.Instance;
                int year = mCurrentDate.Get(CalendarField.Year);
                int month = mCurrentDate.Get(CalendarField.Month);
                int day = mCurrentDate.Get(CalendarField.DayOfMonth);
                DateTime epochOrigin = new DateTime(1970, 1, 1);
                // Milliseconds from the Unix epoch to the current local time minus one day; the
                // picker uses this as its latest selectable date.
                long compareTime = (long)(DateTime.Now.AddDays(-1) - epochOrigin).TotalMilliseconds;

                // Calendar months are zero-based, which is the convention DatePickerDialog takes
                // here and passes back to OnDateSet.
                DatePickerDialog datePickerDialog = new DatePickerDialog(this.Activity, this, year, month, day);
                datePickerDialog.DatePicker.MaxDate = compareTime;
                datePickerDialog.Show();
            };

            tstnxt1 = view.FindViewById<TextView>(Resource.Id.tstnxt1);
            tstnxt1.Click += tstNxt1_Click;

            // Outlets are read once here. The spinner handlers capture tempOutlet and filter it in
            // memory rather than querying again.
            var db = new SQLiteConnection(dbPath);
            // Only rows whose OutletType contains "Sales" and whose State and City are set are
            // kept. They are sorted by state, then city, then outlet name.
            var tempOutlet = db.Table<Outlet>().Where(s => s.OutletType.Contains("Sales") && s.State != null && s.City != null).OrderBy(x => x.State).ThenBy(x => x.City).ThenBy(x => x.OutletName).ToList();

            // Until a state is chosen, the city and outlet spinners offer every city and outlet
            // name across all states, with duplicate names collapsed.
            outletState = tempOutlet.Select(s => s.State).Distinct().ToList();

            List<string> selState = new List<string>();
            // Settings.LocaleLanguage set to "en" gives the English prompt; any other value gives
            // the other wording, as in every message below.
            if (Settings.LocaleLanguage == "en")
            {
                selState.Add("Select State");
            }
            else
            {
                selState.Add("Pilih Negeri");
            }
            // Real states follow the prompt, so the state at index i shows at spinner position i +
            // 1.
            selState.AddRange(outletState);

            ArrayAdapter stateAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, selState);


            outletCity = tempOutlet.Select(s => s.City).Distinct().ToList();

            List<string> selCity = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selCity.Add("Select City");
            }
            else
            {
                selCity.Add("Pilih Bandar");
            }
            selCity.AddRange(outletCity);

            ArrayAdapter cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, selCity);

            outletName = tempOutlet.Select(s => s.OutletName).Distinct().ToList();

            List<string> selOutletName = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selOutletName.Add("Select Outlet");
            }
            else
            {
                selOutletName.Add("Pilih Cawangan");
            }
            selOutletName.AddRange(outletName);

            ArrayAdapter outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutletName);

            // These lookups return the same views as TestState, TestCity and TestOutlet.
            Spinner spinner = view.FindViewById<Spinner>(Resource.Id.items_state);
            spinner.Adapter = stateAdapter;
            Spinner spinnerCity = view.FindViewById<Spinner>(Resource.Id.items_city);
            spinnerCity.Adapter = cityAdapter;
            Spinner spinnerOutlet = view.FindViewById<Spinner>(Resource.Id.items_outlet);
            spinnerOutlet.Adapter = outletAdapter;

            spinnerOutlet.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinnerOutlet_ItemSelected);

            // Position 0 is the prompt and leaves state unchanged. Picking the prompt after a
            // state therefore keeps the old state, and the lists below are rebuilt for it. For
            // example, position 2 sets state to outletState[1].
            spinner.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    state = outletState[e.Position - 1].ToString();
                }

                // Selecting a state replaces both the city and outlet adapters, which narrows
                // outlets to the state and resets the city spinner to its prompt, and clears the
                // city and outlet chosen from the old lists.
                city = outlet = string.Empty;
                // Filters by whatever state holds at this point, so the new lists always match the
                // current state value.
                outletCity = tempOutlet.Where(x => x.State == state).Select(s => s.City).Distinct().ToList();

                selCity = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selCity.Add("Select City");
                }
                else
                {
                    selCity.Add("Pilih Bandar");
                }
                selCity.AddRange(outletCity);

                cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, selCity);


                outletName = tempOutlet.Where(x => x.State == state).Select(s => s.OutletName).Distinct().ToList();

                selOutletName = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selOutletName.Add("Select Outlet");
                }
                else
                {
                    selOutletName.Add("Pilih Cawangan");
                }
                selOutletName.AddRange(outletName);

                outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutletName);


                // outletCity and outletName are already replaced by this point, so the position
                // lookups in the city and outlet handlers index the same lists the new adapters
                // display.
                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = outletAdapter;
            };


            spinnerCity.ItemSelected += (sender, e) =>
            {
                // Position p picks outletCity[p - 1] from the list built for the current state;
                // position 0 keeps the previous city.
                if (e.Position > 0)
                {
                    city = outletCity[e.Position - 1].ToString();
                }

                // Outlets are narrowed by both state and city, and the outlet chosen from the old
                // list is cleared; with no state chosen yet, state is empty and no outlet matches.
                outlet = string.Empty;
                outletName = tempOutlet.Where(s => s.State == state && s.City == city).Select(s => s.OutletName).Distinct().ToList();

                selOutletName = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selOutletName.Add("Select Outlet");
                }
                else
                {
                    selOutletName.Add("Pilih Cawangan");
                }
                selOutletName.AddRange(outletName);

                outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutletName);

                spinnerOutlet.Adapter = outletAdapter;
            };

            return view;
        }

        /// <summary>
        /// Maps the outlet position onto outletName, the list last built by the state or city
        /// handler. The prompt at position 0 leaves outlet as it was.
        /// </summary>
        private void spinnerOutlet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                outlet = outletName[e.Position - 1].ToString();
            }
        }

        /// <summary>
        /// The dialog passes a zero-based month, so one is added for display. Day 5 with month
        /// index 2 shows as "5 - 3 - " followed by the year. This text is what tstNxt1_Click later
        /// reads from TestDate.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            mDateEditText.Text = string.Format("{0} - {1} - {2}", dayOfMonth, month + 1, year);
            mCurrentDate.Set(year, month, dayOfMonth);
        }

        /// <summary>
        /// The Bundle and TestDriveForm3 are built before validation. The transaction is committed
        /// only when every check passes; otherwise it is left unused.
        /// </summary>
        private void tstNxt1_Click(object sender, EventArgs e)
        {
            AndroidX.Fragment.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
            TestDriveForm3 nextStep = new TestDriveForm3();
            // Keys are the names the next step reads its arguments by. The date goes as the
            // display text written by OnDateSet.
            Bundle bundle = new Bundle();
            bundle.PutString("Name", TestName.Text.ToString());
            bundle.PutString("Email", TestEmail.Text.ToString());
            bundle.PutString("Phone", TestPhone.Text.ToString());
            bundle.PutString("TestdriveDate", TestDate.Text.ToString());
            bundle.PutString("SaName", TestAdvisor.Text.ToString());
            bundle.PutString("State", state);
            bundle.PutString("City", city);
            bundle.PutString("Outlet", outlet);

            nextStep.Arguments = bundle;

            string name = TestName.Text;
            string email = TestEmail.Text;
            string phone = TestPhone.Text;
            string date = TestDate.Text;
            string SaName = TestAdvisor.Text;

            // Checks run in a fixed order, and only the first empty value gets a toast.
            // IsNullOrEmpty treats whitespace-only text as filled.
            if (string.IsNullOrEmpty(name))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "Please enter full name", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Sila masukkan nama penuh", ToastLength.Short).Show();
                }
                tstnxt1.Enabled = true;
            }
            else if (string.IsNullOrEmpty(email))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "Please enter email", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Sila masukkan e-mel", ToastLength.Short).Show();
                }
                tstnxt1.Enabled = true;
            }
            else if (string.IsNullOrEmpty(phone))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "Please enter phone number", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Sila masukkan no. tel", ToastLength.Short).Show();
                }
                tstnxt1.Enabled = true;
            }
            else if (string.IsNullOrEmpty(date))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "Please select date", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Sila pilih tarikh", ToastLength.Short).Show();
                }
                tstnxt1.Enabled = true;
            }
            else if (string.IsNullOrEmpty(SaName))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "Please enter sales advisor name", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Sila masukkan nama penasihat jualan", ToastLength.Short).Show();
                }
                tstnxt1.Enabled = true;
            }
            else if(state == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "State is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Negeri ini wajib diisi", ToastLength.Short).Show();
                }
            }
            else if(city == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "City is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Bandar ini wajib diisi", ToastLength.Short).Show();
                }
            }
            else if(outlet == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this.Activity, "Outlet is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this.Activity, "Cawangan ini wajib diisi", ToastLength.Short).Show();
                }
            }
                else
                {
                // Replacing the bottom menu container swaps this form for TestDriveForm3. The back
                // stack entry lets Back return to this form.
                transaction.Replace(Resource.Id.fragmentContainerBottomMenu, nextStep);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
        }
    }
}
