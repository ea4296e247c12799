/*
 * Shows three buttons, and each opens its own fixed PDF address in an external app through an
 * ACTION_VIEW intent. OnCreateView inflates the layout and hooks up each button.
 * Pgiriz_radioEManual places this fragment in frame_layout.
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
    public class Pgiriz_radioEManualExecutive : AndroidX.Fragment.App.Fragment
    {
        Button ButtonExecutiveExecutive;
        Button ButtonExecutive;
        Button ButtonExecutive2022;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager attaches the view.
            var view = inflater.Inflate(Resource.Layout.pgiriz_radioemanualexecutive, container, false);

            //--Button Executive 2020--//

            ButtonExecutiveExecutive = view.FindViewById<Button>(Resource.Id.buttonexecutiveexecutive);
            // All three button ids must exist in the layout; a missing one makes FindViewById
            // return null and the subscription throw.
            ButtonExecutiveExecutive.Click += ButtonExecutiveExecutive_Click;

            //--Button Executive 2019--//

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.buttonexecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;


            //--Button Current Version Executive 2022--//

            ButtonExecutive2022 = view.FindViewById<Button>(Resource.Id.buttonexecutive2022);
            ButtonExecutive2022.Click += ButtonExecutive2022_Click;




            return view;
        }

        /// <summary>
        /// Android picks the app for the https URI; if none can handle it, StartActivity throws
        /// ActivityNotFoundException.
        /// </summary>
        private void ButtonExecutive2022_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/iriz/2022_IRIZMC2_Executive_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern as ButtonExecutive2022_Click with a different address.
        /// </summary>
        private void ButtonExecutive_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/iriz/2019_IRIZ_Executive_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern again; only the address differs.
        /// </summary>
        private void ButtonExecutiveExecutive_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/iriz/2020_IRIZ_Executive_InfotainmentSystemManual.pdf"));
            StartActivity(intent);
        }
    }
}
