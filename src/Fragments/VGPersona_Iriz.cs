/*
 * Builds a screen of buttons and, when one is tapped, shows a themed dialog that explains one
 * dashboard indicator with its icon and a text. OnCreateView inflates the fragment's layout and
 * wires each of its 21 buttons to its own click handler. Every handler then follows the same path:
 * inflate the shared dialog_popup layout, put a drawable into image_1 and a string resource into
 * text_1, wrap that view in an AppCompat AlertDialog with a literal title and an OK button, and
 * show it. No state is kept between clicks, so each tap builds a fresh view and a fresh dialog.
 */
using System;
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Holds no fields, so its only work is done in OnCreateView and the click handlers it
    /// registers, and nothing from one dialog carries over to the next.
    /// </summary>
    class VGPersona_Iriz: AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// The fragment manager calls this when the fragment needs its view and attaches the
        /// returned view itself. The button lookups run against the freshly inflated view because
        /// the fragment's View property is not yet set while this method runs.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to
            // container itself; container is passed only so the root's layout parameters are
            // resolved against it. Attaching here as well would give the view a parent twice.
            View child = inflater.Inflate(Resource.Layout.VGPersona_Iriz, container, false);

            // Every button id must exist in the VGPersona_Iriz layout: FindViewById returns null
            // for a missing id, and the Click subscription on the next line would then throw a
            // NullReferenceException and abort view creation.
            Button testToast1 = child.FindViewById<Button>(Resource.Id.testToast1);
            // Button testToastN is paired with testToastN_Click for N from 1 to 21, so adding a
            // button means adding both a lookup here and a matching handler below.
            testToast1.Click += testToast1_Click;

            Button testToast2 = child.FindViewById<Button>(Resource.Id.testToast2);
            testToast2.Click += testToast2_Click;

            Button testToast3 = child.FindViewById<Button>(Resource.Id.testToast3);
            testToast3.Click += testToast3_Click;

            Button testToast4 = child.FindViewById<Button>(Resource.Id.testToast4);
            testToast4.Click += testToast4_Click;

            Button testToast5 = child.FindViewById<Button>(Resource.Id.testToast5);
            testToast5.Click += testToast5_Click;

            Button testToast6 = child.FindViewById<Button>(Resource.Id.testToast6);
            testToast6.Click += testToast6_Click;

            Button testToast7 = child.FindViewById<Button>(Resource.Id.testToast7);
            testToast7.Click += testToast7_Click;

            Button testToast8 = child.FindViewById<Button>(Resource.Id.testToast8);
            testToast8.Click += testToast8_Click;

            Button testToast9 = child.FindViewById<Button>(Resource.Id.testToast9);
            testToast9.Click += testToast9_Click;

            Button testToast10 = child.FindViewById<Button>(Resource.Id.testToast10);
            testToast10.Click += testToast10_Click;

            Button testToast11 = child.FindViewById<Button>(Resource.Id.testToast11);
            testToast11.Click += testToast11_Click;

            Button testToast12 = child.FindViewById<Button>(Resource.Id.testToast12);
            testToast12.Click += testToast12_Click;

            Button testToast13 = child.FindViewById<Button>(Resource.Id.testToast13);
            testToast13.Click += testToast13_Click;

            Button testToast14 = child.FindViewById<Button>(Resource.Id.testToast14);
            testToast14.Click += testToast14_Click;

            Button testToast15 = child.FindViewById<Button>(Resource.Id.testToast15);
            testToast15.Click += testToast15_Click;

            Button testToast16 = child.FindViewById<Button>(Resource.Id.testToast16);
            testToast16.Click += testToast16_Click;

            Button testToast17 = child.FindViewById<Button>(Resource.Id.testToast17);
            testToast17.Click += testToast17_Click;

            Button testToast18 = child.FindViewById<Button>(Resource.Id.testToast18);
            testToast18.Click += testToast18_Click;

            Button testToast19 = child.FindViewById<Button>(Resource.Id.testToast19);
            testToast19.Click += testToast19_Click;

            Button testToast20 = child.FindViewById<Button>(Resource.Id.testToast20);
            testToast20.Click += testToast20_Click;

            Button testToast21 = child.FindViewById<Button>(Resource.Id.testToast21);
            testToast21.Click += testToast21_Click;
                        
            // A recreated view comes from a new call to this method, with new buttons and new
            // subscriptions, so handlers never stay attached to stale widgets.
            return child;
        }

        /// <summary>
        /// Adds nothing beyond the base call, which must stay: AndroidX Fragment checks that an
        /// override of OnCreate reaches the base implementation and throws a
        /// SuperNotCalledException otherwise.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Left turn signal dialog, and the template that the other handlers repeat with their own
        /// drawable, string and title.
        /// </summary>
        private void testToast1_Click(object sender, EventArgs e)
        {
            // Inflating with a null root gives a view with no parent, which the dialog can then
            // adopt through SetView. Any layout parameters declared on the root of dialog_popup
            // are dropped because there is no parent to resolve them against.
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            // Every handler writes its icon to the same image_1 id, so dialog_popup serves as one
            // shared template and each icon lands in the same slot.
            ImageView image1 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image1.SetImageResource(Resource.Drawable.VG_Iriz_LeftSignalIndicator);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            // The int overload of SetText takes a string resource id, so the body text is looked
            // up in resources, unlike the literal title set below.
            text.SetText(Resource.String.VG_Iriz_LeftSignal);

            // Activity supplies the context, which holds while the fragment is attached and its
            // buttons can be tapped. The second argument applies the AlertDialogTheme style
            // instead of the activity's default dialog theme.
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Left Turn Signal Indicator");
            // A neutral button closes the dialog on its own after this listener runs, so the
            // lambda dismisses nothing. It only disposes the builder wrapper that it captures from
            // the enclosing method. Its two parameters, the dialog and the button code, are not
            // read.
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            // Create builds the dialog from the settings applied so far, so every Set call has to
            // come before it; builder changes made afterwards would not reach the dialog shown
            // here.
            alertDialog.Create().Show();
     
        }

        /// <summary>
        /// SRS warning: pairs the VG_Iriz_RSWarning icon with the srs string resource.
        /// </summary>
        private void testToast2_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image2 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image2.SetImageResource(Resource.Drawable.VG_Iriz_RSWarning);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.srs);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("SRS (Supplemental Restraint System) Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// High beam dialog. Each tap inflates a new view and makes a new builder, so repeated taps
        /// never share widgets between dialogs.
        /// </summary>
        private void testToast3_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image3 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image3.SetImageResource(Resource.Drawable.VG_Iriz_HighBeamIndicator);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.high_beam);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("High Beam Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Battery charge warning: the icon comes from VG_Iriz_BatteryCharge, while the body text
        /// is read from the VG_Rio_BatteryCharge string resource.
        /// </summary>
        private void testToast4_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image4 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image4.SetImageResource(Resource.Drawable.VG_Iriz_BatteryCharge);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Rio_BatteryCharge);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Battery Charge Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });

            alertDialog.Create().Show();
        }

        /// <summary>
        /// Brake warning dialog, which pairs VG_Iriz_BrakeWarning with the VG_Iriz_BrakeSystem
        /// text.
        /// </summary>
        private void testToast5_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image5 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image5.SetImageResource(Resource.Drawable.VG_Iriz_BrakeWarning);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_BrakeSystem);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Brake Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
                alertDialog.Create().Show();
        }

        /// <summary>
        /// Engine coolant temperature dialog. The drawable and string ids are constants of the
        /// generated Resource class, so renaming a resource breaks the build rather than this
        /// method at run time.
        /// </summary>
        private void testToast6_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image6 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image6.SetImageResource(Resource.Drawable.VG_Iriz_EngineCoolantTemperatureWarning);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_EngineCoolant);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Engine Coolant Temperature Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Position light and low beam dialog: one title covers both lamps, with the icon taken
        /// from VG_Iriz_lowBeam and the text from VG_Iriz_Position.
        /// </summary>
        private void testToast7_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image7 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image7.SetImageResource(Resource.Drawable.VG_Iriz_lowBeam);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_Position);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Position Light/Low Beam Light Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }


        /// <summary>
        /// Right turn signal dialog, the right-side counterpart of testToast1_Click with its own
        /// icon and string.
        /// </summary>
        private void testToast8_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image8 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image8.SetImageResource(Resource.Drawable.VG_Iriz_RightTurnSignal);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_RightSignal);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Right Turn Signal Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// ESC indicator dialog; testToast10_Click shows the ESC OFF display with a different icon
        /// and text.
        /// </summary>
        private void testToast9_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image9 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image9.SetImageResource(Resource.Drawable.VG_Iriz_ESC);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_ESCIndicator);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ESC (Electronic Stability Control) Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// ESC OFF warning display dialog, which pairs VG_Iriz_ESCOff with the VG_Iriz_ESCOFF
        /// string.
        /// </summary>
        private void testToast10_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image10 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image10.SetImageResource(Resource.Drawable.VG_Iriz_ESCOff);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_ESCOFF);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ESC OFF (Electronic Stability Control Off) Warning Display");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// EPS warning dialog, the one handler that fills two image slots in dialog_popup rather
        /// than one.
        /// </summary>
        private void testToast11_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            // The generic FindViewById<ImageView> returns a typed view in one call, where the
            // other handlers cast the result of the non-generic lookup.
            var image11 = view.FindViewById<ImageView>(Resource.Id.image_1);
            // image_2 is looked up only here, so in every other dialog that slot keeps whatever
            // dialog_popup itself defines.
            var image12 = view.FindViewById<ImageView>(Resource.Id.image_2);

            image11.SetImageResource(Resource.Drawable.VG_Iriz_EPSO);
            image12.SetImageResource(Resource.Drawable.VG_Iriz_EPSC);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_EPS);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("EPS (Electric Power Steering) Warning");
            // The lambda names its second parameter o instead of l; as elsewhere, neither
            // parameter is read.
            alertDialog.SetNeutralButton("OK", (c, o) =>
            {
                alertDialog.Dispose();                
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// Front parking sensor dialog. Local names such as image14 do not follow the handler
        /// numbers; the slot is chosen by the image_1 id alone.
        /// </summary>
        private void testToast12_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image14 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image14.SetImageResource(Resource.Drawable.VG_Iriz_FrontParkingSonic);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_FrontParking);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Front Parking Sensor");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// ABS warning dialog, which pairs VG_Iriz_ABS with the VG_Iriz_ABSWarning text.
        /// </summary>
        private void testToast13_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image13 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image13.SetImageResource(Resource.Drawable.VG_Iriz_ABS);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_ABSWarning);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ABS Warning (Anti-lock Braking System)");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// Low fuel warning dialog, which pairs VG_Iriz_LowFuelWarning with the VG_Iriz_LowFuel
        /// text.
        /// </summary>
        private void testToast14_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image15 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image15.SetImageResource(Resource.Drawable.VG_Iriz_LowFuelWarning);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_LowFuel);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Low Fuel Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// ECO indicator dialog, which shows the VG_Iriz_ECOIndictor drawable with the
        /// VG_Iriz_EcoTeam string.
        /// </summary>
        private void testToast15_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image16 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image16.SetImageResource(Resource.Drawable.VG_Iriz_ECOIndictor);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_EcoTeam);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("ECO Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        /// <summary>
        /// Seat belt warning dialog: icon VG_Iriz_SealBelt and text VG_Iriz_SealBeltWarning, with a
        /// title that names the driver and front passenger.
        /// </summary>
        private void testToast16_Click(object sender, EventArgs e)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image17 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image17.SetImageResource(Resource.Drawable.VG_Iriz_SealBelt);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_SealBeltWarning);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Seat Belt Warning (For the driver and front passenger)");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// Front fog lamp dialog, which pairs VG_Iriz_FrontFogLamp with the VG_Iriz_FrontFog text.
        /// </summary>
        private void testToast17_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image18 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image18.SetImageResource(Resource.Drawable.VG_Iriz_FrontFogLamp);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_FrontFog);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Front Fog  Lamp Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// Rear fog lamp dialog, the rear counterpart of testToast17_Click, using
        /// VG_Iriz_RearFogLamp and VG_Iriz_RearFog.
        /// </summary>
        private void testToast18_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image19 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image19.SetImageResource(Resource.Drawable.VG_Iriz_RearFogLamp);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_RearFog);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Rear Fog Lamp Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// Engine check warning dialog, which pairs VG_Iriz_EngineCheckWarning with the
        /// VG_Iriz_EngineCheck text.
        /// </summary>
        private void testToast19_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image21 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image21.SetImageResource(Resource.Drawable.VG_Iriz_EngineCheckWarning);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_EngineCheck);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Engine Check Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
       }

        /// <summary>
        /// Low oil pressure warning dialog, which pairs VG_Iriz_LowOilPressureWarning with the
        /// VG_Iriz_OilPressure text.
        /// </summary>
        private void testToast20_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image20 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image20.SetImageResource(Resource.Drawable.VG_Iriz_LowOilPressureWarning);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_OilPressure);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Low Oil Pressure Warning");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        /// <summary>
        /// Rear defogger dialog. The drawable and the string share the name VG_Iriz_RearDefogger
        /// but live in separate nested Resource classes, so the two ids do not collide.
        /// </summary>
        private void testToast21_Click(object sender, EventArgs e)
        {

            View view = LayoutInflater.Inflate(Resource.Layout.dialog_popup, null);

            ImageView image22 = (ImageView)view.FindViewById(Resource.Id.image_1);
            image22.SetImageResource(Resource.Drawable.VG_Iriz_RearDefogger);

            TextView text = (TextView)view.FindViewById(Resource.Id.text_1);
            text.SetText(Resource.String.VG_Iriz_RearDefogger);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AlertDialogTheme);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Rear Defogger Indicator");
            alertDialog.SetNeutralButton("OK", (c, l) =>
            {
                alertDialog.Dispose();
            });
            // Show returns at once, so the handler ends while the dialog stays open until OK is
            // pressed or the dialog is cancelled.
            alertDialog.Create().Show();

        }
    }
}
