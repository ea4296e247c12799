/*
 * Hosts two tabs, Models and Parts Catalogue, in a ViewPager linked to a Material TabLayout. A
 * nested pager adapter creates one Model fragment and one Part_list fragment up front and returns
 * those same instances by position. The TabLayout reads its labels from the adapter's titles.
 */
using System;
using System.Collections.Generic;
using Android.OS;

using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using WELVONOR.Droid;
using static WELVONOR.Fragments.ModelTab;

namespace WELVONOR.Fragments
{
    public class ModelTab : AndroidX.Fragment.App.Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static ModelTab NewInstance()
        {
            return new ModelTab { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.tabs_technical, container, false);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.pager);
            // ChildFragmentManager is used because the pages are fragments nested inside this
            // fragment.
            var adapter = new MyFragmentPagerAdapter(this.ChildFragmentManager);
            viewPager.Adapter = adapter;

            var tabLayout = view.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.tab_layout);
            // SetupWithViewPager builds one tab per page from the adapter's Count and titles, so
            // the adapter must be set first.
            tabLayout.SetupWithViewPager(viewPager);

            return view;
        }

        public class MyFragmentPagerAdapter : FragmentPagerAdapter
        {
            /// <summary>
            /// Count comes from titles, so titles and fgls must keep the same length and order. A
            /// third title without a third fragment would make GetItem index out of range.
            /// </summary>
            public string[] titles = { "Models", "Parts Catalogue" };
            List<AndroidX.Fragment.App.Fragment> fgls = new List<AndroidX.Fragment.App.Fragment>();

            public MyFragmentPagerAdapter(AndroidX.Fragment.App.FragmentManager fm) : base(fm)
            {
                fgls.Add(Model.NewInstance());
                fgls.Add(Part_list.NewInstance());
            }

            public override AndroidX.Fragment.App.Fragment GetItem(int position)
            {
                return fgls[position];
            }

            public override ICharSequence GetPageTitleFormatted(int position)
            {
                return new Java.Lang.String(titles[position]);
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
