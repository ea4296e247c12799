/*
 * Second step of a service booking. It reads the earlier choices from its arguments, works out the
 * service length, asks a remote endpoint for the free slots on that date at that outlet, and lists
 * them. Loading runs on a pool thread and the list is bound back on the UI thread. Tapping a slot
 * passes every earlier choice, plus the slot's bay number, sa and from and to times, to
 * ServiceBook3 in a new bundle, so each step carries the whole booking forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using Newtonsoft.Json;

namespace WELVONOR.Fragments
{
	public class ServiceBook2 : Fragment
	{
        Uri BaseUri = new Uri("http://promo-service.example/tables/Promotion/");
        ListView listSlot;
        ProgressBar progress;
        /// <summary>
        /// Replaced by the fetched list. The click handler indexes it by position, so it must be
        /// the list the adapter was built from.
        /// </summary>
        List<Helpers.ServiceSlot> itemSlot;
        ServiceSlotListAdapter adapters;
        /// <summary>
        /// Kept as received so they can be passed on to ServiceBook3 unchanged.
        /// </summary>
        string packageHours, outlet, sdate, 
               complaint1, complaint2, complaint3;

        public static ServiceBook2 NewInstance()
        {
            return new ServiceBook2 { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your fragment here
            RetainInstance = true;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The bundle must hold all six keys; ServicePackage must parse as a number and each
            // complaint must be non-null, or creating the view throws.
            sdate = Arguments.GetString("ServiceDate");
            packageHours = Arguments.GetString("ServicePackage");
            outlet = Arguments.GetString("Outlet");

            complaint1 = Arguments.GetString("Complaint1");
            complaint2 = Arguments.GetString("Complaint2");
            complaint3 = Arguments.GetString("Complaint3");

            double stime = Convert.ToDouble(packageHours);

            // Each complaint longer than one character adds 0.5: with ServicePackage "2" and two
            // such complaints, stime ends at 3 and is sent as "3".
            if (complaint1.Length > 1)
            {
                stime += 0.5;
            }

            if (complaint2.Length > 1)
            {
                stime += 0.5;
            }

            if (complaint3.Length > 1)
            {
                stime += 0.5;
            }

            View view = inflater.Inflate(Resource.Layout.service_slot, container, false);
            listSlot = view.FindViewById<ListView>(Resource.Id.SlotList);
            itemSlot = new List<ServiceSlot>();

            // The slot request runs on a pool thread, so the view is returned before any slots
            // arrive.
            ThreadPool.QueueUserWorkItem(o => LoadSlotsAsync(sdate, stime.ToString(), outlet));


            return view;
        }





        /// <summary>
        /// Fetches first and then binds, so the adapter is built from whatever itemSlot holds once
        /// GetSlotAsync ends.
        /// </summary>
        async Task LoadSlotsAsync(string selectedDate,
            string serviceLength, string selectedOutlet)
        {
            await GetSlotAsync(selectedDate, serviceLength, selectedOutlet);

            // Adapter binding and click wiring happen on the UI thread, whether or not the fetch
            // replaced itemSlot.
            Activity.RunOnUiThread(() =>
            {
                adapters = new ServiceSlotListAdapter(Activity, itemSlot);
                listSlot.Adapter = adapters;
                listSlot.ItemClick += listSlot_ItemClick;
                listSlot.Invalidate();
                listSlot.RefreshDrawableState();
            });


        }



        /// <summary>
        /// Posts a URL-encoded form to the slot endpoint and parses the JSON reply into itemSlot.
        /// Any exception is swallowed and leaves itemSlot as it was.
        /// </summary>
        async Task GetSlotAsync(string selectedDate,
           string serviceLength, string selectedOutlet)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri("https://mobile-service.example//api/serviceslot");
                    // The form carries fixed StartTime, EndTime and Interval fields together with
                    // the chosen date, length and outlet.
                    var postData = new Dictionary<string, string>();
                    postData.Add("StartTime", "08:00");
                    postData.Add("EndTime", "17:00");
                    postData.Add("Interval", "15");
                    postData.Add("DesiredDate", selectedDate);
                    postData.Add("DesiredLength", serviceLength);
                    postData.Add("SelectedOutlet", selectedOutlet);

                    var request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress);
                    request.Content = new FormUrlEncodedContent(postData);

                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

                    HttpResponseMessage response = await client.SendAsync(request);

                    string json = "";

                    // On a non-success status the body is not read and json stays empty.
                    if (response.IsSuccessStatusCode)
                    {
                        json = await response.Content.ReadAsStringAsync();
                    }

                    itemSlot = JsonConvert.DeserializeObject<List<ServiceSlot>>(json);
                }
            }
            catch (Exception ex)
            {

            }
        }




        void listSlot_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position maps directly to itemSlot because the adapter was built over that list.
            ServiceSlot item = itemSlot.ElementAt(e.Position);

            // Create new fragment
            Fragment newFragment = new ServiceBook3();

            // Prepare some data to go into our new fragment
            Bundle b = new Bundle();
            // The slot's own fields come first; the rest repeats the earlier choices so
            // ServiceBook3 receives the whole booking.
            b.PutString("BayNo", item.bayNumber);
            b.PutString("SaName", item.sa);
            b.PutString("SFrom", item.from);
            b.PutString("STo", item.to);
            b.PutString("Outlet", outlet);
            b.PutString("ServiceDate", sdate);
            b.PutString("ServicePackage", packageHours);

            b.PutString("Complaint1", complaint1);
            b.PutString("Complaint2", complaint2);
            b.PutString("Complaint3", complaint3);

            // Put this data into a new bundle that is attached to our fragment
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
