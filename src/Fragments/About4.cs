/*
 * Shows an about screen with the app version and five tappable views that hand work to other apps:
 * three open web pages, one opens the dialer with a number filled in, and one starts an email send
 * intent. All wiring happens in OnCreateView, and the version label is the only field.
 */
using System;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Graphics;
using Android.Content;
using Android.Webkit;
using Android.Net;
using Android.Locations;
using Android.Widget;
using Android.Views;
using WELVONOR.Net.Helpers;
using Android.Media;
using WELVONOR.Net;
namespace WELVONOR.Fragments
{
  public  class About4:Fragment
    {
        TextView version;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Attaches an empty arguments bundle so Arguments is non-null; nothing is read from it
        /// here.
        /// </summary>
        public static About4 NewInstance()
        {
            var fragment = new About4 { Arguments = new Bundle() };
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.About4, container, false);
            ImageView fb = view.FindViewById<ImageView>(Resource.Id.fb);
            ImageView insta = view.FindViewById<ImageView>(Resource.Id.insta);
            ImageView youtube = view.FindViewById<ImageView>(Resource.Id.youtube);
            TextView callus = view.FindViewById<TextView>(Resource.Id.callus);
            TextView maill = view.FindViewById<TextView>(Resource.Id.maill);
            version = view.FindViewById<TextView>(Resource.Id.version);
            // If AppVersion is "2.1", the label reads "AppVersion : 2.1".
            version.Text = "AppVersion : " + Settings.AppVersion;

            fb.Click += delegate
            {
                // ActionView with an https URI lets Android choose a browser or a matching app.
                var uri = Android.Net.Uri.Parse("https://m.facebook.com/ExampleAutoPage");
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            };
            insta.Click += delegate
            {
                var uri = Android.Net.Uri.Parse("https://www.instagram.com/exampleauto");
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            };

            youtube.Click += delegate
            {
                var uri = Android.Net.Uri.Parse("https://www.youtube.com/user/ExampleAutoChannel");
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            };

            callus.Click += delegate
            {
                var uri = Android.Net.Uri.Parse("tel:1800000000 ");
                // ActionDial only fills in the dialer, so no call permission is needed.
                var intent = new Intent(Intent.ActionDial, uri);
                StartActivity(intent);
            };
            maill.Click += delegate
            {
                var email = new Intent(Android.Content.Intent.ActionSend);
                // ExtraEmail takes a string array of recipients, here with a single entry.
                email.PutExtra(Android.Content.Intent.ExtraEmail, new[] { "support@auto.example"});
                // The message/rfc822 type limits the receivers to apps that handle email.
                email.SetType("message/rfc822");
                StartActivity(email);
            };

            return view;
        }
    }
}
