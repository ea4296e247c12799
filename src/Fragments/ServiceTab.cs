/*
 * Hosts a two-page tab strip whose pages are built once by the adapter's constructor and returned
 * by position. OnCreateView inflates fragment_service and attaches the adapter on the child
 * fragment manager, so the pages are nested in this fragment. It then links the TabLayout so each
 * tab shows the matching entry of titles.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using System.Collections.Generic;
using Google.Android.Material.Tabs;
using Android.Content;

namespace WELVONOR.Fragments
{
    public class ServiceTab : Fragment
    {
		public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static ServiceTab NewInstance() => new ServiceTab { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_service, container, false);
			var vpPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
			MyFragmentPagerAdapter adapterViewPager = new MyFragmentPagerAdapter(ChildFragmentManager, Context);
			vpPager.Adapter = adapterViewPager;

			var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
			// Tabs are created from the adapter's Count and page titles, so this call comes after
			// the adapter is set.
			tabLayout.SetupWithViewPager(vpPager);

			return view;
		}

		public class MyFragmentPagerAdapter : FragmentPagerAdapter
		{
			public string[] titles = { "Service Appointment", "PROCARE Calculator" };

			private List<Fragment> pages = new List<Fragment>();
			public MyFragmentPagerAdapter(FragmentManager fm, Context _context) : base(fm)
			{
				// List order sets page order: index 0 is the appointment page and index 1 the
				// calculator, matching titles.
				pages.Add(ServiceFrameFragment.NewInstance());
				pages.Add(Procarecalc.NewInstance());
			}
			public override Fragment GetItem(int position)
			{
				return pages[position];
			}

			public override ICharSequence GetPageTitleFormatted(int position)
			{
				return new String(titles[position]);
			}

			public override int Count
			{
				get
				{
					// The page count comes from titles, so pages must hold at least as many
					// entries.
					return titles.Length;
				}
			}
		}

	}

}
