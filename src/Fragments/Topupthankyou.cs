/*
 * Builds the payment-result screen for a data add-on order from the DoneThankyouTopup layout, with
 * the status from the arguments shown in its text. It blocks until the top-up order history has
 * synced. It then finds the user's order by number in the local database and the vehicle that
 * shares the order's registration number. With both found, one button opens the add-on purchase
 * screen and the other opens the vehicle's top-up history, each as the new root of the frame.
 * MyOrderId and MyOrderStatus must be present in the arguments.
 */
using System;
using System.IO;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using SQLite;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;

namespace WELVONOR.Fragments
{
    public class Topupthankyou : AndroidX.Fragment.App.Fragment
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

        public static Topupthankyou NewInstance()
        {
            var frag1 = new Topupthankyou { Arguments = new Bundle() };
            return frag1;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The same connection serves both lookups, which run after the sync.
            var db = new SQLiteConnection(dbPath);

            // Upper-casing both sides makes the email comparison ignore letter case.
            var email = Settings.UserEmail.ToUpper();
            var orderNo = Arguments.GetString("MyOrderId");
            var orderStatus = Arguments.GetString("MyOrderStatus");

            View view = inflater.Inflate(Resource.Layout.DoneThankyouTopup, container, false);

            TextView paymentResult = view.FindViewById<TextView>(Resource.Id.critpayandsub);
            paymentResult.Text = " Your payment for Internet Data Add-ons was " + orderStatus;

            // Task.Run plus Wait blocks the UI thread until the sync completes, so the local read
            // sees the synced rows.
            var tskOrderHisTopup = System.Threading.Tasks.Task.Run(async () => { await SoldaTixDataManager.DefaultManager.TopupOrderHistorySyncAsync(); });
            tskOrderHisTopup.Wait();

            var list = db.Table<TPOrderHistory>().ToList();
            // FirstOrDefault picks the first non-deleted row for this user and order number, or
            // null if none exists.
            TPOrderHistory orderHist = list.Where(x => x.Email.ToUpper() == email && x.OrderNo == orderNo && x.Deleted == false).FirstOrDefault();

            // Without an order or a vehicle, the view is returned with its status text but with no
            // button handlers attached.
            if (orderHist == null) return view;
            var listMyCar = db.Table<MyCarList>().ToList();
            MyCarList car = listMyCar.Where(x => x.Email.ToUpper() == email && x.RegNo == orderHist.RegNo.ToString() && x.Deleted == false).FirstOrDefault();
            if (car == null) return view;

            // These values are captured by the two click delegates and sent as fragment arguments.
            string iccid = orderHist.IccId.ToString();
            string regNo = orderHist.RegNo.ToString();
            string chassis = car.Chassis.ToString();
            model = car.Model.ToString();

            ViewInternet = view.FindViewById<Button>(Resource.Id.viewInternet);
            // The arguments for Topupdetails need regno, chassis, iccid and model; its image
            // selection reads the chassis value.
            ViewInternet.Click += delegate {
                var prompt = new Topupdetails();

                var bundle = new Bundle();
                bundle.PutString("regno", regNo);
                bundle.PutString("chassis", chassis);
                bundle.PutString("iccid", iccid);
                bundle.PutString("model", model);
                prompt.Arguments = bundle;

                // Empties the back stack so the next screen becomes the root
                // and Back does not return to payment screens.
                FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                // This transaction is not added to the back stack, so the new screen has nothing
                // beneath it.
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_layout, prompt);
                transaction.Commit();
            };

            ViewHistory = view.FindViewById<Button>(Resource.Id.viewHistory);
            // The history screen lists only orders whose RegNo equals this regno.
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
