/*
 * Offers two buttons that open fixed PDF addresses in an external viewer. It also has an
 * underlined text link that swaps this screen for the all-models list. OnCreateView inflates the
 * layout, wires both buttons and the link, and styles the link. The link opens
 * Pgallmodels_radioEManual through a back-stacked fragment transaction, while the buttons use
 * ACTION_VIEW intents.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using static Android.Graphics.Paint;

namespace WELVONOR.Fragments
{
    public class Pgexora_radioEManual : AndroidX.Fragment.App.Fragment
    {
        Button ButtonPremium;
        Button ButtonExecutive;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false; the fragment manager attaches the returned view.
            var view = inflater.Inflate(Resource.Layout.pgexora_radioemanual, container, false);

            //--Button Premium Exora--//

            ButtonPremium = view.FindViewById<Button>(Resource.Id.buttonpremium);
            ButtonPremium.Click += ButtonPremium_Click;

            //--Button Executive Exora--//

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.buttonexecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;


            //--TextView Old Manual--//

            var oldmanual = view.FindViewById<TextView>(Resource.Id.textoldmanual);
            // The TextView is kept only in a local variable, because its click handler is all that
            // needs to outlive this method.
            oldmanual.Click += oldmanual_Click;
            // Assigning the property sets UnderlineText as the whole flag set, so any other paint
            // flags the TextView had are cleared.
            oldmanual.PaintFlags = PaintFlags.UnderlineText;

            return view;
        }

        private void oldmanual_Click(object sender, EventArgs e)
        {
            // The all-models list replaces this screen inside frame_layout. It is put on the
            // back stack so Back returns here.
            var transaction = this.FragmentManager.BeginTransaction();
            var newFragment = new Pgallmodels_radioEManual();
            transaction.Replace(Resource.Id.frame_layout, newFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Opens the address through ACTION_VIEW; with no app able to handle it, StartActivity
        /// throws ActivityNotFoundException.
        /// </summary>
        private void ButtonExecutive_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/exora/EXORA_EXECUTIVE.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same as ButtonExecutive_Click with a different address.
        /// </summary>
        private void ButtonPremium_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/exora/EXORA_PREMIUM.pdf"));
            StartActivity(intent);
        }
    }
}
