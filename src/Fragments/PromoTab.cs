/*
 * Hosts a two-page tab strip. The layout's ViewPager gets an adapter on the child fragment
 * manager, and the TabLayout is linked to it so tab labels come from titles. The adapter builds
 * its two page fragments once in the constructor and GetItem returns them by position. Because
 * Count reads titles.Length, titles and the list must stay in step.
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
    public class PromoTab : Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static PromoTab NewInstance() => new PromoTab { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.tabpromo, container, false);
            var vpPager = view.FindViewById<ViewPager>(Resource.Id.tabviewpager);
            MyFragmentPagerAdapter adapterViewPager = new MyFragmentPagerAdapter(ChildFragmentManager);
            vpPager.Adapter = adapterViewPager;
			var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
			tabLayout.SetupWithViewPager(vpPager);
			return view;
		}

		public class MyFragmentPagerAdapter : FragmentPagerAdapter
		{
			public string[] titles = { "Promotion", "Happenings" };

			private List<Fragment> fgls = new List<Fragment>();
			public MyFragmentPagerAdapter(FragmentManager fm) : base(fm)
			{
				// Order here sets page order: index 0 pairs with the first title and index 1 with
				// the second.
				fgls.Add(EventFrag.NewInstance());
				fgls.Add(AfterSalesFrag.NewInstance());
				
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
