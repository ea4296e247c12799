/*
 * Adds one Promotion row to the backend store, runs PromoSyncAsync to completion through Result,
 * and checks that the app's SQLite table holds exactly as many rows as the store and that the
 * added title arrived; the row is removed in finally.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using SQLite;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;
using Xunit;

namespace WELVONOR.Tests
{
    public class SyncTests
    {
        [Fact]
        public void PromoSyncStoresTheServersRowsInTheAppDatabase()
        {
            // A phone is created before the store and the data manager are used, as in the other
            // tests.
            new Phone();
            var rows = Phone.Backend.Store.Rows("Promotion");
            var added = JObject.FromObject(new { ItemId = 99, Type = 2, Title = "Service Week", Deleted = false });
            rows.Add(added);
            try
            {
                var status = SoldaTixDataManager.DefaultManager.PromoSyncAsync().Result;
                Assert.Contains("Promotion", status);
                using var db = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "welvonor.db"));
                // The count covers every store row, so the sync must copy all of them.
                Assert.Equal(rows.Count, db.Table<Promotion>().Count());
                Assert.Equal("Service Week", db.Table<Promotion>().First(p => p.ItemId == 99).Title);
            }
            finally { rows.Remove(added); }
        }
    }
}
