/*
 * Shows Type 2 promotions from the local SQLite database in a RecyclerView. Each time the view is
 * created, it starts a background promotion sync and loads every Promotion row. It then keeps the
 * rows that are published now and not deleted, sorts them by newest publication start first, and
 * binds them to PromoRecycleAdapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using SQLite;

namespace WELVONOR.Fragments
{
    public class AfterSalesFrag : AndroidX.Fragment.App.Fragment
    {


        private List<Promotion> tempPromotion;
        private PromoRecycleAdapter adapters;

        private RecyclerView mRecycleView;
        private RecyclerView.LayoutManager mLayoutManager;
        /// <summary>
        /// EventFrag, NewsFrag and MyCar build this same path, so all four fragments read one
        /// shared database file.
        /// </summary>
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }



        public static AfterSalesFrag NewInstance()
        {
            return new AfterSalesFrag { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A new connection is opened on every view creation, and only this local variable
            // holds it.
            SQLiteConnection sQLiteConnection = new SQLiteConnection(dbPath);

            // The sync is started but not awaited, so the query below reads whatever the table
            // holds at this moment. Rows the sync adds show up only the next time the view is
            // created.
            _ = Task.Run(async () =>
            {
                await SoldaTixDataManager.DefaultManager.PromoSyncAsync();
            });


            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.recycleview, null);

            mRecycleView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            mLayoutManager = new LinearLayoutManager(Activity);
            mRecycleView.SetLayoutManager(mLayoutManager);

            // Loads the whole table into memory, so the Type, window and Deleted filter that
            // follows runs in LINQ rather than as SQL.
            tempPromotion = sQLiteConnection.Table<Promotion>().ToList();

            // Same publication window as EventFrag; only Type and the list shown differ.
            tempPromotion = tempPromotion.Where(p => p.Type == 2 && p.PubStartDate <= DateTime.Now && p.PubEndDate >= DateTime.Now && p.Deleted == false).OrderByDescending(p => p.PubStartDate).ToList();


            adapters = new PromoRecycleAdapter(tempPromotion);
            mRecycleView.SetAdapter(adapters);


            return view;
        }




    }
}
