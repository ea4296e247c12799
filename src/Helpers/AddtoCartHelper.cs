/*
 * Keeps a shopping cart as AddtoCartItem rows in a local SQLite file, welvonor.db in the Personal
 * folder, with each row tagged by a user name that is "Guest" when nobody is logged in. AddToCart
 * looks for a row with the same product, user and color, asks ApiHelper for stock, and then
 * inserts a new row through Save or raises the quantity through Update. Count, list, Delete and
 * DeleteProductByUserName act on the current user's rows together with "Guest" rows, while
 * UpdateUserNameinCart moves "Guest" rows onto a logged-in user. Each method opens its own
 * connection on dbPath and refreshes the shared static UserName from GetUserName, and only Save
 * and GetAddtoCartCount take collisionLock.
 */
using Android.Content;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WELVONOR.Helpers
{
    public static class AddtoCartHelper
    {
        /// <summary>
        /// Every connection in this class opens this one file, and the AddtoCartItem table inside
        /// it is created on demand only by Save and GetAddtoCartCount.
        /// </summary>
        static string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// Serializes only Save and GetAddtoCartCount; every other method touches the database
        /// without holding it.
        /// </summary>
        static object collisionLock = new object();
        /// <summary>
        /// Shared across calls; each method that reads it first reassigns it from GetUserName, so
        /// the initial value is not what the queries use.
        /// </summary>
        static string UserName = "Guest";

        /// <summary>
        /// Creates the table when missing, then inserts the row as given, so its UserName is
        /// whatever the caller stamped on it. Any exception is caught and reported with a toast
        /// instead of being thrown to the caller.
        /// </summary>
        public static void Save(AddtoCartItem addtoCartItem, Context context)
        {
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            lock (collisionLock)
            {
                try
                {
                    // An empty column list means the table does not exist yet.
                    var tableInfo = db.GetTableInfo("AddtoCartItem");

                    if (!tableInfo.Any())
                    {
                        db.CreateTable<AddtoCartItem>();
                    }
                    db.Insert(addtoCartItem);
                    db.Close();

                    // When LocaleLanguage is "en" the English text is shown, and any other value
                    // gets the second text; the same pattern is used for every toast in this
                    // class.
                    if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(context, "Product is added in cart", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(context, "Produk ditambah dalam troli", ToastLength.Short).Show();
                    }
                }
                catch (Exception)
                {
                    if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(context, "Something is went wrong", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(context, "Ada sesuatu yang tidak kena", ToastLength.Short).Show();
                    }
                }
            }


        }

        /// <summary>
        /// Removes at most one row: the first one whose ProductId matches among the user's and
        /// "Guest" rows, whatever its color, so a product in two colors needs two calls.
        /// </summary>
        public static void Delete(int Id, Context context)
        {
            UserName = GetUserName();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            var search1 = db.Table<AddtoCartItem>();
            var result = db.Table<AddtoCartItem>().Where(x => x.ProductId == Id && (x.UserName == UserName || x.UserName == "Guest")).FirstOrDefault();
            if (result == null)
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(context, "No Record Found", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(context, "Tiada rekod dijumpai", ToastLength.Short).Show();
                }
                
            }
            else
            {
                db.Delete(result);
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(context, "Product deleted from cart", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(context, "Produk dipadam dar troli", ToastLength.Short).Show();
                }
                var table = db.Table<AddtoCartItem>().Where(x => x.UserName == UserName || x.UserName == "Guest" ).ToList();
                db.Close();
            }
        }

        /// <summary>
        /// Writes the whole row by its primary key Id, so the caller must pass a row read from the
        /// table, as AddToCart does. The table must already exist.
        /// </summary>
        public static void Update(AddtoCartItem addtoCartItem, Context context)
        {
            UserName = GetUserName();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            var table = db.Table<AddtoCartItem>();
            db.Update(addtoCartItem);
            var search = db.Table<AddtoCartItem>().Where(x => x.UserName == UserName).ToList();
            db.Close();
        }

        /// <summary>
        /// Counts rows, not quantities: two rows with quantities 3 and 1 give 2. Any exception
        /// gives 0.
        /// </summary>
        public static int GetAddtoCartCount()
        {
            UserName = GetUserName();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            lock (collisionLock)
            {
                try
                {
                    var tableInfo = db.GetTableInfo("AddtoCartItem");

                    if (!tableInfo.Any())
                    {
                        db.CreateTable<AddtoCartItem>();
                    }
                    int totalItemCount = 0;
                    // tableInfo still holds the result from before CreateTable, so a table created
                    // just above skips the query and 0 is returned.
                    if (tableInfo.Any())
                    {
                        db.Table<AddtoCartItem>();
                        totalItemCount = db.Table<AddtoCartItem>().Where(x => x.UserName == UserName || x.UserName == "Guest").ToList().Count;
                        db.Close();
                    }
                    return totalItemCount;
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Single quotes in the name are doubled and the result is quoted, so a'b becomes 'a''b'
        /// and stays one identifier; a null name becomes an empty one.
        /// </summary>
        public static void DropTable(string tablename)
        {
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            db.Execute("DROP TABLE IF EXISTS '" + (tablename ?? string.Empty).Replace("'", "''") + "'");
            db.Close();
        }

        /// <summary>
        /// Returns an empty list when the table does not exist, otherwise the current user's rows
        /// plus "Guest" rows.
        /// </summary>
        public static List<AddtoCartItem> GetAddtoCartList()
        {
            UserName = GetUserName();
            List<AddtoCartItem> response = new List<AddtoCartItem>();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            var tableInfo = db.GetTableInfo("AddtoCartItem");
            if (tableInfo.Any())
            {
                db.Table<AddtoCartItem>();
                response = db.Table<AddtoCartItem>().Where(x => x.UserName == UserName || x.UserName == "Guest").ToList();
                db.Close();
            }
            return response;
        }

        /// <summary>
        /// A cart row is identified by product id, current user and color. A new row starts at
        /// quantity 1 only when the reported stock is above 0, and an existing row is raised by 1
        /// only when stock covers the new quantity.
        /// </summary>
        public static void AddToCart(ProductListing select, Context context)
        {
            UserName = GetUserName();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            var tableInfo = db.GetTableInfo("AddtoCartItem");
            bool inDb = true;
            if (tableInfo.Any())
            {
                // Unlike the reads above, this lookup matches the exact user name only, so a
                // logged-in user does not reuse a "Guest" row here.
                var search = db.Table<AddtoCartItem>().Where(x => x.ProductId == select.Id && x.UserName == UserName && x.ProductColor.Equals(select.Color)).FirstOrDefault();
                if (search == null)
                {
                    inDb = false;
                }

            }
            else inDb = false;

            if (!inDb)
            {
                var save = new AddtoCartItem();
                save.ProductId = select.Id;
                save.CategoryId = select.CategoryId;
                save.ProductName = select.Name;
                save.ProductDescription = select.Name;
                save.PictureBinary = select.PictureBinary;
                save.PictureId = select.PictureId;
                save.MimeType = select.MimeType;
                save.ProductCurrency = select.Currency;
                save.ProductPrice = select.Price;
                save.ProductColor = select.Color;
                save.ProductQuantity = 1;
                // The total is always price times quantity; the existing-row branch and the guest
                // merge recompute it the same way.
                save.ProductTotalPrice = select.Price * 1;
                save.CreatedDate = DateTime.Now;
                // Taken from GetUserName just above, so a row added while logged out carries
                // "Guest".
                save.UserName = UserName;

                int quantitycheck = 0;

                // The returned number is treated as the units currently in stock for this product.
                quantitycheck = ApiHelper.GetProductQuantity(save.ProductId);

                if (quantitycheck > 0)
                {
                    Save(save,context);   
                }
                else
                {
                    if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(context, "Product out of stock", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(context, "Produk kehabisan stok", ToastLength.Short).Show();
                    }
                }
                                
            }
            else
            {
                // Same lookup as before; inDb being true means it returns a row.
                var result = db.Table<AddtoCartItem>().Where(x => x.ProductId == select.Id && x.UserName == UserName && x.ProductColor.Equals(select.Color)).FirstOrDefault();
                int quantity = result.ProductQuantity;

                int quantitycheck = 0;

                quantitycheck = ApiHelper.GetProductQuantity(result.ProductId);

                // Requires stock to cover the new quantity: with stock 3 and quantity 2 it raises
                // to 3, but with stock 3 and quantity 3 it refuses.
                if (quantitycheck >= (quantity + 1))
                {
                    quantity = quantity + 1;
                    if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(context, "Product quantity updated", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(context, "Kuantiti produk dikemas kini", ToastLength.Short).Show();
                    }
                    
                }
                else
                {
                    if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(context, "Quantity exceed current stock", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(context, "Kuantiti melebihi stok semasa", ToastLength.Short).Show();
                    }
                }
                // Runs even when the raise was refused, so the quantity stays but the total is
                // repriced at select.Price and UpdatedDate moves: quantity 2 at price 5 is saved
                // as total 10.
                result.ProductQuantity = quantity;
                result.ProductTotalPrice = select.Price * quantity;
                result.UpdatedDate = DateTime.Now;
                Update(result, context);   
            }
                        
        }

        /// <summary>
        /// Falls back to "Guest" when there is no login or its name is null or empty. The local
        /// variable hides the static field, so this method leaves the field unchanged.
        /// </summary>
        public static string GetUserName()
        {
            LoginDetails user = SharedPreference.GetLogin();
            string UserName = user != null ? user.UserName : "Guest";
            if (string.IsNullOrEmpty(UserName)) UserName = "Guest";
            return UserName;
        }

        /// <summary>
        /// Reassigns "Guest" rows to the current non-guest user: a guest row whose ProductId
        /// matches one of the user's rows is added into that row and deleted, and any other guest
        /// row is relabeled.
        /// </summary>
        public static void UpdateUserNameinCart()
        {
            UserName = GetUserName();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            var tableInfo = db.GetTableInfo("AddtoCartItem");
            if (tableInfo.Any())
            {
                db.Table<AddtoCartItem>();
                var userProducts = db.Table<AddtoCartItem>().Where(x => x.UserName == UserName).ToList();
                List<AddtoCartItem> guestProducts = new List<AddtoCartItem>();
                // When still a guest this stays empty, so nothing is moved.
                if (UserName != "Guest")
                {
                    guestProducts = db.Table<AddtoCartItem>().Where(x => x.UserName == "Guest").ToList();
                }
                // If the user has no rows of their own, the else branch moves every guest row to
                // the user.
                if(userProducts.Count > 0 && guestProducts.Count > 0)
                {
                    foreach(var guest in guestProducts)
                    {
                        // Matching uses ProductId only, so a guest row in another color folds into
                        // the user's first row for that product. Because existProduct is the same
                        // object held in userProducts, a second guest row for that product adds
                        // onto the already raised quantity: user 2 at price 4 plus guests 1 and 1
                        // ends at 4 with total 16.
                        var existProduct = userProducts.Where(x => x.ProductId == guest.ProductId).FirstOrDefault();
                        // A matched row with ProductId 0 or below is not merged; the guest row is
                        // relabeled instead.
                        if(existProduct != null && existProduct.ProductId > 0)
                        {
                            // The quantity is summed and the total repriced from it.
                            existProduct.ProductQuantity = existProduct.ProductQuantity + guest.ProductQuantity;
                            existProduct.ProductTotalPrice = existProduct.ProductPrice * existProduct.ProductQuantity;
                            db.Update(existProduct);
                            db.Delete(guest);
                        }
                        else
                        {
                            guest.UserName = UserName;
                            db.Update(guest);
                        }
                    }
                }
                else
                {
                    // Also runs when there are no guest rows, in which case the loop does nothing.
                    foreach (var guest in guestProducts)
                    {
                        guest.UserName = UserName;
                        db.Update(guest);
                    }
                }                
            }
        }

        /// <summary>
        /// Deletes the current user's rows and the "Guest" rows shown with them; other users'
        /// rows stay.
        /// </summary>
        public static void DeleteProductByUserName()
        {
            UserName = GetUserName();
            SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(dbPath);
            // The else branch queries through this same table handle.
            var cartTable = db.Table<AddtoCartItem>();
            var userproducts = db.Table<AddtoCartItem>().Where(x => x.UserName == UserName || x.UserName == "Guest").ToList();
            if (userproducts.Count > 0)
            {
                foreach (var product in userproducts)
                {
                    if(product != null)
                    {
                        db.Delete(product);
                    }
                }
            }
            else
            {
                userproducts = cartTable.Where(x => x.UserName == "Guest").ToList();
                foreach (var product in userproducts)
                {
                    if (product != null)
                    {
                        db.Delete(product);
                    }
                }
            }
        }
    }
}
