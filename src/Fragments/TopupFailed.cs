/*
 * Builds the payment-result screen for a data add-on order from the DonePaymentFailed layout,
 * using the status text in the fragment arguments. It syncs the top-up order history and looks up
 * the user's order in the local database. It then looks up the vehicle with that order's
 * registration number. When both records exist, two buttons are wired; each clears the back stack
 * and puts either the add-on purchase screen or the top-up history list into the shared frame. The
 * arguments must hold the MyOrderId and MyOrderStatus keys before the view is created.
 */
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using SQLite;

namespace WELVONOR.Fragments
{
    public class TopupFailed : AndroidX.Fragment.App.Fragment
    {
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");

        private Button ViewInternet;
        private string regno;
        private string chassis;

        
      
        private string model;
        private Button ViewHistory;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static TopupFailed NewInstance()
        {
            var frag1 = new TopupFailed { Arguments = new Bundle() };
            return frag1;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The connection is opened before the sync but is read only after it, for the order
            // lookup and the vehicle lookup.
            var db = new SQLiteConnection(dbPath);

            // Both this value and the stored emails are upper-cased, so the lookups below match
            // regardless of letter case.
            var email = Settings.UserEmail.ToUpper();
            var orderNo = Arguments.GetString("MyOrderId");
            var orderStatus = Arguments.GetString("MyOrderStatus");

            View view = inflater.Inflate(Resource.Layout.DonePaymentFailed, container, false);        

            TextView paymentResult = view.FindViewById<TextView>(Resource.Id.critpayandsub);
            paymentResult.Text = " Your payment for Internet Data Add-ons was " + orderStatus;

            // The sync runs on a pool thread and the UI thread blocks on Wait, so the table read
            // below happens only after the sync task has finished.
            var tskOrderHisTopup = System.Threading.Tasks.Task.Run(async () => { await SoldaTixDataManager.DefaultManager.TopupOrderHistorySyncAsync(); });
            tskOrderHisTopup.Wait();

            var list = db.Table<TPOrderHistory>().ToList();
            // A row matches only if the email, the order number and a false Deleted flag all
            // match; of several matches, the first in table order is used.
            TPOrderHistory orderHist = list.Where(x => x.Email.ToUpper() == email && x.OrderNo == orderNo && x.Deleted == false).FirstOrDefault();

            // Returning early leaves the status text in place, but neither button gets a click
            // handler.
            if (orderHist == null) return view;
            var listMyCar = db.Table<MyCarList>().ToList();
            MyCarList car = listMyCar.Where(x => x.Email.ToUpper() == email && x.RegNo == orderHist.RegNo.ToString() && x.Deleted == false).FirstOrDefault();
            if (car == null) return view;

                // These locals are captured by the click delegates below, so each handler sends
                // the values found for this order.
                string iccid = orderHist.IccId.ToString();
                string regNo = orderHist.RegNo.ToString();
                string chassis = car.Chassis.ToString();
                 model = car.Model.ToString();

            // Topupdetails reads these four keys from its arguments; a missing chassis key would
            // break its image selection.
            ViewInternet = view.FindViewById<Button>(Resource.Id.viewInternet);
            ViewInternet.Click += delegate {
                var prompt = new Topupdetails();

                var bundle = new Bundle();
                bundle.PutString("regno", regNo);
                bundle.PutString("chassis", chassis);
                bundle.PutString("iccid", iccid);
                bundle.PutString("model", model);
                prompt.Arguments = bundle;

                // The whole back stack is popped before replacing the container.
                FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                // The replacement is not added to the back stack, so after the pop above it
                // becomes the root screen.
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_layout, prompt);
                transaction.Commit();



            };
            // TopupHistory filters its rows by the regno key, so only this vehicle's orders are
            // listed.
            ViewHistory = view.FindViewById<Button>(Resource.Id.viewHistory);
            ViewHistory.Click += delegate {
                var prompt = new TopupHistory();

                var bundle = new Bundle();
                bundle.PutString("regno", regNo);
                prompt.Arguments = bundle;

                FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_layout, prompt);
                transaction.Commit();



            };
         
            return view;
        }
    }

}
