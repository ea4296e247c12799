/*
 * Lets the user pick a car model, state, city and outlet for a test drive through four cascading
 * spinners, then passes the choice to CustomerDetailsForm2. OnCreateView starts a background sync
 * and reads models and outlets from a local SQLite file. It joins them into one flat list of
 * model-outlet rows and fills each spinner with a prompt followed by values from that list. Each
 * spinner's selection handler stores its value in a string field, clears the fields below it and
 * rebuilds the lower spinners from rows matching every choice above. NxtTd_Click checks those
 * fields in order and navigates only once all four are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using SQLite;

namespace WELVONOR.Fragments
{
    public class Testdrive : Fragment
    {
        /// <summary>
        /// Distinct model names shown in TDModel, in model order. Index i here is spinner position
        /// i + 1, because position 0 holds the prompt.
        /// </summary>
        private List<string> models;
        /// <summary>
        /// Current state, city and outlet lists behind the spinners. Each is replaced whenever a
        /// spinner above it changes, and like models they are offset by one from spinner positions.
        /// </summary>
        private List<string> stateTD;
        private List<string> cityTD;
        private List<string> outletTD;
        /// <summary>
        /// Outlet codes kept parallel to outletTD: entry i in both comes from the same joined row,
        /// so SpinnerOutlet_ItemSelected can read the name and code at one index.
        /// </summary>
        private List<string> outletCodeTD;
        private Button nxtTd;

        private Spinner TDModel, TDState, TDCity, TDOutlet;

        /// <summary>
        /// Local SQLite file in the app's documents folder, opened afresh in OnCreateView.
        /// </summary>
        string dbPath = Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyDocuments), "welvonor.db");

        /// <summary>
        /// Current selections. An empty string means not chosen yet, which is what NxtTd_Click
        /// tests for.
        /// </summary>
        string model = string.Empty, state = string.Empty, city = string.Empty, outlet = string.Empty, outletCode = string.Empty;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Creates the fragment with an empty argument bundle.
        /// </summary>
        public static Testdrive NewInstance()
        {

            var frag = new Testdrive { Arguments = new Bundle() };
            return frag;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The sync runs on a thread-pool task that is not awaited. The reads below proceed at
            // once and use whatever rows are in the database at that moment.
            Task.Run(async () =>
            {
                await SoldaTixDataManager.DefaultManager.TestDriveSyncAsync();
            });
            var view = inflater.Inflate(Resource.Layout.layout_testdrive, container, false);

            nxtTd = view.FindViewById<Button>(Resource.Id.btn_NxtTd);
            nxtTd.Click += NxtTd_Click;

            TDModel = view.FindViewById<Spinner>(Resource.Id.TDModel);
            TDState = view.FindViewById<Spinner>(Resource.Id.TDState);
            TDCity = view.FindViewById<Spinner>(Resource.Id.TDCity);
            TDOutlet = view.FindViewById<Spinner>(Resource.Id.TDOutlet);

            var db = new SQLiteConnection(dbPath);

            // This local list hides the models field. The field is filled with names further down.
            var models = db.Table<TdModel>().ToList();

            // Keeps models that are not deleted and whose road tax expiry, compared by raw Ticks,
            // is later than one day from now. A car expiring exactly one day from now, or earlier,
            // is dropped.
            models = models.Where(x => x.ROADTAXEXPIRYDATE.Ticks > DateTimeOffset.Now.AddDays(1).Ticks && x.Deleted == false).OrderBy(m => m.MODEL).ToList();


            var outlets = db.Table<Outlet>().ToList();

            // Inner join of each model row to the outlet whose OutletCode equals its OUTLET,
            // limited to undeleted outlets whose type contains "Sales" and that have a state and
            // city. The result has one row per model-outlet pair. A model with no such outlet
            // drops out of it but still appears in the model spinner, and picking it yields empty
            // lower lists.
            var outletList = models.OrderBy(m => m.MODEL).Join(outlets.Where(s => s.OutletType.Contains("Sales") && s.State != null && s.City != null && s.Deleted == false),
                m => m.OUTLET,
                o => o.OutletCode,
                (m, o) => new
                {
                    State = o.State,
                    City = o.City,
                    OutletName = o.OutletName,
                    Model = m.MODEL,
                    outletCode = o.OutletCode

                }).OrderBy(x => x.State).ThenBy(x => x.City).ThenBy(x => x.OutletName).ToList();

            models = models.OrderBy(m => m.MODEL).ToList();
            // Distinct names, so several rows of one model give a single spinner entry.
            this.models = models.Select(s => s.MODEL).Distinct().ToList();

            var sel = new List<string>();
            // Every spinner list starts with a localised prompt at position 0: the English text
            // when LocaleLanguage is "en", and the other text for any other value.
            if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
            {
                sel.Add("Select Car Model");
            }
            else
            {
                sel.Add("Pilih Model Kereta");
            }

            sel.AddRange(this.models);

            var modelAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, sel);

            // Before any model is chosen, the state, city and outlet lists span all joined rows.
            // States and cities are made distinct and keep the join's State, City, OutletName
            // ordering.
            stateTD = outletList.Select(s => s.State).Distinct().ToList();
            var selstateTD = new List<string>();
            if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
            {
                selstateTD.Add("Select State");
            }
            else
            {
                selstateTD.Add("Pilih Negeri");
            }
            selstateTD.AddRange(stateTD);

            var stateAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selstateTD);

            cityTD = outletList.Select(s => s.City).Distinct().ToList();
            var selcityTD = new List<string>();
            if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
            {
                selcityTD.Add("Select City");
            }
            else
            {
                selcityTD.Add("Pilih Bandar");
            }
            selcityTD.AddRange(cityTD);

            var cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selcityTD);

            outletCodeTD = new List<string>();
            outletTD = new List<string>();

            // Outlets are not made distinct here, so an outlet joined to two model rows is listed
            // twice.
            foreach (var oc in outletList)
            {
                this.outletCodeTD.Add(oc.outletCode);
                this.outletTD.Add(oc.OutletName);
            }

            var seloutletTD = new List<string>();
            if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
            {
                seloutletTD.Add("Select Outlet");
            }
            else
            {
                seloutletTD.Add("Pilih Cawangan");
            }
            seloutletTD.AddRange(outletTD);

            var outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, seloutletTD);


            /// TD MODEL SPINNER
            TDModel = view.FindViewById<Spinner>(Resource.Id.TDModel);
            TDModel.Adapter = modelAdapter;

            ///TD STATE SPINNER
            Spinner spinnerState = view.FindViewById<Spinner>(Resource.Id.TDState);
            spinnerState.Adapter = stateAdapter;

            /// TD CITY SPINNER
            Spinner spinnerCity = view.FindViewById<Spinner>(Resource.Id.TDCity);
            spinnerCity.Adapter = cityAdapter;

            /// TD OUTLET SPINNER
            Spinner spinnerOutlet = view.FindViewById<Spinner>(Resource.Id.TDOutlet);
            spinnerOutlet.Adapter = outletAdapter;
            // Outlet selection goes to a named method. The other three spinners use inline
            // handlers below that share outletList and these local list and adapter variables.
            spinnerOutlet.ItemSelected += SpinnerOutlet_ItemSelected;

            // Position 0 is the prompt and leaves model at its previous value, so re-picking the
            // prompt after choosing a model keeps filtering by that model. A real pick at position
            // p reads models[p - 1], so position 3 gives the third model name.
            TDModel.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    model = this.models[e.Position - 1].ToString();
                }

                // Picking a model narrows state, city and outlet to rows that stock it and clears
                // the values chosen from them. Until a model is chosen, model is empty and these
                // lists come out holding only the prompt.
                state = city = outlet = outletCode = string.Empty;
                // Filters on model only. For example, with rows (A, S1), (A, S2), (B, S1),
                // choosing A gives the state list prompt, S1, S2.
                stateTD = outletList.Where(x=>x.Model == model).Select(s => s.State).Distinct().ToList();
                selstateTD = new List<string>();

                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    selstateTD.Add("Select State");
                }
                else
                {
                    selstateTD.Add("Pilih Negeri");
                }
                selstateTD.AddRange(stateTD);

                stateAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selstateTD);


                //CITY
                cityTD = outletList.Where(x => x.Model == model).Select(s => s.City).Distinct().ToList();
                selcityTD = new List<string>();

                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    selcityTD.Add("Select City");
                }
                else
                {
                    selcityTD.Add("Pilih Bandar");
                }
                selcityTD.AddRange(cityTD);

                cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selcityTD);

                //OUTLET
                var joined = outletList.Where(x => x.Model == model).ToList();
                outletCodeTD = new List<string>();
                outletTD = new List<string>();
                foreach (var j in joined)
                {                   
                    this.outletCodeTD.Add(j.outletCode);
                    this.outletTD.Add(j.OutletName);
                }
                seloutletTD = new List<string>();
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    seloutletTD.Add("Select Outlet");
                }
                else
                {
                    seloutletTD.Add("Pilih Cawangan");
                }
                seloutletTD.AddRange(outletTD);

                outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, seloutletTD);

                // SET ADAPTER
                spinnerState.Adapter = stateAdapter;
                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = outletAdapter;

            };
            // Same pattern as the model handler: position 0 keeps the previous state. A real pick
            // reads stateTD[p - 1] from the list the model handler last built, which matches the
            // adapter currently on this spinner.
            spinnerState.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    state = stateTD[e.Position - 1].ToString();
                }

                // City and outlet are filtered by both model and state, and the last city and
                // outlet picks are cleared when the state changes.
                city = outlet = outletCode = string.Empty;
                cityTD = outletList.Where(x => x.Model == model && x.State == state).Select(s => s.City).Distinct().ToList();
                selcityTD = new List<string>();

                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    selcityTD.Add("Select City");
                }
                else
                {
                    selcityTD.Add("Pilih Bandar");
                }
                selcityTD.AddRange(cityTD);

                cityAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selcityTD);

                //OUTLET
                var joined = outletList.Where(x => x.Model == model && x.State == state).ToList();
                outletCodeTD = new List<string>();
                outletTD = new List<string>();
                foreach (var j in joined)
                {
                    this.outletCodeTD.Add(j.outletCode);
                    this.outletTD.Add(j.OutletName);
                }
                seloutletTD = new List<string>();
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    seloutletTD.Add("Select Outlet");
                }
                else
                {
                    seloutletTD.Add("Pilih Cawangan");
                }
                seloutletTD.AddRange(outletTD);

                outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, seloutletTD);

                //// SET ADAPTER                
                spinnerCity.Adapter = cityAdapter;
                spinnerOutlet.Adapter = outletAdapter;
            };

            // Filters outlets by all three choices. If city is still empty, no row matches and the
            // outlet spinner is left with only its prompt.
            spinnerCity.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    city = cityTD[e.Position - 1].ToString();
                }
                outlet = outletCode = string.Empty;
                var joined = outletList.Where(s => s.Model == model && s.State == state && s.City == city).ToList();

                outletCodeTD = new List<string>();
                outletTD = new List<string>();
                foreach (var j in joined)
                {                    
                    outletCodeTD.Add(j.outletCode);
                    outletTD.Add(j.OutletName);
                }
                seloutletTD = new List<string>();
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    seloutletTD.Add("Select Outlet");
                }
                else
                {
                    seloutletTD.Add("Pilih Cawangan");
                }
                seloutletTD.AddRange(outletTD);

                outletAdapter = new ArrayAdapter(this.Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, seloutletTD);

                //// SET ADAPTER                
                spinnerOutlet.Adapter = outletAdapter;
            };

   


            return view;

        }

        /// <summary>
        /// The argument bundle is built before validation, but the transaction is committed only
        /// once model, state, city and outlet are all non-empty. The checks run in that order, and
        /// the first empty field shows a toast and returns. outletCode has no check of its own,
        /// since it is set together with outlet.
        /// </summary>
        private void NxtTd_Click(object sender, EventArgs e)
        {
            var ft = FragmentManager.BeginTransaction();
            var frag = new CustomerDetailsForm2();
            Bundle bVal = new Bundle();

            // Keys under which the selection travels in the next fragment's Arguments.
            bVal.PutString("model", this.model);
            bVal.PutString("state", this.state);
            bVal.PutString("city", this.city);
            bVal.PutString("outlet", this.outlet);
            bVal.PutString("outletcode", this.outletCode);

            frag.Arguments = bVal;

            if (model == string.Empty)
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Model is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Model ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (state == string.Empty)
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "State is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Negeri ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (city == string.Empty)
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "City is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Bandar ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (outlet == string.Empty)
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Outlet is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Cawangan ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            // Replacing frame_layout and adding to the back stack lets the back button return
            // to this screen.
            ft.Replace(Resource.Id.frame_layout, frag);
            ft.AddToBackStack(null);
            ft.Commit();

        }

        /// <summary>
        /// Reads the name and code at the same index from the parallel lists, and the prompt at
        /// position 0 changes nothing. Every handler above clears outlet and outletCode, so they
        /// stay empty until an outlet is picked again.
        /// </summary>
        private void SpinnerOutlet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                outlet = outletTD[e.Position - 1].ToString();
                outletCode = outletCodeTD[e.Position - 1].ToString();
            }
        }
    }
}
