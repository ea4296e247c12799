/*
 * Lets the user choose a car model, state, city and outlet for a test drive through four cascading
 * spinners fed from a local SQLite database, then opens a customer details form with those
 * choices. OnCreateView starts a background sync, reads vehicles and outlets, and joins them into
 * rows of state, city, outlet name, outlet code and model. Each spinner gets a localized prompt at
 * position 0, followed by distinct values. Each selection handler stores its value in a field,
 * clears the later choices and rebuilds the later spinners filtered by the earlier ones.
 * NxtTd_Click checks the fields in order before navigating, and the back button clears the back
 * stack and shows the home fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;

using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Newtonsoft.Json;
using Android;

using WELVONOR.Droid;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Services;
using WELVONOR.Net.Models;
using SQLite;
using System.Net.Http;
using Android.Text;
using Xamarin.Essentials;
using Android.Graphics.Pdf;
using Plugin.ExternalMaps.Abstractions;

namespace WELVONOR.Fragments
{
    public class SITestdrive : Fragment, IBackButtonListener
    {
        /// <summary>
        /// Database file in the app's personal folder; OnCreateView opens a new connection to it
        /// each time the view is built.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// Current choices; an empty string means "not chosen", which is what NxtTd_Click tests.
        /// outletCode is only ever set together with outlet.
        /// </summary>
        protected string model = string.Empty;
        protected string state = string.Empty;
        protected string city = string.Empty;
        protected string outlet = string.Empty;         
        protected string outletCode = string.Empty;

        /// <summary>
        /// Each list mirrors the items of its spinner's current adapter without the prompt, so a
        /// spinner position p maps to index p - 1. The handlers must replace these lists whenever
        /// they replace an adapter, or the index lookups point at the wrong entry.
        /// </summary>
        List<String> models;
        List<String> stateTD;
        List<String> cityTD;
        List<String> outletTD;
        List<String> outletCodeTD;

        private Button nxtTd;

        private Spinner TDModel, TDState, TDCity, TDOutlet;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The fragment starts with an empty Arguments bundle and reads nothing from it.
        /// </summary>
        public static SITestdrive NewInstance()
        {
            var frag = new SITestdrive { Arguments = new Bundle() };
            return frag;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // get latest data on test drive vehicles
            Task.Run(async () => {  await SoldaTixDataManager.DefaultManager.TestDriveSyncAsync(); });

            var view = inflater.Inflate(Resource.Layout.fragment_testdrive, container, false);

            nxtTd = view.FindViewById<Button>(Resource.Id.NxtTD);
            nxtTd.Click += NxtTd_Click;
                     
            TDModel = view.FindViewById<Spinner>(Resource.Id.SelectModel);
            TDState = view.FindViewById<Spinner>(Resource.Id.SelectState);
            TDCity = view.FindViewById<Spinner>(Resource.Id.SelectCity);
            TDOutlet = view.FindViewById<Spinner>(Resource.Id.SelectOutlet);

            // The spinners fetched again further down use the same ids as these fields, so TDModel
            // and spinnerModel are the same view.
            var db = new SQLiteConnection(dbPath);

            // get models
            var testdriveVehicles = db.Table<TdModel>().ToList();

            // Keeps vehicles whose road tax expires more than one day from now and that are not
            // deleted. For example, at 10:00 a vehicle expiring at 09:00 the next day is dropped,
            // but one expiring at 11:00 the next day stays.
            testdriveVehicles = testdriveVehicles.Where(x => x.ROADTAXEXPIRYDATE > DateTime.Now.AddDays(1) && x.Deleted == false).OrderBy(m => m.MODEL).ToList();
          
            // define outlets
            var outlets = db.Table<Outlet>().ToList();

            // Inner join on the vehicle's OUTLET equal to the outlet's OutletCode, restricted to
            // undeleted sales outlets with a state and city and an ACTIVE status (compared
            // case-insensitively). The join gives one row per vehicle–outlet pair, so an outlet
            // with two matching vehicles appears twice. Sorting by state, then city, then outlet
            // name fixes the order of every list built from these rows.
            var outletList = testdriveVehicles.OrderBy(m => m.MODEL)
                                        .Join(outlets.Where(s => s.OutletType.Contains("Sales") && s.State != null && s.City != null && s.Deleted == false && s.STATUS.ToUpper() == "ACTIVE"),
                                        t => t.OUTLET, os => os.OutletCode,
                                        (t, os) =>
                                        new { state = os.State, city = os.City, outletName = os.OutletName, model = t.MODEL, outletCode = os.OutletCode })
                                        .OrderBy(x => x.state)
                                        .ThenBy(x => x.city)
                                        .ThenBy(x => x.outletName)
                                        .ToList();


            // Model list manipulation
            testdriveVehicles = testdriveVehicles.OrderBy(m => m.MODEL).ToList();
         
            // Distinct keeps the first occurrence, so the models stay in the alphabetical order
            // set just above.
            models = testdriveVehicles.Select(s => s.MODEL).Distinct().ToList();
            List<String> ddlModelList = new List<string>();
         
            // Only the locale "en" gets the English prompt; any other value gets the alternate
            // text.
            if (Settings.LocaleLanguage == "en")
            {
                ddlModelList.Add("Select Car Model");
            }
            else
            {
                ddlModelList.Add("Pilih Model Kereta");
            }
           
            // Model list manipulation
            ddlModelList.AddRange(models);

            // Position 0 of every adapter is the prompt, which is why each handler ignores
            // position 0 and subtracts 1 from other positions.
            ArrayAdapter ddlModelAdaptor = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlModelList);
            
            // State list manipulation
            stateTD = outletList.Select(s => s.state).Distinct().ToList();

            List<String> ddlStateListTD = new List<string>();

            if (Settings.LocaleLanguage == "en")
            {
                ddlStateListTD.Add("Select State");
            }
            else
            {
                ddlStateListTD.Add("Pilih Negeri");
            }
          
            ddlStateListTD.AddRange(stateTD);

            ArrayAdapter stateAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlStateListTD);

            // City list manipulation
            cityTD = outletList.Select(s => s.city).Distinct().ToList();

            List<String> ddlCityListTD = new List<string>();
           
            if (Settings.LocaleLanguage == "en")
            {
                ddlCityListTD.Add("Select City");
            }
            else
            {
                ddlCityListTD.Add("Pilih Bandar");
            }
          
            ddlCityListTD.AddRange(cityTD);

            ArrayAdapter cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlCityListTD);

            // Outlet list manipulation
            outletCodeTD = new List<string>();
            // Names and codes are added in the same loop, so index i of outletTD and outletCodeTD
            // refer to the same row. Neither list is de-duplicated, and the rows are not filtered
            // by model here.
            outletTD = new List<string>();

            foreach (var item in outletList)
            {
                outletCodeTD.Add(item.outletCode);
                outletTD.Add(item.outletName);
            }
         
            List<String> ddlOutletLisTD = new List<string>();
       
            if (Settings.LocaleLanguage == "en")
            {
                ddlOutletLisTD.Add("Select Outlet");
            }
            else
            {
                ddlOutletLisTD.Add("Pilih Cawangan");
            }
          
            ddlOutletLisTD.AddRange(outletTD);

            ArrayAdapter OutletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlOutletLisTD);
                     
            Spinner spinnerModel = view.FindViewById<Spinner>(Resource.Id.SelectModel);
            spinnerModel.Adapter = ddlModelAdaptor;

            Spinner spinnerState = view.FindViewById<Spinner>(Resource.Id.SelectState);
            spinnerState.Adapter = stateAdapter;

            Spinner spinnerCity = view.FindViewById<Spinner>(Resource.Id.SelectCity);
            spinnerCity.Adapter = cityAdapter;

            Spinner spinnerOutlet = view.FindViewById<Spinner>(Resource.Id.SelectOutlet);
            spinnerOutlet.Adapter = OutletAdapter;

            // The outlet handler only records a choice. Nothing further down depends on the
            // outlet, so it rebuilds no lists.
            spinnerOutlet.ItemSelected += spinnerOutlet_ItemSelected;
                     
            // At position 0 the stored model is left as it was, but the lists below are still
            // rebuilt with that value. If no model has been chosen yet, model is empty and every
            // filtered list holds only its prompt.
            TDModel.ItemSelected += delegate (object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
            {
                if (e.Position > 0)
                {
                    model = models[e.Position - 1].ToString(); // '-1' because first index ('select model') is not part of the list                    
                }

                // Changing the model rebuilds the state, city and outlet lists so they only offer
                // places that have this model, and clears the values chosen from them.
                state = city = outlet = outletCode = string.Empty;
                // The closures reassign the method's local lists and adapters that they capture.
                // Later handlers therefore see the latest values, and the stateTD field stays in
                // step with the adapter that spinnerState shows.
                stateTD = outletList.Where(x=>x.model == model).Select(s => s.state).Distinct().ToList();

                ddlStateListTD = new List<string>();
                
                if (Settings.LocaleLanguage == "en")
                {
                    ddlStateListTD.Add("Select State");
                }
                else
                {
                    ddlStateListTD.Add("Pilih Negeri");
                }
                
                ddlStateListTD.AddRange(stateTD);

                stateAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlStateListTD);

                cityTD = outletList.Where(x => x.model == model).Select(s => s.city).Distinct().ToList();

                ddlCityListTD = new List<string>();
               
                if (Settings.LocaleLanguage == "en")
                {
                    ddlCityListTD.Add("Select City");
                }
                else
                {
                    ddlCityListTD.Add("Pilih Bandar");
                }
                
                ddlCityListTD.AddRange(cityTD);

                cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlCityListTD);

                // Outlet rows are filtered only by model here, because state and city were just
                // cleared.
                var outletRows = outletList.Where(x => x.model == model).ToList();

                outletCodeTD = new List<string>();
                outletTD = new List<string>();

                foreach (var item in outletRows)
                {
                    outletCodeTD.Add(item.outletCode);
                    outletTD.Add(item.outletName);
                }
               
                ddlOutletLisTD = new List<string>();
                
                if (Settings.LocaleLanguage == "en")
                {
                    ddlOutletLisTD.Add("Select Outlet");
                }
                else
                {
                    ddlOutletLisTD.Add("Pilih Cawangan");
                }
               
                ddlOutletLisTD.AddRange(outletTD);

                OutletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlOutletLisTD);

                // All three later spinners get fresh adapters, so any earlier state, city or
                // outlet shown on screen is replaced by the prompt-headed lists for the new model.
                spinnerState.Adapter = stateAdapter;
                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = OutletAdapter;
                             
            };

            // A state choice narrows the city and outlet lists to rows matching both the current
            // model and this state. At position 0 the previous state value is kept and used for
            // the filter.
            spinnerState.ItemSelected += delegate (object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
            {
                if (e.Position > 0)
                {
                    state = stateTD[e.Position - 1].ToString(); // '-1' because first index ('select state') is not part of the list                    
                }

                city = outlet = outletCode = string.Empty;
                // For example, model X and state S give the distinct cities of outlets in S that
                // have an X vehicle, in the join's sorted order.
                cityTD = outletList.Where(x => x.model == model && x.state == state).Select(s => s.city).Distinct().ToList();

                ddlCityListTD = new List<string>();

                if (Settings.LocaleLanguage == "en")
                {
                    ddlCityListTD.Add("Select City");
                }
                else
                {
                    ddlCityListTD.Add("Pilih Bandar");
                }
                
                ddlCityListTD.AddRange(cityTD);

                cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlCityListTD);

                var outletRows = outletList.Where(x => x.model == model && x.state == state).ToList();

                outletCodeTD = new List<string>();
                outletTD = new List<string>();

                foreach (var item in outletRows)
                {
                    outletCodeTD.Add(item.outletCode);
                    outletTD.Add(item.outletName);
                }
                
                ddlOutletLisTD = new List<string>();
               
                if (Settings.LocaleLanguage == "en")
                {
                    ddlOutletLisTD.Add("Select Outlet");
                }
                else
                {
                    ddlOutletLisTD.Add("Pilih Cawangan");
                }
                
                ddlOutletLisTD.AddRange(outletTD);

                OutletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlOutletLisTD);

                // The state spinner keeps its adapter, so the chosen state stays visible while the
                // city and outlet spinners reset.
                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = OutletAdapter;
            };

            // Filters by all three earlier choices, so only outlets in the chosen city that have
            // the chosen model remain. At position 0 the previous city value is kept.
            spinnerCity.ItemSelected += delegate (object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
            {
                if (e.Position > 0)
                {
                    city = cityTD[e.Position - 1].ToString(); // '-1' because first index ('select city') is not part of the list                    
                }

                outlet = outletCode = string.Empty;
                var outletRows = outletList.Where(s => s.model == model && s.state == state && s.city == city).ToList();

                outletCodeTD = new List<string>();
                outletTD = new List<string>();

                foreach (var item in outletRows)
                {
                    outletCodeTD.Add(item.outletCode);
                    outletTD.Add(item.outletName);
                }
                
                ddlOutletLisTD = new List<string>();
               
                if (Settings.LocaleLanguage == "en")
                {
                    ddlOutletLisTD.Add("Select Outlet");
                }
                else
                {
                    ddlOutletLisTD.Add("Pilih Cawangan");
                }
               
                ddlOutletLisTD.AddRange(outletTD);

                OutletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerItem, ddlOutletLisTD);

                spinnerOutlet.Adapter = OutletAdapter;

            };
                     
            return view;
        }    

        /// <summary>
        /// The bundle is built before validation, but it is only used when all four choices are
        /// set. The next fragment receives the choices under the keys "model", "state", "city",
        /// "outlet" and "outletcode".
        /// </summary>
        private void NxtTd_Click(object sender, EventArgs e)
        {
            var fragmentTransaction = FragmentManager.BeginTransaction();

            CustomerDetailsForm2 obj_fragment = new CustomerDetailsForm2();

            Bundle bundle = new Bundle();

            bundle.PutString("model", model);
            bundle.PutString("state", state);
            bundle.PutString("city", city);
            bundle.PutString("outlet", outlet);
            bundle.PutString("outletcode", outletCode);

            obj_fragment.Arguments = bundle;

            // The checks run in selection order, and only the first missing field gets a toast.
            // outletCode is not checked because the outlet handler sets it in the same step as
            // outlet.
            if (model == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Model is mandatory", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Model ini wajib diisi", ToastLength.Short).Show();
            }
            else if (state == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "State is mandatory", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Negeri ini wajib diisi", ToastLength.Short).Show();
            }
            else if (city == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "City is mandatory", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Bandar ini wajib diisi", ToastLength.Short).Show();
            }
            else if (outlet == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Outlet is mandatory", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Cawangan ini wajib diisi", ToastLength.Short).Show();
            }
            else
            {
                // Adding the transaction to the back stack lets the system back navigation return
                // to this form.
                fragmentTransaction.Replace(Resource.Id.frame_layout, obj_fragment);
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.Commit();
            }
        }

        /// <summary>
        /// Name and code are read at the same index from the parallel lists, which keeps the two
        /// paired. Position 0 leaves both unchanged.
        /// </summary>
        private void spinnerOutlet_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                outlet = outletTD[e.Position - 1].ToString();
                outletCode = outletCodeTD[e.Position - 1].ToString();   // '-1' because first index ('select outlet') is not part of the list                    
                
            }
        }

        #region Handle hardware back button
        /// <summary>
        /// Popping with a null name and the inclusive flag removes every back stack entry. HomeMain
        /// then replaces the content without being added to the back stack, so home becomes the
        /// root.
        /// </summary>
        public void OnBackPressed()
        {
            // Clear all fragment backstack
            FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

            var fragmentTransaction = FragmentManager.BeginTransaction();

            HomeMain obj_fragment = new HomeMain();

            fragmentTransaction.Replace(Resource.Id.frame_layout, obj_fragment);
            fragmentTransaction.Commit();                      
        }
        #endregion


    }
}
