/*
 * Four fragments for the road tax and insurance screens. RoadTaxInsurance and Insurance each
 * inflate a layout with one button. A click replaces what fragment_container holds with
 * RoadTaxDetail or InsuranceDetail and records the change on the back stack, so Back returns to
 * the button screen. The two detail fragments only inflate a static layout and wire nothing.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using System;

namespace WELVONOR.Fragments
{
    public class RoadTaxInsurance : Fragment
    {

        private Button rdtax;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static RoadTaxInsurance NewInstance()
        {
            return new RoadTaxInsurance { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.rdandinsLayout, container, false);

            rdtax = view.FindViewById<Button>(Resource.Id.rdtax);
            rdtax.Click += Rdtax_Click;
            return view;
        }

        private void Rdtax_Click(object sender, EventArgs e)
        {
            // FragmentManager is the manager this fragment is attached to, so fragment_container
            // has to be a view in the layout that manager hosts.
            var trans = FragmentManager.BeginTransaction();
            // Created with the constructor rather than NewInstance, so Arguments stays unset;
            // RoadTaxDetail reads none.
            RoadTaxDetail fr1 = new RoadTaxDetail();
            trans.Replace(Resource.Id.fragment_container, fr1);
            // The entry has no name; pressing Back pops it, removing RoadTaxDetail and restoring
            // this fragment.
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }

    public class RoadTaxDetail : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static RoadTaxDetail NewInstance()
        {
            return new RoadTaxDetail { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The screen's content comes entirely from this layout; nothing is looked up or bound.
            var view = inflater.Inflate(Resource.Layout.roadtaxLaouout, container, false);
            return view;
        }

    }

    public class Insurance : Fragment
    {
        private Button updte;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static Insurance NewInstance()
        {
            return new Insurance { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.insrncLayout, container, false);
            updte = view.FindViewById<Button>(Resource.Id.updte);
            updte.Click += Updte_Click;
            return view;
        }

        private void Updte_Click(object sender, EventArgs e)
        {
            // Same steps as Rdtax_Click, with InsuranceDetail going into fragment_container and
            // Back returning here.
            var trans = FragmentManager.BeginTransaction();
            InsuranceDetail fr1 = new InsuranceDetail();
            trans.Replace(Resource.Id.fragment_container, fr1);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }

    public class InsuranceDetail : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static InsuranceDetail NewInstance()
        {
            return new InsuranceDetail { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.insrncDetailLayout, container, false);
            return view;
        }
    }
}
