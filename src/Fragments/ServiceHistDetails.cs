/*
 * Shows the header and line items of one service record, found by RO number in the local SQLite
 * database after a sync that must finish first. OnCreateView runs the sync, loads every
 * MyServiceList row, keeps those that match roNo and are not deleted, fills the header from the
 * first match and builds one table row per match. Rows without a Chassis get a delete button. It
 * calls PostDeleteMyService with that row's Id and then reopens this screen for the same RO
 * number, which syncs and reads again. When nothing matches, the screen is replaced by MyCarTab on
 * tab 1.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Java.Lang;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace WELVONOR.Fragments
{
    public class ServiceHistDetails : Fragment
    {
        /// <summary>
        /// Holds the matching rows for the current RO number and is set only when at least one row
        /// matches.
        /// </summary>
        private List<MyServiceList> serviceList;
        private TableLayout serviceInfo;
        private string roNo;


        /// <summary>
        /// Each OnCreateView opens a new SQLiteConnection on this path and reads the whole
        /// MyServiceList table from it.
        /// </summary>
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Requires a "roNumber" argument. If no synced row matches, the screen redirects to
            // MyCarTab tab 1 instead.
            roNo = Arguments.GetString("roNumber");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //Connect to Sync
            View layout = inflater.Inflate(Resource.Layout.myservice_list, container, false);

            ProgressDialog progress = new ProgressDialog(Activity);
            progress.Indeterminate = true;
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.SetMessage("Loading... Please wait...");
            progress.SetCancelable(false); // disable dismiss by tapping outside of the dialog
            progress.Show();

            // Wait holds OnCreateView until the sync finishes, so the layout is returned and shown
            // only after that; an exception inside the sync comes out of Wait wrapped in an
            // AggregateException.
            Task.Run(async () => { await SoldaTixDataManager.DefaultManager.MyCarSyncAsync(); }).Wait();

            serviceInfo = layout.FindViewById<TableLayout>(Resource.Id.serviceinfo);

            var db = new SQLiteConnection(dbPath);

            // All rows are loaded and then filtered in memory. The same predicate, matching RO
            // number and Deleted false, is applied three times below.
            var resultService = db.Table<MyServiceList>().ToList();
            int count = resultService.Where(x => x.RONumber == roNo && x.Deleted == false).Count();

            if (count > 0)
            {
                // The header fields come from the first matching row in table order.
                var serviceHeader = resultService.Where(x => x.RONumber == roNo && x.Deleted == false).First();
                serviceList = resultService.Where(x => x.RONumber == roNo && x.Deleted == false).ToList();

                layout.FindViewById<TextView>(Resource.Id.resRohist).Text = serviceHeader.RONumber;
                layout.FindViewById<TextView>(Resource.Id.resDate).Text = serviceHeader.RODate;
                layout.FindViewById<TextView>(Resource.Id.resWorkshop).Text = serviceHeader.OutletName;
                layout.FindViewById<TextView>(Resource.Id.resCarplate).Text = serviceHeader.RegNo;
                layout.FindViewById<TextView>(Resource.Id.resMileage).Text = serviceHeader.Mileage.ToString();
                // N2 gives two decimals with grouping, so 1234.5 shows as "1,234.50" under a
                // culture that groups with commas.
                layout.FindViewById<TextView>(Resource.Id.resTInvoice).Text = string.Format("{0:N2}", serviceHeader.TotalInvoice);
                // With a null SAName the adviser field keeps whatever text the layout gives it.
                if (serviceHeader.SAName != null)
                {
                    layout.FindViewById<TextView>(Resource.Id.resAdviser).Text = serviceHeader.SAName;
                }

                //Clear a table
                var childCount = serviceInfo.ChildCount;

                if (childCount > 0)
                {
                    for (int i = childCount; i >= 0; i--)
                    {
                        serviceInfo.RemoveView(serviceInfo.GetChildAt(i));

                    }
                    serviceInfo.Invalidate();
                    serviceInfo.RefreshDrawableState();
                }

                // Sums TotalInvoice only over rows whose RONumber contains "M". All listed rows
                // share the same RONumber, so either every row counts or none does.
                decimal amt = 0;

                for (var i = 0; i < serviceList.Count; i++)
                {
                    if(serviceList[i].RONumber.Contains("M"))
                    {
                        amt = amt + serviceList[i].TotalInvoice;
                    }
                    //Create Table Row
                    TableRow row = new TableRow(Activity);
                    row.SetGravity(GravityFlags.Start);

                    //Desc
                    TextView valueDesc = new TextView(Activity);
                    valueDesc.Text = serviceList[i].MaterialDescription;
                    valueDesc.Gravity = GravityFlags.Start;
                    valueDesc.SetPadding(25, 25, 25, 25);

                    RelativeLayout.LayoutParams colParamsDesc = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);

                    //Qty
                    TextView valueQty = new TextView(Activity);
                    valueQty.Text = ((serviceList[i].Quantity).ToString());
                    valueQty.Gravity = GravityFlags.End;
                    valueQty.SetPadding(25, 25, 25, 25);

                    RelativeLayout.LayoutParams colParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
                    // Declared inside the loop body, so each delete button captures the Id of its
                    // own row.
                    string Id = serviceList[i].Id.ToString();
                    //Get Image for delete btn
                    ImageButton imgDelete = new ImageButton(Activity);

                    RelativeLayout.LayoutParams buttonLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);

                    imgDelete.SetImageResource(Resource.Drawable.ic_action_close_s);
                    // After the delete request the screen is rebuilt with a fresh
                    // ServiceHistDetails, whether the reply was "Success" or "Failed to submit.".
                    imgDelete.Click += async (c, e) =>
                    {

                        ProgressDialog progress2 = null;
                        try
                        {
                            progress2 = new ProgressDialog(Activity);
                            progress2.Indeterminate = true;
                            progress2.SetProgressStyle(ProgressDialogStyle.Spinner);
                            progress2.SetMessage("Loading... Please wait...");
                            progress2.SetCancelable(false); // disable dismiss by tapping outside of the dialog
                            progress2.Show();
                            var msg = await PostDeleteMyService(Id);

                            serviceInfo.RemoveView(serviceInfo.GetChildAt(i));
                            serviceInfo.Invalidate();
                            serviceInfo.RefreshDrawableState();

                            progress2.Hide();
                            Toast.MakeText(Activity, msg, ToastLength.Long).Show();

                            // The new instance gets the same "roNumber", and its OnCreateView
                            // syncs again, so the rebuilt list reflects the server after the
                            // delete.
                            var fh = new ServiceHistDetails();
                            Bundle bundle = new Bundle();
                            bundle.PutString("roNumber", serviceHeader.RONumber);
                            fh.Arguments = bundle;

                            FragmentTransaction transaction = FragmentManager.BeginTransaction();
                            transaction.Replace(Resource.Id.frame_layout, fh);
                            // Each delete pushes another back-stack entry, so Back steps through
                            // earlier copies of this screen.
                            transaction.AddToBackStack(null);
                            transaction.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            // Exceptions from the request, such as a connection failure, show
                            // their message in a toast and leave the current table as it is.
                            Console.WriteLine(ex.Message);
                            progress2?.Hide();
                            Toast.MakeText(Activity, ex.Message, ToastLength.Long).Show();
                        }


                    };

                    ///ADD CHILD TO THE ROW
                    row.AddView(valueDesc);
                    row.AddView(valueQty);

                    // txtNA is a single view shared by all rows, and each pass sets its visibility
                    // again, so the last row's Chassis decides whether it shows.
                    TextView txtNA = layout.FindViewById<TextView>(Resource.Id.txtNA);
                    //VALID TO DELETE
                    if (string.IsNullOrEmpty(serviceList[i].Chassis))
                    {
                        // Only rows with a null or empty Chassis get the delete button as a third
                        // cell.
                        row.AddView(imgDelete);
                        txtNA.Visibility = ViewStates.Visible;

                    }
                    else
                    {
                        txtNA.Visibility = ViewStates.Gone;
                    }


                    //Create Row

                    serviceInfo.AddView(row);
                }

                // For "M" records this replaces the N2-formatted total with the summed amount,
                // written by decimal ToString, so 100 + 50.5 + 20 shows as "170.5".
                if (serviceHeader.RONumber.Contains("M"))
                {
                    layout.FindViewById<TextView>(Resource.Id.resTInvoice).Text = amt.ToString();
                }


                serviceInfo.RefreshDrawableState();
            }
            else
            {
                // With no matching row the screen moves on to MyCarTab with "tabId" 1, and the
                // empty layout is still returned below.
                MyCarTab fh = new MyCarTab();
                Bundle bundle = new Bundle();
                bundle.PutInt("tabId", 1);
                fh.Arguments = bundle;

                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_layout, fh);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }

            // The dialog is hidden on both the found and the not-found branch.
            progress.Hide();
            return layout;
        }

        private async Task<string> PostDeleteMyService(string Id)
        {
            HttpClient client = new HttpClient();
            // The user token and the row Id travel in the query string of this POST.
            client.BaseAddress = new Uri("https://feedback.example/tables/DeleteMyService?access_token=" + Settings.UserToken + "&Id=" + Id);

            Dictionary<string, string> data = new Dictionary<string, string>();
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress);

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(request);

            // Only 200 OK counts as success, and any other status returns the failure text.
            if (response.StatusCode.Equals(System.Net.HttpStatusCode.OK))
            {
                return "Success";
            }
            else
            {
                return "Failed to submit.";
            }

        }

        /// <summary>
        /// This override and the ones after it only call the base implementation.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
        }

    }
}
