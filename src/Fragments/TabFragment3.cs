/*
 * Hosts a four-page tab strip of information pages. OnCreateView attaches an adapter built on the
 * child fragment manager to the layout's ViewPager. It then links the TabLayout, which labels each
 * tab with the adapter's page title. The adapter creates all four page fragments once in its
 * constructor, so GetItem returns the same instance for a given position.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using System.Collections.Generic;
using Google.Android.Material.Tabs;

namespace WELVONOR.Fragments
{
    public class TabFragment3 : Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static TabFragment3 NewInstance() => new TabFragment3 { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_tab2, container, false);
            var vpPager = view.FindViewById<ViewPager>(Resource.Id.tabviewpager);
            // ChildFragmentManager keeps the four pages nested in this fragment, so they follow
            // this fragment's lifecycle.
            MyFragmentPagerAdapter adapterViewPager = new MyFragmentPagerAdapter(ChildFragmentManager);
            vpPager.Adapter = adapterViewPager;
			var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
			tabLayout.SetupWithViewPager(vpPager);
			return view;
		}

		public class MyFragmentPagerAdapter : FragmentPagerAdapter
		{
			public string[] titles = { "FAQ", "Privacy Notice", "Terms & Conditions", "Info" };

			private List<Fragment> fragments = new List<Fragment>();
			public MyFragmentPagerAdapter(FragmentManager fm) : base(fm)
			{
				// Positions 0 to 3 follow this add order, which must match titles: FAQ, Privacy
				// Notice, Terms & Conditions, Info.
				fragments.Add(About1.NewInstance());
				fragments.Add(About2.NewInstance());
				fragments.Add(About3.NewInstance());
				fragments.Add(About4.NewInstance());
			}
			public override Fragment GetItem(int position)
			{
				// Positions outside 0 to 3 throw ArgumentOutOfRangeException from the list
				// indexer.
				return fragments[position];
			}

			public override ICharSequence GetPageTitleFormatted(int position)
			{
				return new String(titles[position]);
			}

			public override int Count
			{
				get
				{
					// The page count comes from titles, so all four fragments must be present in
					// fragments.
					return titles.Length;
				}
			}
		}

	}
}
