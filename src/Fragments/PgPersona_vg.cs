/*
 * Works like the Iriz model screen, with Persona targets. The indicator path leads to
 * Pgpersona_indicatorwarning, which asks for a trim and shows a tips dialog before moving on. The
 * download path leads to Pgpersona_radioEManual, a trim menu of its own. Each tap creates a new
 * target instance, so tapping the same button again starts that screen fresh.
 */
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Persona model screen: indicator, download and quick-start buttons each replace frame_layout
    /// with their own screen and add it to the back stack.
    /// </summary>
    public class PgPersona_vg : Fragment
    {
        ImageButton indicator, download, quickstartguide;
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager attaches the returned view to
            // container itself.
            View view = inflater.Inflate(Resource.Layout.pgpersona_vg, container, false);

            indicator = view.FindViewById<ImageButton>(Resource.Id.ibtnIndicator);
            indicator.Click += indicator_Click;
            download = view.FindViewById<ImageButton>(Resource.Id.ibtnDownload);
            download.Click += download_Click;
            quickstartguide = view.FindViewById<ImageButton>(Resource.Id.quickstartguide);
            quickstartguide.Click += quickstartguide_Click;



            return view;

        }

        private void quickstartguide_Click(object sender, EventArgs e)
        {
            // AddToBackStack(null) records an unnamed entry, and Back pops it to restore this
            // screen.
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgpersona_quickstartguide();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void download_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgpersona_radioEManual();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void indicator_Click(object sender, EventArgs e)
        {

            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgpersona_indicatorwarning();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }

}
