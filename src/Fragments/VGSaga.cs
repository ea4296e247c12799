using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Droid;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Dialog = Android.App.Dialog;

namespace WELVONOR.Fragments
{
    
    /// <summary>
    /// Screen of dashboard warning lights. Each button in fragment_vgsaga opens its own dialog with
    /// the light's icon, a title and an explanation from string resources. The handlers differ only
    /// in the drawable, the string resource and the title.
    /// </summary>
    internal class VGSaga : Fragment
    {


        /// <summary>
        /// The view is built fresh each time the fragment's view is created, so the button lookups
        /// and Click subscriptions below are redone on every recreation and never carried over from
        /// an earlier view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot must stay false: the fragment manager adds the returned view to the
            // container itself, and a view that already has a parent throws when added again.
            View view = inflater.Inflate(Resource.Layout.fragment_vgsaga, container, false);
            // FindViewById returns null when an id is not in the inflated layout. Each button id
            // here must exist in fragment_vgsaga, or the matching Click subscription below throws
            // NullReferenceException.
            var testToast1 = view.FindViewById<Button>(Resource.Id.testToast1);
            var testToast2 = view.FindViewById<Button>(Resource.Id.testToast2);
            var testToast3 = view.FindViewById<Button>(Resource.Id.testToast3);
            var testToast4 = view.FindViewById<Button>(Resource.Id.testToast4);
            var testToast5 = view.FindViewById<Button>(Resource.Id.testToast5);
            var testToast6 = view.FindViewById<Button>(Resource.Id.testToast6);
            var testToast7 = view.FindViewById<Button>(Resource.Id.testToast7);
            var testToast8 = view.FindViewById<Button>(Resource.Id.testToast8);
            var testToast9 = view.FindViewById<Button>(Resource.Id.testToast9);
            var testToast10 = view.FindViewById<Button>(Resource.Id.testToast10);
            var testToast11 = view.FindViewById<Button>(Resource.Id.testToast11);
            var testToast12 = view.FindViewById<Button>(Resource.Id.testToast12);
            var testToast13 = view.FindViewById<Button>(Resource.Id.testToast13);
            var testToast14 = view.FindViewById<Button>(Resource.Id.testToast14);
            var testToast15 = view.FindViewById<Button>(Resource.Id.testToast15);
            var testToast16 = view.FindViewById<Button>(Resource.Id.testToast16);
            var testToast17 = view.FindViewById<Button>(Resource.Id.testToast17);
            var testToast18 = view.FindViewById<Button>(Resource.Id.testToast18);

            // Each button gets its own named handler, so button N opens the dialog defined in
            // testToastN_Click. Keep the pairing intact when reordering lights in the layout.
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

            // Returned unattached; the framework attaches it to the container.
            return view;
        }

