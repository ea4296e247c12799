/*
 * Collects the appointment date, time and the customer's name, email, phone and comment as one
 * step of a multi-step form, then hands them on to CustomerDetailsForm3. OnCreateView copies the
 * model, state, city, outlet and sales-advisor values from Arguments, prefills the contact fields
 * from Settings and wires the date, time, back and next handlers. It also starts a location lookup
 * that writes latitude and longitude into Settings without holding up the view. The nested
 * TimePickerFragment returns the picked time through a callback, and times outside 08:00–20:00 are
 * cleared and the picker reopened. NxtCD2_Click checks the required fields in a fixed order before
 * replacing this fragment with the next step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.OS;
using Android.Views;
using Plugin.Geolocator.Abstractions;
using SQLite;
using AndroidX.Fragment.App;
using Android.Widget;
using Plugin.DeviceInfo;
using WELVONOR.Net.Helpers;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Android.Content;
using System.Threading.Tasks;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Implements IOnDateSetListener so it can pass itself to DatePickerDialog, which then calls
    /// OnDateSet with the chosen date.
    /// </summary>
    public class CustomerDetailsForm2 : AndroidX.Fragment.App.Fragment, DatePickerDialog.IOnDateSetListener
    {
        string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "welvonor.db");

        EditText mDateEditText;
        /// <summary>
        /// Assigned fresh on every click of the date field, before the dialog opens, so it is set
        /// by the time OnDateSet writes into it.
        /// </summary>
        Java.Util.Calendar mCurrentDate;

        List<OutletSalesAdvisor> saList = new List<OutletSalesAdvisor>();
        List<OutletSalesAdvisor> saList2 = new List<OutletSalesAdvisor>();

        private string name = string.Empty;
        private string phone = string.Empty;
        private string email = string.Empty;
        private string date = string.Empty;
        private string time = string.Empty;
        /// <summary>
        /// Filled from Arguments in OnCreateView and forwarded unchanged in NxtCD2_Click under the
        /// same keys; Bundle.GetString gives null for a key the bundle does not contain.
        /// </summary>
        private string model;
        private string state;
        private string city;
        private string outlet;
        private string salesadvisor;
        private string outletCode;
        private string comments = string.Empty;
        private string salesadvisorName = string.Empty;

        private EditText CDname;
        private EditText CDhp;
        private EditText CDemail;
        private EditText TestDate;
        private EditText TimeTxt;
        private EditText comment;
        private Button bckCD;
        private Button nxtCD2;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // With instance retention off, the fragment is rebuilt on recreation and its fields
            // are read again from Arguments in OnCreateView.
            RetainInstance = false;
        }

        public static CustomerDetailsForm2 NewInstance()
        {
            // Starts with an empty bundle, so each forwarded value is null until a caller puts the
            // matching key into Arguments.
            var fragment = new CustomerDetailsForm2 { Arguments = new Bundle() };

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Runs asynchronously while the view is inflated and returned; the continuation is
            // scheduled on the UI synchronization context, so it may finish after OnCreateView has
            // returned.
            Xamarin.Essentials.Geolocation.GetLocationAsync().ContinueWith(x =>
            {
                Xamarin.Essentials.Location result = x.Result;
                if (result != null)
                {
                    // Each coordinate is compared as a string, and Settings is written only when
                    // the new value differs.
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

            View rootView = inflater.Inflate(Resource.Layout.custdetails2, container, false);

            model = Arguments.GetString("model");
            state = Arguments.GetString("state");
            city = Arguments.GetString("city");
            outlet = Arguments.GetString("outlet");
            outletCode = Arguments.GetString("outletcode");
            salesadvisor = Arguments.GetString("salesAdvisor");
            salesadvisorName = Arguments.GetString("salesAdvisorName");

            mDateEditText = rootView.FindViewById<EditText>(Resource.Id.edittext_fragment_date_picker_date);
            CDname = rootView.FindViewById<EditText>(Resource.Id.ED_name);
            CDhp = rootView.FindViewById<EditText>(Resource.Id.ED_hp);
            CDemail = rootView.FindViewById<EditText>(Resource.Id.ED_email);
            // Same view ID as mDateEditText, so the text that OnDateSet writes is what
            // NxtCD2_Click reads through TestDate.
            TestDate = rootView.FindViewById<EditText>(Resource.Id.edittext_fragment_date_picker_date);
            TimeTxt = rootView.FindViewById<EditText>(Resource.Id.time_et);
            TimeTxt.Click += TimeTxt_Click;
            comment = rootView.FindViewById<EditText>(Resource.Id.ED_comment);
            comment.Invalidate();
            comment.RefreshDrawableState();

            // Prefill from stored user details.
            if (Settings.UserName.Length > 0)
            {
                CDname.Text = Settings.UserName.ToString();
            }
            if (Settings.UserPhone.Length > 0)
            {
                CDhp.Text = Settings.UserPhone.ToString();
            }
            if (Settings.UserEmail.Length > 0)
            {
                CDemail.Text = Settings.UserEmail.ToString();
            }

            // Opens a date picker that starts on today's date.
            mDateEditText.Click += (object sender, EventArgs e) =>
            {
                mCurrentDate = Java.Util.Calendar.Instance;
                int year = mCurrentDate.Get(Java.Util.CalendarField.Year);
                int month = mCurrentDate.Get(Java.Util.CalendarField.Month);
                int day = mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth);

                DateTime EpochOrigin = new DateTime(1970, 1, 1);
                // The bounds are milliseconds since 1970-01-01, which is the unit DatePicker uses;
                // with an offset of 1 day and 90 days, today can't be picked and the latest choice
                // is 90 days from now.
                TimeSpan TSMin = DateTime.Now.AddDays(1) - EpochOrigin;
                TimeSpan TSMax = DateTime.Now.AddDays(90) - EpochOrigin;

                // Java.Util.Calendar months are zero-based, the same as DatePickerDialog expects,
                // so month is passed unchanged.
                var dp = new DatePickerDialog(Activity, this, year, month, day);
                dp.DatePicker.MinDate = (long)TSMin.TotalMilliseconds;
                dp.DatePicker.MaxDate = (long)TSMax.TotalMilliseconds;
                dp.Show();
            };

            SQLiteConnection sqlcon = new SQLiteConnection(dbPath);

            bckCD = rootView.FindViewById<Button>(Resource.Id.btn_cdbck);
            bckCD.Click += BckCD_Click;
            nxtCD2 = rootView.FindViewById<Button>(Resource.Id.btn_nxtCD2);
            nxtCD2.Click += NxtCD2_Click;

            return rootView;
        }

        private void BckCD_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Forwards the collected values to the next step only when date, time, name, email and
        /// phone are all filled in.
        /// </summary>
        private void NxtCD2_Click(object sender, EventArgs e)
        {
            // Disabled to ignore repeated taps; every failed check enables it again before
            // returning, and on success it stays disabled while the fragment is replaced.
            nxtCD2.Enabled = false;
            FragmentTransaction ftCD2 = FragmentManager.BeginTransaction();
            CustomerDetailsForm3 nextStep = new CustomerDetailsForm3();
            // The bundle is built before validation but is used only if every check passes;
            // comments is forwarded without being checked.
            var bundleCD2 = new Bundle();
            bundleCD2.PutString("model", model);
            bundleCD2.PutString("state", state);
            bundleCD2.PutString("city", city);
            bundleCD2.PutString("outlet", outlet);
            bundleCD2.PutString("outletcode", outletCode);
            bundleCD2.PutString("salesAdvisor", salesadvisor);
            bundleCD2.PutString("salesAdvisorName", salesadvisorName);
            bundleCD2.PutString("appointmentDate", TestDate.Text.ToString());
            bundleCD2.PutString("testtime", TimeTxt.Text.ToString());
            bundleCD2.PutString("name", CDname.Text.ToString());
            bundleCD2.PutString("email", CDemail.Text.ToString());
            bundleCD2.PutString("phone", CDhp.Text.ToString());
            bundleCD2.PutString("comments", comment.Text.ToString());
            nextStep.Arguments = bundleCD2;

            var dateTest = TestDate.Text;
            var testTime = TimeTxt.Text;
            var nameCD = CDname.Text;
            var emailCD = CDemail.Text;
            var hpCD = CDhp.Text;
            var commentCD = comment.Text;

            // The checks run in the order date, time, name, email, phone, and the first empty one
            // stops the method. Its toast is in English when LocaleLanguage is "en" and in the
            // other language for any other value.
            if (string.IsNullOrEmpty(dateTest))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please select date", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila pilih tarikh", ToastLength.Short).Show();
                }
                nxtCD2.Enabled = true;
                return;
            }
            if (string.IsNullOrEmpty(testTime))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please select time", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila pilih masa", ToastLength.Short).Show();
                }
                nxtCD2.Enabled = true;
                return;
            }
            if (string.IsNullOrEmpty(nameCD))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter fullname", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nama penuh", ToastLength.Short).Show();
                }
                nxtCD2.Enabled = true;
                return;
            }
            if (string.IsNullOrEmpty(emailCD))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter email", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan e-mel", ToastLength.Short).Show();
                }
                nxtCD2.Enabled = true;
                return;
            }
            if (string.IsNullOrEmpty(hpCD))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter phone number", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nombor telefon", ToastLength.Short).Show();
                }
                nxtCD2.Enabled = true;
                return;
            }

            // Adding the transaction to the back stack lets back navigation return to this form
            // with its views.
            ftCD2.Replace(Resource.Id.frame_layout, nextStep);
            ftCD2.AddToBackStack(null);
            ftCD2.Commit();
        }
        /// <summary>
        /// Fragments have no back callback of their own, so the back button calls this method. It
        /// pops the top back-stack entry and returns to the step that added this fragment.
        /// </summary>
        public void OnBackPressed()
        {
            FragmentManager.PopBackStack();
        }

        /// <summary>
        /// Each tap shows a new TimePickerFragment whose callback fills TimeTxt.
        /// </summary>
        private void TimeTxt_Click(object sender, EventArgs e)
        {
            TimePickerFragment.NewInstance(delegate (DateTime time)
            {
                // "HH:mm" uses the 24-hour clock, so 2 pm becomes "14:00" and the numeric check
                // below compares values in one order.
                TimeTxt.Text = time.ToString("HH:mm");

                // "HH:mm" with the colon removed gives a number such as 0930 -> 930, so the check
                // accepts 800 through 2000 inclusive; 20:01 gives 2001 and is rejected. The
                // rejected time is cleared from TimeTxt.
                if (int.Parse(TimeTxt.Text.Replace(":", "")) < 800 || int.Parse(TimeTxt.Text.Replace(":", "")) > 2000)
                {
                    TimeTxt.Text = string.Empty;
                    // The message comes from the string resource shown in the Terms2 layout. The
                    // OK button calls TimeTxt_Click again, which reopens the picker until an
                    // accepted time is chosen.
                    View view = base.LayoutInflater.Inflate(Resource.Layout.Terms2, null);
                    view.FindViewById<TextView>(Resource.Id.Terms2).SetText(Resource.String.ZALBELIA2CD);
                    AndroidX.AppCompat.App.AlertDialog.Builder alertDialogCDForm2 = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.Theme_AppCompat_Dialog_Alert);
                    alertDialogCDForm2.SetView(view);
                    alertDialogCDForm2.SetTitle("Oops!");
                    alertDialogCDForm2.SetNeutralButton("OK", (c, ev) =>
                    {
                        TimeTxt_Click(sender, e);
                    });
                    alertDialogCDForm2.Create().Show();
                    return;
                }
            }).Show(FragmentManager, TimePickerFragment.TAG);
        }

        /// <summary>
        /// DatePicker reports months from zero, so one is added for display. For example day 5,
        /// month 0 and year Y give "5 - 1 - Y", with no zero padding.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            mDateEditText.Text = string.Format("{0} - {1} - {2}", dayOfMonth, month + 1, year);
            // Keeps the calendar in step with the displayed date. The raw zero-based month is used
            // here because Calendar.Set expects it.
            mCurrentDate.Set(year, month, dayOfMonth);
        }

        /// <summary>
        /// Wraps TimePickerDialog so it runs as a DialogFragment and passes the chosen time to the
        /// delegate given to NewInstance.
        /// </summary>
        public class TimePickerFragment : AndroidX.Fragment.App.DialogFragment, TimePickerDialog.IOnTimeSetListener
        {
            public static readonly string TAG = "MyTimePickerFragment";
            /// <summary>
            /// Starts as an empty delegate, so OnTimeSet can call it without a null check even when
            /// no handler was supplied.
            /// </summary>
            Action<DateTime> timeSelectedHandler = delegate { };

            public static TimePickerFragment NewInstance(Action<DateTime> onTimeSelected)
            {
                TimePickerFragment frag = new TimePickerFragment();
                frag.timeSelectedHandler = onTimeSelected;
                return frag;
            }

            /// <summary>
            /// Opens in 24-hour mode at the current hour and minute.
            /// </summary>
            public override Dialog OnCreateDialog(Bundle savedInstanceState)
            {
                DateTime currentTime = DateTime.Now;
                bool is24HourFormat = true;
                TimePickerDialog dialog = new TimePickerDialog(Activity, this, currentTime.Hour, currentTime.Minute, is24HourFormat);
                return dialog;
            }

            public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
            {
                DateTime currentTime = DateTime.Now;
                // Uses today's date with seconds set to zero. Only the time of day matters to the
                // caller, which formats it as "HH:mm".
                DateTime selectedTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, hourOfDay, minute, 0);
                Acr.UserDialogs.Infrastructure.Log.Debug(TAG, selectedTime.ToLongTimeString());
                // Runs the callback from NewInstance, which writes TimeTxt and applies the
                // 08:00–20:00 check.
                timeSelectedHandler(selectedTime);
            }
        }
    }
}
