/*
 * Offers two buttons that each open a fixed PDF address through an ACTION_VIEW intent, so an
 * external app shows the document. OnCreateView inflates the layout and wires both buttons.
 * Pgiriz_radioEManual opens this screen.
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
using static Android.Graphics.Paint;

namespace WELVONOR.Fragments
{
    public class Pgiriz_radioEManualPremium : AndroidX.Fragment.App.Fragment
    {

        Button ButtonActive2022;
        Button ButtonPremium2019;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false; the fragment manager attaches the returned view.
            var view = inflater.Inflate(Resource.Layout.pgiriz_radioemanualpremium, container, false);


            //--Button Active Premium 2022--//

            ButtonActive2022 = view.FindViewById<Button>(Resource.Id.buttonactive2022);
            // If the layout lacks this id, FindViewById returns null and this line throws.
            ButtonActive2022.Click += ButtonActive2022_Click;

            //--Button Current Version Premium 2019--//

            ButtonPremium2019 = view.FindViewById<Button>(Resource.Id.button2019premium);
            ButtonPremium2019.Click += ButtonPremium2019_Click;

            return view;
        }

        /// <summary>
        /// With no app able to handle the URI, StartActivity throws ActivityNotFoundException.
        /// </summary>
        private void ButtonPremium2019_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/iriz/2019_IRIZ_Premium_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }

       

        /// <summary>
        /// Same pattern as ButtonPremium2019_Click, with a different address.
        /// </summary>
        private void ButtonActive2022_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/iriz/2022_IRIZMC2_Active_InfotainmentSystemManual.pdf"));
            StartActivity(intent);

        }
    }
}
