/*
 * Shows a two-page tab strip for vehicle details and service history, and opens on the page whose
 * index arrives in the tabId argument. NewInstance supplies an empty Bundle, so tabId reads as 0
 * and the first page is shown. ServiceHistFragment builds this fragment with tabId 1 to return to
 * the history page. The adapter creates a new page fragment on each GetItem call.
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
    public class MyCarTab : Fragment
	{
		private int tabId;
		public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
			// Arguments must be set before this runs. A missing tabId key reads as 0.
			tabId = Arguments.GetInt("tabId");
		}

        public static MyCarTab NewInstance() => new MyCarTab { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_tab4, container, false);            
			var vpPager = view.FindViewById<ViewPager>(Resource.Id.tabviewpager);
			MyFragmentPagerAdapter adapterViewPager = new MyFragmentPagerAdapter(ChildFragmentManager);
			vpPager.Adapter = adapterViewPager;
			var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
			tabLayout.SetupWithViewPager(vpPager);			
			// Runs after the adapter and tabs are attached, so the index refers to an existing
			// page and the tab strip follows the selection.
			vpPager.SetCurrentItem(tabId, true);
			return view;
		}

		public class MyFragmentPagerAdapter : FragmentPagerAdapter
		{
			public string[] titles = { "Vehicle Details", "Service History" };

			private List<Fragment> fgls = new List<Fragment>();

			public MyFragmentPagerAdapter(FragmentManager fm) : base(fm)
			{
				
			}
			/// <summary>
			/// Any position other than 0 yields the service history page.
			/// </summary>
			public override Fragment GetItem(int position)
			{
				if(position == 0)
					return MyCar.NewInstance();
				else
					return ServiceHistFragment.NewInstance();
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
