/*
 * Lists every Type 3 promotion from the shared local database through PromoRecycleAdapter. Unlike
 * EventFrag and AfterSalesFrag, it starts no sync and applies no publication-window, Deleted or
 * ordering rule, so rows appear in the order the query returns them.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using SQLite;
using System.Linq;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    public class NewsFrag : AndroidX.Fragment.App.Fragment
    {
        private List<Promotion> promotions;
        private PromoRecycleAdapter adapter;
        private RecyclerView mRecycleView;
        private RecyclerView.LayoutManager mLayoutManager;
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }



        public static NewsFrag NewInstance()
        {
            var fragment = new NewsFrag { Arguments = new Bundle() };
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.recycleview, null);



            mRecycleView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            mLayoutManager = new LinearLayoutManager(Activity);
            mRecycleView.SetLayoutManager(mLayoutManager);
            SQLiteConnection conn = new SQLiteConnection(dbPath);

             // With sqlite-net, a Where on Table<Promotion>() is translated into the SQL query
             // itself, so only Type 3 rows are loaded.
             promotions = conn.Table<Promotion>().Where(p => p.Type == 3).ToList();


            adapter = new PromoRecycleAdapter(promotions);
            mRecycleView.SetAdapter(adapter);


            return view;
        }
    }
}
