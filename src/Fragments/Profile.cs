/*
 * Fills the profile screen from the user values in Settings. It also loads the avatar from the
 * profile image service, shrunk to 300 by 300 and cropped to a circle, with up to three retries
 * 200 ms apart.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The signed-in user's name, e-mail, phone and avatar, as stored at login.
    /// </summary>
    public class Profile : Fragment
    {
        public static Profile NewInstance() => new Profile { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Profile, container, false);

            view.FindViewById<TextView>(Resource.Id.profileName).Text = Settings.UserName;
            view.FindViewById<TextView>(Resource.Id.profileEmail).Text = Settings.UserEmail;
            view.FindViewById<TextView>(Resource.Id.profilePhone).Text = Settings.UserPhone;

            // The avatar is requested only when the stored value is longer than five characters.
            // Otherwise the layout's default image stays.
            if (Settings.UserAvatar.Length > 5)
            {
                ImageService.Instance.LoadUrl("https://profiles.example/api/profileimage?blobName=" + Settings.UserAvatar)
                    .Retry(3, 200)
                    .DownSample(300, 300)
                    .Transform(new CircleTransformation())
                    .Into(view.FindViewById<ImageViewAsync>(Resource.Id.profileAvatar));
            }

            return view;
        }
    }
}
