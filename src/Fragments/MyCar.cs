/*
 * Matches MyCarList rows to the email stored in Settings, upper-casing both sides, and skips
 * deleted rows. The spinner puts a localized prompt ahead of the registration numbers. Choosing a
 * real entry reloads the table and binds that car's rows to MyCarRecycleAdapter. When AddCarDialog
 * closes, a thread-pool worker blocks until MyCarSyncAsync finishes, posts a spinner rebuild to
 * the UI thread, then swaps MyCarTab into frame_layout with a back-stack entry.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

    namespace WELVONOR.Fragments
    {
        /// <summary>
        /// Lists the signed-in user's registered cars in a spinner and shows the details of the car
        /// picked; adding a car resyncs the list and then opens MyCarTab.
        /// </summary>
        public class MyCar : Fragment
    {
        /// <summary>
        /// Last full read of the MyCarList table; both the selection handler and the post-dialog
        /// resync reload it before filtering.
        /// </summary>
        private List<WELVONOR.Net.Models.MyCarList> mycardata;
        /// <summary>
        /// Distinct registration numbers for the current user. Index i here matches spinner
        /// position i + 1, because selregno puts the prompt at position 0.
        /// </summary>
        private List<string> mycarlist;
        private List<string> selregno;
        private MyCarRecycleAdapter adapters;
        private RecyclerView mRecycleView;
        private RecyclerView.LayoutManager mLayoutManager;
        ArrayAdapter regNoAdapter;
        Spinner regNoSpinner;
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

            }

            public static MyCar NewInstance()
            {
                var fragment1 = new MyCar
                {
                    Arguments = new Bundle()
                };
                return fragment1;
        }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                base.OnCreateView(inflater, container, savedInstanceState);
                View view = inflater.Inflate(0x7f0c00a1, null);
                regNoSpinner = view.FindViewById < Spinner >(Resource.Id.Model);
                var addCarButton = view.FindViewById<ImageView>(Resource.Id.Add_device);
                mRecycleView = view.FindViewById<RecyclerView>(Resource.Id.CarList);
                mLayoutManager = new LinearLayoutManager(Activity);
                mRecycleView.SetLayoutManager(mLayoutManager);
                string strEmail = Settings.UserEmail.ToUpper();
                var db = new SQLiteConnection(dbPath);

                mycardata = db.Table<WELVONOR.Net.Models.MyCarList>().ToList();


            // Distinct keeps a registration number once, even when several rows share it.
            mycarlist = mycardata.Where(x => x.Email.ToUpper() == strEmail && x.Deleted == false).Select(s => s.CarRegNo).Distinct().ToList();
            selregno = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selregno.Add("Select Car Registration No.");
            }
            else
            {
                selregno.Add("Pilih No Pendaftaran Kenderaan");
            }
            selregno.AddRange(mycarlist);

            regNoAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selregno);

                regNoSpinner.Adapter = regNoAdapter;

                // Position 0 is the prompt, which the spinner also reports when its adapter is
                // first set, so it does nothing. For example, mycarlist ["AB1","CD2"] gives items
                // [prompt,"AB1","CD2"], and choosing position 2 reads mycarlist[1], which is
                // "CD2".
                regNoSpinner.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
                {
                    if (e.Position > 0)
                    {
                        string regNo = mycarlist[e.Position - 1].ToString();
                        // Re-reads through the db connection captured from OnCreateView, so rows
                        // written by a sync since the view was built are included.
                        mycardata = db.Table<WELVONOR.Net.Models.MyCarList>().ToList();


                        var filtermycardata = mycardata.Where(x => x.Email.ToUpper() == strEmail && x.CarRegNo == regNo && x.Deleted == false).ToList();
                        adapters = new MyCarRecycleAdapter(this, filtermycardata);
                        mRecycleView.SetAdapter(adapters);
                    }
                };



        addCarButton.Click += delegate {
                    AddCarDialog ds = AddCarDialog.NewInstance();
                    ds.DialogClosed += AddCarDialog_DialogClosed;
                    ds.Show(this.FragmentManager, "dialog");
                };
                return view;
        }

        public void AddCarDialog_DialogClosed(object sender, EventArgs e)
        {
            // Runs the sync off the UI thread. The Task returned by SyncAndReopenCarTab is
            // discarded, so nothing here observes its completion or exceptions.
            ThreadPool.QueueUserWorkItem(o => SyncAndReopenCarTab());
        }

        private async Task SyncAndReopenCarTab()
        {
            // Wait blocks this worker thread until MyCarSyncAsync finishes, so the reload that
            // follows reads the synced rows.
            Task.Run(async () =>
            {
                await SoldaTixDataManager.DefaultManager.MyCarSyncAsync();
            }).Wait();

            // The spinner adapter must be set on the UI thread. This action also replaces
            // mycarlist, which the selection handler reads through the field, so positions keep
            // mapping onto the new list.
            Activity.RunOnUiThread(() =>
            {
                var db = new SQLiteConnection(dbPath);
                string strEmail = Settings.UserEmail.ToUpper();
                mycardata = db.Table<WELVONOR.Net.Models.MyCarList>().ToList();

                mycarlist = mycardata.Where(x => x.Email.ToUpper() == strEmail && x.Deleted == false).Select(s => s.CarRegNo).Distinct().ToList();
                selregno = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selregno.Add("Select Car Registration No.");
                }
                else
                {
                    selregno.Add("Pilih No Pendaftaran Kenderaan");
                }
                selregno.AddRange(mycarlist);

                regNoAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, selregno);
                regNoSpinner.Adapter = regNoAdapter;
            });

            // MyCarTab receives tabId 0 in its arguments bundle.
            var tabFragment = new MyCarTab();
            var args = new Bundle();
            args.PutInt("tabId", 0);
            tabFragment.Arguments = args;
            // The parent fragment's manager is used, so MyCarTab replaces the container that
            // hosts this fragment's parent.
            var trans = ParentFragment.FragmentManager.BeginTransaction();
            trans.Replace(Resource.Id.frame_layout, tabFragment);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }





    }
