/*
 * Binds the user's cars to RecyclerView cards and a list of outlets to a plain list view. For each
 * car card, OnBindViewHolder first hides the optional buttons. It then calls three web lookups
 * keyed by the chassis number (an identifier lookup, service recalls and service vouchers) and
 * shows each button only when its lookup returns data. Click handlers are built fresh on every
 * bind and recorded in the holder's Unbind action, which the next bind calls first. The buttons
 * open detail fragments in the parent fragment's frame layout, and delete posts a removal, resyncs
 * and rebuilds the tab screen. OutletListAdapter formats each outlet's name, address, phone and
 * the services it offers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using Newtonsoft.Json;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Keeps references to two image views found once in an item view, so later code can use them
    /// without searching the view tree again.
    /// </summary>
    internal class ModelAdapterViewHolder : Java.Lang.Object
    {
        public ImageView WordImg;
        public ImageView Img;

        public ModelAdapterViewHolder(View itemView)
        {
            WordImg = itemView.FindViewById<ImageView>(Resource.Id.imageView1);
            Img = itemView.FindViewById<ImageView>(Resource.Id.menuIncon);
        }
    }

    /// <summary>
    /// Read-only holder of a text and two integer values; all three are set once in the constructor
    /// and exposed only through getters.
    /// </summary>
    internal class ModelList
    {
        private string nametoast;
        private int name, image;

        public ModelList(string nametoast, int name, int image)
        {
            this.nametoast = nametoast;
            this.name = name;
            this.image = image;
        }

        public string NameToast
        {
            get { return nametoast; }
        }

        public int Name
        {
            get { return name; }
        }

        public int Image
        {
            get { return image; }
        }
    }

    public class MyCarRecycleAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// ItemCount reads this list directly, so any change to it has to be followed by a notify
        /// call, as the delete handler does.
        /// </summary>
        public List<MyCarList> mMyCarList;
        private string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        Fragment _fragment;
        /// <summary>
        /// Overwritten on every bind with the lookup result for the card bound most recently; the
        /// handlers capture the local carIccid instead, so each card keeps the value fetched for
        /// its own car.
        /// </summary>
        string iccid = string.Empty;

        public MyCarRecycleAdapter(Fragment fragment, List<MyCarList> carList)
        {
            mMyCarList = carList;
            _fragment = fragment;
        }

        public override int ItemCount
        {
            get { return mMyCarList.Count; }
        }

        /// <summary>
        /// The id is the row position, so ids shift when a car ahead of a row is removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            
            // OnCreateViewHolder only creates MyCarViewHolder, which is what makes this cast
            // succeed.
            MyCarViewHolder vh = holder as MyCarViewHolder;
            // Unbind is null for a freshly created holder that has never been bound, hence the
            // null-conditional call.
            vh.Unbind?.Invoke();
            // Holders are recycled, so all five optional views are hidden before each bind;
            // otherwise a button shown for the previous car would stay visible on this one.
            vh.topUpBtn.Visibility = vh.viewHistoryBtn.Visibility = vh.serviceRecallBtn.Visibility = vh.viewVoucherBtn.Visibility = vh.disclaimerMyCar.Visibility = ViewStates.Gone;

            // Both lists start empty so the handlers captured below still get a valid list when
            // the car has no chassis number.
            List<ServiceRecall> serviceRecall = new List<ServiceRecall>();
            List<ServiceVoucher> serviceVoucher = new List<ServiceVoucher>();
            string carIccid = string.Empty;

            // All three lookups need a chassis number, so without one none of the top-up, history,
            // recall or voucher buttons appear. Each lookup is a network round trip made while the
            // card is being bound.
            if (!string.IsNullOrEmpty(mMyCarList[position].Chassis))
            {
                iccid = PostCheckIHU(mMyCarList[position].Chassis);
                carIccid = iccid;

                // Top-up and history both depend on the identifier; an empty result, including one
                // from a failed request, keeps both hidden.
                if (!string.IsNullOrEmpty(iccid))
                {
                    vh.topUpBtn.Visibility = ViewStates.Visible;
                    vh.viewHistoryBtn.Visibility = ViewStates.Visible;
                }

                serviceRecall = GetServiceRecall(mMyCarList[position].Chassis);
                if(serviceRecall.Count > 0)
                {
                    vh.serviceRecallBtn.Visibility = ViewStates.Visible;
                }

                serviceVoucher = GetServiceVoucher(mMyCarList[position].Chassis);
                if(serviceVoucher.Count > 0)
                {
                    vh.viewVoucherBtn.Visibility = ViewStates.Visible;
                }

            }

            // Registration number and mileage are written on every bind, while the fields below
            // are written only when their value is non-null.
            vh.regnoText.Text = mMyCarList[position].CarRegNo.ToString();

            if (mMyCarList[position].CustomerName != null)
            {
                vh.ownerText.Text = mMyCarList[position].CustomerName;
            }

            // The model line joins brand and model with one space, for example brand "A" and model
            // "B" give "A B", and is set only when both are present.
            if (mMyCarList[position].CarBrand != null && mMyCarList[position].CarModel != null)
            {
                vh.modelText.Text = mMyCarList[position].CarBrand + " " + mMyCarList[position].CarModel;
            }

            if (mMyCarList[position].Chassis != null)
            {
                vh.chasisNoText.Text = mMyCarList[position].Chassis;
            }

            // ActionDial opens the dialer with the number filled in and leaves placing the call to
            // the user.
            EventHandler dialClick = (s, e) =>
            {
                var uri = Android.Net.Uri.Parse("tel:18005550100 ");
                var intent = new Intent(Intent.ActionDial, uri);
                _fragment.StartActivity(intent);
            };

            // The disclaimer is shown only for this one brand value when no chassis number is
            // known. A locale of "en" gets the English text, and any other locale gets the Malay
            // text.
            if (mMyCarList[position].CarBrand == "PROTON" && mMyCarList[position].Chassis == null)
            {
                vh.disclaimerMyCar.Visibility = ViewStates.Visible;

                if(Settings.LocaleLanguage == "en")
                {
                    vh.disclaimerMyCar.Text = "We could not match detail(s) of your Veltra car in our system.  Please call VELTRA Customer Care at 1-800-555-0100 to verify/update your details.";
                }
                else
                {
                    vh.disclaimerMyCar.Text = "Kami tidak dapat memadankan maklumat kereta Veltra anda di dalam sistem kami. Sila hubungi Talian Khidmat Pelanggan VELTRA di 1-800-555-0100 untuk mengesahkan butiran anda.";
                }

                // dialClick is attached only in this branch, but Unbind detaches it in every case;
                // removing a handler that was never attached has no effect.
                vh.disclaimerMyCar.Click += dialClick;

            }

            if (mMyCarList[position].RegistrationDate != null)
            {
                // Each date goes through its string form and Convert.ToDateTime, so parsing and
                // ToShortDateString both follow the current culture.
                DateTime RegistrationDate = Convert.ToDateTime(mMyCarList[position].RegistrationDate.ToString());
                vh.registeredDateText.Text = RegistrationDate.ToShortDateString();
            }

            if (mMyCarList[position].LastServiceDate != null)
            {
                DateTime LastSvcDate = Convert.ToDateTime(mMyCarList[position].LastServiceDate.ToString());
                vh.lastServiceText.Text = LastSvcDate.ToShortDateString();
            }

            if (mMyCarList[position].NextServiceDate != null)
            {
                DateTime NextSvcDate = Convert.ToDateTime(mMyCarList[position].NextServiceDate.ToString());
                vh.nextServiceText.Text = NextSvcDate.ToShortDateString();
            }

            if (mMyCarList[position].LastSvcBranch != null)
            {
                vh.serviceBranchText.Text = mMyCarList[position].LastSvcBranch;
            }

            vh.lastMileageText.Text = mMyCarList[position].LastSvcMilage.ToString();

            // The removal runs only from the confirmation dialog's REMOVE button; CANCEL just
            // closes the dialog.
            EventHandler delClick = (s, e) =>
            {
                AlertDialog.Builder alertDialog = new AlertDialog.Builder(_fragment.Context);
                alertDialog.SetTitle("Remove from save location");
                alertDialog.SetMessage("Are you sure you want to remove item?");
                alertDialog.SetPositiveButton("REMOVE", async (senderAlert, args) => {

                    ProgressDialog progress = null;
                    try
                    {

                        // The progress dialog cannot be cancelled, which blocks interaction until
                        // the request, sync and navigation finish or fail.
                        progress = new ProgressDialog(_fragment.Context);
                        progress.Indeterminate = true;
                        progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progress.SetMessage("Loading... Please wait...");
                        progress.SetCancelable(false);
                        progress.Show();

                        // The row is removed locally whichever text comes back; only an exception
                        // thrown here or later skips the removal.
                        var statuscode = await PostDeleteMyCar(mMyCarList[position].Id);

                        mMyCarList.Remove(mMyCarList[position]);
                        // NotifyItemRemoved animates the row away, and NotifyItemRangeChanged
                        // rebinds the rows after it so their displayed positions refresh.
                        NotifyItemRemoved(position);
                        NotifyItemRangeChanged(position, mMyCarList.Count);

                        // The sync runs on the thread pool and is awaited, so the toast and the
                        // screen rebuild wait until it completes.
                        var task = Task.Run(async () =>
                        {
                            await SoldaTixDataManager.DefaultManager.MyCarSyncAsync();
                        });
                        await task;

                        progress.Hide();

                        Toast.MakeText(_fragment.Context, statuscode, ToastLength.Long).Show();

                        // The whole back stack is discarded before the tab screen is replaced.
                        _fragment.ParentFragment.FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                        // The rebuilt tab screen gets tabId 0 and is committed without
                        // AddToBackStack, so it becomes the base screen after the pop above.
                        MyCarTab fragment = new MyCarTab();
                        Bundle bundle = new Bundle();
                        bundle.PutInt("tabId", 0);
                        fragment.Arguments = bundle;

                        FragmentTransaction fragmentTx = _fragment.ParentFragment.FragmentManager.BeginTransaction();
                        fragmentTx.Replace(Resource.Id.frame_layout, fragment);
                        fragmentTx.Commit();

                    }
                    catch (Exception ex)
                    {
                        // Any failure from the delete request, the sync or the fragment calls
                        // lands here; progress is null only if the dialog itself failed to be
                        // created.
                        Console.WriteLine(ex.Message);
                        progress?.Hide();
                        Toast.MakeText(_fragment.Context, ex.Message, ToastLength.Long).Show();
                    }


                });

                alertDialog.SetNegativeButton("CANCEL", (senderAlert, args) => {
                });

                Dialog dialog = alertDialog.Create();
                dialog.Show();
            };

            // These values are read when the button is clicked. The button is visible only when
            // the chassis is non-empty, so the Chassis value is non-null here.
            EventHandler topUpClick = (s, e) =>
            {

                Topupdetails fragobj = new Topupdetails();

                Bundle bundle = new Bundle();
                bundle.PutString("regno", mMyCarList[position].RegNo.ToString());
                bundle.PutString("model", mMyCarList[position].Model.ToString());
                bundle.PutString("chassis", mMyCarList[position].Chassis.ToString());
                // carIccid is the identifier fetched during this card's bind, not the shared
                // field, which later binds overwrite.
                bundle.PutString("iccid", carIccid);
                fragobj.Arguments = bundle;

                FragmentTransaction fragmentTx = _fragment.ParentFragment.FragmentManager.BeginTransaction();
                fragmentTx.Replace(Resource.Id.frame_layout, fragobj);
                // Adding to the back stack lets Back return from the detail screen to the car
                // list.
                fragmentTx.AddToBackStack(null);
                fragmentTx.Commit();
            };

            EventHandler historyClick = (s, e) =>
            {

                TopupHistory fragobj = new TopupHistory();

                Bundle bundle = new Bundle();
                bundle.PutString("regno", mMyCarList[position].RegNo.ToString());
                bundle.PutString("model", mMyCarList[position].Model.ToString());
                bundle.PutString("chassis", mMyCarList[position].Chassis.ToString());
                bundle.PutString("iccid", carIccid);
                // The vouchers fetched at bind time are handed over as an array, so this fragment
                // works with them as they were then. PutParcelableArray requires ServiceVoucher to
                // be parcelable.
                bundle.PutParcelableArray("servicevoucher", serviceVoucher.ToArray());
                fragobj.Arguments = bundle;

                FragmentTransaction fragmentTx = _fragment.ParentFragment.FragmentManager.BeginTransaction();
                fragmentTx.Replace(Resource.Id.frame_layout, fragobj);
                fragmentTx.AddToBackStack(null);
                fragmentTx.Commit();
            };

            EventHandler recallClick = (s, e) =>
            {

                ServiceRecallFrag fragobj = new ServiceRecallFrag();

                // The recall screen receives only the registration and chassis numbers, not the
                // recall list fetched during binding.
                Bundle bundle = new Bundle();
                bundle.PutString("regno", mMyCarList[position].RegNo.ToString());
                bundle.PutString("chassis", mMyCarList[position].Chassis.ToString());
                fragobj.Arguments = bundle;

                FragmentTransaction fragmentTx = _fragment.ParentFragment.FragmentManager.BeginTransaction();
                fragmentTx.Replace(Resource.Id.frame_layout, fragobj);
                fragmentTx.AddToBackStack(null);
                fragmentTx.Commit();
            };

            EventHandler voucherClick = (s, e) =>
            {

                // Showing a dialog does not block, so the voucher screen replaces the list while
                // the disclaimer is still on screen.
                if(WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    AlertDialog.Builder alertDialog = new AlertDialog.Builder(_fragment.Context);
                    alertDialog.SetTitle("Disclaimer");
                    alertDialog.SetMessage("Redeemable at Veltra authorized service outlet for amount stipulated and limited only to the service intervals as indicated.");

                    alertDialog.SetPositiveButton("OK", (senderAlert, args) =>
                    {

                    });

                    Dialog dialog = alertDialog.Create();
                    dialog.Show();
                }
                else
                {
                    AlertDialog.Builder alertDialog = new AlertDialog.Builder(_fragment.Context);
                    alertDialog.SetTitle("Pemberitahuan");
                    alertDialog.SetMessage("Boleh ditebus di pusat servis VELTRA yang diiktiraf mengikut jumlah ditetapkan dan terhad kepada servis berkala seperti yang dinyatakan sahaja.");

                    alertDialog.SetPositiveButton("OK", (senderAlert, args) =>
                    {

                    });

                    Dialog dialog = alertDialog.Create();
                    dialog.Show();
                }

                ServiceVoucherFrag fragobj = new ServiceVoucherFrag();

                Bundle bundle = new Bundle();
                bundle.PutString("regno", mMyCarList[position].RegNo.ToString());
                bundle.PutString("chassis", mMyCarList[position].Chassis.ToString());
                fragobj.Arguments = bundle;

                FragmentTransaction fragmentTx = _fragment.ParentFragment.FragmentManager.BeginTransaction();
                fragmentTx.Replace(Resource.Id.frame_layout, fragobj);
                fragmentTx.AddToBackStack(null);
                fragmentTx.Commit();
            };

            // Each handler is a delegate instance built in this bind, and Unbind removes those
            // same instances; event removal matches by delegate, so it detaches exactly these
            // handlers.
            vh.delMyCarBtn.Click += delClick;
            vh.topUpBtn.Click += topUpClick;
            vh.viewHistoryBtn.Click += historyClick;
            vh.serviceRecallBtn.Click += recallClick;
            vh.viewVoucherBtn.Click += voucherClick;
            vh.Unbind = () =>
            {
                vh.delMyCarBtn.Click -= delClick;
                vh.topUpBtn.Click -= topUpClick;
                vh.viewHistoryBtn.Click -= historyClick;
                vh.serviceRecallBtn.Click -= recallClick;
                vh.viewVoucherBtn.Click -= voucherClick;
                vh.disclaimerMyCar.Click -= dialClick;
            };
        }

        /// <summary>
        /// A non-success status or a failed request returns an empty list, which keeps the recall
        /// button hidden. The call blocks the caller until the response arrives.
        /// </summary>
        internal static List<ServiceRecall> GetServiceRecall(string VIN)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://mobile-api.example/tables/ServiceRecall?VIN=" + VIN + "&access_token=" + Settings.UserToken + "");

            //HTTP GET
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
            // The accept and API version headers go on the client defaults, and SendAsync applies
            // them to the request, so they are added before the send.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = null;
            try
            {
                response = client.SendAsync(request).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new List<ServiceRecall>();
            }

            List<ServiceRecall> serviceRecall = new List<ServiceRecall>();
            // A failed status falls through with the empty list created above, and the body is
            // read only for a success status.
            if(response.IsSuccessStatusCode)
            {
                serviceRecall = JsonConvert.DeserializeObject<List<ServiceRecall>>(response.Content.ReadAsStringAsync().Result);
            }

            return serviceRecall;
        }

        /// <summary>
        /// A non-success status or a failed request returns an empty list, which keeps the voucher
        /// button hidden. The request has the same form as the recall lookup but targets the voucher table.
        /// </summary>
        internal static List<ServiceVoucher> GetServiceVoucher(string VIN)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://mobile-api.example/tables/ServiceVoucherv2?VIN=" + VIN + "&access_token=" + Settings.UserToken + "");

            //HTTP GET
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = null;
            try
            {
                response = client.SendAsync(request).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new List<ServiceVoucher>();
            }

            List<ServiceVoucher> serviceVoucher = new List<ServiceVoucher>();
            // A non-success status leaves the empty list in place, so the caller's Count check
            // simply hides the voucher button.
            if (response.IsSuccessStatusCode)
            {
                serviceVoucher = JsonConvert.DeserializeObject<List<ServiceVoucher>>(response.Content.ReadAsStringAsync().Result);
            }

            return serviceVoucher;
        }

        /// <summary>
        /// Posts a delete for the given car id and returns the text shown in the toast. Exceptions
        /// from the send are not caught here and reach the REMOVE handler's catch.
        /// </summary>
        private async Task<string> PostDeleteMyCar(string Id)
        {

            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://mobile-api.example/tables/DeleteMyCar?access_token=" + Settings.UserToken.ToString() + "&id=" + Id + "");
            var dictionary = new Dictionary<string, string>
                {
                };
            var content = new StringContent(
               JsonConvert.SerializeObject(dictionary),
               Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var response = await client.SendAsync(request);

            // Only 200 counts as success; any other status, such as 204, returns "Failed to
            // submit."
            if (response.StatusCode.Equals(HttpStatusCode.OK))
            {

                return "Success";
            }
            else
            {

                return "Failed to submit.";
            }

        }

        /// <summary>
        /// The request uses POST with the VIN and token in the query string and no body. Any
        /// exception gives an empty identifier, so a network failure during binding leaves the
        /// connectivity buttons hidden.
        /// </summary>
        private static string PostCheckIHU(string VIN)
        {

            string iccid = string.Empty;

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri("https://mobile-api.example/api/IHUVinv2?VIN=" + VIN + "&access_token=" + Settings.UserToken + "");

                    var request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

                    HttpResponseMessage response = null;
                    response = client.SendAsync(request).Result;

                    if (response.IsSuccessStatusCode)
                    {

                        var responsecontent = response.Content.ReadAsStringAsync().Result;

                        // The anonymous object only gives Json.NET the shape to fill. Only iccid
                        // is read, and a missing iccid field yields null, which the caller's
                        // IsNullOrEmpty check treats the same as empty.
                        var definition = new { Result = "", ihuCode = "", iccid = "" };
                        iccid = JsonConvert.DeserializeAnonymousType(responsecontent, definition).iccid;
                    }
                }

            }
            catch (Exception ex)
            {

                // Resets the result so a failure after a partial assignment still returns an empty
                // identifier.
                iccid = "";
                Console.WriteLine(ex.Message);
            }

            return iccid;

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing the parent with attachToRoot false gives the item correct layout parameters
            // while leaving attachment to the RecyclerView.
            View itemview = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_mycars, parent, false);
            MyCarViewHolder vh = new MyCarViewHolder(itemview, OnClick);
            return vh;
        }

        /// <summary>
        /// Raised by OnClick with the int it receives, and subscribers get this adapter as sender.
        /// </summary>
        public event EventHandler<int> ItemClick;

        void OnClick(int obj)
        {
            // The null check makes raising the event with no subscribers do nothing.
            if (ItemClick != null)
                ItemClick(this, obj);
        }
    }

    public class MyCarViewHolder : RecyclerView.ViewHolder
    {
        public TextView regnoText
        {
            get;
            set;
        }
        public TextView ownerText
        {
            get;
            set;
        }
        public TextView modelText
        {
            get;
            set;
        }
        public TextView chasisNoText
        {
            get;
            set;
        }
        public TextView registeredDateText
        {
            get;
            set;
        }
        public TextView lastServiceText
        {
            get;
            set;
        }
        public TextView nextServiceText
        {
            get;
            set;
        }
        public TextView serviceBranchText
        {
            get;
            set;
        }
        public TextView lastMileageText
        {
            get;
            set;
        }
        public TextView disclaimerMyCar
        {
            get;
            set;
        }
        public ImageButton delMyCarBtn
        {
            get;
            set;
        }

        public Button topUpBtn
        {
            get;
            set;
        }

        public Button viewHistoryBtn
        {
            get;
            set;
        }

        public Button serviceRecallBtn
        {
            get;
            set;
        }

        public Button viewVoucherBtn
        {
            get;
            set;
        }

        /// <summary>
        /// Removes the click handlers of the last bind, so a rebound card acts only for its new car.
        /// </summary>
        public Action Unbind { get; set; }

        /// <summary>
        /// Each view is looked up once here, and the bind code reuses the references every time the
        /// holder is recycled.
        /// </summary>
        public MyCarViewHolder(View itemview, Action<int> listener) : base(itemview)
        {
            regnoText = itemview.FindViewById<TextView>(Resource.Id.txtViewRegNo);
            ownerText = itemview.FindViewById<TextView>(Resource.Id.txtViewOwner);
            modelText = itemview.FindViewById<TextView>(Resource.Id.txtViewModel);
            chasisNoText = itemview.FindViewById<TextView>(Resource.Id.txtViewChassisNo);
            registeredDateText = itemview.FindViewById<TextView>(Resource.Id.txtViewRegDate);
            lastServiceText = itemview.FindViewById<TextView>(Resource.Id.txtViewLastService);
            nextServiceText = itemview.FindViewById<TextView>(Resource.Id.txtViewNextService);
            serviceBranchText = itemview.FindViewById<TextView>(Resource.Id.txtViewServiceBranch);
            lastMileageText = itemview.FindViewById<TextView>(Resource.Id.txtViewMileage);
            disclaimerMyCar = itemview.FindViewById<TextView>(Resource.Id.myCardisclaimer);
            delMyCarBtn = itemview.FindViewById<ImageButton>(Resource.Id.itemDelMyCar);
            topUpBtn = itemview.FindViewById<Button>(Resource.Id.topUpButton);
            viewHistoryBtn = itemview.FindViewById<Button>(Resource.Id.viewHistoryButton);
            serviceRecallBtn = itemview.FindViewById<Button>(Resource.Id.serviceRecallBtn);
            viewVoucherBtn = itemview.FindViewById<Button>(Resource.Id.viewVoucherButton);
        }
    }


    /// <summary>
    /// Adapter for a plain list view. It reads outlets by index from the list it was given and
    /// builds each row from the list_outlet layout.
    /// </summary>
    public class OutletListAdapter : BaseAdapter<Net.Models.Outlet>
    {
        private Activity context;
        private List<Net.Models.Outlet> list;

        public OutletListAdapter(Activity _context, List<Net.Models.Outlet> _list)
        {
            context = _context;
            list = _list;
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Net.Models.Outlet this[int index]
        {
            get
            {
                return list[index];
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view;
            view = context.LayoutInflater.Inflate(Resource.Layout.list_outlet, parent, false);

            var item = this[position];

            view.FindViewById<TextView>(Resource.Id.txtOutletName).Text = item.OutletName;

            // The four address lines are joined with single spaces, so empty parts leave extra
            // spaces in the text.
            view.FindViewById<TextView>(Resource.Id.txtOutletAddress).Text = item.Address1 + " " + item.Address2 + " " + item.Address3 + " " + item.Address4;

            view.FindViewById<TextView>(Resource.Id.txtTel).Text = item.Tel_Number;

            // Each offered service adds a comma-terminated piece, and later pieces start with a
            // space. For example, sales and service give "Sales, Service,", which the substring
            // below trims to "Sales, Service".
            string services = string.Empty;
            if (item.SalesProvided == "Y")
            {
                services += "Sales,";
            }

            if (item.ServiceProvided == "Y")
            {
                services += " Service,";
            }

            if (item.PartsProvided == "Y")
            {
                services += " Stockist,";
            }

            if (item.BNPProvided == "Y")
            {
                services += " Body & Paint,";
            }

            // Length above 2 means at least one flag was "Y", since the shortest piece is six
            // characters. With no services, the service text keeps whatever the layout defines.
            if (services.Length > 2)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    // Substring drops only the trailing comma; the label prefix is chosen by the
                    // same locale check as the car disclaimer.
                    view.FindViewById<TextView>(Resource.Id.txtService).Text = "Service Provided : " + services.Substring(0, services.Length - 1);
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.txtService).Text = "Servis yang disediakan : " + services.Substring(0, services.Length - 1);
                }
                
            }

            return view;
        }
    }
}
