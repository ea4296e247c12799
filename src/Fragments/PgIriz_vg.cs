/*
 * Shows the Iriz model screen with three image buttons. Each button replaces whatever sits in the
 * activity's frame_layout with a freshly created target fragment and pushes that change on the
 * back stack, so Back returns here. The handlers differ only in the fragment they create:
 * indicator warning, radio e-manual or quick-start guide.
 */
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace WELVONOR.Fragments
{
    public class PgIriz_vg : Fragment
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
            View view = inflater.Inflate(Resource.Layout.pgiris_vg, container, false);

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
            // Commit only schedules the transaction on the main thread, so the swap happens after
            // this handler returns.
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgiriz_quickstartguide();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void download_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgiriz_radioEManual();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void indicator_Click(object sender, EventArgs e)
        {

            // Goes straight to the indicator warning screen, with no tips dialog before it.
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new PgIriz_indicatorwarning();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }

}
