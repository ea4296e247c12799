/*
 * Shows two buttons, and each opens a fixed PDF address in an external app through an ACTION_VIEW
 * intent. OnCreateView inflates the layout and attaches the two click handlers. No other state is
 * kept.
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
    public class Pgpersona_radioEManualStandard : AndroidX.Fragment.App.Fragment
    {
        Button ButtonStandard2022;
        Button ButtonStandard2019;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false; the fragment manager attaches the returned view.
            var view = inflater.Inflate(Resource.Layout.pgpersona_radioemanualstandard, container, false);

            //--Button Standard2022--//

            ButtonStandard2022 = view.FindViewById<Button>(Resource.Id.buttonstandard2022);
            // Both button ids must be present in the layout, or FindViewById returns null and the
            // subscription throws.
            ButtonStandard2022.Click += ButtonStandard2022_Click;

            //--Button Standard 2019--//

            ButtonStandard2019 = view.FindViewById<Button>(Resource.Id.button2019standard);
            ButtonStandard2019.Click += ButtonStandard2019_Click;

            return view;
        }

        /// <summary>
        /// If no app can handle the URI, StartActivity throws ActivityNotFoundException.
        /// </summary>
        private void ButtonStandard2019_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2019_PERSONA_Standard_InfotainmentSystemManual.pdf"));
            StartActivity(intent);

        }

        /// <summary>
        /// Same pattern as ButtonStandard2019_Click, with a different address.
        /// </summary>
        private void ButtonStandard2022_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2022_PERSONAMC2_Standard_InfotainmentSystemManual.pdf"));
            StartActivity(intent);

        }
    }
}
