/*
 * Shows three buttons, and each opens its own fixed PDF address through an ACTION_VIEW intent. The
 * system chooses the app that displays the document. OnCreateView inflates the layout and attaches
 * one handler per button, and no other state is kept.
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
    public class Pgpersona_radioEManualExecutive : AndroidX.Fragment.App.Fragment
    {
        Button ButtonExecutiveNewVersion;
        Button ButtonExecutive;
        Button ButtonExecutive2022;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false; the fragment manager attaches the returned view.
            var view = inflater.Inflate(Resource.Layout.pgpersona_radioemanualexecutive, container, false);

            //--Button Executive 2019 Executive New Version--//

            ButtonExecutiveNewVersion = view.FindViewById<Button>(Resource.Id.buttonexecutivenewversion);
            // Each of the three ids must exist in the layout, or FindViewById returns null and the
            // subscription throws.
            ButtonExecutiveNewVersion.Click += ButtonExecutiveNewVersion_Click;

            //--Button Executive 2019--//

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.buttonexecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;

            //--Button Executive 2022--//

            ButtonExecutive2022 = view.FindViewById<Button>(Resource.Id.buttonexecutive2022);
            ButtonExecutive2022.Click += ButtonExecutive2022_Click;



            return view;
        }

        /// <summary>
        /// When no installed app can handle the URI, StartActivity throws
        /// ActivityNotFoundException.
        /// </summary>
        private void ButtonExecutive2022_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2022_PERSONAMC2_Executive_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern as ButtonExecutive2022_Click with a different address.
        /// </summary>
        private void ButtonExecutive_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2019_PERSONA_Executive_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern; this button's address is the one in the ButtonExecutiveNewVersion handler.
        /// </summary>
        private void ButtonExecutiveNewVersion_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2020_PERSONA_Executive_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }
    }
}
