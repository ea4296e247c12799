/*
 * Shows one outlet's name, phone, address, opening hours and days, services, an award logo and a
 * map marker. NewInstance stores the outlet both in outletData and as JSON in Arguments.
 * OnCreateView rebuilds outletData from that JSON before filling the views, so the outlet survives
 * fragment recreation. The award list is fetched synchronously over HTTP during OnCreateView. The
 * map is requested in OnViewCreated, and OnMapReady adds the marker and sends taps on the map or
 * marker to external navigation. The lifecycle overrides forward each call to the MapView, which
 * needs them to work.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Newtonsoft.Json;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace WELVONOR.Fragments
{
    public class MapsDetailFragment : AndroidX.Fragment.App.Fragment, IOnMapReadyCallback
    {
        MapView mapView;
        GoogleMap map;
        ListView awardlist;

        string list;
        string outlet;
        public Outlet outletData { get; set; }

        public static MapsDetailFragment NewInstance(Outlet outlet)
        {
            MapsDetailFragment fragment = new MapsDetailFragment();
            fragment.outletData = outlet;
            fragment.Arguments = new Bundle();
            // The Bundle is kept by the fragment manager across recreation, unlike outletData.
            // OnCreateView reads this JSON back.
            fragment.Arguments.PutString("Outlet", JsonConvert.SerializeObject(outlet));
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Arguments must hold the "Outlet" string written by NewInstance.
            Outlet tmp = Newtonsoft.Json.JsonConvert.DeserializeObject<Outlet>(Arguments.GetString("Outlet"));
            MapsDetailFragment.NewInstance(tmp);
            outletData = tmp;

            View view = inflater.Inflate(Resource.Layout.maps_detail_fragment, container, false);
            mapView = view.FindViewById<MapView>(Resource.Id.mapFrag);
            // MapView needs its own OnCreate call with the saved state before the map is requested
            // in OnViewCreated.
            mapView.OnCreate(savedInstanceState);

            TextView txtOutletName = view.FindViewById<TextView>(Resource.Id.txtOutletName);
            TextView txtAddress1 = view.FindViewById<TextView>(Resource.Id.txtAddress1);
            TextView txtAddress2 = view.FindViewById<TextView>(Resource.Id.txtAddress2);
            TextView txtAddress3 = view.FindViewById<TextView>(Resource.Id.txtAddress3);
            TextView txtAddress4 = view.FindViewById<TextView>(Resource.Id.txtAddress4);

            TextView txtDetailHour = view.FindViewById<TextView>(Resource.Id.txtDetailHour);

            TextView txtPhone = view.FindViewById<TextView>(Resource.Id.txtPhone);

            TextView txtDays = view.FindViewById<TextView>(Resource.Id.txtDays);
            TextView txtDetailDays = view.FindViewById<TextView>(Resource.Id.txtDetailDays);

            LinearLayout linItem = view.FindViewById<LinearLayout>(Resource.Id.linItem);

            Plugin.Geolocator.Abstractions.Position curPos = null;
            System.Threading.Tasks.Task.Run(() =>
            {
                curPos = Plugin.Geolocator.CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(5)).Result;
            });

            txtOutletName.Text = outletData.OutletName;

            txtPhone.Text = outletData.Tel_Number;

            // The tap handler is attached only when a phone number is present.
            if (!string.IsNullOrWhiteSpace(txtPhone.Text))
            {
                txtPhone.Clickable = true;
                txtPhone.Click += delegate (object sender, EventArgs e)
                {
                    try
                    {
                        // ActionDial opens the dialer with the number filled in but does not place
                        // the call. Any exception while starting it is caught and dropped.
                        Intent callIntent = new Intent(Intent.ActionDial);
                        Android.Net.Uri uri = Android.Net.Uri.Parse("tel:" + (string.IsNullOrWhiteSpace(outletData.Tel_Number) ? txtPhone.Text : outletData.Tel_Number));
                        callIntent.SetData(uri);
                        callIntent.AddFlags(ActivityFlags.NewDocument);
                        Activity.StartActivity(callIntent);
                    }
                    catch (Exception ex)
                    {
                        ex.Data["call"] = "phone";
                    }
                };
            }

            txtAddress1.Text = outletData.Address1;
            txtAddress2.Text = outletData.Address2;
            txtAddress3.Text = outletData.Address3;
            txtAddress4.Text = outletData.Address4;

            // "en" picks English text, and any other LocaleLanguage value picks Malay. Empty hours
            // fall back to 08:00 and 17:00, so OpenHourFrom "" with OpenHourTo "18:00" gives "Open
            // From 08:00 to 18:00".
            if (Settings.LocaleLanguage == "en") txtDetailHour.Text = "Open From " + (String.IsNullOrEmpty(outletData.OpenHourFrom) ? "08:00" : outletData.OpenHourFrom.ToString()) + " to " + (String.IsNullOrEmpty(outletData.OpenHourTo) ? "17:00" : outletData.OpenHourTo.ToString());
            else txtDetailHour.Text = "Buka dari " + (String.IsNullOrEmpty(outletData.OpenHourFrom) ? "08:00" : outletData.OpenHourFrom.ToString()) + " hingga " + (String.IsNullOrEmpty(outletData.OpenHourTo) ? "17:00" : outletData.OpenHourTo.ToString());

            // Blank day flags become "N". The rules below test only for "Y" and "N", so any other
            // value matches neither.
            if (String.IsNullOrEmpty(outletData.OpenMon) == true) { outletData.OpenMon = "N"; }
            if (String.IsNullOrEmpty(outletData.OpenTue) == true) { outletData.OpenTue = "N"; }
            if (String.IsNullOrEmpty(outletData.OpenWed) == true) { outletData.OpenWed = "N"; }
            if (String.IsNullOrEmpty(outletData.OpenThu) == true) { outletData.OpenThu = "N"; }
            if (String.IsNullOrEmpty(outletData.OpenFri) == true) { outletData.OpenFri = "N"; }
            if (String.IsNullOrEmpty(outletData.OpenSat) == true) { outletData.OpenSat = "N"; }
            if (String.IsNullOrEmpty(outletData.OpenSun) == true) { outletData.OpenSun = "N"; }

            // workweek[0] is the start day and workweek[1] the end day, joined below as "start -
            // end".
            string[] workweek = new string[2];

            if (Settings.LocaleLanguage == "en")
            {
                // The start day is the first open day following a closed day, tested only for Sat,
                // Sun, Mon and Tue in that order, otherwise Mon. For example, Sat N, Sun N and Mon
                // Y fail the first two tests and match the third, giving Mon.
                if (outletData.OpenFri == "N" && outletData.OpenSat == "Y") workweek[0] = "Sat";
                else if (outletData.OpenSat == "N" && outletData.OpenSun == "Y") workweek[0] = "Sun";
                else if (outletData.OpenSun == "N" && outletData.OpenMon == "Y") workweek[0] = "Mon";
                else if (outletData.OpenMon == "N" && outletData.OpenTue == "Y") workweek[0] = "Tue";
                else workweek[0] = "Mon";

                // The end day is an open day followed by a closed one, tested for Thu, Fri and Sat
                // in that order, otherwise Sun. For example, Mon to Fri Y with Sat N skips Thu
                // because Fri is open, then picks Fri, giving "Mon - Fri".
                if (outletData.OpenThu == "Y" && outletData.OpenFri == "N") workweek[1] = "Thu";
                else if (outletData.OpenFri == "Y" && outletData.OpenSat == "N") workweek[1] = "Fri";
                else if (outletData.OpenSat == "Y" && outletData.OpenSun == "N") workweek[1] = "Sat";
                else workweek[1] = "Sun";
            }
            else
            {
                // Applies the same start and end rules as the English branch, with Malay day
                // names.
                if (outletData.OpenFri == "N" && outletData.OpenSat == "Y") workweek[0] = "Sabtu";
                else if (outletData.OpenSat == "N" && outletData.OpenSun == "Y") workweek[0] = "Ahad";
                else if (outletData.OpenSun == "N" && outletData.OpenMon == "Y") workweek[0] = "Isnin";
                else if (outletData.OpenMon == "N" && outletData.OpenTue == "Y") workweek[0] = "Selasa";
                else workweek[0] = "Isnin";

                if (outletData.OpenThu == "Y" && outletData.OpenFri == "N") workweek[1] = "Khamis";
                else if (outletData.OpenFri == "Y" && outletData.OpenSat == "N") workweek[1] = "Jumaat";
                else if (outletData.OpenSat == "Y" && outletData.OpenSun == "N") workweek[1] = "Sabtu";
                else workweek[1] = "Ahad";
            }
            txtDetailDays.Text = string.Join(" - ", workweek);

            string services = string.Empty;
            // Each service adds a trailing comma, and the later ones also add a leading space.
            // TrimEnd then drops the final comma, so Sales plus Service gives "Sales, Service".
            // Service alone gives " Service" with a leading space, and no services gives an empty
            // string. txtDays shows this services text, not days.
            if (outletData.SalesProvided == "Y") services += "Sales,";
            if (outletData.ServiceProvided == "Y") services += " Service,";
            if (outletData.PartsProvided == "Y") services += " Stockist,";
            if (outletData.BNPProvided == "Y") services += " Body & Paint,";

            txtDays.Text = services.TrimEnd(',');

            // GetAward blocks until the request ends. An empty result leaves the logo hidden;
            // otherwise only the first award's image is shown.
            List<AwardList> awardListed = GetAward(outletData.OutletCode);

            if (awardListed.Count > 0)
            {
                var data = awardListed.First();
                var img = view.FindViewById<ImageViewAsync>(Resource.Id.imageAwardLogo);
                img.Visibility = ViewStates.Visible;
                // FFImageLoading retries the download up to 3 times, 200 ms apart, and downsamples
                // the image to 300 by 300 before display.
                ImageService.Instance.LoadUrl(data.ImageUrl)
                .Retry(3, 200)
                .DownSample(300, 300)
                .Into(img);
            }

            

            return view;
        }

        private string GetTime(string toParse)
        {
            var positionOfColon = toParse.IndexOf(":", StringComparison.InvariantCultureIgnoreCase);
            if (positionOfColon <= 0) return toParse;
            return toParse.Remove(0, positionOfColon + 1).Trim();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // GetMapAsync calls OnMapReady on this fragment once the map is available.
            mapView.GetMapAsync(this);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        private void MainScroll_OnScrolledEvent(object sender, ScrolledEventArgs args)
        {

        }

        public void OnMapReady(GoogleMap googleMap)
        {
            map = googleMap;
            MapsInitializer.Initialize(this.Activity.ApplicationContext);

            // Taps anywhere on the map and taps on the marker both end in MapClick.
            map.MapClick += HandleMapClick;
            map.MarkerClick += HandleMapMarkerClick;

            map.UiSettings.CompassEnabled = false;
            map.UiSettings.MyLocationButtonEnabled = false;
            map.UiSettings.MapToolbarEnabled = false;

            // Parsing with the invariant culture reads a dot as the decimal separator whatever the
            // device locale. A value such as "3.1390" therefore parses the same on every phone.
            var location = new LatLng(Convert.ToDouble(outletData.Latitude, CultureInfo.InvariantCulture), Convert.ToDouble(outletData.Longitude, CultureInfo.InvariantCulture));
            MarkerOptions markerOpt = new MarkerOptions();
            markerOpt.SetTitle(outletData.OutletName);
            markerOpt.SetPosition(location);
            markerOpt.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.location_64));
            map.AddMarker(markerOpt);

            map.MoveCamera(CameraUpdateFactory.NewLatLng(location));
        }

        void HandleMapMarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            MapClick();
        }

        void MapClick()
        {
            // Hands the outlet's name and coordinates to the device's external maps app for
            // navigation.
            CrossExternalMaps.Current.NavigateTo(outletData.OutletName, Convert.ToDouble(outletData.Latitude, CultureInfo.InvariantCulture), Convert.ToDouble(outletData.Longitude, CultureInfo.InvariantCulture), NavigationType.Default);
        }

        void HandleMapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            MapClick();
        }

        /// <summary>
        /// Each lifecycle override calls base first and then forwards the same event to mapView.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            mapView.OnResume();
        }
        public override void OnPause()
        {
            base.OnPause();
            mapView.OnPause();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            mapView.OnDestroy();
        }
        public override void OnLowMemory()
        {
            base.OnLowMemory();
            mapView.OnLowMemory();
        }
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            mapView.OnSaveInstanceState(outState);
        }

        private List<AwardList> GetAward(string outlet)
        {
            // Each call creates a new HttpClient and waits on .Result; a failure status or a
            // network error returns an empty list.
            var client = new HttpClient();
            // The outlet code is appended to the query string as given, and the same full address
            // serves as the request URI below.
            client.BaseAddress = new Uri("https://awards-backend.example/tables/AwardList?OutletCode=" + outlet);
            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = null;
            try
            {
                // .Result waits for the response. Any exception here, such as a network failure,
                // returns an empty list.
                response = client.SendAsync(request).Result;
            }
            catch (Exception)
            {
                return new List<AwardList>();
            }

            List<AwardList> collect = new List<AwardList>();

            // A non-success status leaves collect empty; a success replaces it with the
            // deserialized JSON array.
            if (response.IsSuccessStatusCode)
            {
                collect = JsonConvert.DeserializeObject<List<AwardList>>(response.Content.ReadAsStringAsync().Result);
            }

            return collect;
        }
    }
}
