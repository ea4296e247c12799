/*
 * Lists a user's service records for one selected car, read from a local SQLite database.
 * OnCreateView loads all service and car rows once. It fills a spinner with a prompt plus the
 * user's distinct registration numbers. On each selection it filters and deduplicates the records
 * and binds them to the list through HistListViewAdapter. Tapping a row opens the details fragment
 * for that record's RONumber. Closing the add-service dialog syncs data off the UI thread and
 * replaces the parent tab fragment with a MyCarTab set to its history page.
 */
using Acr.UserDialogs;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WELVONOR.Fragments
{
    public class ServiceHistFragment : Fragment
    {
		public static ServiceHistFragment NewInstance() => new ServiceHistFragment { Arguments = new Bundle() };
		private ListView listService;
		private Spinner regNoSpinner;
        private ProgressBar progress;

        List<MyServiceList> serviceList;
		string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
		/// <summary>
		/// Distinct registration numbers in spinner order, without the prompt. Spinner positions
		/// are offset by one into this list.
		/// </summary>
		List<string> mycarlist;
		
		public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps this instance and its fields across configuration changes such as rotation.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_service_list, container, false);
			regNoSpinner = view.FindViewById<Spinner>(Resource.Id.pnlModel);
			listService = view.FindViewById<ListView>(Resource.Id.listService);
            var imgAddJob = view.FindViewById<ImageView>(Resource.Id.imgAddJob);

            // Both tables are read in full into memory. All later filtering runs on these lists,
            // so rows added afterwards appear only when the view is rebuilt.
            var con = new SQLiteConnection(dbPath, true);
			var tempService = con.Table<MyServiceList>().ToList();
			var tempMyCar = con.Table<MyCarList>().ToList();
			// Emails are compared case-insensitively by upper-casing both sides.
			var email = Settings.UserEmail.ToUpper();

			mycarlist = tempMyCar
							.Where(x => x.Email.ToUpper() == email && x.Deleted == false)
							.Select(s => s.CarRegNo)
							.Distinct()
							.ToList();
			List<string> myList = new List<string>();
			// Position 0 is a prompt, not a car. Any language other than "en" gets the second
			// text.
			if (Settings.LocaleLanguage == "en")
			{
				myList.Add("Select Car Registration No.");
			}
			else
			{
				myList.Add("Pilih No Pendaftaran Kenderaan");
			}
			myList.AddRange(mycarlist);
			var adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, myList);
			regNoSpinner.Adapter = adapter;

			regNoSpinner.ItemSelected += (sender, e) =>
			{
				// Position 0 is the prompt and is ignored. For example, position 3 maps to
				// mycarlist[2].
				if (e.Position > 0)
				{
					string regNo = mycarlist[e.Position - 1].ToString();
					var lstserv = tempService
									.Where(x => x.Email.ToUpper() == email && x.RegNo == regNo && x.Deleted == false)
									.OrderByDescending(x => x.RORefDate)
									.ToList();
					// Keeps one row per RONumber: the first row of each group, which is the newest
					// because lstserv is already sorted. The groups are then sorted newest first.
					// For example, rows A(RO1, March), B(RO1, January) and C(RO2, February) become
					// A, C.
					serviceList = lstserv
									.GroupBy(s => s.RONumber)
									.Select(s => s.First())
									.OrderByDescending(x => x.RORefDate)
									.ToList();

					var listAdapter = new HistListViewAdapter(Activity, serviceList);
					listService.Adapter = listAdapter;

					// Removing before adding keeps exactly one handler attached, even when a car
					// is selected many times.
					listService.ItemClick -= listService_ItemClick;
					listService.ItemClick += listService_ItemClick;

					// Checks the rows before deduplication. Both lists are empty together.
					if (lstserv.Count == 0)
					{
						if (Settings.LocaleLanguage == "en")
							Toast.MakeText(Activity, "Sorry, No service record found!", ToastLength.Short).Show();
						else
							Toast.MakeText(Activity, "Maaf, Tiada rekod servis dijumpai!", ToastLength.Short).Show();
					}
				}
			};


			imgAddJob.Click += (sender, e) =>
			{
				var fragment = AddServiceDialog.NewInstance();
				fragment.DialogClosed += AddServiceDialog_DialogClosed;
				fragment.Show(FragmentManager, "dialog");
			};
			
            return view;
		}

		void AddServiceDialog_DialogClosed(object sender, EventArgs e)
		{
			// Hands the sync and tab reload to a thread-pool thread so the dialog's closed handler
			// returns at once.
			System.Threading.ThreadPool.QueueUserWorkItem(o => SyncAndReopenHistoryTab());
		}

		private async Task SyncAndReopenHistoryTab()
        {
			var aTask = Task.Run(async () => { await Net.Services.SoldaTixDataManager.DefaultManager.MyCarSyncAsync(); });
			// Blocks until MyCarSyncAsync finishes so the rebuilt tab reads the synced data.
			aTask.Wait();

			var tabFragment = new MyCarTab();
			var bundle = new Bundle();
			// Tab index 1 is "Service History" in MyCarTab, so the owner returns to this list.
			bundle.PutInt("tabId", 1);
			tabFragment.Arguments = bundle;
			// Replaces the parent tab fragment in frame_layout through the parent's manager and
			// adds a back-stack entry.
			var trans = ParentFragment.FragmentManager.BeginTransaction();
			trans.Replace(Resource.Id.frame_layout, tabFragment);
			trans.AddToBackStack(null);
			trans.Commit();
		}

		void listService_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Positions match serviceList because the adapter sorts by the same key and direction,
			// and OrderByDescending is stable.
			var selectedOrder = serviceList.ElementAt(e.Position);

			var detailsFragment = new ServiceHistDetails();
			var bundle = new Bundle();
			bundle.PutString("roNumber", selectedOrder.RONumber);
			detailsFragment.Arguments = bundle;
			var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Replace(Resource.Id.frame_layout, detailsFragment);
            trans.AddToBackStack(null);
            trans.Commit();
		}


	}
	/// <summary>
	/// Binds service records to rows. The constructor keeps its own copy sorted newest first by
	/// RORefDate.
	/// </summary>
	public class HistListViewAdapter : Android.Widget.BaseAdapter<MyServiceList>
	{
		private Android.App.Activity activity;

		private List<MyServiceList> orders;

		public HistListViewAdapter(Android.App.Activity activity, List<MyServiceList> serviceList)
		{
			this.activity = activity;
			this.orders = serviceList.OrderByDescending(x => x.RORefDate).ToList();
		}

		public override MyServiceList this[int position] {  get { return orders[position]; } }

		public override int Count { get { return orders.Count; } }

		/// <summary>
		/// The id is just the row position.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null) // no view to re-use, create new
			{
				// Inflates row_service only when no recycled view is given. Both branches then
				// write the date, outlet name and RO number into the row.
				view = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.row_service, parent, false);

				var tvUpdate = view.FindViewById<TextView>(Resource.Id.tvDate);
				var tvAddress = view.FindViewById<TextView>(Resource.Id.tvAddress);
				var tvTask = view.FindViewById<TextView>(Resource.Id.tvTask);

				tvUpdate.Text = orders[position].RODate;
				tvAddress.Text = orders[position].OutletName;
				tvTask.Text = orders[position].RONumber;				
			}
			else
			{
				var tvUpdate = view.FindViewById<TextView>(Resource.Id.tvDate);
				var tvAddress = view.FindViewById<TextView>(Resource.Id.tvAddress);
				var tvTask = view.FindViewById<TextView>(Resource.Id.tvTask);

				tvUpdate.Text = orders[position].RODate;
				tvAddress.Text = orders[position].OutletName;
				tvTask.Text = orders[position].RONumber;
			}
				
			return view;
		}
	}

}
