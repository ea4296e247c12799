/*
 * Runs the first step of booking a service. Service-type outlets from the local SQLite database
 * fill cascading state, city and outlet spinners, and service packages fill a fourth spinner. A
 * date picker offers only tomorrow to 90 days ahead, and OnDateSet rejects holidays and days the
 * outlet is closed. Event handlers store each choice in fields. Nxt_Click copies those fields and
 * three complaint texts into a Bundle and a ServiceAppointment, then swaps in ServiceBook3. The
 * date check uses the outlet and state chosen at that moment, so the user should choose them
 * before the date.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using WELVONOR.Net.Models;
using SQLite;
using AndroidX.AppCompat.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace WELVONOR.Fragments
{
/// <summary>
/// Implementing IOnDateSetListener lets OnCreateView pass this to the DatePickerDialog, so a chosen
/// date arrives in OnDateSet.
/// </summary>
public class ServiceBook1 : Fragment, DatePickerDialog.IOnDateSetListener
{
/// <summary>
/// Points to the database file in the personal folder; OnCreateView and OnDateSet each open their
/// own connection to it.
/// </summary>
string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
string state = string.Empty;
string city = string.Empty;
string outlet = string.Empty;
/// <summary>
/// The outlet spinner's positions index into this list, so it is rebuilt whenever the state or city
/// filter changes.
/// </summary>
private List<Outlet> filteredOutlets;
/// <summary>
/// Its order matches the package spinner's items, so a spinner position picks a row directly.
/// </summary>
private List<ServicePackage> packages;

List < string> outletState;
List < string> outletCity;
List < string> outletName;

List <string> servicePackage;
 
/// <summary>
/// Holds the chosen package's Hours value, which Nxt_Click sends as "ServicePackage" and as
/// ServicePackageCode.
/// </summary>
string packageHours = string.Empty;
Button nxt;

EditText ServiceDateTxt;
/// <summary>
/// Set only by OnDateSet once a date passes its checks; it is null until then.
/// </summary>
string serviceDate;
Java.Util.Calendar mCurrentDate;

EditText Complaint1Txt;
EditText Complaint2Txt;
EditText Complaint3Txt;

/// <summary>
/// A single instance is reused, so each Next click overwrites the fields set on the previous click.
/// </summary>
ServiceAppointment svcForm = new ServiceAppointment();

public override void OnCreate(Bundle savedInstanceState)
{
 base.OnCreate(savedInstanceState);
}

public static ServiceBook1 NewInstance()
{
 // Starts with an empty Arguments bundle.
 var frag1 = new ServiceBook1 { Arguments = new Bundle() };
return frag1;
 }
 
 public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
 {
 View view = inflater.Inflate(Resource.Layout.bookservice1, container, false);
nxt = view.FindViewById <Button> (Resource.Id.Nxt1);
nxt.Click += Nxt_Click;

ServiceDateTxt = view.FindViewById<EditText>(Resource.Id.ServiceDateTxt);

Complaint1Txt = view.FindViewById<EditText>(Resource.Id.Complaint1Txt);
Complaint2Txt = view.FindViewById<EditText>(Resource.Id.Complaint2Txt);
Complaint3Txt = view.FindViewById<EditText>(Resource.Id.Complaint3Txt);

// The picker opens on today but allows only tomorrow through 90 days ahead.
ServiceDateTxt.Click += delegate { 
mCurrentDate = Java.Util.Calendar.Instance;
int year = mCurrentDate.Get(Java.Util.CalendarField.Year);
int month = mCurrentDate.Get(Java.Util.CalendarField.Month);
int day = mCurrentDate.Get(Java.Util.CalendarField.DayOfMonth);

// MinDate and MaxDate take milliseconds since the Unix epoch, so both limits are measured from
// 1970-01-01.
DateTime start = new DateTime(1970, 1, 1);
TimeSpan minDate = (DateTime.Now.AddDays(1) - start);
TimeSpan maxDate= (DateTime.Now.AddDays(90) - start);

var datePicker = new DatePickerDialog(this.Activity, this, year, month, day);
datePicker.DatePicker.MinDate = (long)minDate.TotalMilliseconds;
datePicker.DatePicker.MaxDate = (long)maxDate.TotalMilliseconds;
datePicker.Show();
};

// The true argument makes sqlite-net store DateTime values as ticks.
SQLiteConnection db = new SQLiteConnection(dbPath, true);
var outlets = db.Table<Outlet>();

// The sort by state, city and name matters: Distinct keeps first-seen order, so the spinner lists
// below stay sorted.
var tempOutlet = outlets.Where(s => s.OutletType.Contains("Service") && s.State != null && s.City != null).OrderBy(x => x.State).ThenBy(x => x.City).ThenBy(x => x.OutletName).ToList();

filteredOutlets = tempOutlet;


outletState = tempOutlet.Select(s => s.State).Distinct().ToList();
 
var stateAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, outletState);

outletCity = tempOutlet.Select(s => s.City).Distinct().ToList();

ArrayAdapter cityAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, outletCity);

outletName = tempOutlet.Select(s => s.OutletName).Distinct().ToList();

ArrayAdapter outletAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, outletName);

packages = db.Table<ServicePackage>().ToList();
// Leaves out the "Pre-Delivery Inspection" package and orders the rest by PkgCode.
packages = packages.Where(x => x.PkgName != "Pre-Delivery Inspection").OrderBy(s => s.PkgCode).ToList();

servicePackage = packages.Select(s => s.PkgName).Distinct().ToList();
 
var PackageAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, servicePackage);

Spinner spinnerState = view.FindViewById<Spinner>(Resource.Id.stateSpinner);
spinnerState.Adapter = stateAdapter;

Spinner spinnerCity = view.FindViewById<Spinner>(Resource.Id.citySpinner);
spinnerCity.Adapter = cityAdapter;

Spinner spinnerOutlet = view.FindViewById<Spinner>(Resource.Id.outletSpinner);
spinnerOutlet.Adapter = outletAdapter;
spinnerOutlet.ItemSelected += spinnerOutlet_ItemSelected;

Spinner spinnerService = view.FindViewById<Spinner>(Resource.Id.serviceSpinner);
spinnerService.Adapter = PackageAdapter;
spinnerService.ItemSelected += spinnerService_ItemSelected;

//User select state
spinnerState.ItemSelected += (sender, e) =>
 {
// Choosing a state narrows filteredOutlets, the city list and the outlet names to that state, then
// attaches new adapters to the city and outlet spinners.
state = outletState[e.Position].ToString();
filteredOutlets = tempOutlet.Where(x => x.State == state).ToList();
outletCity = tempOutlet.Where(x=>x.State == state).Select(s => s.City).Distinct().ToList();

cityAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, outletCity);

outletName = tempOutlet.Where(x => x.State == state).Select(s => s.OutletName).Distinct().ToList();
outletAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, outletName);

spinnerCity.Adapter = cityAdapter;
spinnerOutlet.Adapter = outletAdapter;
};
//User select city
spinnerCity.ItemSelected += (sender, e) =>
 {
 // The filter uses the state field set by the state handler, so cities are matched only within the
 // chosen state.
 city = outletCity[e.Position].ToString();

filteredOutlets = tempOutlet.Where(x => x.State == state && x.City == city).ToList();
outletName = tempOutlet.Where(x => x.State == state && x.City == city).Select(s => s.OutletName).Distinct().ToList();
outletAdapter = new ArrayAdapter(this.Activity, global::Android.Resource.Layout.SimpleSpinnerItem, outletName);
spinnerOutlet.Adapter = outletAdapter;
};

return view;
 }

private void spinnerOutlet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
 {
// Stores the OutletCode of the filteredOutlets row at the chosen position, not the displayed name.
outlet = filteredOutlets[e.Position].OutletCode.ToString();
 }

private void spinnerService_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
 {
// Reads Hours from the packages row at the same position as the spinner.
packageHours = packages[e.Position].Hours.ToString();
 }

private void Nxt_Click(object sender, EventArgs e)
{
 // Copies the selections and complaint texts into the Bundle, and also into svcForm, which is
 // attached as "Appointment".
 var trans = this.FragmentManager.BeginTransaction();

var frag3 = new ServiceBook3();
var bundle = new Bundle();

bundle.PutString("Outlet", outlet);
bundle.PutString("ServiceDate", serviceDate);
bundle.PutString("ServicePackage", packageHours);

bundle.PutString("Complaint1", Complaint1Txt.Text);
bundle.PutString("Complaint2", Complaint2Txt.Text);
bundle.PutString("Complaint3", Complaint3Txt.Text);

svcForm.Outletcode = outlet;
// Convert.ToDateTime parses the unpadded "yyyy-M-d" string made by OnDateSet.
svcForm.BookingDate = Convert.ToDateTime(serviceDate);
svcForm.ServicePackageCode = packageHours;
bundle.PutSerializable("Appointment", svcForm);

frag3.Arguments = bundle;

// Adding the swap to the back stack lets Back return to this form.
trans.Replace(Resource.Id.frame_container, frag3);
trans.AddToBackStack(null);
trans.Commit();
}

/// <summary>
/// Checks the picked date against holidays and the outlet's opening days. If either blocks it, a
/// dialog is shown and nothing is stored. Otherwise the field shows "d - M - yyyy" and serviceDate
/// gets "yyyy-M-d", both without padding.
/// </summary>
public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
{
SQLiteConnection db = new SQLiteConnection(dbPath, true);
var holidayList = db.Table<Holiday>().ToList();

var serviceOutlet = db.Table<Outlet>();
// Compares outlet codes case-insensitively against the outlet field chosen in the spinner.
var ol = serviceOutlet.Where(o => o.OutletCode.ToUpper() == outlet.ToUpper()).ToList();

// The picker's month counts from zero, so month 0 with day 7 becomes "01" and "07" for the exact
// parse.
int mon = month + 1; // 0 = January
string monString = mon.ToString("D2");
string dayString = dayOfMonth.ToString("D2");
 
//Get date format
string x = $"{year}-{monString}-{dayString}";
DateTime selectdt = DateTime.ParseExact(x, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

// Starts at 1, and the switch then replaces it with the number of matching outlets marked "Y" for
// that weekday. If no outlet matches the code, the count is 0 and the day is treated as closed.
var totalOpen = 1;
string day = "";
switch (selectdt.DayOfWeek)
{
case DayOfWeek.Sunday:
 totalOpen = ol.Where(o => o.OpenSun == "Y").Count();
day = "Sunday";
break;
case DayOfWeek.Monday:
totalOpen = ol.Where(o => o.OpenMon == "Y").Count();
day = "Monday";
break;
case DayOfWeek.Tuesday:
totalOpen = ol.Where(o => o.OpenTue == "Y").Count();
day = "Tuesday";
break;
case DayOfWeek.Wednesday:
totalOpen = ol.Where(o => o.OpenWed == "Y").Count();
day = "Wednesday";
break;
case DayOfWeek.Thursday:
totalOpen = ol.Where(o => o.OpenThu == "Y").Count();
day = "Thursday";
break;
case DayOfWeek.Friday:
totalOpen = ol.Where(o => o.OpenFri == "Y").Count();
day = "Friday";
break;
case DayOfWeek.Saturday:
totalOpen = ol.Where(o => o.OpenSat == "Y").Count();
day = "Saturday";
break;
}

// A date is blocked if any holiday row matches it: federal, the chosen state, or type "OUT" whose
// State holds the outlet code. DateFrom is compared with selectdt.ToString(), which uses the
// current culture and includes the time.
if ((holidayList.Where(s => s.State.ToUpper() == "FEDERAL" && s.DateFrom == selectdt.ToString()).Count() +
holidayList.Where(s => s.State.ToUpper() == state.ToUpper() && s.DateFrom == selectdt.ToString()).Count() +
holidayList.Where(s => s.TYPE == "OUT" && s.State.ToUpper() == outlet.ToUpper() && s.DateFrom == selectdt.ToString()).Count())>0)
 {
var holidayName = "";
// Takes the name from the first holiday row on that date, whichever scope that row belongs to.
holidayName = holidayList.Where(s => s.DateFrom == selectdt.ToString()).Select(o => o.NAME).FirstOrDefault().ToString();


var view1 = LayoutInflater.Inflate(Resource.Layout.row_dialog, null);
view1.FindViewById<ImageView>(Resource.Id.imgHoliday).SetImageResource(Resource.Drawable.holiday);
view1.FindViewById<TextView>(Resource.Id.title).Text = "Selected outlet was closed on " + holidayName;

var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(this.Activity, Resource.Style.AlertDialogCustom);
alertDialog.SetView(view1);

alertDialog.SetTitle("");
alertDialog.SetNeutralButton("OK", (c, e) => { alertDialog.Dispose(); });
alertDialog.Create().Show();
// Returning here leaves both the date field and serviceDate as they were.
return;
 }
else if (totalOpen == 0)
 {
var view1 = LayoutInflater.Inflate(Resource.Layout.row_dialog, null);
view1.FindViewById<ImageView>(Resource.Id.imgHoliday).SetImageResource(Resource.Drawable.close);
view1.FindViewById<TextView>(Resource.Id.title).Text = "Selected outlet was closed on " + day;

var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(this.Activity, Resource.Style.AlertDialogCustom);
alertDialog.SetView(view1);

alertDialog.SetTitle("");
alertDialog.SetNeutralButton("OK", (c, e) => { alertDialog.Dispose(); });
alertDialog.Create().Show();
return;
}

//display date
ServiceDateTxt.Text = dayOfMonth + " - " + (month + 1) + " - " + year;
//create format string of date
serviceDate = year + "-" + (month + 1) + "-" + dayOfMonth;
// Java's Calendar also counts months from zero, so month is passed unchanged.
mCurrentDate.Set(year, month, dayOfMonth);
}
}
}
