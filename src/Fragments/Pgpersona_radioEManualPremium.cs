/*
 * Offers two buttons that each open a fixed PDF address in an external app through an ACTION_VIEW
 * intent. OnCreateView inflates the layout and wires both buttons, and nothing is kept beyond the
 * button fields.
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
    public class Pgpersona_radioEManualPremium : AndroidX.Fragment.App.Fragment
    {
        Button ButtonPremium2022;
        Button ButtonPremium2019;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager attaches the view.
            var view = inflater.Inflate(Resource.Layout.pgpersona_radioemanualpremium, container, false);

            //--Button Premium2022--//

            ButtonPremium2022 = view.FindViewById<Button>(Resource.Id.buttonpremium2022);
            // If the layout lacks this id, FindViewById returns null and this line throws.
            ButtonPremium2022.Click += ButtonPremium2022_Click;

            //--Button Premium 2019--//

            ButtonPremium2019 = view.FindViewById<Button>(Resource.Id.button2019premium);
            ButtonPremium2019.Click += ButtonPremium2019_Click;

            return view;
        }

        /// <summary>
        /// With no app able to handle the URI, StartActivity throws ActivityNotFoundException.
        /// </summary>
        private void ButtonPremium2019_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2019_PERSONA_Premium_InfotainmentSystemManual.pdf"));
            StartActivity(intent);

        }

        /// <summary>
        /// Same pattern as ButtonPremium2019_Click, with a different address.
        /// </summary>
        private void ButtonPremium2022_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2022_PERSONAMC2_Premium_InfotainmentSystemManual.pdf"));
            StartActivity(intent);

        }
    }
}
