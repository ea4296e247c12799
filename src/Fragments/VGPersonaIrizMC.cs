/*
 * Shows a screen of 23 buttons, one per dashboard warning or indicator light, and opens an
 * explanatory dialog when any of them is tapped. OnCreateView inflates the layout, looks up each
 * button by its resource id and subscribes a dedicated click handler. Every handler follows the
 * same steps: inflate a fresh popup layout, put one or two drawables and a string resource into
 * it, wrap it in a themed AppCompat AlertDialog with a fixed title and a single OK button, and
 * show it. Handlers share no state with each other, and each dialog is built from scratch on every
 * tap.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Its only work is wiring the buttons in its layout to popup dialogs. It holds no fields, so
    /// nothing survives between taps or view recreations.
    /// </summary>
    class VGPersonaIrizMC : AndroidX.Fragment.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false because the fragment machinery adds the returned
            // view to the container itself; passing true would give the view a parent before the
            // fragment tries to add it.
            var view = inflater.Inflate(Resource.Layout.cluster_persona_iriz, container, false);
            // The casts assume each id exists in cluster_persona_iriz and names a Button. A
            // missing id yields null, and the subscription below then throws
            // NullReferenceException. An id on another view type makes the cast throw
            // InvalidCastException.
            var testToast1 = (Button)view.FindViewById(Resource.Id.turnSignalLeft);
            var testToast2 = (Button)view.FindViewById(Resource.Id.srs);
            var testToast3 = (Button)view.FindViewById(Resource.Id.seatbelt);
            var testToast4 = (Button)view.FindViewById(Resource.Id.rearFogLamp);
            var testToast5 = (Button)view.FindViewById(Resource.Id.frontFogLamp);
            var testToast6 = (Button)view.FindViewById(Resource.Id.positionLightAndLowBeamLight);
            var testToast7 = (Button)view.FindViewById(Resource.Id.highBeam);
            var testToast8 = (Button)view.FindViewById(Resource.Id.brakeWarning);
            var testToast9 = (Button)view.FindViewById(Resource.Id.turnSignalRight);
            var testToast10 = (Button)view.FindViewById(Resource.Id.chargeWarning);
            var testToast11 = (Button)view.FindViewById(Resource.Id.oilPressure);
            var testToast12 = (Button)view.FindViewById(Resource.Id.engineCheck);
            var testToast13 = (Button)view.FindViewById(Resource.Id.frontSensor);
            var testToast14 = (Button)view.FindViewById(Resource.Id.rearDegogger);
            var testToast15 = (Button)view.FindViewById(Resource.Id.cvtFault);
            var testToast16 = (Button)view.FindViewById(Resource.Id.cvtOverheat);
            var testToast17 = (Button)view.FindViewById(Resource.Id.abs);
            var testToast18 = (Button)view.FindViewById(Resource.Id.esc);
            var testToast19 = (Button)view.FindViewById(Resource.Id.escOff);
            var testToast20 = (Button)view.FindViewById(Resource.Id.eps);
            var testToast21 = (Button)view.FindViewById(Resource.Id.autoCruise);
            var testToast22 = (Button)view.FindViewById(Resource.Id.eco);
            var testToast23 = (Button)view.FindViewById(Resource.Id.lowFuel);
            // Handlers are attached to the view just inflated, so each newly created view gets
            // exactly one subscription per button rather than accumulating them.
            testToast1.Click += testToast1_Click;
            testToast2.Click += testToast2_Click;
            testToast3.Click += testToast3_Click;
            testToast4.Click += testToast4_Click;
            testToast5.Click += testToast5_Click;
            testToast6.Click += testToast6_Click;
            testToast7.Click += testToast7_Click;
            testToast8.Click += testToast8_Click;
            testToast9.Click += testToast9_Click;
            testToast10.Click += testToast10_Click;
            testToast11.Click += testToast11_Click;
            testToast12.Click += testToast12_Click;
            testToast13.Click += testToast13_Click;
            testToast14.Click += testToast14_Click;
            testToast15.Click += testToast15_Click;
            testToast16.Click += testToast16_Click;
            testToast17.Click += testToast17_Click;
            testToast18.Click += testToast18_Click;
            testToast19.Click += testToast19_Click;
            testToast20.Click += testToast20_Click;
            testToast21.Click += testToast21_Click;
            testToast22.Click += testToast22_Click;
            testToast23.Click += testToast23_Click;
            return view;
        }


        /// <summary>
        /// Adds nothing to the base call; all setup lives in OnCreateView, which runs each time the
        /// fragment's view is created.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        #region pop up

        /// <summary>
        /// Every handler below copies this one: it inflates a new cluster_findlayout on each tap,
        /// fills it for the left turn signal, and shows it in a dialog. A view can have only one
        /// parent, so a fresh popup view per dialog is needed; reusing one across dialogs would
        /// fail when the second dialog attaches it.
        /// </summary>
        private void testToast1_Click(object sender, EventArgs e)
        {
            // Null root, because AlertDialog places the popup into its own content area once
            // SetView is applied; as a result, the layout attributes on the popup's root element
            // are not applied at inflation.
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            // imageViewPopup and titlePopup must exist in cluster_findlayout. This handler leaves
            // the second image slot, imageViewPopup1, at its layout default; only the EPS and auto
            // cruise handlers fill it.
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.left_indicator);
            title.SetText(Resource.String.left_turn);
            // Activity is the fragment's host, and MyAlertDialogTheme styles the dialog. A new
            // builder per tap means no settings carry over from one dialog to the next.
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            // The dialog title is a hard-coded string, while the text inside the popup comes from
            // a string resource, so only the latter can follow resource qualifiers such as locale.
            alertDialog.SetTitle("Left Turn Signal Indicator");
            // AlertDialog dismisses itself when any of its buttons is pressed, so this delegate
            // closes nothing itself.
            alertDialog.SetNeutralButton("OK", delegate
            {
                // Runs after the dialog was created from this builder, so releasing the builder's
                // managed peer here does not take down the dialog being shown.
                alertDialog.Dispose();
            });
            // Create must come after every setter, because the dialog is built from the builder's
            // state at that moment; setters called on the builder afterwards would not reach the
            // dialog already shown.
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Follows the same flow, bound to the srs button: it shows drawable srs1 with the srs
        /// string, titled as the supplemental restraint system warning. The drawable name differs
        /// from the string name, so renaming either resource means editing this pair separately.
        /// </summary>
        private void testToast2_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.srs1);
            title.SetText(Resource.String.srs);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("SRS (Supplemental Restraint System) Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Seat belt popup: the seatbelt drawable and string share one name here. The title states
        /// that the warning covers both the driver and the front passenger.
        /// </summary>
        private void testToast3_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.seatbelt);
            title.SetText(Resource.String.seatbelt);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Seat Belt Warning (For the driver and front passenger)");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Rear fog lamp popup, wired to the rearFogLamp button. Its image comes from
        /// rear_fog_lamp1, not from a drawable named exactly like the rear_fog_lamp string, which
        /// matters when adding or renaming resources.
        /// </summary>
        private void testToast4_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.rear_fog_lamp1);
            title.SetText(Resource.String.rear_fog_lamp);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Rear Fog Lamp Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Front fog lamp popup, wired to frontFogLamp, pairing the front_fog_lamp drawable and
        /// string. Because the title is a literal, changing its wording needs an edit here rather
        /// than in the string resources.
        /// </summary>
        private void testToast5_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.front_fog_lamp);
            title.SetText(Resource.String.front_fog_lamp);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Front Fog  Lamp Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// One button stands for two lights at once: positionLightAndLowBeamLight maps to a single
        /// combined drawable and string, position_lamp_low_beam_light_lamp, and the title names
        /// both lights.
        /// </summary>
        private void testToast6_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.position_lamp_low_beam_light_lamp);
            title.SetText(Resource.String.position_lamp_low_beam_light_lamp);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Position Light/Low Beam Light Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// High beam popup for the highBeam button; the drawable and string are both named
        /// high_beam. The popup layout is inflated again here rather than shared with other
        /// handlers, so no two dialogs ever hold the same view instance.
        /// </summary>
        private void testToast7_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.high_beam);
            title.SetText(Resource.String.high_beam);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("High Beam Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Brake warning popup: brake_warning supplies both the image and the body text. The dialog
        /// has only a neutral button, so there is no positive or negative choice to react to;
        /// closing it is its only outcome.
        /// </summary>
        private void testToast8_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.brake_warning);
            title.SetText(Resource.String.brake_warning);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Brake Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Mirror of the left turn handler for turnSignalRight, using the right_indicator drawable
        /// and the right_turn string.
        /// </summary>
        private void testToast9_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.right_indicator);
            title.SetText(Resource.String.right_turn);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Right Turn Signal Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Bound to chargeWarning, but the resources it loads are named battery_charge_warning, so
        /// searching for the button id alone will not find the drawable or string it shows.
        /// </summary>
        private void testToast10_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.battery_charge_warning);
            title.SetText(Resource.String.battery_charge_warning);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Battery Charge Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Low oil pressure popup using the oil_pressure drawable and string. The title adds the
        /// word Low, which the resource names do not carry.
        /// </summary>
        private void testToast11_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.oil_pressure);
            title.SetText(Resource.String.oil_pressure);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Low Oil Pressure Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Engine check popup driven by the engineCheck button, loading engine_check for both the
        /// image and the text.
        /// </summary>
        private void testToast12_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.engine_check);
            title.SetText(Resource.String.engine_check);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Engine Check Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Front parking sensor popup: the frontSensor button maps to front_sensor resources, and
        /// the title spells out the parking purpose that the ids leave implicit.
        /// </summary>
        private void testToast13_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.front_sensor);
            title.SetText(Resource.String.front_sensor);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Front Parking Sensor");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Rear defogger popup. The button id, drawable and string all use the rear_degogger /
        /// rearDegogger spelling as they stand, so they have to be renamed together; only the
        /// literal title reads Defogger.
        /// </summary>
        private void testToast14_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.rear_degogger);
            title.SetText(Resource.String.rear_degogger);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Rear Defogger Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// CVT fault popup, which shows the cvt_fault_red drawable. The drawable named cvt_fault is
        /// used by the overheat handler that follows, not by this one.
        /// </summary>
        private void testToast15_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.cvt_fault_red);
            title.SetText(Resource.String.cvt_fault);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("CVT Fault");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// CVT overheat popup: it pairs the cvt_fault drawable with the cvt_overheat string. The
        /// two CVT dialogs therefore differ in image (cvt_fault_red versus cvt_fault) and in text
        /// (their own string resources).
        /// </summary>
        private void testToast16_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.cvt_fault);
            title.SetText(Resource.String.cvt_overheat);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("CVT Overheat");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// ABS popup wired to the abs button. Its drawable constant is upper-case ABS while the
        /// string constant is lower-case abs, and C# treats these as distinct, case-sensitive
        /// names.
        /// </summary>
        private void testToast17_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.ABS);
            title.SetText(Resource.String.abs);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ABS Warning (Anti-lock Braking System)");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// ESC indicator popup for the esc button, using the esc drawable and string. It is
        /// separate from the ESC OFF handler below, which has its own button, image and text.
        /// </summary>
        private void testToast18_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.esc);
            title.SetText(Resource.String.esc);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ESC (Electronic Stability Control) Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// ESC OFF popup, reached through the escOff button. esc_off supplies both the image and
        /// the text, and the title calls it a warning display rather than an indicator.
        /// </summary>
        private void testToast19_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.esc_off);
            title.SetText(Resource.String.esc_off);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ESC OFF (Electronic Stability Control Off) Warning Display");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// One of two handlers that fill both image slots: imageViewPopup gets eps_red and
        /// imageViewPopup1 gets eps_green, so the popup shows both forms. Both ids must exist in
        /// cluster_findlayout, or the cast yields null and SetImageResource throws.
        /// </summary>
        private void testToast20_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image1 = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var image2 = (ImageView)view.FindViewById(Resource.Id.imageViewPopup1);
            image1.SetImageResource(Resource.Drawable.eps_red);
            image2.SetImageResource(Resource.Drawable.eps_green);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            title.SetText(Resource.String.eps);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("EPS (Electric Power Steering) Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// The second two-image handler: autocruise_green and autocruise2_green fill imageViewPopup
        /// and imageViewPopup1. The title is set after the images here; the order makes no
        /// difference, since every setter runs before Create.
        /// </summary>
        private void testToast21_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image1 = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var image2 = (ImageView)view.FindViewById(Resource.Id.imageViewPopup1);
            image1.SetImageResource(Resource.Drawable.autocruise_green);
            image2.SetImageResource(Resource.Drawable.autocruise2_green);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            title.SetText(Resource.String.autocruise);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Auto Cruise Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// ECO popup using eco_green. It fills only the first image slot, so the second keeps
        /// whatever the layout defines.
        /// </summary>
        private void testToast22_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.eco_green);
            title.SetText(Resource.String.eco);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ECO Indicator");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Last handler, for lowFuel: it shows the low_fuel_zone drawable and string under a low
        /// fuel warning title. Adding another warning needs a button id in the layout, a lookup and
        /// subscription in OnCreateView, and a handler shaped like this one.
        /// </summary>
        private void testToast23_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.cluster_findlayout, null);
            var image = (ImageView)view.FindViewById(Resource.Id.imageViewPopup);
            var title = (TextView)view.FindViewById(Resource.Id.titlePopup);
            image.SetImageResource(Resource.Drawable.low_fuel_zone);
            title.SetText(Resource.String.low_fuel_zone);
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyAlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Low Fuel Warning");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }
        #endregion
    }
}
