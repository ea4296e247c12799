/*
 * Runs the first step of a service booking. Five spinners collect the car model, state, city,
 * outlet and service type, and a Next button checks them and passes them on to ServiceOld3.
 * Choices flow one way: picking a model loads matching active service outlets from the local
 * SQLite database, picking a state narrows the cities and outlets, and picking a city narrows the
 * outlets. Each choice is kept in a string field, where empty means not chosen. Every spinner list
 * has a localized prompt at position 0, so position N reads entry N-1 of its backing list.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using AndroidX.Fragment.App;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Plugin.DeviceInfo;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Implements IBackButtonListener so the host can send the Back key to OnBackPressed instead of
    /// popping this fragment normally.
    /// </summary>
    public class ServiceOld1 : AndroidX.Fragment.App.Fragment, IBackButtonListener
    {
        /// <summary>
        /// The SQLite file in the app's personal folder. OnCreateView reads Product, ServicePackage
        /// and Outlet rows from it.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// These five fields hold the current choices. Empty means nothing has been picked, and
        /// Nxt_Click refuses to continue while any of them is empty.
        /// </summary>
        string model = string.Empty;
        string state = string.Empty;
        string city = string.Empty;
        string outlet = string.Empty;
        string sPackage = string.Empty;
        /// <summary>
        /// The outlets of the chosen state (and city, once one is picked).
        /// spinnerOutlet_ItemSelected uses it to turn a shown name into an outlet code.
        /// </summary>
        List<WELVONOR.Net.Models.Outlet> filteredOutlets;
        List<WELVONOR.Net.Models.ServicePackage> packages;
        /// <summary>
        /// These lists back the spinners without their prompt entry, so spinner position N maps to
        /// index N-1 here.
        /// </summary>
        List<string> outletState;
        List<string> outletCity;
        List<string> outletName;
        List<String> servicePackage;
        List<string> models;
        private Button nxt;
        private EditText ServiceDateTxt;
        string serviceDate;
        Java.Util.Calendar mCurrentDate;
        private EditText Complaint1Txt;
        private EditText Complaint2Txt;
        private EditText Complaint3Txt;
        /// <summary>
        /// Created once per fragment instance and filled in on each Next click, so pressing Next
        /// again overwrites the same object before it is serialized.
        /// </summary>
        WELVONOR.Helpers.ServiceBooking svcForm = new WELVONOR.Helpers.ServiceBooking();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public static ServiceOld1 NewInstance()
        {
            // Arguments is set to an empty bundle so the fragment always has one. Nothing here
            // reads from it.
            var frag1 = new ServiceOld1 { Arguments = new Bundle() };
            return frag1;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.service_new, container, false);
            nxt = view.FindViewById<Button>(Resource.Id.oldNext);
            nxt.Click += Nxt_Click;
            Complaint1Txt = view.FindViewById<EditText>(Resource.Id.complaintTxtBox1);
            Complaint2Txt = view.FindViewById<EditText>(Resource.Id.complaintTxtBox2);
            Complaint3Txt = view.FindViewById<EditText>(Resource.Id.complaintTxtBox3);
            // This connection is captured by the model spinner's handler below and used again each
            // time a model is picked.
            var db = new SQLite.SQLiteConnection(dbPath);
            // All Product rows are read and ordered by Model. Distinct then keeps the first copy
            // of each model name, so the spinner shows every model once, in alphabetical order.
            var query = db.Table<WELVONOR.Net.Models.Product>().OrderBy(s => s.Model).ToList();
            models = query.Select(s => s.Model).Distinct().ToList();
            var selModel = new List<string>();
            // Settings.LocaleLanguage "en" selects the English prompt. Any other value selects the
            // Malay one. The same test repeats for every prompt and toast below.
            if (Settings.LocaleLanguage == "en")
            {
                selModel.Add("Select Car Model");
            }
            else
            {
                selModel.Add("Pilih Model Kereta");
            }

            selModel.AddRange(models);
            var modelAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selModel);
            var spinnerModel = view.FindViewById<Spinner>(Resource.Id.SpinnerOModel);
            spinnerModel.Adapter = modelAdapter;

            // The outlet list starts empty. Until a model is picked, the state, city and outlet
            // spinners show only their prompt. The handlers below capture this local variable, not
            // its current value, so when the model handler assigns a new list, the state and city
            // handlers filter that new list.
            var tempOutlet = new List<WELVONOR.Net.Models.Outlet>();
            this.filteredOutlets = tempOutlet;
            outletState = tempOutlet.Select(s => s.State).Distinct().ToList();

            var selState = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selState.Add("Select State");
            }
            else
            {
                selState.Add("Pilih Negeri");
            }
            selState.AddRange(outletState);
            var stateAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selState);

            outletCity = tempOutlet.Select(s => s.City).Distinct().ToList();
            var selCity = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selCity.Add("Select City");
            }
            else
            {
                selCity.Add("Pilih Bandar");
            }
            selCity.AddRange(outletCity);
            var cityAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selCity);

            outletName = tempOutlet.Select(s => s.OutletName).Distinct().ToList();
            var selOutlet = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selOutlet.Add("Select Outlet");
            }
            else
            {
                selOutlet.Add("Pilih Cawangan");
            }
            selOutlet.AddRange(outletName);
            var outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutlet);

            packages = db.Table<WELVONOR.Net.Models.ServicePackage>().ToList<WELVONOR.Net.Models.ServicePackage>();

            // Pre-Delivery Inspection is dropped by exact name match. The remaining packages are
            // ordered by PkgCode, so the service spinner follows code order rather than name
            // order.
            packages = packages.Where(x => x.PkgName != "Pre-Delivery Inspection").OrderBy(s => s.PkgCode).ToList();
            servicePackage = packages.Select(s => s.PkgName).Distinct().ToList();
            var selService = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selService.Add("Select Service Type");
            }
            else
            {
                selService.Add("Pilih Jenis Servis");
            }

            selService.AddRange(servicePackage);
            var serviceAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selService);




            var spinnerState = view.FindViewById<Spinner>(Resource.Id.OutletStateSpinner);
            spinnerState.Adapter = stateAdapter;

            var spinnerCity = view.FindViewById<Spinner>(Resource.Id.OutletCitySpinner);
            spinnerCity.Adapter = cityAdapter;

            var spinnerOutlet = view.FindViewById<Spinner>(Resource.Id.OutletNameSpinner);
            spinnerOutlet.Adapter = outletAdapter;
            spinnerOutlet.ItemSelected += spinnerOutlet_ItemSelected;

            var spinnerService = view.FindViewById<Spinner>(Resource.Id.ServiceTypeSpinner);
            spinnerService.Adapter = serviceAdapter;
            spinnerService.ItemSelected += spinnerService_ItemSelected;

            // Choosing a state clears city and outlet and rebuilds both spinners from outlets in
            // that state. The prompt at position 0 leaves state at its last value, so the filter
            // then uses the previous state, or the empty string if none was set.
            spinnerState.ItemSelected += (sender, e) => {
                city = outlet = string.Empty;
                if (e.Position > 0)
                {
                    state = this.outletState[e.Position - 1].ToString();
                }

                // filteredOutlets must be kept in step with outletName, because the outlet handler
                // looks names up in this list.
                this.filteredOutlets = tempOutlet.Where(x => x.State == state).ToList();

                this.outletCity = tempOutlet.Where(x => x.State == state).Select(s => s.City).Distinct().ToList();
                selCity = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selCity.Add("Select City");
                }
                else
                {
                    selCity.Add("Pilih Bandar");
                }
                selCity.AddRange(this.outletCity);
                // A new adapter is built rather than the old one being updated, because the
                // earlier list object is not the one the spinner holds once selCity is reassigned.
                cityAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selCity);

                this.outletName = tempOutlet.Where(x => x.State == state).Select(s => s.OutletName).Distinct().ToList();
                selOutlet = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selOutlet.Add("Select Outlet");
                }
                else
                {
                    selOutlet.Add("Pilih Cawangan");
                }
                selOutlet.AddRange(this.outletName);
                outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutlet);

                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = outletAdapter;
            };

            // As with state, the prompt keeps the last city. The filter uses both state and city.
            spinnerCity.ItemSelected += (sender, e) => {
                outlet = string.Empty;
                if (e.Position > 0)
                {
                    city = this.outletCity[e.Position - 1].ToString();
                }

                // Both state and city must match. A city name that also appears in another state
                // cannot pull in that state's outlets.
                this.filteredOutlets = tempOutlet.Where(s => s.State == state && s.City == city).ToList();

                this.outletName = tempOutlet.Where(s => s.State == state && s.City == city).Select(s => s.OutletName).Distinct().ToList();
                selOutlet = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selOutlet.Add("Select Outlet");
                }
                else
                {
                    selOutlet.Add("Pilih Cawangan");
                }
                selOutlet.AddRange(this.outletName);
                outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutlet);

                spinnerOutlet.Adapter = outletAdapter;
            };

            // Position 0 does nothing, so the previous model and outlet lists stay in place. Any
            // real model resets state, city and outlet, then reloads outlets and rebuilds all
            // three location spinners.
            spinnerModel.ItemSelected += (sender, e) => {
                if (e.Position > 0)
                {
                    model = this.models[e.Position - 1].ToString();
                    state = city = outlet = string.Empty;

                    // For model X70, only outlets flagged X70 == "Y" are loaded. For every other
                    // model, all qualifying outlets are loaded.
                    if (model == "X70")
                    {
                        // An outlet qualifies when its OutletType contains "Service", State and
                        // City are not null, and STATUS equals ACTIVE in any letter case. Sorting
                        // by state, city and name gives the order of the spinner lists built
                        // below.
                        tempOutlet = db.Table<WELVONOR.Net.Models.Outlet>().Where(s => s.OutletType.Contains("Service") && s.State != null && s.City != null && s.X70 == "Y" && s.STATUS.ToUpper() == "ACTIVE").OrderBy(x => x.State).ThenBy(x => x.City).ThenBy(x => x.OutletName).ToList();
                    }
                    else
                    {
                        tempOutlet = db.Table<WELVONOR.Net.Models.Outlet>().Where(s => s.OutletType.Contains("Service") && s.State != null && s.City != null && s.STATUS.ToUpper() == "ACTIVE").OrderBy(x => x.State).ThenBy(x => x.City).ThenBy(x => x.OutletName).ToList();
                    }
                    

                    // Distinct keeps first-seen order, so states stay alphabetical. Cities follow
                    // state order, and outlet names follow state, city and name order.
                    this.outletState = tempOutlet.Select(s => s.State).Distinct().ToList();
                    selState = new List<string>();
                    if (Settings.LocaleLanguage == "en")
                    {
                        selState.Add("Select State");
                    }
                    else
                    {
                        selState.Add("Pilih Negeri");
                    }
                    selState.AddRange(this.outletState);
                    stateAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selState);
                    spinnerState.Adapter = stateAdapter;

                    this.outletCity = tempOutlet.Select(s => s.City).Distinct().ToList();
                    selCity = new List<string>();
                    if (Settings.LocaleLanguage == "en")
                    {
                        selCity.Add("Select City");
                    }
                    else
                    {
                        selCity.Add("Pilih Bandar");
                    }
                    selCity.AddRange(this.outletCity);
                    cityAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selCity);
                    spinnerCity.Adapter = cityAdapter;

                    this.outletName = tempOutlet.Select(s => s.OutletName).Distinct().ToList();
                    selOutlet = new List<string>();
                    if (Settings.LocaleLanguage == "en")
                    {
                        selOutlet.Add("Select Outlet");
                    }
                    else
                    {
                        selOutlet.Add("Pilih Cawangan");
                    }
                    selOutlet.AddRange(this.outletName);
                    outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selOutlet);
                    spinnerOutlet.Adapter = outletAdapter;
                }
            };
            return view;
        }

        /// <summary>
        /// Position 0 is the prompt and leaves the outlet unchanged. Any other position looks the
        /// shown name up in filteredOutlets, the outlets of the chosen state and city.
        /// </summary>
        private void spinnerOutlet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                // The outlet code, not the name, is stored. First throws InvalidOperationException
                // if no outlet in filteredOutlets has the name at that position. If two outlets
                // share a name, the first one in sorted order is chosen.
                outlet = this.filteredOutlets.First(o => o.OutletName == outletName[e.Position - 1]).OutletCode.ToString();
            }
        }

        /// <summary>
        /// Position N reads servicePackage[N-1], the distinct package names the spinner shows.
        /// Only the package name is kept.
        /// </summary>
        private void spinnerService_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                sPackage = this.servicePackage[e.Position - 1].ToString();
            }

        }

        /// <summary>
        /// The transaction is started before validation. If a check fails and the method returns
        /// early, the transaction is never committed, so nothing changes.
        /// </summary>
        private void Nxt_Click(object sender, EventArgs e)
        {
            FragmentTransaction trans = FragmentManager.BeginTransaction();
            var frag1 = new ServiceOld3();
            var bundle = new Bundle();
            // These values are copied before validation, but svcForm is only passed on when every
            // check below succeeds.
            svcForm.Outlet = outlet;
            svcForm.ServicePackage = sPackage;
            svcForm.Model = model;
            // The checks run in the order model, state, city, outlet, service type. Only the first
            // empty field shows a toast, so the user fixes one at a time.
            if (model == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Model is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Model ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            if(state == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "State is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Negeri ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            if(city == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "City is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Bandar ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            if(outlet == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Outlet is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Cawangan ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            if(sPackage == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Service Type is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Jenis Servis ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            // svcForm travels to ServiceOld3 serialized under the key "Appointment". That fragment
            // must read it with the same key.
            bundle.PutSerializable("Appointment", svcForm);
            frag1.Arguments = bundle;
            trans.Replace(Resource.Id.service_frame_layout, frag1);
            // Adding to the back stack lets Back from ServiceOld3 return to this step with its
            // spinners rebuilt.
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Pops the whole back stack, then shows HomeMain in frame_layout without adding it to the
        /// back stack.
        /// </summary>
        public void OnBackPressed()
        {
            // Pop operations are queued. This one runs before the commit below, so HomeMain ends
            // up with an empty back stack.
            Activity.SupportFragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

            FragmentTransaction trans = Activity.SupportFragmentManager.BeginTransaction();
            var frag1 = new HomeMain();
            trans.Replace(Resource.Id.frame_layout, frag1);
            trans.Commit();
        }
    }
}
