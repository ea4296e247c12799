/*
 * Lists four buttons, and each one opens a different PDF at a fixed web address. OnCreateView
 * inflates the layout and attaches one click handler per button. Every handler builds an
 * ACTION_VIEW intent for its address and hands it to StartActivity, so the system chooses the app
 * that displays it. Pgexora_radioEManual opens this screen from its underlined text link.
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
    public class Pgallmodels_radioEManual : AndroidX.Fragment.App.Fragment
    {
        Button ButtonStandardPersona;
        Button ButtonExecutiveExora;
        Button ButtonExecutiveStandardSaga;
        Button ButtonPremiumSaga;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager attaches the view; container only
            // supplies layout parameters.
            var view = inflater.Inflate(Resource.Layout.pgallmodels_radioemanual, container, false);

            //--Button Standard Persona--//

            ButtonStandardPersona = view.FindViewById<Button>(Resource.Id.buttonstandardpersona);
            // Each of the four ids must be present in the layout; a missing one makes FindViewById
            // return null and this line throw.
            ButtonStandardPersona.Click += ButtonStandardPersona_Click;

            //--Button Executive Exora--//

            ButtonExecutiveExora = view.FindViewById<Button>(Resource.Id.buttonexecutiveexora);
            ButtonExecutiveExora.Click += ButtonExecutiveExora_Click;

            //--Button Executive Standard Saga--//

            ButtonExecutiveStandardSaga = view.FindViewById<Button>(Resource.Id.buttonexecutivestandardsaga);
            ButtonExecutiveStandardSaga.Click += ButtonExecutiveStandardSaga_Click;

            //--Button Premium Saga--//

            ButtonPremiumSaga = view.FindViewById<Button>(Resource.Id.buttonpremiumsaga);
            ButtonPremiumSaga.Click += ButtonPremiumSaga_Click;

            return view;
        }

        /// <summary>
        /// Builds a view intent for a fixed address and leaves it to the system to resolve a
        /// handler.
        /// </summary>
        private void ButtonExecutiveExora_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/exora/EXORA.pdf"));
            // If no installed app can handle the URI, StartActivity throws
            // ActivityNotFoundException.
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern as the other handlers; only the address differs.
        /// </summary>
        private void ButtonStandardPersona_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/persona/Persona_Radio.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern as the other handlers; only the address differs.
        /// </summary>
        private void ButtonExecutiveStandardSaga_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/saga/NEW_SAGA_EXECUTIVE_STANDARD.pdf"));
            StartActivity(intent);
        }

        /// <summary>
        /// Same pattern as the other handlers; only the address differs.
        /// </summary>
        private void ButtonPremiumSaga_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://manuals.example/gallery/saga/NEW_SAGA_PREMIUM.pdf"));
            StartActivity(intent);
        }
    }
}
