/*
 * Shows a screen with two buttons that each pop up the same tips dialog and then replace this
 * screen with another fragment. Button2019Saga leads to VGExoraSaga and ButtonSaga leads to
 * VGSaga. OnCreateView inflates the layout and hooks both buttons. Each click handler builds the
 * dialog on the host Activity and commits a back-stacked replace into frame_layout. Because of the
 * back stack, Back brings the user here again.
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
    public class PgSaga_indicatorwarning : AndroidX.Fragment.App.Fragment
    {
        Button Button2019Saga;
        Button ButtonSaga;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Nothing is set up here; the buttons exist only once OnCreateView has inflated the
            // layout.
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing container with attachToRoot false gives correct layout parameters and leaves
            // attaching to the fragment manager.
            var view = inflater.Inflate(Resource.Layout.pgsaga_indicatorwarning, container, false);

            //--Button Saga2019--//

            Button2019Saga = view.FindViewById<Button>(Resource.Id.button2019saga);
            Button2019Saga.Click += Button2019Saga_Click;


            //--Button Saga--//

            ButtonSaga = view.FindViewById<Button>(Resource.Id.buttonActivesaga);
            // The layout must contain buttonActivesaga, or FindViewById returns null and this line
            // throws.
            ButtonSaga.Click += ButtonSaga_Click;

           

            return view;
        }

        /// <summary>
        /// The dialog is built and shown first, then the transaction is committed. Commit runs
        /// later, so the new fragment ends up under the open dialog.
        /// </summary>
        private void Button2019Saga_Click(object sender, EventArgs e)
        {
            var alertview = LayoutInflater.Inflate(Resource.Layout.layoutpgcustomdialog, null);
            var textview = (TextView)alertview.FindViewById(Resource.Id.txtdialog_thisdoesnot);
            // The string comes from the tipsdialog resource; the cast throws if
            // txtdialog_thisdoesnot is not a TextView.
            textview.SetText(Resource.String.tipsdialog);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.PgDialog);
            alertDialog.SetView(alertview);
            alertDialog.SetTitle("Tips");
            // A tap on OK dismisses the dialog by default and also disposes the builder wrapper.
            alertDialog.SetNeutralButton("OK", (c, o) => { alertDialog.Dispose(); });
            alertDialog.Create().Show();

            var transaction = this.FragmentManager.BeginTransaction();
            var newfragment = new VGExoraSaga();
            transaction.Replace(Resource.Id.frame_layout, newfragment);
            // Passing a null name means no named back stack state; a single Back press pops this
            // replace and restores this screen.
            transaction.AddToBackStack(null);
            transaction.Commit();


        }

        /// <summary>
        /// Identical to Button2019Saga_Click except that a VGSaga is placed in frame_layout.
        /// </summary>
        private void ButtonSaga_Click(object sender, EventArgs e)
        {
            var alertview = LayoutInflater.Inflate(Resource.Layout.layoutpgcustomdialog, null);
            var textview = (TextView)alertview.FindViewById(Resource.Id.txtdialog_thisdoesnot);
            textview.SetText(Resource.String.tipsdialog);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.PgDialog);
            alertDialog.SetView(alertview);
            alertDialog.SetTitle("Tips");
            alertDialog.SetNeutralButton("OK", (c, o) => { alertDialog.Dispose(); });
            alertDialog.Create().Show();

            var transaction = this.FragmentManager.BeginTransaction();
            var newfragment = new VGSaga();
            transaction.Replace(Resource.Id.frame_layout, newfragment);
            transaction.AddToBackStack(null);
            transaction.Commit();


        }



    }
}
