/*
 * Runs one step of a service booking flow as an Android fragment. It takes a ServiceBooking passed
 * under "Appointment", lets the user pick a date and a time, collects car and contact details, and
 * hands the updated booking to ServiceOld4. The date picker is limited to 4 to 90 days ahead, and
 * OnDateSet then checks the chosen day against holiday and outlet rows in the local SQLite
 * database before accepting it. The nested TimePickerFragment supplies the time, and its callback
 * keeps only times from 08:00 to 17:00. Nxt2_Click parses the text that both pickers wrote, so
 * their formats must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Adapters;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using SQLite;
using FFImageLoading;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Plugin.Geolocator.Abstractions;
using Refractored.Fab;
using static Android.Gms.Maps.GoogleMap;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Serves as the date listener for its own DatePickerDialog and handles back presses through
    /// IBackButtonListener.
    /// </summary>
    public class ServiceOld3 : AndroidX.Fragment.App.Fragment, Android.App.DatePickerDialog.IOnDateSetListener, IBackButtonListener
    {
        Spinner listSlot;
        EditText nameTxt, emailTxt, phoneTxt, carnoTxt, mileageTxt;
        ProgressBar progress;
        List<ServiceSlot> itemSlot;
        ServiceSlotListAdapter adapters;

        string spackage, outlet;
        string sdate, model;
        Button nxt2, bck;
        string bayNo;
        string saName;
        string sFrom, sTo;

        EditText EditTime;

        /// <summary>
        /// Assigned each time the date field is clicked. OnDateSet writes the accepted day back
        /// into it, so it relies on that click having happened first.
        /// </summary>
        Java.Util.Calendar mCurrentDate;
        /// <summary>
        /// OnDateSet writes the date field as "d - M - yyyy", and Nxt2_Click splits that text on
        /// '-', so the two formats must match.
        /// </summary>
        EditText ServiceDateTxt, ServiceTimeTxt;
        int index;

        /// <summary>
        /// Replaces the default svcForm with the booking stored under "Appointment"; the as-cast
        /// yields null when no such entry is present. OnDateSet reads svcForm.Outlet and Nxt2_Click
        /// writes into svcForm, so both depend on this step.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            svcForm = Arguments.GetSerializable("Appointment") as ServiceBooking;
        }


        /// <summary>
        /// Returns the fragment with an empty arguments bundle. OnCreate reads "Appointment" from
        /// Arguments, so a caller that needs a booking must add it before OnCreate runs.
        /// </summary>
        public static ServiceOld3 NewInstance()
        {
            var fragment = new ServiceOld3 { Arguments = new Bundle() };
            var args = new Bundle();

            fragment.Arguments = args;

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.svcline3, null);

            carnoTxt = view.FindViewById<EditText>(Resource.Id.sService_carno);
            mileageTxt = view.FindViewById<EditText>(Resource.Id.sService_mileage);

            nameTxt = view.FindViewById<EditText>(Resource.Id.sService_name);
            emailTxt = view.FindViewById<EditText>(Resource.Id.sService_email);
            phoneTxt = view.FindViewById<EditText>(Resource.Id.sService_phone);
            ServiceDateTxt = view.FindViewById<EditText>(Resource.Id.schedule_service_date);
            ServiceTimeTxt = view.FindViewById<EditText>(Resource.Id.schedule_service_time);
            // Each click resets mCurrentDate to the current time and opens the picker on today's
            // date, while MinDate and MaxDate limit the choice to 4 through 90 days ahead.
            ServiceDateTxt.Click += delegate
            {
                mCurrentDate = Java.Util.Calendar.Instance;
                int year = mCurrentDate.Get(Java.Util.CalendarField.Year);
                int month = mCurrentDate.Get(Java.Util.CalendarField.Month);
                int day = mCurrentDate.Get(Java.Util.CalendarField.Date);
                // MinDate and MaxDate take milliseconds since the 1970 epoch, so each bound is the
                // UTC time 4 or 90 days from now, measured from that epoch. For example, the lower
                // bound lies 4 × 86,400,000 = 345,600,000 ms past the current instant.
                var epoch = new DateTime(1970, 1, 1);
                var days4 = DateTime.UtcNow.AddDays(4) - epoch;
                var days90 = DateTime.UtcNow.AddDays(90) - epoch;
                DatePickerDialog dialog = new DatePickerDialog(Activity, this, year, month, day)
                {
                    DatePicker =
                    {
                        MinDate = (long) days4.TotalMilliseconds,

                        MaxDate = (long) days90.TotalMilliseconds
                    }
                };
                dialog.Show();
            };

            // EditTime is bound to the same view id as ServiceTimeTxt, so the text the time picker
            // writes is the text Nxt2_Click later checks and parses.
            EditTime = view.FindViewById<EditText>(Resource.Id.schedule_service_time);
            EditTime.Click += EditTime_Click;

            nxt2 = view.FindViewById<Button>(Resource.Id.btnservice4);
            nxt2.Click += Nxt2_Click;

            bck = view.FindViewById<Button>(Resource.Id.btnservice2);
            bck.Click += Bck_Click;

            // Pre-fills the contact fields from saved settings when a value is stored. The user
            // can still edit them before Nxt2_Click copies them into the booking.
            if (Settings.UserPhone.Length > 0)
            {
                phoneTxt.Text = Settings.UserPhone;
            }

            if (Settings.UserEmail.Length > 0)
            {
                emailTxt.Text = Settings.UserEmail;
            }

            if (Settings.UserName.Length > 0)
            {
                nameTxt.Text = Settings.UserName;
            }

            return view;
        }

        /// <summary>
        /// Shows the time picker and checks the chosen time in its callback. A rejected time clears
        /// the field and shows an alert whose OK button calls this method again, so each OK reopens
        /// the picker.
        /// </summary>
        private void EditTime_Click(object sender, EventArgs e)
        {
            TimePickerFragment.NewInstance(delegate (DateTime time) {

                EditTime.Text = time.ToString("HH:mm");


                // "HH:mm" without the colon becomes a number such as 08:00 -> 800 or 17:30 ->
                // 1730. Times from 800 to 1700 inclusive are accepted, so 17:00 passes and 17:01
                // does not. A rejected time is cleared from the field.
                if (Int32.Parse(EditTime.Text.Replace(":", "")) < 800 || Int32.Parse(EditTime.Text.Replace(":", "")) > 1700)
                {
                    EditTime.Text = string.Empty;
                    var view = LayoutInflater.Inflate(Resource.Layout.custom_alert_dialog_error, null);
                    view.FindViewById<TextView>(Resource.Id.text).SetText(Resource.String.available_time);
                    AlertDialog.Builder alert = new AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
                    alert.SetView(view);
                    alert.SetTitle("Oops!");
                    alert.SetNeutralButton("OK", (c, i) =>
                    {
                        EditTime_Click(sender, e);
        });
                    alert.Show();
                }
            }
            ).Show(FragmentManager, WELVONOR.Fragments.ServiceOld3.TimePickerFragment.TAG);
        }

        private static string OutletCode = "outletcode";
        private static string ServiceDate = "sdate";
        /// <summary>
        /// The SQLite database file in the user's documents folder, opened by OnDateSet to read
        /// holidays and outlets.
        /// </summary>
        private string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        string state = string.Empty;
        string serviceDate;
        /// <summary>
        /// A default booking that OnCreate replaces with the one passed in the arguments.
        /// </summary>
        private ServiceBooking svcForm = new ServiceBooking();

        /// <summary>
        /// Accepts a picked day only if the outlet is neither on holiday nor closed on that
        /// weekday. On acceptance it writes the date into the field, into serviceDate and into
        /// mCurrentDate. Otherwise it shows an alert and leaves the earlier date in place.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // Reads the whole Holiday table and the Outlet rows whose code matches svcForm.Outlet
            // regardless of case.
            SQLiteConnection database = new SQLiteConnection(dbPath);
            List<Holiday> holidays = database.Table<Holiday>().ToList();

            List<Outlet> outletInfo = database.Table<Outlet>().Where(o => o.OutletCode.ToUpper() == svcForm.Outlet.ToUpper()).ToList();

            // The picker gives a zero-based month, so the month is incremented and padded. For
            // example, year Y, month 2 and day 5 parse to March 5 of Y at midnight, the value the
            // holiday checks compare against.
            DateTime selectdt = DateTime.ParseExact(string.Format("{0}-{1}-{2}", year, (month + 1).ToString("D2"), dayOfMonth.ToString("D2")), "yyyy-MM-dd", CultureInfo.InvariantCulture);

            // openCount starts at 1 and is replaced by the number of outlet rows marked open ("Y")
            // on the chosen weekday. Only a count of 0 marks the outlet closed below.
            var openCount = 1;
            String _dayOfWeek = "";
            switch (selectdt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    openCount = outletInfo.Where(o => o.OpenSun == "Y").Count();
                    _dayOfWeek = "Sunday";
                    break;
                case DayOfWeek.Monday:
                    openCount = outletInfo.Where(o => o.OpenMon == "Y").Count();
                    _dayOfWeek = "Monday";
                    break;
                case DayOfWeek.Tuesday:
                    openCount = outletInfo.Where(o => o.OpenTue == "Y").Count();
                    _dayOfWeek = "Tuesday";
                    break;
                case DayOfWeek.Wednesday:
                    openCount = outletInfo.Where(o => o.OpenWed == "Y").Count();
                    _dayOfWeek = "Wednesday";
                    break;
                case DayOfWeek.Thursday:
                    openCount = outletInfo.Where(o => o.OpenThu == "Y").Count();
                    _dayOfWeek = "Thursday";
                    break;
                case DayOfWeek.Friday:
                    openCount = outletInfo.Where(o => o.OpenFri == "Y").Count();
                    _dayOfWeek = "Friday";
                    break;
                case DayOfWeek.Saturday:
                    openCount = outletInfo.Where(o => o.OpenSat == "Y").Count();
                    _dayOfWeek = "Saturday";
                    break;
            }

            // Holidays are looked up in a fixed order: federal first, then the outlet's state,
            // then outlet-specific rows (TYPE "OUT" with State holding the outlet code).
            // stateHoliday records which query matched, so the same query can be repeated below to
            // fetch the holiday's name.
            var counter = 0;
            var stateHoliday = 0;
            // DateFrom is read as a date and compared with the chosen day.
            counter += holidays.Where(s => s.State.ToUpper() == "FEDERAL" && DateTime.TryParse(s.DateFrom, out var d) && d.Date == selectdt).Count();
            if (counter == 0)
            {
                // Both the state check and the outlet-specific check use the first matching outlet
                // row.
                counter += holidays.Where(s => s.State.ToUpper() == outletInfo.FirstOrDefault().State.ToUpper() && DateTime.TryParse(s.DateFrom, out var d) && d.Date == selectdt).Count();
                if (counter > 0)
                {
                    stateHoliday = 1;
                }
                else
                {
                    counter += holidays.Where(s => s.TYPE == "OUT" && s.State.ToUpper() == outletInfo.FirstOrDefault().OutletCode.ToUpper() && DateTime.TryParse(s.DateFrom, out var d) && d.Date == selectdt).Count();
                    // stateHoliday is set to 2 even when this query finds nothing, but it is read
                    // only when counter is greater than 0.
                    stateHoliday = 2;
                }
            }

            // A holiday takes precedence over the weekday check, so a holiday that falls on a
            // closed weekday reports the holiday's name.
            if (counter > 0)
            {
                var nameHoliday = "";

                if (stateHoliday == 0)
                {
                    nameHoliday = holidays.Where(s => s.State.ToUpper() == "FEDERAL" && DateTime.TryParse(s.DateFrom, out var d) && d.Date == selectdt).Select(o => o.NAME).FirstOrDefault().ToString();
                }
                else if (stateHoliday == 1)
                {
                    nameHoliday = holidays.Where(s => s.State.ToUpper() == outletInfo.FirstOrDefault().State.ToUpper() && DateTime.TryParse(s.DateFrom, out var d) && d.Date == selectdt).Select(o => o.NAME).FirstOrDefault().ToString();
                }
                else if (stateHoliday == 2)
                {
                    nameHoliday = holidays.Where(s => s.TYPE == "OUT" && s.State.ToUpper() == outletInfo.FirstOrDefault().OutletCode.ToUpper() && DateTime.TryParse(s.DateFrom, out var d) && d.Date == selectdt).Select(o => o.NAME).FirstOrDefault().ToString();
                }

                var view1 = LayoutInflater.Inflate(Resource.Layout.custom_alert_dialog_error, null);
                view1.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.calendar);
                view1.FindViewById<TextView>(Resource.Id.text).Text = "Selected outlet was closed on " + nameHoliday;
                AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
                alertDialog.SetView(view1);
                alertDialog.SetTitle("");
                // The OK handler only disposes the builder. The date field keeps its earlier
                // value, so the user has to pick another day.
                alertDialog.SetNeutralButton("OK", (c, e) =>
                {
                    alertDialog.Dispose();
                });
                alertDialog.Show();
            }
            else
            {
                // Reached only when no holiday matched. A weekday with 0 open rows rejects the day
                // and returns before the date is stored.
                if (openCount == 0)
                {
                    var view1 = LayoutInflater.Inflate(Resource.Layout.custom_alert_dialog_error, null);
                    view1.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.sleep_icon);
                    view1.FindViewById<TextView>(Resource.Id.text).Text = "Selected outlet was closed on " + _dayOfWeek;
                    AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
                    alertDialog.SetView(view1);
                    alertDialog.SetTitle("");
                    alertDialog.SetNeutralButton("OK", (c, e) =>
                    {
                        alertDialog.Dispose();
                    });
                    alertDialog.Show();
                    return;
                }

                // The text has spaces around the dashes; for example, month 2 and day 5 show as "5
                // - 3 - Y". Nxt2_Click relies on integer parsing ignoring those spaces.
                ServiceDateTxt.Text = string.Format("{0} - {1} - {2}", dayOfMonth, month + 1, year);

                // Unpadded, so the same pick gives "Y-3-5".
                serviceDate = string.Format("{0}-{1}-{2}", year, month + 1, dayOfMonth);

                // Uses the zero-based month, as Java's Calendar does.
                mCurrentDate.Set(year, month, dayOfMonth);
            }
        }

        /// <summary>
        /// Validates the form and moves on to ServiceOld4 with the updated booking. The button is
        /// disabled first to block repeated taps and re-enabled on every early return. Each message
        /// is in English when LocaleLanguage is "en" and in Malay otherwise.
        /// </summary>
        private void Nxt2_Click(object sender, EventArgs e)
        {
            nxt2.Enabled = false;

            // The transaction is begun here but committed only after every check passes.
            var trans = FragmentManager.BeginTransaction();

            ServiceOld4 frag4 = new ServiceOld4();

            Bundle args = new Bundle();

            if (string.IsNullOrEmpty(ServiceDateTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please select date", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila pilih tarikh", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(ServiceTimeTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please select time", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila pilih masa", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }
            // For example, "5 - 3 - Y" and "14:30" become day 5, month 3, year Y at 14:30:00.
            // Index 2 holds the year and index 0 the day.
            var sDate = ServiceDateTxt.Text.Split('-');
            var sTime = ServiceTimeTxt.Text.Split(':');
            DateTime verify_Date = new DateTime(
                Convert.ToInt32(sDate[2]),
                Convert.ToInt32(sDate[1]),
                Convert.ToInt32(sDate[0]),
                Convert.ToInt32(sTime[0]),
                Convert.ToInt32(sTime[1]),
                0);
            // svcForm is updated and put into args before the remaining text checks, so values
            // entered so far stay on the booking even when a later check returns early.
            svcForm.BookingDate = verify_Date;

            svcForm.RegNo = carnoTxt.Text;
            svcForm.Mileage = mileageTxt.Text;
            svcForm.Name = nameTxt.Text;
            svcForm.Email = emailTxt.Text;
            svcForm.PhoneNo = phoneTxt.Text;
            args.PutSerializable("Appointment", svcForm);

            frag4.Arguments = args;

            // The checks run in field order, so each tap reports only the first empty field.
            if (string.IsNullOrEmpty(carnoTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter car registered number", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan no. pendaftaran kenderaan", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }

            if (string.IsNullOrEmpty(mileageTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter mileage", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan perbatuan (KM)", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }

            if (string.IsNullOrEmpty(nameTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter full name", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nama penuh", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }

            if (string.IsNullOrEmpty(emailTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter email", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan e-mel", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }

            if (string.IsNullOrEmpty(phoneTxt.Text))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter phone number", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan no. tel", ToastLength.Short).Show();
                }
                nxt2.Enabled = true;
                return;
            }

            // Adding the transaction to the back stack lets back navigation return to this step.
            trans.Replace(Resource.Id.service_frame_layout, frag4);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// A dialog fragment that shows a time picker and passes the chosen time to the handler
        /// given to NewInstance.
        /// </summary>
        public class TimePickerFragment : AndroidX.Fragment.App.DialogFragment, TimePickerDialog.IOnTimeSetListener
        {
            public static readonly string TAG = "MyTimePickerFragment";
            /// <summary>
            /// Defaults to an empty delegate, so OnTimeSet can call it even when the fragment is
            /// not built through NewInstance.
            /// </summary>
            Action<DateTime> timeSelectedHandler = delegate {
            };

            public static TimePickerFragment NewInstance(Action<DateTime> onTimeSelected)
            {
                TimePickerFragment frag = new TimePickerFragment();
                frag.timeSelectedHandler = onTimeSelected;
                return frag;
            }

            /// <summary>
            /// Opens a 24-hour picker set to the current local hour and minute.
            /// </summary>
            public override Dialog OnCreateDialog(Bundle savedInstanceState)
            {
                DateTime currentTime = System.DateTime.Now;
                bool is24HourFormat = true;
                TimePickerDialog dialog = new TimePickerDialog(Activity, this, currentTime.Hour, currentTime.Minute, is24HourFormat);
                return dialog;
            }

            /// <summary>
            /// Combines the picked hour and minute with today's date. EditTime_Click uses only the
            /// "HH:mm" part.
            /// </summary>
            public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
            {
                var currentTime = System.DateTime.Now;
                DateTime selectedTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, hourOfDay, minute, 0);
                Acr.UserDialogs.Infrastructure.Log.Debug(TAG, selectedTime.ToLongTimeString());
                timeSelectedHandler(selectedTime);
            }
        }

        /// <summary>
        /// Loads a new ServiceOld1 rather than popping the back stack, and pushes this step onto
        /// the stack. OnBackPressed does the same.
        /// </summary>
        private void Bck_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();

            ServiceOld1 frag2 = new ServiceOld1();

            trans.Replace(Resource.Id.service_frame_layout, frag2);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Performs the same replacement as Bck_Click, for the IBackButtonListener interface.
        /// </summary>
        public void OnBackPressed()
        {
            var trans = FragmentManager.BeginTransaction();

            ServiceOld1 frag2 = new ServiceOld1();

            trans.Replace(Resource.Id.service_frame_layout, frag2);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }
}
