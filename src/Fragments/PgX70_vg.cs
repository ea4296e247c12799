/*
 * Offers two image buttons that each open a fixed PDF address through an ACTION_VIEW intent. The
 * system picks a viewer or browser for it. OnCreateView inflates the layout and wires both
 * buttons, and nothing else is kept between calls.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

namespace WELVONOR.Fragments
{
    public class PgX70_vg : AndroidX.Fragment.App.Fragment
    {
        ImageButton emergencyguide;
        ImageButton multimediaguide;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot stays false; the fragment manager attaches the returned view.
            var view = inflater.Inflate(Resource.Layout.pgx70_vg, container, false);

            //  x70 emergency guide //
            emergencyguide = view.FindViewById<ImageButton>(Resource.Id.emergencyguide);
            emergencyguide.Click += emergencyguide_Click;

            //  x70 multimedia guide //
            multimediaguide = view.FindViewById<ImageButton>(Resource.Id.multimediaguide);
            // Both ids must exist in the layout, or FindViewById returns null and the subscription
            // throws.
            multimediaguide.Click += multimediaguide_Click;


            return view;
        }

        private void multimediaguide_Click(object sender, EventArgs e)
        {
            // ActionView with an https URI lets Android choose any app that handles web or PDF
            // links.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/x70/X70_Audio_Manual.pdf"));
            // If no app can handle the URI, StartActivity throws ActivityNotFoundException out of
            // this handler.
            StartActivity(intent);
        }

        private void emergencyguide_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/x70/X70_Jump_Start.pdf"));
            StartActivity(intent);
        }

     
    }
}
