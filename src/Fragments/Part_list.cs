/*
 * Loads the parts catalogue from the tables service and shows it in a grid. The HTTP call runs
 * only when Xamarin.Essentials reports internet access. Otherwise a toast in the app's language
 * appears and the grid stays empty. A tap toggles the part in the local Favourite table, which
 * Favourite_list reads. The parts field ties the grid positions to the tap handler.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using SQLite;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Xamarin.Essentials;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Parts catalogue from the tables service. Tapping a part adds it to the favourites kept in
    /// welvonor.db, or removes it when it is already there.
    /// </summary>
    public class Part_list : Fragment
    {
        /// <summary>
        /// Starts as an empty list, so the grid and the tap handler still work when the network is
        /// down or the request fails.
        /// </summary>
        private List<Partlist> parts = new List<Partlist>();
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public static Part_list NewInstance() => new Part_list { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Part_list, container, false);
            var gridParts = view.FindViewById<GridView>(Resource.Id.gridParts);

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // Any locale other than "en" gets the Malay message.
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
            }
            else
            {
                parts = GetPartlist();
            }

            gridParts.Adapter = new GridViewAdapter(Activity, parts);
            gridParts.ItemClick += GridParts_ItemClick;
            return view;
        }

        private void GridParts_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var part = parts[e.Position];
            var db = new SQLiteConnection(dbPath);
            // Creates the table on the first tap, when it does not exist yet.
            db.CreateTable<Favourite>();
            // Execute returns the number of rows deleted, which makes this a toggle: a part
            // already saved is removed (every copy of it), and otherwise it is inserted. Tapping
            // the same part twice adds it and then removes it.
            if (db.Execute("DELETE FROM Favourite WHERE PPrtNo = ?", part.PPrtNo) > 0)
            {
                Toast.MakeText(Activity, "Removed from favourites", ToastLength.Short).Show();
            }
            else
            {
                // Copies the four shown fields into a new Favourite row.
                db.Insert(new Favourite { PPrtNo = part.PPrtNo, PPrtNm = part.PPrtNm, PModel = part.PModel, PPrice = part.PPrice });
                Toast.MakeText(Activity, "Added to favourites", ToastLength.Short).Show();
            }
        }

        private List<Partlist> GetPartlist()
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://mobile-api.example/tables/Partlist");
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            // Blocks until the service answers, so the grid is filled only after the response
            // arrives.
            var response = client.SendAsync(request).Result;
            if (response.IsSuccessStatusCode)
            {
                // The body is expected to be a JSON array of Partlist objects.
                return JsonConvert.DeserializeObject<List<Partlist>>(response.Content.ReadAsStringAsync().Result);
            }
            // Any non-success status gives an empty catalogue.
            return new List<Partlist>();
        }
    }

    /// <summary>
    /// A favourite part, stored in the "Favourite" table.
    /// </summary>
    [Table("Favourite")]
    public class Favourite : Partlist
    {
    }
}
