using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace WELVONOR.Fragments
{

    /// <summary>
    /// Container whose layout hosts a nested frame. When the frame holds no booking step yet, it
    /// loads ServiceOld1 into service_frame_layout.
    /// </summary>
    public class ServiceFrameFragment : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static ServiceFrameFragment NewInstance()
        {
            return new ServiceFrameFragment() { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.service_fragment_frame, container, false);

            // This uses the parent FragmentManager, not ChildFragmentManager, to fill a frame
            // inside this fragment's own view. A recreated view keeps the step already in the
            // frame, so no further back-stack entry is added.
            if (FragmentManager.FindFragmentById(Resource.Id.service_frame_layout) == null)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                ServiceOld1 frag = new ServiceOld1();

                transaction.Replace(Resource.Id.service_frame_layout, frag);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }

            return view;
        }
    }
}
