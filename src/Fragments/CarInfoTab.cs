/*
 * Hosts a two-page tab strip. OnCreateView inflates the layout, attaches a pager adapter to its
 * ViewPager and links the TabLayout so tab labels come from the adapter's titles. The adapter
 * creates both page fragments once in its constructor and returns the same instances by position.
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
    public class CarInfoTab : Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static CarInfoTab NewInstance() => new CarInfoTab { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_tab1, container, false);
            var vpPager = view.FindViewById<ViewPager>(Resource.Id.tabviewpager);
            // ChildFragmentManager is used because the pages are nested inside this fragment, so
            // they follow this fragment's lifecycle.
            MyFragmentPagerAdapter adapterViewPager = new MyFragmentPagerAdapter(ChildFragmentManager);
			vpPager.Adapter = adapterViewPager;
			var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
			tabLayout.SetupWithViewPager(vpPager);            
			return view;
		}

		public class MyFragmentPagerAdapter : FragmentPagerAdapter
		{
			public string[] titles = { "Car Info", "Road Tax/ Insurance" };

			private List<Fragment> fgls = new List<Fragment>();

			public MyFragmentPagerAdapter(FragmentManager fm) : base(fm)
			{
				// List order sets page order. Index 0 pairs with the first title and index 1 with
				// the second, because Count reads titles.Length while GetItem indexes this list.
				fgls.Add(MyCar.NewInstance());
				fgls.Add(RoadTaxInsurance.NewInstance());
			}
			public override Fragment GetItem(int position)
			{
				return fgls[position];
			}

			public override ICharSequence GetPageTitleFormatted(int position)
			{
				return new String(titles[position]);
			}

			public override int Count
			{
				get
				{
					return titles.Length;
				}
			}
		}
	}
}
