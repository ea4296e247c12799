/*
 * Shows a list of promotions downloaded as JSON from a remote table, and opens a detail screen for
 * the one tapped. OnCreateView inflates the layout, starts a non-blocking download and shows a
 * spinner. The completion handler either shows the error or deserializes the reply into itemPromo,
 * binds it through PromoListAdapter and wires item clicks. The click handler reads itemPromo by
 * position, so it relies on the adapter having been built over that same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Net.Models;
using Newtonsoft.Json;

namespace WELVONOR.Fragments
{
	public class PromoFragment : Fragment
	{
        /// <summary>
        /// Endpoint the promotion list is fetched from; a new request is made each time the view is
        /// created.
        /// </summary>
        Uri BaseUri = new Uri("http://promo-service.example/tables/Promotion/");
        /// <summary>
        /// Filled with a new adapter only after a successful download; until then it shows no rows.
        /// </summary>
        ListView listPromo;
        ProgressBar progress;
        /// <summary>
        /// Starts empty in OnCreateView and is replaced by the deserialized list when the download
        /// succeeds.
        /// </summary>
        List<Promotion> itemPromo;
        PromoListAdapter adapters;

        public static PromoFragment NewInstance()
        {
            return new PromoFragment { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your fragment here
            RetainInstance = true;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.promo, container, false);
            listPromo = view.FindViewById<ListView>(Resource.Id.PromoList);
            itemPromo = new List<Promotion>();
            // Each view creation gets its own client, so the completion handler belongs to this
            // view's request only.
            WebClient client = new WebClient();
            // Asks for JSON, the format DeserializeObject expects in the completion handler.
            client.Headers.Add(HttpRequestHeader.Accept, "application/json");
            client.Headers.Add("X-ZUMO-AUTH", "YOUR_ZUMO_AUTH_TOKEN");
            client.Headers.Add("ZUMO-API-VERSION", "2.0.0");
            // Returns at once; the reply arrives later through DownloadStringCompleted, after
            // OnCreateView has already returned the view.
            client.DownloadStringAsync(BaseUri);

            progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
            progress.Visibility = ViewStates.Visible;

            client.DownloadStringCompleted += WebClient_DownloadStringCompleted;

            return view;
        }

        void WebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // The handler changes views, so its work is posted through RunOnUiThread; if the
            // fragment has no Activity, the whole update is skipped.
            Activity?.RunOnUiThread(() =>
            {
                // On failure the spinner is hidden and the message is shown in a toast, while the
                // list stays empty.
                if (e.Error != null)
                {
                    progress.Visibility = ViewStates.Gone;
                    Toast.MakeText(Activity, e.Error.Message, ToastLength.Short).Show();
                    return;
                }
                // itemPromo is replaced rather than filled, and the adapter below is built over
                // this new list.
                itemPromo = JsonConvert.DeserializeObject<List<Promotion>>(e.Result);
                adapters = new PromoListAdapter(Activity, itemPromo);
                listPromo.Adapter = adapters;
                progress.Visibility = ViewStates.Gone;

                // Clicks are wired only after a successful load, so a tap always indexes into the
                // loaded list.
                listPromo.ItemClick += listPromo_ItemClick;
            });
        }



        void listPromo_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position maps straight into itemPromo because the adapter was built over this same
            // list.
            Promotion item = itemPromo.ElementAt(e.Position);

            // Create new fragment
            Fragment newFragment = new PromoDetails();
            // Put this data into a new bundle that is attached to our fragment
            Bundle b = new Bundle();
            // The detail fragment gets only these four strings, read by key from its arguments,
            // not the Promotion object.
            b.PutString("imageURL", item.ImageUrl);
            b.PutString("title", item.Title);
            b.PutString("description", item.Description);
            b.PutString("linkURL", item.LinkUrl);

            newFragment.Arguments = b;

            // Create new fragment and transaction
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Add new fragment into our FrameLayout container
            transaction.Replace(Resource.Id.fragmentContainer, newFragment);
            // Add this transaction to the back stack
            transaction.AddToBackStack(null);
            // Commit the transaction
            transaction.Commit();
        }

    }
}
