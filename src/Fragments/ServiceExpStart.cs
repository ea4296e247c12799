/*
 * Start screen of the feedback flow. It shows one button, and a tap replaces frame_layout with
 * ServiceExp, where the RO number is entered. The transaction goes on the back stack, so Back from
 * ServiceExp returns here. No arguments are passed to the next step.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace WELVONOR.Fragments
{
    public class ServiceExpStart : Fragment
    {

        private Button fbstart;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View layout = inflater.Inflate(Resource.Layout.service_exp_start, container, false);

            fbstart = layout.FindViewById<Button>(Resource.Id.btnFeedbackStart);
            fbstart.Click += fbStart_Click;

            return layout;
        }

        private void fbStart_Click(object sender, System.EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            ServiceExp frag = new ServiceExp();

            transaction.Replace(Resource.Id.frame_layout, frag);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
