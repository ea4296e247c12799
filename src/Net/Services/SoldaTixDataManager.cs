using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;

namespace WELVONOR.Net.Services
{
    /// <summary>
    /// Pulls the mobile tables service into welvonor.db, one table of the same name per row class.
    /// Nothing here needs the UI thread, since several callers block on these tasks. Each method
    /// returns one status line per table ("Outlet: 12 rows" or "Outlet failed: …"); a table whose
    /// download fails keeps its old rows.
    /// </summary>
    public class SoldaTixDataManager
    {
        const string TablesUrl = "https://mobile-api.example/tables/";
        static readonly string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "welvonor.db");
        static readonly object dbLock = new object();

        public static SoldaTixDataManager DefaultManager { get; } = new SoldaTixDataManager();

        SoldaTixDataManager()
        {
        }

        /// <summary>First run: every shared table the screens read.</summary>
        public Task<string> SyncAsync()
        {
            return Join(Pull<Outlet>(), Pull<Product>(), Pull<ServicePackage>(), Pull<Holiday>(), Pull<Procare>(),
                Pull<TdModel>(), Pull<Promotion>(), Pull<New>(StoreNews));
        }

        /// <summary>The daily refresh pulls the same shared tables as the first run.</summary>
        public Task<string> DailySyncAsync()
        {
            return SyncAsync();
        }

        public Task<string> HourlySyncAsync()
        {
            return Join(Pull<Promotion>(), Pull<New>(StoreNews));
        }

        /// <summary>Adds the promotions and news items whose ItemId is above the given ones.</summary>
        public Task<string> NewsSyncAsync(int lastPromoItemId, int lastNewItemId)
        {
            return Join(Pull<Promotion>((db, rows) => AddNewer(db, rows, lastPromoItemId, x => x.ItemId)),
                Pull<New>((db, rows) => AddNewer(db, rows, lastNewItemId, x => x.ItemId)));
        }

        public Task<string> LoanCalcSyncAsync()
        {
            return Join(Pull<Product>());
        }

        /// <summary>The signed-in user's cars and their repair orders.</summary>
        public Task<string> MyCarSyncAsync()
        {
            return Join(Pull<MyCarList>(user: true), Pull<MyServiceList>(user: true));
        }

        public Task<string> TestDriveSyncAsync()
        {
            return Join(Pull<TdModel>(), Pull<Outlet>());
        }

        public Task<string> PromoSyncAsync()
        {
            return Join(Pull<Promotion>());
        }

        public Task<string> TopupOrderHistorySyncAsync()
        {
            return Join(Pull<TPOrderHistory>(user: true));
        }

        /// <summary>Prayer-time zones and the day's times per zone.</summary>
        public Task<string> waktuSolatAsync()
        {
            return Join(Pull<ZonSolat>(), Pull<WaktuSolat>());
        }

        static async Task<string> Join(params Task<string>[] pulls)
        {
            return string.Join("; ", await Task.WhenAll(pulls).ConfigureAwait(false));
        }

        /// <summary>
        /// Downloads table T and hands its rows to store (default: replace the local table) inside
        /// one transaction. The table is created first, so the screens can query it even offline.
        /// Rows of the user's own tables are asked for with the login token.
        /// </summary>
        async Task<string> Pull<T>(Func<SQLiteConnection, List<T>, int> store = null, bool user = false) where T : new()
        {
            string table = typeof(T).Name;
            try
            {
                Write(db => db.CreateTable<T>());
                var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
                string url = TablesUrl + table + (user ? "?access_token=" + Uri.EscapeDataString(Settings.UserToken) : "");
                var response = await client.GetAsync(url).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    return table + " failed: " + (int)response.StatusCode + " " + response.ReasonPhrase;
                var rows = JsonConvert.DeserializeObject<List<T>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false)) ?? new List<T>();
                store ??= Replace;
                int stored = 0;
                Write(db => db.RunInTransaction(() => stored = store(db, rows)));
                return table + ": " + stored + " rows";
            }
            catch (Exception e)
            {
                return table + " failed: " + e.Message;
            }
        }

        static void Write(Action<SQLiteConnection> work)
        {
            lock (dbLock)
            {
                using (var db = new SQLiteConnection(dbPath))
                {
                    work(db);
                }
            }
        }

        static int Replace<T>(SQLiteConnection db, List<T> rows)
        {
            db.DeleteAll<T>();
            return db.InsertAll(rows, false);
        }

        /// <summary>Replaces the news items but keeps how far each one has been read on this device.</summary>
        static int StoreNews(SQLiteConnection db, List<New> rows)
        {
            var read = db.Table<New>().ToList().ToDictionary(x => x.Id, x => x.IsRead);
            foreach (var row in rows)
                row.IsRead = read.TryGetValue(row.Id, out var isRead) ? isRead : 0;
            return Replace(db, rows);
        }

        /// <summary>Inserts the rows above lastItemId that the table does not hold yet.</summary>
        static int AddNewer<T>(SQLiteConnection db, List<T> rows, int lastItemId, Func<T, int> itemId) where T : new()
        {
            var held = new HashSet<int>(db.Table<T>().ToList().Select(itemId));
            return db.InsertAll(rows.Where(x => itemId(x) > lastItemId && !held.Contains(itemId(x))), false);
        }
    }
}
