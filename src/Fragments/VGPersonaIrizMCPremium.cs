/*
 * Shows a panel of 23 buttons, each opening a dialog that explains one dashboard warning or
 * indicator light, as the dialog titles name them. OnCreateView inflates the panel and wires each
 * btnHelloN button to the handler with the same number. Every handler follows one pattern: inflate
 * the shared dialog_view layout, fill its shine image and txt_msg text from integer resource ids,
 * then build and show a titled AlertDialog with an OK button. Two handlers also fill a second
 * image, shine2. Handlers share no state, and all of them need the fragment to be attached to an
 * activity.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;
using Newtonsoft.Json;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Has no fields: every dialog is built from scratch inside its click handler, so nothing
    /// carries over between clicks or across a recreated view.
    /// </summary>
    class VGPersonaIrizMCPremium : Fragment
    {
        /// <summary>
        /// Runs whenever the fragment needs a view, after OnCreate. The click handlers can only
        /// fire once this has returned a view with its buttons wired.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment machinery adds the returned view to
            // container itself. Passing true would return the container instead, and the view
            // would be added twice. The container is still passed so the root's layout parameters
            // are resolved against it.
            View v = inflater.Inflate(Resource.Layout.vg_persona_iriz_mc_premium_main, container, false);
            // Each FindViewById must find a Button with that id in
            // vg_persona_iriz_mc_premium_main. A missing id returns null and the Click
            // subscription throws NullReferenceException, so adding or removing a button means
            // changing both the layout and this list. Button N is wired to handler N: for example,
            // btnHello7 opens the High Beam Indicator dialog.
            v.FindViewById<Button>(Resource.Id.btnHello1).Click += testToast1_Click;
            v.FindViewById<Button>(Resource.Id.btnHello2).Click += testToast2_Click;
            v.FindViewById<Button>(Resource.Id.btnHello3).Click += testToast3_Click;
            v.FindViewById<Button>(Resource.Id.btnHello4).Click += testToast4_Click;
            v.FindViewById<Button>(Resource.Id.btnHello5).Click += testToast5_Click;
            v.FindViewById<Button>(Resource.Id.btnHello6).Click += testToast6_Click;
            v.FindViewById<Button>(Resource.Id.btnHello7).Click += testToast7_Click;
            v.FindViewById<Button>(Resource.Id.btnHello8).Click += testToast8_Click;
            v.FindViewById<Button>(Resource.Id.btnHello9).Click += testToast9_Click;
            v.FindViewById<Button>(Resource.Id.btnHello10).Click += testToast10_Click;
            v.FindViewById<Button>(Resource.Id.btnHello11).Click += testToast11_Click;
            // Subscriptions are made on freshly inflated buttons, so a recreated view does not
            // pile up duplicate handlers on the same button.
            v.FindViewById<Button>(Resource.Id.btnHello12).Click += testToast12_Click;
            v.FindViewById<Button>(Resource.Id.btnHello13).Click += testToast13_Click;
            v.FindViewById<Button>(Resource.Id.btnHello14).Click += testToast14_Click;
            v.FindViewById<Button>(Resource.Id.btnHello15).Click += testToast15_Click;
            v.FindViewById<Button>(Resource.Id.btnHello16).Click += testToast16_Click;
            v.FindViewById<Button>(Resource.Id.btnHello17).Click += testToast17_Click;
            v.FindViewById<Button>(Resource.Id.btnHello18).Click += testToast18_Click;
            v.FindViewById<Button>(Resource.Id.btnHello19).Click += testToast19_Click;
            // btnHello20 and btnHello21 lead to the only handlers that also fill the second image,
            // shine2.
            v.FindViewById<Button>(Resource.Id.btnHello20).Click += testToast20_Click;
            v.FindViewById<Button>(Resource.Id.btnHello21).Click += testToast21_Click;
            v.FindViewById<Button>(Resource.Id.btnHello22).Click += testToast22_Click;
            v.FindViewById<Button>(Resource.Id.btnHello23).Click += testToast23_Click;
            // The returned view becomes the fragment's View. This class keeps no field referring
            // to it, and the buttons are reached only through the handlers wired above.
            return v;
        }
        /// <summary>
        /// Only forwards to the base class; nothing is restored from savedInstanceState here.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Shows the Left Turn Signal Indicator dialog for btnHello1. Every other handler repeats
        /// these steps, so the notes here hold for the rest.
        /// </summary>
        void testToast1_Click(object sender, EventArgs e)
        {
            // LayoutInflater here is the fragment's own property, not the inflater parameter of
            // OnCreateView. Inflating with a null root means the root element's layout parameters
            // are not applied; the dialog sizes the view itself once it is handed over through
            // SetView.
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            // shine must exist in dialog_view as an ImageView; otherwise img is null and the next
            // call throws.
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            // The literal is passed where SetImageResource expects a drawable resource id, so it
            // shows the intended picture only while that id matches a drawable in the app's
            // resources.
            img.SetImageResource(2131231049);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            // SetText with an int looks the value up as a string resource. An id that names no
            // string makes Android throw Resources.NotFoundException when the click runs.
            txt_msg.SetText(2131689898);
            // this.Activity is null once the fragment is detached, so the builder can only be made
            // while the fragment is attached. MyAlertDialogStyle is applied as the dialog theme.
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            // SetView must come before Show, because the builder reads its settings when the
            // dialog is created.
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Left Turn Signal Indicator");
            // AlertDialog dismisses itself after any of its buttons is pressed, so this lambda
            // does not close anything. It only disposes the managed builder wrapper it captured.
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            // Show creates a new dialog from the builder and displays it. It returns at once, so
            // the handler ends while the dialog stays on screen until OK is pressed or it is
            // otherwise dismissed.
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello2 opens the SRS warning dialog, built with the first handler's steps but a
        /// different image id, text id and title.
        /// </summary>
        void testToast2_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231186);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689907);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("SRS (Supplemental Restraint System) Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello3 opens the seat belt warning dialog. Its long title is passed as a plain
        /// string, and the dialog's title area decides how it is laid out.
        /// </summary>
        void testToast3_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231172);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689906);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Seat Belt Warning (For the driver and front passenger)");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello4 opens the rear fog lamp dialog. Only the three values passed to
        /// SetImageResource, SetText and SetTitle set it apart from its neighbours.
        /// </summary>
        void testToast4_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231159);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689904);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Rear Fog Lamp Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello5 opens the front fog lamp dialog, whose title string is displayed exactly as
        /// written.
        /// </summary>
        void testToast5_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230935);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689892);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Front Fog  Lamp Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello6 opens the position and low beam light dialog. A single image covers both
        /// lights here, unlike the two-image handlers further down.
        /// </summary>
        void testToast6_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231146);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689902);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Position Light/Low Beam Light Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello7 opens the high beam dialog. The dialog view is inflated anew on each click, so
        /// repeated taps never reuse a view already attached to an earlier dialog.
        /// </summary>
        void testToast7_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230946);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689895);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("High Beam Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello8 opens the brake warning dialog. Each tap builds its own builder and dialog, so
        /// two quick taps stack two dialogs.
        /// </summary>
        void testToast8_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230832);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689881);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Brake Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello9 opens the right turn signal dialog, the counterpart of the first handler with
        /// its own image and text ids.
        /// </summary>
        void testToast9_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231160);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689905);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Right Turn Signal Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello10 opens the battery charge warning dialog. The title is a plain string set on
        /// the builder, while the message body comes from a string resource, so only the body goes
        /// through the app's resource lookup for the current configuration.
        /// </summary>
        void testToast10_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230827);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689880);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Battery Charge Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello11 opens the low oil pressure dialog. As in every handler, sender and the event
        /// arguments are ignored, so the handler cannot tell which button raised it and relies on
        /// the one-to-one wiring in OnCreateView.
        /// </summary>
        void testToast11_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231126);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689901);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Low Oil Pressure Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello12 opens the engine check warning dialog. Like all the others it uses the shared
        /// dialog_view layout, so changing that layout's ids affects every handler at once.
        /// </summary>
        void testToast12_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230892);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689887);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Engine Check Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello13 opens the front parking sensor dialog. Only the shine image is set; shine2
        /// keeps whatever the dialog_view layout gives it.
        /// </summary>
        void testToast13_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230936);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689893);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Front Parking Sensor");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello14 opens the rear defogger dialog. Its text id and image id are independent
        /// literals, not derived from the button number.
        /// </summary>
        void testToast14_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231158);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689903);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Rear Defogger Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello15 opens the CVT fault dialog. The neutral OK button is the only button these
        /// dialogs offer.
        /// </summary>
        void testToast15_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230893);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689882);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("CVT Fault");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello16 opens the CVT overheat dialog. It shares no data with the CVT fault handler;
        /// each carries its own literals.
        /// </summary>
        void testToast16_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230871);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689883);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("CVT Overheat");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello17 opens the ABS warning dialog. The themed builder is created from the host
        /// activity rather than a stored context, so it follows whichever activity the fragment is
        /// attached to at click time.
        /// </summary>
        void testToast17_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230805);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689875);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("ABS Warning (Anti-lock Braking System)");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello18 opens the ESC indicator dialog. The title goes to the dialog's own title
        /// area, outside the inflated view.
        /// </summary>
        void testToast18_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230897);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689891);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("ESC (Electronic Stability Control) Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello19 opens the ESC OFF warning display dialog. It is separate from the ESC
        /// indicator handler above and uses a different image and text.
        /// </summary>
        void testToast19_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230896);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689890);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("ESC OFF (Electronic Stability Control Off) Warning Display");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello20 opens the EPS warning dialog, one of two handlers that fill both image slots.
        /// </summary>
        void testToast20_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            // shine2 is looked up in the same inflated view. It must be an ImageView in
            // dialog_view, or the SetImageResource call on it throws.
            ImageView img2 = vg.FindViewById<ImageView>(Resource.Id.shine2);
            img.SetImageResource(2131230894);
            // The second picture is set with its own literal id, so this dialog shows two images
            // placed as dialog_view arranges them.
            img2.SetImageResource(2131230895);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689889);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("EPS (Electric Power Steering) Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello21 opens the auto cruise dialog, the other handler that fills shine2 as well as
        /// shine.
        /// </summary>
        void testToast21_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            ImageView img2 = vg.FindViewById<ImageView>(Resource.Id.shine2);
            img.SetImageResource(2131230822);
            // The order of these two calls makes no difference, since they target separate
            // ImageViews.
            img2.SetImageResource(2131230821);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689878);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Auto Cruise Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello22 opens the ECO indicator dialog, a single-image dialog like most of the
        /// handlers.
        /// </summary>
        void testToast22_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131230886);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689886);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("ECO Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
        /// <summary>
        /// btnHello23 opens the low fuel warning dialog, the last button wired in OnCreateView.
        /// </summary>
        void testToast23_Click(object sender, EventArgs e)
        {
            View vg = LayoutInflater.Inflate(Resource.Layout.dialog_view, null);
            ImageView img = vg.FindViewById<ImageView>(Resource.Id.shine);
            img.SetImageResource(2131231058);
            TextView txt_msg = vg.FindViewById<TextView>(Resource.Id.txt_msg);
            txt_msg.SetText(2131689899);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity, Resource.Style.MyAlertDialogStyle);
            alertDialog.SetView(vg);
            alertDialog.SetTitle("Low Fuel Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Disposing the builder only releases its managed wrapper. The dialog that Show
                // returned is a separate object and is closed by the button press itself.
                alertDialog.Dispose();
            });
            alertDialog.Show();
        }
    }
}
