/*
 * Drives one step of a multi-step test-drive form: it inflates its layout, wires two text views as
 * forward and back buttons, and each click replaces the fragment container's content with a new
 * step fragment. Both handlers add the change to the back stack, so the system back key returns
 * here after either click.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;


namespace WELVONOR.Fragments
{
    public class TestDriveForm2 : AndroidX.Fragment.App.Fragment
    {
        TextView tstnxt2, tstbck1;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view
            // itself.
            var view = inflater.Inflate(Resource.Layout.test_drive_form_2, container, false);

            tstnxt2 = view.FindViewById<TextView>(Resource.Id.tstNxt2);
            tstnxt2.Click += tstNxt2_Click;

            tstbck1 = view.FindViewById<TextView>(Resource.Id.tstBck1);
            tstbck1.Click += tstBck1_Click;

            return view;
        }

        void tstNxt2_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            TestDriveForm3 testDriveForm3 = new TestDriveForm3();
            // Replace removes whatever occupies fragment_container and shows a fresh
            // TestDriveForm3 with no state passed along.
            transaction.Replace(Resource.Id.fragment_container, testDriveForm3);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        void tstBck1_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            // Going back also builds a new instance and pushes another back-stack entry, so the
            // earlier step is recreated rather than restored.
            TestDriveForm testDriveForm = new TestDriveForm();
            transaction.Replace(Resource.Id.fragment_container, testDriveForm);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
