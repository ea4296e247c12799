/*
 * Has a single button that opens a fixed quick-guide PDF address through an ACTION_VIEW intent.
 * OnCreateView inflates the layout and wires only that button.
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
    public class Pgpersona_quickstartguide : AndroidX.Fragment.App.Fragment
    {
        Button ButtonQuickGuide;
        Button ButtonStandard2019;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the view.
            var view = inflater.Inflate(Resource.Layout.pgpersona_quickstartguide, container, false);

            //--Button Quick Guide--//

            ButtonQuickGuide = view.FindViewById<Button>(Resource.Id.buttonquickguide);
            // The layout must contain buttonquickguide, or FindViewById returns null and this line
            // throws.
            ButtonQuickGuide.Click += ButtonQuickGuide_Click;

            return view;
        }

       
       
        /// <summary>
        /// If no app can handle the link, StartActivity throws ActivityNotFoundException.
        /// </summary>
        private void ButtonQuickGuide_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/2022_PERSONAMC2_QuickGuide.pdf"));
            StartActivity(intent);
        }
    }
}
