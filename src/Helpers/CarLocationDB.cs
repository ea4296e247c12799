using System;
using System.IO;
using SQLite;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// Access to the saved parking spots in welvonor.db.
    /// </summary>
    public class CarLocationDB
    {
        readonly string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "welvonor.db");

        /// <summary>Deletes the spot with the item's Id; returns the number of rows removed.</summary>
        public int DeleteLocation(CarLocation item)
        {
            using (var db = new SQLiteConnection(dbPath))
            {
                return db.Delete<CarLocation>(item.Id);
            }
        }
    }
}
