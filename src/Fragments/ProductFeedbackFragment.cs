/*
 * Shows the feedback form for one product of an order: OnCreateView reads the order and product
 * ids from the arguments, fetches the product details and shows its image, name and order id.
 * Tapping submit disables the button, checks that a user is logged in, that subject and message
 * are not blank and that a network is available, and every path turns the button back on. A user
 * who is not logged in is sent to LoginActivity with "ProductFeedback" as the last caller. The
 * fragment also marks itself in Settings as the current, non-home screen.
 */
using Android.Content;
using System;
using System.Net.Http;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Adapters;
using WELVONOR.Helpers;
using Newtonsoft.Json;
using AndroidX.AppCompat.Widget;
using WELVONOR.Net.Helpers;
using Settings = WELVONOR.Net.Helpers.Settings;

namespace WELVONOR.Fragments
{
    public class ProductFeedbackFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Creates the fragment with an empty argument bundle; the caller puts "MyOrderId" and
        /// "MyProductId" into it.
        /// </summary>
        public static ProductFeedbackFragment NewInstance()
        {
            return new ProductFeedbackFragment { Arguments = new Bundle() };
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ProductFeedbackLyt, null);
            // Both ids come from the arguments; GetInt returns 0 for a missing key.
            var id = Arguments.GetInt("MyOrderId");
            var productId = Arguments.GetInt("MyProductId");
            var model = ApiHelper.GetProductDetailsForFeedback(id, productId);
            var productImage = view.FindViewById<ImageView>(Resource.Id.sentImgeView);
            
            TextView productName = view.FindViewById<TextView>(Resource.Id.productName);
            TextView orderId = view.FindViewById<TextView>(Resource.Id.orderId);
            // The product image arrives as raw bytes and is decoded into a bitmap only when
            // present.
            if (model.ProductImage != null)
            {
                Bitmap bitmap = BitmapFactory.DecodeByteArray(model.ProductImage, 0, model.ProductImage.Length);
                productImage.SetImageBitmap(bitmap);
            }
            productName.Text = model.ProductName;
            orderId.Text = model.OrderId.ToString();

            Button btnsubmit = view.FindViewById<Button>(Resource.Id.btnsubmit);
            btnsubmit.Click += delegate
            {
                // Disabled first so repeated taps do nothing while the checks run.
                btnsubmit.Enabled = false;
                if (!String.IsNullOrEmpty(SharedPreference.GetLogin().UserName))
                {
                    TextView txtsubject = view.FindViewById<TextView>(Resource.Id.txtsubject);
                    TextView txtmessage = view.FindViewById<TextView>(Resource.Id.txtmessage);
                    var subject = txtsubject.Text;
                    var message = txtmessage.Text;
                    // Trimming makes whitespace-only input count as empty.
                    if (!string.IsNullOrEmpty(subject.Trim()) && !String.IsNullOrEmpty(message.Trim()))
                    {
                        if (isInternetAvailable())
                        {
                            btnsubmit.Enabled = true;
                         
                        }
                        else
                        {
                            if (Settings.LocaleLanguage == "en")
                            {
                                Toast.MakeText(Activity, "No Internet Available", ToastLength.Short).Show();
                            }
                            else { Toast.MakeText(Activity, "Tiada Internet", ToastLength.Short).Show(); }
                            btnsubmit.Enabled = true;
                           
                        }
                    }
                    else
                    {
                        string warning = "";
                        // The subject is checked first, so when both fields are empty only the
                        // subject warning shows and the subject field gets focus.
                        if (string.IsNullOrEmpty(subject.Trim()))
                        {
                            warning = "Please Enter Subject Name"; txtsubject.RequestFocus();
                        }
                        else
                        {
                            warning = "Please Enter Message"; txtmessage.RequestFocus();
                        }
                        Toast.MakeText(Activity, warning, ToastLength.Short).Show();
                        btnsubmit.Enabled = true;
                        
                    }
                }
                else
                {
                    btnsubmit.Enabled = true;
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(Activity, "Please Login", ToastLength.Short).Show();
                    }
                    else { Toast.MakeText(Activity, "Sila daftar masuk", ToastLength.Short).Show(); }
                    // The extra tells the login screen which screen sent the user.
                    Intent newIntent = new Intent(Activity, typeof(LoginActivity));
                    newIntent.PutExtra("LastCaller", "ProductFeedback");
                    StartActivity(newIntent);
                }

            };
            // Swaps the activity toolbar's navigation icon for a back arrow while this screen is
            // shown.
            AndroidX.AppCompat.Widget.Toolbar toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Drawable.icon_back_gray_24);

            // Records in the shared settings that the feedback screen, not home, is the current
            // one.
            Settings.IsHome = false; Settings.ActivityName = "ProductFeedback";
            btnsubmit.Enabled = true;
            return view;
        }
        /// <summary>
        /// True only when an active network exists and is connected or connecting; no active
        /// network or any exception gives false.
        /// </summary>
        public bool isInternetAvailable()
        {
            try
            {
                ConnectivityManager connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
                NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
                if ((activeNetworkInfo != null) && activeNetworkInfo.IsConnectedOrConnecting)
                    return true;
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