        /// <summary>
        /// base.OnCreate must be called; Android throws SuperNotCalledException if a fragment
        /// lifecycle override skips it.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Left turn signal dialog. Every handler builds a new layout and dialog per click. A
        /// single inflated view cannot be shown twice, because a view may have only one parent and
        /// the second SetView would fail once the first dialog held it.
        /// </summary>
        void testToast1_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // Both lookups expect imageDialog and textDialog in dialog_layout_1; a missing id
            // makes the call chain throw NullReferenceException.
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.circlecheck);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.left_turn_signal_indicator);
            // The style argument themes only this dialog, overriding the activity's dialog theme.
            // Activity is the hosting context and is null once the fragment is detached, so this
            // needs an attached fragment.
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            // The title is a literal, while the body text comes from a string resource. Changing
            // one does not change the other.
            alertDialog.SetTitle("Left Turn Signal Indicator");
            // A neutral button is enough to close the dialog: AlertDialog dismisses itself after
            // any of its buttons' listeners run.
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            // Create applies everything set on the builder so far. Builder calls made after this
            // line would not reach this dialog.
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Seat belt warning dialog, built the same way as the left turn signal one.
        /// </summary>
        void testToast2_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // Icon and body text are set before SetView, so the dialog shows the filled-in layout
            // from the start.
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.sbw);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.seat_belt_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            // The title covers both the driver and the front passenger, as shown to the user.
            alertDialog.SetTitle("Seat Belt Warning (For the driver and front passenger)");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            // Each click creates and shows a separate dialog. Tapping again before closing stacks
            // a second one on top.
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// ESC OFF warning display dialog.
        /// </summary>
        void testToast3_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // esc_off and esc, used further down, are separate drawables for two different lights.
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.esc_off);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.esc_off_warning_display);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            // Title text for the ESC OFF display.
            alertDialog.SetTitle("ESC OFF (Electronic Stability Control Off) Warning Display");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// High beam indicator dialog.
        /// </summary>
        void testToast4_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.highbeamindicator);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.high_beam_indicator);
            // Same dialog theme as the other lights, so all dialogs look alike.
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("High Beam Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// SRS warning dialog.
        /// </summary>
        void testToast5_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.srs);
            // The body text comes from the srs_supplemental_restraint_system_warning resource, not
            // from the title literal.
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.srs_supplemental_restraint_system_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("SRS (Supplemental Restraint System) Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Right turn signal dialog, the counterpart of the left one in testToast1_Click.
        /// </summary>
        void testToast6_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.rightturnsignalindicator);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.right_turn_signal_indicator);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Right Turn Signal Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Low oil pressure warning dialog.
        /// </summary>
        void testToast7_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.lowoil);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.low_oil_pressure_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Low Oil Pressure Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Door-ajar warning dialog.
        /// </summary>
        void testToast8_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // The drawable is named dooroff while the string is door_ajar_warning_lamp. Names are
            // used as they stand in the resources.
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.dooroff);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.door_ajar_warning_lamp);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Door-ajar Warning Lamp");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// ABS warning dialog.
        /// </summary>
        void testToast9_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.abs);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.abs_anti_lock_braking_system_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("ABS Warning (Anti-lock Braking System)");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Low fuel warning dialog.
        /// </summary>
        void testToast10_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // The drawable name lowfluel must match the resource file name exactly, or
            // Resource.Drawable has no such member and the build fails.
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.lowfluel);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.low_fuel_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Low Fuel Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// CVT warning dialog. Unlike the others, this one looks up the views through a non-generic
        /// FindViewById and an explicit cast.
        /// </summary>
        void testToast11_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // An explicit cast of a null result yields null. A view of another type throws
            // InvalidCastException here instead of at first use.
            ImageView image1 = (ImageView)layout.FindViewById(Resource.Id.imageDialog);
            // imageDialog2 is looked up in the same dialog_layout_1 as imageDialog, so that layout
            // must declare it as an ImageView for the cast to succeed.
            ImageView image2 = (ImageView)layout.FindViewById(Resource.Id.imageDialog2);
            // Only the first image receives a drawable. The second keeps whatever the layout gives
            // it.
            image1.SetImageResource(Resource.Drawable.cvt);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.cvt_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            // Title text for the CVT dialog.
            alertDialog.SetTitle("CVT Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            Dialog dialog = alertDialog.Create();
            // Show must follow Create. The builder itself has no visible window.
            dialog.Show();
        }

        /// <summary>
        /// ECO indicator dialog.
        /// </summary>
        void testToast12_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.ecoindicator);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.eco_indicator);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("ECO Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Brake warning dialog.
        /// </summary>
        void testToast13_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.brake);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.brake_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Brake Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// ESC indicator dialog, distinct from the ESC OFF display in testToast3_Click.
        /// </summary>
        void testToast14_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.esc);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.esc_electronic_stability_control_indicator);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("ESC (Electronic Stability Control) Indicator");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Battery charge warning dialog.
        /// </summary>
        void testToast15_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.battery);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.battery_charge_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Battery Charge Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }

        /// <summary>
        /// Engine check warning dialog.
        /// </summary>
        void testToast16_Click(object sender, EventArgs e)
        {
            // 1. Instantiate an <see cref="AlertDialog.Builder"/> with its constructor
            View layout = LayoutInflater.Inflate(Resource.Layout.dialog_layout_1, null);
            // The body text comes from engine_check_warning. Titles and body texts are kept
            // separately, so both need updating for a wording change.
            layout.FindViewById<ImageView>(Resource.Id.imageDialog).SetImageResource(Resource.Drawable.engine);
            layout.FindViewById<TextView>(Resource.Id.textDialog).SetText(Resource.String.engine_check_warning);
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity, Resource.Style.dialogwarningtheme);

            // 2. Chain together various setter methods to set the dialog characteristics
            alertDialog.SetView(layout);
            alertDialog.SetTitle("Engine Check Warning");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                // Ok button click task  
                alertDialog.Dispose();
            });
            Dialog dialog = alertDialog.Create();

            // 3. Get the <see cref="AlertDialog"/> from <see cref="AlertDialog.Builder.create()"/>
            dialog.Show();
        }
    }
}
