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
    /// The service vouchers of one car ("regno", "chassis"), from the same lookup the car card
    /// makes.
    /// </summary>
    public class ServiceVoucherFrag : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ServiceVoucherFrag, container, false);
            view.FindViewById<TextView>(Resource.Id.txtVoucherRegNo).Text = Arguments.GetString("regno");

            var vouchers = GetServiceVoucher(Arguments.GetString("chassis"));
            var rows = vouchers.Select(x => x.VoucherDescription + " - RM " + x.Value + "\n" + x.StatusDescription + " (valid to " + x.VoucherEndDate + ")").ToList();
            view.FindViewById<ListView>(Resource.Id.listVoucher).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, rows);

            return view;
        }

        private List<ServiceVoucher> GetServiceVoucher(string VIN)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://mobile-api.example/tables/ServiceVoucherv2?VIN=" + VIN + "&access_token=" + Settings.UserToken + "");
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var response = client.SendAsync(request).Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<ServiceVoucher>>(response.Content.ReadAsStringAsync().Result);
            }
            return new List<ServiceVoucher>();
        }
    }
}
