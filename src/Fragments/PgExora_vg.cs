/*
 * Shows the Exora model screen with two image buttons. Download swaps the activity's frame_layout
 * container to the radio e-manual screen. Indicator first pops a themed tips dialog and then swaps
 * the container to VGExoraSaga. Both go through the hosting FragmentManager, so this fragment must
 * be attached to an activity that owns frame_layout when a button is tapped.
 */
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace WELVONOR.Fragments
{
    public class PgExora_vg : Fragment
    {
        ImageButton indicator, download;
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager attaches the returned view to
            // container itself.
            View view = inflater.Inflate(Resource.Layout.pgexora_vg, container, false);

            indicator = view.FindViewById<ImageButton>(Resource.Id.ibtnIndicator);
            indicator.Click += indicator_Click;
            download = view.FindViewById<ImageButton>(Resource.Id.ibtnDownload);
            download.Click += download_Click;

            return view;

        }

        private void download_Click(object sender, EventArgs e)
        {
            // Each navigation replaces whatever fragment sits in frame_layout and pushes the change
            // on the back stack, so Back returns to this screen.
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgexora_radioEManual();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void indicator_Click(object sender, EventArgs e)
        {

            // Inflated with no parent because the dialog, not this fragment, hosts this view.
            var someView = LayoutInflater.Inflate(Resource.Layout.popUpTips, null);

            TextView editTextView = someView.FindViewById<TextView>(Resource.Id.textPopups);
            editTextView.SetText(Resource.String.tips);


            // The builder is tied to the Activity rather than this fragment's view, so the dialog
            // stays up while the transaction below replaces this screen beneath it.
            var alertDialog = new AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme);
            alertDialog.SetView(someView);
            alertDialog.SetTitle("Tips");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new VGExoraSaga();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }
    }
}
