using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The recall campaigns of one car ("regno", "chassis"), from the same lookup the car card
    /// makes.
    /// </summary>
    public class ServiceRecallFrag : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ServiceRecallFrag, container, false);
            view.FindViewById<TextView>(Resource.Id.txtRecallRegNo).Text = Arguments.GetString("regno");

            var recalls = GetServiceRecall(Arguments.GetString("chassis"));
            var rows = recalls.Select(x => x.ClaimCode + " - " + x.ClaimDescription + "\n" + x.Status + (x.ValidTo.HasValue ? " (valid to " + x.ValidTo.Value.ToString("dd-MM-yyyy") + ")" : "")).ToList();
            view.FindViewById<ListView>(Resource.Id.listRecall).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, rows);

            return view;
        }

        private List<ServiceRecall> GetServiceRecall(string VIN)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://mobile-api.example/tables/ServiceRecall?VIN=" + VIN + "&access_token=" + Settings.UserToken + "");
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var response = client.SendAsync(request).Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ServiceRecall>>(response.Content.ReadAsStringAsync().Result);
            }
            return new List<ServiceRecall>();
        }
    }
}
