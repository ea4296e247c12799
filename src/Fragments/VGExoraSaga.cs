/*
 * Shows a screen of buttons, each of which opens a themed dialog describing one dashboard
 * indicator. OnCreateView inflates the screen layout and wires its 24 buttons to 24 click
 * handlers, one handler per button. Each handler inflates the shared custom layout, puts a
 * drawable into its image view and a string resource into its text view, then wraps that view in
 * an AppCompat alert dialog with a hard-coded title and a single OK button. The handlers share no
 * state, since each click builds a fresh view, builder and dialog. The only required order is that
 * OnCreateView has run before any button can be clicked.
 */
using System;

using Android.OS;

using Android.Views;
using Android.Widget;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The fragment has no fields. Everything it shows is rebuilt from layout and resources on each
    /// view creation or click, so there is nothing to save or restore when it is recreated.
    /// </summary>
    class VGExoraSaga : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Builds the fragment's view and wires the buttons, then returns the inflated root for the
        /// fragment manager to attach to container.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to
            // container itself. Passing container still lets the layout root use its own layout
            // parameters. Passing true would give the view a parent early, and adding it again
            // would then throw.
            View view = inflater.Inflate(Resource.Layout.VigersExoraSaga, container, false);

            // Every id must exist in the inflated layout. A missing id makes FindViewById return
            // null, and the += then throws NullReferenceException. Handlers attach to freshly
            // inflated buttons, so recreating the view does not stack duplicate subscriptions on
            // one button. Button n maps to handler n; for example, testToast20 maps to
            // testToast20_Click.
            view.FindViewById<Button>(Resource.Id.testToast1).Click += testToast1_Click;
            view.FindViewById<Button>(Resource.Id.testToast2).Click += testToast2_Click;
            view.FindViewById<Button>(Resource.Id.testToast3).Click += testToast3_Click;
            view.FindViewById<Button>(Resource.Id.testToast4).Click += testToast4_Click;
            view.FindViewById<Button>(Resource.Id.testToast5).Click += testToast5_Click;
            view.FindViewById<Button>(Resource.Id.testToast6).Click += testToast6_Click;
            view.FindViewById<Button>(Resource.Id.testToast7).Click += testToast7_Click;
            view.FindViewById<Button>(Resource.Id.testToast8).Click += testToast8_Click;
            view.FindViewById<Button>(Resource.Id.testToast9).Click += testToast9_Click;
            view.FindViewById<Button>(Resource.Id.testToast10).Click += testToast10_Click;
            view.FindViewById<Button>(Resource.Id.testToast11).Click += testToast11_Click;
            view.FindViewById<Button>(Resource.Id.testToast12).Click += testToast12_Click;
            view.FindViewById<Button>(Resource.Id.testToast13).Click += testToast13_Click;
            view.FindViewById<Button>(Resource.Id.testToast14).Click += testToast14_Click;
            view.FindViewById<Button>(Resource.Id.testToast15).Click += testToast15_Click;
            view.FindViewById<Button>(Resource.Id.testToast16).Click += testToast16_Click;
            view.FindViewById<Button>(Resource.Id.testToast17).Click += testToast17_Click;
            view.FindViewById<Button>(Resource.Id.testToast18).Click += testToast18_Click;
            view.FindViewById<Button>(Resource.Id.testToast19).Click += testToast19_Click;
            view.FindViewById<Button>(Resource.Id.testToast20).Click += testToast20_Click;
            view.FindViewById<Button>(Resource.Id.testToast21).Click += testToast21_Click;
            view.FindViewById<Button>(Resource.Id.testToast22).Click += testToast22_Click;
            view.FindViewById<Button>(Resource.Id.testToast23).Click += testToast23_Click;
            view.FindViewById<Button>(Resource.Id.testToast24).Click += testToast24_Click;
            return view;
        }
        /// <summary>
        /// Only forwards to the base. No arguments or saved state are read here, so a null
        /// savedInstanceState has no effect.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }



        /// <summary>
        /// Acts as the template for all 24 handlers: inflate the shared layout, fill the image and
        /// text, build a themed dialog and show it. For button 1, the dialog is titled "Left Turn
        /// Signal Indicator" and shows left_turn_signal_icon above testToast1Text.
        /// </summary>
        void testToast1_Click(object sender, EventArgs e)
        {

            // The root is null because the view goes into a dialog rather than into this
            // fragment's hierarchy, so the dialog decides its size. A new view is inflated on
            // every click, so one view instance is never placed in two dialogs.
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            // warningImage and warningText must exist in CustomToastLayout, otherwise the cast
            // yields null and the next call throws. This handler leaves warningImage2 as the
            // layout defines it; only handlers 20 and 21 fill that slot.
            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.left_turn_signal_icon);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            // The int overload resolves the text from string resources, so the body follows the
            // resource configuration while the title below is a fixed literal.
            text.SetText(Resource.String.testToast1Text);

            // Activity is read at click time to supply the context, and AlertDialogTheme is the
            // style resource applied to the dialog.
            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Left Turn Signal Indicator");
            // A neutral button dismisses the dialog after its callback runs. The callback only
            // disposes the builder's managed wrapper, which has no further use once Create has
            // copied its settings.
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            // Create has to come after SetView, SetTitle and SetNeutralButton, because it builds
            // the dialog from whatever the builder holds at that moment. Show then displays the
            // dialog over the host activity.
            builder.Create().Show();
        }
        /// <summary>
        /// Same flow as testToast1_Click, pairing srsSymbol with testToast2Text under the SRS
        /// warning title. Only the drawable, string and title differ.
        /// </summary>
        void testToast2_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.srsSymbol);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast2Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("SRS (Supplemental Restraint System) Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 3 shows seatbeltWarning with testToast3Text, titled as the seat belt warning for
        /// the driver and front passenger.
        /// </summary>
        void testToast3_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.seatbeltWarning);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast3Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Seat Belt Warning (For the driver and front passenger)");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 4 shows rearFogLamp with testToast4Text. The dialog setup matches handler 1 step
        /// for step.
        /// </summary>
        void testToast4_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.rearFogLamp);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast4Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Rear Fog Lamp Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 5 shows frontFogLamp with testToast5Text. It uses the same layout as handler 4
        /// but a different drawable, string and title.
        /// </summary>
        void testToast5_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.frontFogLamp);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast5Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Front Fog  Lamp Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 6 shows lowbeamLightIndicator with testToast6Text, titled as the position light
        /// and low beam indicator.
        /// </summary>
        void testToast6_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.lowbeamLightIndicator);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast6Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Position Light/Low Beam Light Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 7 shows high_beam_indicator with testToast7Text.
        /// </summary>
        void testToast7_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.high_beam_indicator);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast7Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("High Beam Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 8 shows brakeWarning with testToast8Text under the title "Brake Warning".
        /// </summary>
        void testToast8_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.brakeWarning);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast8Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Brake Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 9 is the right-hand counterpart of handler 1, showing right_turn_signal_icon with
        /// testToast9Text.
        /// </summary>
        void testToast9_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.right_turn_signal_icon);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast9Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Right Turn Signal Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 10 shows battery_charge_warning with testToast10Text.
        /// </summary>
        void testToast10_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.battery_charge_warning);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast10Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Battery Charge Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 11 shows lowOilPressure with testToast11Text under the low oil pressure title.
        /// </summary>
        void testToast11_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.lowOilPressure);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast11Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Low Oil Pressure Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 12 shows engine_check_engine_warning with testToast12Text.
        /// </summary>
        void testToast12_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.engine_check_engine_warning);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast12Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Engine Check Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 13 shows frontParkingSensor with testToast13Text.
        /// </summary>
        void testToast13_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.frontParkingSensor);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast13Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Front Parking Sensor");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 14 shows rearDefoggerIndicator with testToast14Text.
        /// </summary>
        void testToast14_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.rearDefoggerIndicator);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast14Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Rear Defogger Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 15 shows cvtFault with testToast15Text under the title "CVT Fault".
        /// </summary>
        void testToast15_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.cvtFault);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast15Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("CVT Fault");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 16 shows cvtOverheat with testToast16Text. Its fixed title differs from handler
        /// 15's only in its last word.
        /// </summary>
        void testToast16_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.cvtOverheat);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast16Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("CVT Overheat");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 17 shows abs_warning with testToast17Text under the ABS warning title.
        /// </summary>
        void testToast17_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.abs_warning);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast17Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("ABS Warning (Anti-lock Braking System)");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 18 shows esc_indicator with testToast18Text. The ESC indicator and its OFF
        /// display (handler 19) are separate buttons with separate dialogs.
        /// </summary>
        void testToast18_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.esc_indicator);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast18Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("ESC (Electronic Stability Control) Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 19 shows esc_off_indicator with testToast19Text under the ESC OFF warning display
        /// title.
        /// </summary>
        void testToast19_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.esc_off_indicator);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast19Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("ESC OFF (Electronic Stability Control Off) Warning Display");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 20 is one of only two handlers that also fill the layout's second image slot. It
        /// puts eps_warning_left in warningImage and eps_warning_right in warningImage2, above
        /// testToast20Text.
        /// </summary>
        void testToast20_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            // warningImage2 must also exist in CustomToastLayout, otherwise the SetImageResource
            // call on image2 throws.
            ImageView image2 = (ImageView)view.FindViewById(Resource.Id.warningImage2);
            image.SetImageResource(Resource.Drawable.eps_warning_left);
            image2.SetImageResource(Resource.Drawable.eps_warning_right);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast20Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("EPS (Electric Power Steering) Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 21 is the other handler that uses both image slots. It sets autoSpeedCruise in
        /// the first and autoSpeedCruiseFlag in the second, with testToast21Text under the auto
        /// cruise title.
        /// </summary>
        void testToast21_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            ImageView image2 = (ImageView)view.FindViewById(Resource.Id.warningImage2);
            image.SetImageResource(Resource.Drawable.autoSpeedCruise);
            image2.SetImageResource(Resource.Drawable.autoSpeedCruiseFlag);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast21Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Auto Cruise Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 22 shows ecoIndicator with testToast22Text.
        /// </summary>
        void testToast22_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.ecoIndicator);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast22Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("ECO Indicator");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 23 shows lowfuelWarning with testToast23Text under the low fuel title.
        /// </summary>
        void testToast23_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.lowfuelWarning);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast23Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Low Fuel Warning");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            builder.Create().Show();
        }
        /// <summary>
        /// Button 24 shows the alarm drawable with testToast24Text. Adding another entry needs a
        /// button id in VigersExoraSaga, a drawable, a string resource, a handler shaped like this
        /// one and a matching += line in OnCreateView.
        /// </summary>
        void testToast24_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);

            ImageView image = (ImageView)view.FindViewById(Resource.Id.warningImage);
            image.SetImageResource(Resource.Drawable.alarm);
            TextView text = (TextView)view.FindViewById(Resource.Id.warningText);
            text.SetText(Resource.String.testToast24Text);

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);

            builder.SetView(view);
            builder.SetTitle("Alarm");
            builder.SetNeutralButton("OK", (c, l) =>
            {
                builder.Dispose();
            });

            // The dialog is not stored anywhere. A second click on any button opens another dialog
            // over one that is already showing.
            builder.Create().Show();
        }

    }

}
