/*
 * Lists the top-up orders for one vehicle, newest first. The fragment makes sure the order-history
 * table exists, then blocks until the remote order history has synced. It reads the local rows
 * whose RegNo equals the regno argument and sorts them by a key rebuilt from the date string. The
 * resulting list goes to an adapter that fills one row layout per order, turning the numeric order
 * and payment status codes into labels. The caller must put a regno string into the arguments, as
 * the result screens do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using SQLite;
using System.IO;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    public class TopupHistory : AndroidX.Fragment.App.Fragment
    {
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");

        private ListView listTopup;

        /// <summary>
        /// Static, so it serialises database access across all TopupHistory instances; the adapter
        /// below has its own separate lock object.
        /// </summary>
        private static readonly object dbLock = new object();

        private List<TPOrderHistory> itemListTopup;
        private TopupHistoryAdapter adapters;

        public static TopupHistory NewInstance()
        {
            var frag1 = new TopupHistory { Arguments = new Bundle() };
            return frag1;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.TopupHistoryListview, container, false);

            listTopup = view.FindViewById<ListView>(Resource.Id.listtophistory);

            // Creating the table first means the sync and the read below do not fail on a fresh
            // database that lacks it.
            lock (dbLock)
            {
                // Only opens the connection and makes sure the table exists before the sync.
                using (var db = new SQLiteConnection(dbPath))
                {
                    db.CreateTable<TPOrderHistory>();
                }
            }

            // Wait holds the UI thread until the sync task ends, so the list below reflects the
            // synced rows.
            var tskOrderHis = System.Threading.Tasks.Task.Run(async () => { await SoldaTixDataManager.DefaultManager.TopupOrderHistorySyncAsync(); });
            tskOrderHis.Wait();

            lock (dbLock)
            {
                using (var db = new SQLiteConnection(dbPath))
                {
                    var list = db.Table<TPOrderHistory>().ToList();
                    // The sort key rearranges a date in the dd/MM/yyyy HH:mm:ss layout into
                    // yyyyMMddHHmmss, so ordering the strings descending puts the latest order
                    // first. Rows whose regno differs, or that are flagged Deleted, are dropped.
                    itemListTopup = list.Where((x) => x.Deleted == false
                    && x.RegNo == Arguments.GetString("regno")).OrderByDescending(x => x.OrderDate.Substring(6, 4) + x.OrderDate.Substring(3, 2) + 
                    x.OrderDate.Substring(0, 2) +  x.OrderDate.Substring(11, 2) + x.OrderDate.Substring(14, 2) + x.OrderDate.Substring(17, 2)).ToList();
                }
            }

            // The adapter keeps this same list reference and reads its items by position.
            adapters = new TopupHistoryAdapter(Activity, itemListTopup, this);
            
            listTopup.Adapter = adapters;

            return view;
        }
    }

    /// <summary>
    /// Feeds TPOrderHistory rows to the ListView, one row layout per order. The list passed in is
    /// indexed directly by position.
    /// </summary>
    public class TopupHistoryAdapter : BaseAdapter<TPOrderHistory>
    {
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");

        Android.App.Activity context;
        TopupHistory fragment;
        List<TPOrderHistory> list;

        private static readonly object dbLock = new object();

        public TopupHistoryAdapter(Android.App.Activity _context, List<TPOrderHistory> _list, TopupHistory fragment)
        {
            this.context = _context;
            this.list = _list;
            this.fragment = fragment;
        }
        public override int Count => list.Count;

       

        /// <summary>
        /// The id is the row's position, not a value from the order record.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override TPOrderHistory this[int index]
        {
            get { return list[index]; }
        }

        /// <summary>
        /// A new row view is inflated on every call; convertView is not reused.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = context.LayoutInflater.Inflate(Resource.Layout.TopupHistoryList, parent, false);

            var item = list[position];

            string _stat = "Created";
            // Codes 1 to 4 map to named stages; 0 or any other value is shown as Created.
            switch (item.OrderStatus)
            {
                case 1: { _stat = "Hold"; break; }
                case 2: { _stat = "Processing"; break; }
                case 3: { _stat = "Submitted"; break; }
                case 4: { _stat = "Completed"; break; }
                default: { _stat = "Created"; break; };
            }

            string _paystat = "Not Received";
            // Codes 1 to 4 map to payment outcomes; any other value, 0 included, is shown as Not
            // Received.
            switch (item.PaymentStatus)
            {
                case 1: { _paystat = "Signature Not Match"; break; }
                case 2: { _paystat = "Rejected"; break; }
                case 3: { _paystat = "Not Approved"; break; }
                case 4: { _paystat = "Success"; break; }
                default: { _paystat = "Not Received"; break; };
            }

            TextView orderNo = view.FindViewById<TextView>(Resource.Id.dateNum);
            orderNo.Text = item.OrderNo.ToString();
            TextView topupStatus = view.FindViewById<TextView>(Resource.Id.topupStatus);
            topupStatus.Text = _stat;
            TextView paystatus = view.FindViewById<TextView>(Resource.Id.paymentStatus);
            paystatus.Text = _paystat;
            TextView desc = view.FindViewById<TextView>(Resource.Id.orderDesc);
            desc.Text = item.Description.ToString();
            TextView amt = view.FindViewById<TextView>(Resource.Id.orderAmt);
            amt.Text = item.Amount.ToString();
            TextView orderDate = view.FindViewById<TextView>(Resource.Id.orderDate);
            orderDate.Text = item.OrderDate.ToString();

            return view;
        }
    }
    
    
}
