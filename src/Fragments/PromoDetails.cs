/*
 * Shows one promotion from four string arguments: imageURL, title, description and linkURL. The
 * image loads asynchronously while the texts are set at once, and the button hands the link to
 * Android to open.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using FFImageLoading.Views;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// One promotion: its image, title and text, and a button that opens its link.
    /// </summary>
    public class PromoDetails : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PromoDetails, container, false);

            // The download is retried up to three times, 200 ms apart, before the image is given
            // up.
            ImageService.Instance.LoadUrl(Arguments.GetString("imageURL"))
                  .Retry(3, 200)
                  .Into(view.FindViewById<ImageViewAsync>(Resource.Id.promoDetailImage));
            view.FindViewById<TextView>(Resource.Id.promoDetailTitle).Text = Arguments.GetString("title");
            view.FindViewById<TextView>(Resource.Id.promoDetailDescription).Text = Arguments.GetString("description");

            view.FindViewById<Button>(Resource.Id.promoDetailLink).Click += delegate
            {
                // The link is read from the arguments only when the button is tapped, and Android
                // picks the app that views the URI.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(Arguments.GetString("linkURL"))));
            };
            return view;
        }
    }
}
