/*
 * Collects the first page of a customer details form: a car model and a sales outlet, chosen
 * through state, city and outlet spinners. Active sales outlets and active product models are read
 * from the local SQLite database. The state and city handlers then rebuild the narrower lists from
 * that one in-memory outlet list and clear the choices below them. Each selection is kept in a
 * string field, where an empty string means nothing is chosen; choosing an outlet also looks up
 * its code. The Next button checks these fields in order and passes them in a Bundle to
 * CustomerDetailsForm2, while Back clears the back stack and shows HomeMain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using WELVONOR.Net.Models;
using FFImageLoading;
using FFImageLoading.Transformations;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using WELVONOR.Net.Helpers;
using SQLite;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace WELVONOR.Fragments
{
    public class CustomerDetailsForm1 : AndroidX.Fragment.App.Fragment, IBackButtonListener
    {
        /// <summary>
        /// The SQLite file lives in the app's personal folder, and every query in this fragment
        /// opens a new connection on this path.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        List<OutletSalesAdvisor> saList = new List<OutletSalesAdvisor>();
        List<OutletSalesAdvisor> saList2 = new List<OutletSalesAdvisor>();
        List<string> outletState;
        List<string> outletCity;
        List<string> outletName;
        List<string> CDModel;
        Spinner Model;
        Spinner TestState, TestCity, TestOutlet;
        Spinner salesAdvisor;
        Button nxtCD;
        /// <summary>
        /// Selected values from the spinners; an empty string means nothing has been chosen, and
        /// NxtCD_Click treats it as a missing field.
        /// </summary>
        string model = string.Empty;
        string state = string.Empty;
        string city = string.Empty;
        string outlet = string.Empty;
        string outletCode = string.Empty;
        string salesadvisor = string.Empty;
        string salesadvisorName = string.Empty;
        OutletSalesAdvisor sa;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // With RetainInstance off, the fragment is recreated on configuration changes, so
            // these selection fields start empty again in the new instance.
            RetainInstance = false;
        }

        /// <summary>
        /// Attaches an empty Arguments bundle so that callers can add to it before showing the
        /// fragment.
        /// </summary>
        public static CustomerDetailsForm1 NewInstance()
        {
            var frag1 = new CustomerDetailsForm1 { Arguments = new Bundle() };
            return frag1;
        }
        /// <summary>
        /// Binds sales advisors to rows of the activity_outlet_sales_advisor layout, with a
        /// circular profile picture and the user name.
        /// </summary>
        public class SalesAdvisorAdapter : BaseAdapter<OutletSalesAdvisor>
        {
            Android.App.Activity _activity;
            List<OutletSalesAdvisor> _saList;

            public SalesAdvisorAdapter(Android.App.Activity activity, List<OutletSalesAdvisor> saList)
            {
                _activity = activity;
                _saList = saList;
            }

            public override int Count
            {
                get { return _saList.Count; }
            }

            public override OutletSalesAdvisor this[int position]
            {
                get { return _saList[position]; }
            }

            public override long GetItemId(int position)
            {
                // The row position doubles as the item id, since the list has no separate key.
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled row from convertView is reused when one is given, so every view
                // property set below must be set in both branches.
                var row = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.activity_outlet_sales_advisor, parent, false);

                var profilepic = row.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imageprofile);

                // A StaffId of "0" has no picture, so the image is hidden; the else branch sets
                // Visible again because a recycled row may have been hidden before.
                if (_saList[position].StaffId == "0")
                {
                    profilepic.Visibility = ViewStates.Gone;
                }
                else
                {
                    profilepic.Visibility = ViewStates.Visible;
                    // The picture URL is built from the staff id, retried 3 times at 200 ms
                    // intervals, downsampled to 300x300 and cropped to a circle, with profile_.png
                    // shown while loading and on error.
                    ImageService.Instance.LoadUrl("https://pics.example/salesapps/pics/" + _saList[position].StaffId + ".jpg")
                                 .Retry(3, 200)
                                 .DownSample(width: 300, height: 300)
                                 .LoadingPlaceholder("profile_.png", FFImageLoading.Work.ImageSource.CompiledResource)
                                 .ErrorPlaceholder("profile_.png", FFImageLoading.Work.ImageSource.CompiledResource)
                                 .Transform(new CircleTransformation())
                                .Into(profilepic);
                }

                row.FindViewById<TextView>(Resource.Id.txtusername).Text = _saList[position].UserName;

                return row;
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // The continuation runs on the UI thread's synchronization context and writes the
            // coordinates to Settings as strings, only when they differ from the stored values.
            Geolocation.GetLocationAsync().ContinueWith(x =>
            {
                var location = x.Result;
                if (location != null)
                {
                    if (Settings.UserLatitude != location.Latitude.ToString())
                    {
                        Settings.UserLatitude = location.Latitude.ToString();
                    }

                    if (Settings.UserLongitude != location.Longitude.ToString())
                    {
                        Settings.UserLongitude = location.Longitude.ToString();
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            var view = inflater.Inflate(Resource.Layout.fragment_customer_form1, container, false);

            Model = view.FindViewById<Spinner>(Resource.Id.spinner);
            TestState = view.FindViewById<Spinner>(Resource.Id.spinnerstate);
            TestCity = view.FindViewById<Spinner>(Resource.Id.spinnercity);
            TestOutlet = view.FindViewById<Spinner>(Resource.Id.spinneroutlet);

            var db = new SQLiteConnection(dbPath);
            var tempOutlet = new List<Outlet>();
            // Keeps only outlets whose type contains "Sales", that have a state and a city, and
            // whose status is ACTIVE in any letter case, sorted by state, then city, then outlet
            // name.
            tempOutlet = db.Table<Outlet>().Where(s => s.OutletType.Contains("Sales") && s.State != null && s.City != null && s.STATUS.ToUpper() == "ACTIVE").OrderBy(x => x.State).ThenBy(x => x.City).ThenBy(x => x.OutletName).ToList();
            // Distinct on a list keeps the first occurrence, so the state names stay in the sorted
            // order from the query above.
            outletState = tempOutlet.Select(s => { return s.State; }).Distinct().ToList();
            List<string> selState = new List<string>();
            // An "en" locale gets the English prompt, and any other value gets the alternative
            // prompt; the prompt always sits at index 0, ahead of the data.
            if(Settings.LocaleLanguage == "en")
            {
                selState.Add("Select State");
            }
            else
            {
                selState.Add("Pilih Negeri");
            }
            
            selState.AddRange(outletState);
            ArrayAdapter stateAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selState);

            // Before any state is chosen, the city and outlet lists are unfiltered and span all
            // states.
            outletCity = tempOutlet.Select(s => { return s.City; }).Distinct().ToList();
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
            ArrayAdapter cityAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selCity);

            outletName = tempOutlet.Select(s => { return s.OutletName; }).Distinct().ToList();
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
            ArrayAdapter outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selOutletName);


            Spinner spinnerState = view.FindViewById<Spinner>(Resource.Id.spinnerstate);
            spinnerState.Adapter = stateAdapter;
            spinnerState.Invalidate();
            spinnerState.RefreshDrawableState();

            Spinner spinnerCity = view.FindViewById<Spinner>(Resource.Id.spinnercity);
            spinnerCity.Adapter = cityAdapter;

            Spinner spinnerOutlet = view.FindViewById<Spinner>(Resource.Id.spinneroutlet);
            spinnerOutlet.Adapter = outletAdapter;
            // The outlet handler is attached once, and it stays attached when the state and city
            // handlers swap this spinner's adapter.
            spinnerOutlet.ItemSelected += spinnerOutlet_ItemSelected;

            // Index 0 is the prompt row, so position N maps to outletState[N - 1]. Choosing the
            // prompt keeps the earlier state, and the city and outlet lists are still rebuilt from
            // it and their values cleared; before any state is chosen the filter on an empty state
            // matches no outlet.
            spinnerState.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    state = outletState[e.Position - 1].ToString(); //Selected State

                }
                // Clearing city and outlet here stops a stale choice from the old state from
                // reaching the next page.
                city = outlet = outletCode = string.Empty;
                // Filtering by the current state value keeps the cities in sorted order; for
                // example, a state with outlets in two cities gives a list of the prompt plus
                // those two cities.
                outletCity = tempOutlet.Where(x => x.State == state).Select(s => { return s.City; }).Distinct().ToList();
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
                cityAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selCity);

                outletName = tempOutlet.Where(x => x.State == state).Select(s => { return s.OutletName; }).Distinct().ToList();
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
                outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selOutletName);

                // Setting new adapters resets both spinners to their prompt row, which matches the
                // fields cleared above.
                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = outletAdapter;
            };

            // Rebuilds the outlet list for the chosen state and city and clears the outlet chosen
            // from the old list.
            spinnerCity.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    // outletCity is the field that the state handler last replaced, so the index
                    // matches the list now shown; position 2 maps to outletCity[1].
                    city = outletCity[e.Position - 1].ToString(); //Selected City
                }
                outlet = outletCode = string.Empty;
                outletName = tempOutlet.Where(s => s.State == state && s.City == city).Select(s => { return s.OutletName; }).Distinct().ToList();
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
                outletAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selOutletName);
                spinnerOutlet.Adapter = outletAdapter;
            };

            //Car Model

            List<Product> carmodel = db.Table<Product>().OrderBy(s => s.Model).ToList();
            // Products are sorted by model before filtering, so the distinct active models keep
            // that order; choosing the prompt row leaves the earlier model in place.
            CDModel = carmodel.Where(x => x.Status.ToUpper() == "ACTIVE").Select(s => { return s.Model; }).Distinct().ToList();
            List<string> selModel = new List<string>();

            if (Settings.LocaleLanguage == "en")
            {
                selModel.Add("Select Car Model");
            }
            else
            {
                selModel.Add("Pilih Model Kereta");
            }

            selModel.AddRange(CDModel);
            ArrayAdapter modelAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selModel);

            Spinner spinner = view.FindViewById<Spinner>(Resource.Id.spinner);
            spinner.Adapter = modelAdapter;
            spinner.Invalidate();
            spinner.RefreshDrawableState();
            spinner.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    model = CDModel[e.Position - 1].ToString(); //Selected Model

                }
            };

            nxtCD = view.FindViewById<Button>(Resource.Id.btnNextCustDetails);
            nxtCD.Click += NxtCD_Click;
            return view;
        }

        /// <summary>
        /// Builds the bundle first and then checks model, state, city and outlet in that order,
        /// showing a toast for the first empty field only and staying on this page.
        /// </summary>
        private void NxtCD_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            var custDetails = new CustomerDetailsForm2();

            Bundle bundle = new Bundle();
            bundle.PutString("model", model);
            bundle.PutString("state", state);
            bundle.PutString("city", city);
            // The outlet code is set together with the outlet name in spinnerOutlet_ItemSelected
            // and cleared with it by the state and city handlers, so checking the name covers
            // both.
            bundle.PutString("outlet", outlet);
            bundle.PutString("outletcode", outletCode);
            bundle.PutString("salesAdvisor", salesadvisor);
            bundle.PutString("salesAdvisorName", salesadvisorName);

            custDetails.Arguments = bundle;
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
                
            }
            else if (state == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "State is mandatory", ToastLength.Short).Show();

                }
                else
                {
                    Toast.MakeText(Activity, "Negeri ini wajib diisi", ToastLength.Short).Show();
                }
                    
            }
            else if (city == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "City is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Bandar ini wajib diisi", ToastLength.Short).Show();
                }                    
            }
            else if (outlet == string.Empty)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Outlet is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Cawangan ini wajib diisi", ToastLength.Short).Show();
                }
                    
            }
            else
            {
                // Adding the replacement to the back stack lets Back return from the next page to
                // this form.
                transaction.Replace(Resource.Id.frame_layout, custDetails);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Fetches the sales advisors of an outlet, waiting synchronously on both the request and
        /// the reading of the response body.
        /// </summary>
        private List<OutletSalesAdvisor> GetSalesAdvisor(string OutletCode)
        {
            // The whole request URL, including the OutletCode query string, is stored as
            // BaseAddress and then reused as the request URI.
            var httpClient = new HttpClient()
            {
                BaseAddress = new Uri("https://mobileapp.example//tables/SalesAdvisor?OutletCode=" + OutletCode)
            };

            var request = new HttpRequestMessage(HttpMethod.Get, httpClient.BaseAddress);

            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // Every request asks for JSON and sends a fixed ZUMO-API-VERSION header.
            httpClient.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            System.Net.Http.HttpResponseMessage response = null;
            response = httpClient.SendAsync(request).Result;

            List<OutletSalesAdvisor> saList = new List<OutletSalesAdvisor>();

            // A response without a success status gives an empty list, so callers get no advisors
            // instead of an error.
            if (response.IsSuccessStatusCode)
            {
                saList = JsonConvert.DeserializeObject<List<OutletSalesAdvisor>>(response.Content.ReadAsStringAsync().Result);
            }

            return saList;
        }
        /// <summary>
        /// Sets the outlet name and looks up its code among the sales outlets of the chosen state
        /// and city; First() throws if no row matches.
        /// </summary>
        private void spinnerOutlet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                // outletName is the list that the state or city handler last built, so position N
                // maps to outletName[N - 1] and matches the rows now shown.
                outlet = outletName[e.Position - 1].ToString(); //Selected Outlet
                var db = new SQLiteConnection(dbPath);
                // The name is matched together with the current state and city, because the same
                // outlet name can occur in more than one place.
                outletCode = db.Table<Outlet>().Where(s => s.OutletType.Contains("Sales") && s.OutletName == outlet && s.State == state && s.City == city).First().OutletCode.ToString();
                db.Close();
            }
        }

        /// <summary>
        /// Replaces the form with HomeMain instead of going back one step.
        /// </summary>
        public void OnBackPressed()
        {
            // A null name with the inclusive flag pops every entry on the back stack, so earlier
            // form pages cannot be reached with Back afterwards.
            FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
            var transaction = FragmentManager.BeginTransaction();
            var mainPage = new HomeMain();

            // This transaction is not added to the back stack, so HomeMain becomes the bottom of
            // navigation.
            transaction.Replace(Resource.Id.frame_layout, mainPage);
            transaction.Commit();
        }
    }
}
