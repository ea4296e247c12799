/*
 * Shows Type 1 promotions from the shared local database in a RecyclerView. Creating the view
 * starts an unawaited promotion sync, then reads all Promotion rows. It keeps the Type 1 rows that
 * are not deleted, orders them by publication start with the latest first, and binds them to
 * PromoRecycleAdapter. AfterSalesFrag follows the same steps for Type 2.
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
    public class EventFrag : AndroidX.Fragment.App.Fragment
    {

        private List<Promotion> tempPromotion;
        private PromoRecycleAdapter adapters;

        private RecyclerView mRecycleView;
        private RecyclerView.LayoutManager mLayoutManager;
        private string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }



        public static EventFrag NewInstance()
        {
            return new EventFrag { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A fresh connection is opened for each view creation and is held only by this local
            // variable.
            SQLiteConnection sQLiteConnection = new SQLiteConnection(dbPath);

            // Not awaited: the list below is built from the rows already stored, and any rows the
            // sync brings in show up only when the view is next created.
            _ = Task.Run(async () =>
            {
                await SoldaTixDataManager.DefaultManager.PromoSyncAsync();
            });


            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.recycleview, null);

            mRecycleView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            mLayoutManager = new LinearLayoutManager(Activity);
            mRecycleView.SetLayoutManager(mLayoutManager);

            // Both window bounds are inclusive and use local time. For example, a row with
            // PubStartDate yesterday and PubEndDate tomorrow is kept, while one whose PubEndDate
            // passed an hour ago is dropped.
            tempPromotion = sQLiteConnection.Table<Promotion>().ToList();

            // A row passes only inside its publication window.
            tempPromotion = tempPromotion.Where(p => p.Type == 1 && p.PubStartDate <= DateTime.Now && p.PubEndDate >= DateTime.Now && p.Deleted == false).OrderByDescending(p => p.PubStartDate).ToList();


            adapters = new PromoRecycleAdapter(tempPromotion);
            mRecycleView.SetAdapter(adapters);


            return view;
        }



    }
}
