/*
 * Shows outlets from a local SQLite table as pins on a Google map, filtered by the service
 * category the user picks with four toggle buttons. On creation it stores the device location in
 * Settings, and OnMapReady later centres the camera on whatever coordinates Settings holds at that
 * moment. It then draws the Sales pins. Each category switch removes the pins in markerList and
 * redraws from the database. Tapping a pin opens a detail fragment for that outlet, and the search
 * button opens a results fragment when the keyword matches any outlet's name, city or state.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.App;
using Android.Widget;
using Xamarin.Essentials;
using Android.Content;
using Android.Graphics;
using System.Threading.Tasks;
using WELVONOR.Net.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using WELVONOR.Net.Models;
using Android.Content.PM;
using AndroidX.Core.Content;
using AndroidX.AppCompat.App;
using SQLite;
using Newtonsoft.Json;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The MapView hosted here needs the fragment's lifecycle callbacks forwarded to it, so the
    /// overrides below call base first and then pass the same event to mapView.
    /// </summary>
    public class MapsFragment : AndroidX.Fragment.App.Fragment, IOnMapReadyCallback
    {
        /// <summary>
        /// Stays null until OnMapReady runs, and AddOutletMarker draws nothing while it is null.
        /// </summary>
        GoogleMap googleMap;
        MapView mapView;
        Button btnSales, btnService, btnBnP, btnParts;
        EditText searchTxt;
        Outlet outletSearch;

        /// <summary>
        /// Gives the new fragment an empty arguments bundle rather than null.
        /// </summary>
        public static MapsFragment NewInstance()
        {
            return new MapsFragment { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
           
            base.OnCreate(savedInstanceState);

            // Keeps this instance across configuration changes, so fields such as markerList and
            // googleMap survive an activity restart.
            RetainInstance = true;
            
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {


            var location = Geolocation.GetLocationAsync().ContinueWith(t =>
            {
                var result = t.Result;

                if (result != null)
                {
                    if (Settings.UserLatitude != result.Latitude.ToString())
                    {
                        Settings.UserLatitude = result.Latitude.ToString();
                    }
                    if (Settings.UserLongitude != result.Longitude.ToString())
                    {
                        Settings.UserLongitude = result.Longitude.ToString();
                    }
                  
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            View view = inflater.Inflate(Resource.Layout.fragment_maps, container, false);

            btnSales = view.FindViewById<Button>(Resource.Id.btnSales);
            btnService = view.FindViewById<Button>(Resource.Id.btnService);
            btnBnP = view.FindViewById<Button>(Resource.Id.btnBnP);
            btnParts = view.FindViewById<Button>(Resource.Id.btnParts);
            Button btnSearch = view.FindViewById<Button>(Resource.Id.btnSearch);

            mapView = view.FindViewById<MapView>(Resource.Id.maps);
            searchTxt = view.FindViewById<EditText>(Resource.Id.txtKeyword);

            // Sales starts highlighted because OnMapReady loads the Sales outlets first.
            btnSales.SetBackgroundColor(Android.Graphics.Color.ParseColor("#6666ff"));
            btnService.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
            btnBnP.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
            btnParts.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));

            // MapView must get its OnCreate with the same saved state before the map is requested
            // in OnViewCreated.
            mapView.OnCreate(savedInstanceState);

            // Each category handler highlights its own button, greys the other three, and reloads
            // the pins. The strings passed to getOutletData must match its branches exactly.
            btnSales.Click += delegate
            {
                btnSales.SetBackgroundColor(Android.Graphics.Color.ParseColor("#6666ff"));
                btnService.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnBnP.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnParts.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));

                getOutletData("Sales");
            };


            btnService.Click += delegate
            {
                btnService.SetBackgroundColor(Android.Graphics.Color.ParseColor("#6666ff"));
                btnSales.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnParts.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnBnP.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));

                getOutletData("Service");
             
            };

            btnBnP.Click += delegate
            {
                btnBnP.SetBackgroundColor(Android.Graphics.Color.ParseColor("#6666ff"));
                btnSales.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnService.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnParts.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));

                getOutletData("BodyPaint");

            };

            btnParts.Click += delegate
            {
                btnParts.SetBackgroundColor(Android.Graphics.Color.ParseColor("#6666ff"));
                btnSales.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnService.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));
                btnBnP.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e2e2e2"));

                getOutletData("Parts");
            
            };

            // Wires the keyword search; see btnSearch_Click for the three outcomes.
            btnSearch.Click += btnSearch_Click;


            return view;
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Requests the map asynchronously, and this fragment receives it in OnMapReady.
            mapView.GetMapAsync(this);
            
        }

       


        /// <summary>
        /// Looks up the keyword case-insensitively, since both sides are upper-cased, across outlet
        /// name, city and state. For example, "abc" counts a row named "ABC Motors".
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {

            var db = new SQLiteConnection(dbPath);

            // The count is taken before the empty check. An empty keyword would match every row
            // because Contains("") is true, so the empty branch must stay first.
            var getSearchCount = (from q in db.Table<Outlet>()
                                  where
                                  q.OutletName.ToUpper().Contains(searchTxt.Text.ToUpper())
                                  || q.City.ToUpper().Contains(searchTxt.Text.ToUpper())
                                  || q.State.ToUpper().Contains(searchTxt.Text.ToUpper())
                                  select q).Count();


            if (searchTxt.Text == "")
            {
                //KeywordEmpty Popup
                var view = LayoutInflater.Inflate(Resource.Layout.custom_please_enter_keyword_layout, null);
                var popupMessage = view.FindViewById<TextView>(Resource.Id.txt_popup_message);
                popupMessage.SetText(Resource.String.please_enter_keyword);

                AndroidX.AppCompat.App.AlertDialog.Builder alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.popupDialogTheme);
                alertDialog.SetView(view);
                alertDialog.SetTitle("");
                // An AlertDialog closes itself when one of its buttons is pressed; this handler
                // only disposes the builder.
                alertDialog.SetNeutralButton("OK", (c, ev) =>
                {
                    alertDialog.Dispose();
                });

                alertDialog.Create().Show();

            }
            else if (getSearchCount > 0)
            {
                // Passes the raw keyword to MapsSearchFragment under "SearchKeyword". The back
                // stack entry lets Back return to the map.
                var transaction = FragmentManager.BeginTransaction();
                MapsSearchFragment mapSearch = new MapsSearchFragment();
                Bundle props = new Bundle();
                props.PutString("SearchKeyword", searchTxt.Text);
                mapSearch.Arguments = props;
                transaction.Replace(Resource.Id.frame_layout, mapSearch);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }

            else
            {
                // Search Text Not Found
                var view = LayoutInflater.Inflate(Resource.Layout.custom_please_enter_keyword_layout, null);
                var popupMessage = view.FindViewById<TextView>(Resource.Id.txt_popup_message);
                popupMessage.SetText(Resource.String.no_search_results_found);

                AndroidX.AppCompat.App.AlertDialog.Builder alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.popupDialogTheme);
                alertDialog.SetView(view);
                alertDialog.SetTitle("");
                alertDialog.SetNeutralButton("OK", (c, ev) =>
                {
                    alertDialog.Dispose();
                });
                alertDialog.Create().Show();

            }

        }


        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }


        /// <summary>
        /// Stores the map and enables its controls. It centres on the saved user position at zoom
        /// level 11 and then draws the default Sales pins, so every marker path depends on this
        /// having run.
        /// </summary>
        public void OnMapReady(GoogleMap googleMaps)
        {

            googleMap = googleMaps;

            // Initialises the Maps SDK before BitmapDescriptorFactory is used for the pin icon in
            // AddOutletMarker.
            MapsInitializer.Initialize(Activity.ApplicationContext);

            googleMap.MarkerClick += HandleMapMarkerClick;

            googleMap.UiSettings.CompassEnabled = true;
            googleMap.UiSettings.MyLocationButtonEnabled = true;
            googleMap.UiSettings.MapToolbarEnabled = true;
            googleMap.UiSettings.ZoomControlsEnabled = true;

            LatLng currentLoc = new LatLng((Convert.ToDouble(Settings.UserLatitude)), Convert.ToDouble(Settings.UserLongitude)); 
            googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(currentLoc, 11));


            getOutletData("Sales");

        }



        void HandleMapMarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {

            MapClick(e.Marker);

        }

        /// <summary>
        /// Opens MapsDetailFragment for the tapped pin, handing it the matching Outlet row as JSON
        /// under "Outlet".
        /// </summary>
        private void MapClick(Marker marker)
        {

            var db = new SQLiteConnection(dbPath);

            // The marker snippet carries the OutletCode set in AddOutletMarker, and this lookup
            // depends on it. If no row matches, theOutlet is null, and the string "null" is what
            // gets passed on.
            var theOutlet = (from i in db.Table<Outlet>() where i.OutletCode == marker.Snippet select i).FirstOrDefault();


            MapsDetailFragment mapDetail = new MapsDetailFragment();
            Bundle args = new Bundle();
            args.PutString("Outlet", JsonConvert.SerializeObject(theOutlet));
            mapDetail.Arguments = args;

            // Replaces the map in frame_layout. Because of the back stack, Back brings the map
            // fragment back.
            AndroidX.Fragment.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_layout, mapDetail);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        /// <summary>
        /// Holds every marker this fragment has added, so a category switch can take the old pins
        /// off the map.
        /// </summary>
        private List <Marker> markerList = new List<Marker>();

        /// <summary>
        /// Filters outlets by the Y flag for one category. The flag test is case-insensitive, so
        /// "y" also counts. Any outletType other than Sales, Service or BodyPaint falls through to
        /// the Parts filter. For example, "Service" keeps only rows whose ServiceProvided
        /// upper-cases to "Y".
        /// </summary>
        private void getOutletData(string outletType)
        {
            List<Outlet> outletList = new List<Outlet>();

            // Opens a fresh connection to the database file at dbPath for each load.
            var db = new SQLiteConnection(dbPath);

            if (outletType == "Sales")
            {
                outletList = (from o in db.Table<Outlet>() where o.SalesProvided.ToUpper() == "Y" select o).ToList();
            }
                
            
            else if (outletType == "Service")
            {
                outletList = (from o in db.Table<Outlet>() where o.ServiceProvided.ToUpper() == "Y" select o).ToList();
            }
                
            
            else if (outletType == "BodyPaint")
            {
                outletList = (from o in db.Table<Outlet>() where o.BNPProvided.ToUpper() == "Y" select o).ToList();
            }
                
            
            else
            {
                outletList = (from o in db.Table<Outlet>() where o.PartsProvided.ToUpper() == "Y" select o).ToList();
            }


            //Remove the added outlet
            if (markerList.Count > 0)
            {
                // Removes the pins of the previous category before new ones are added, so only one
                // category is shown at a time.
                foreach (var item in markerList)
                {
                    item.Remove();
                }
                
            }

            //Add the outlet

            foreach (var outlet in outletList)
            {
                // Stored coordinates use a dot whatever the device's language. Double.Parse throws
                // on an empty or malformed coordinate. A single bad row aborts drawing the remaining
                // pins.
                LatLng markerLatlng = new LatLng(Double.Parse(outlet.Latitude, CultureInfo.InvariantCulture), Double.Parse(outlet.Longitude, CultureInfo.InvariantCulture));
                // The outlet code is passed on as the marker snippet, which MapClick uses to find
                // the row again.
                AddOutletMarker(outlet.OutletName.ToString(), markerLatlng, outlet.OutletCode);
            }


        }



        /// <summary>
        /// Adds one pin on the UI thread and records it in markerList. It is skipped when the
        /// position is null or the map is not ready yet. Activity?. also skips it when the fragment
        /// is no longer attached.
        /// </summary>
        private void AddOutletMarker(string outletName, LatLng latlng, string outletCode)
        {
            if (latlng == null || googleMap == null)
            {
                return;
            }

            Activity?.RunOnUiThread
            (
                () =>
                {
                    var markerOption = new MarkerOptions();
                    markerOption.SetPosition(latlng);
                    markerOption.SetTitle(outletName);
                    markerOption.SetSnippet(outletCode);
                    // Uses the drawable geo_marker as the icon for every outlet.
                    markerOption.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.geo_marker));
                    Marker newMarker = googleMap.AddMarker(markerOption);
                    markerList.Add(newMarker);
                    
                }
            );


        }



        /// <summary>
        /// Resume, pause, destroy, save-state and low-memory events are all forwarded to mapView so
        /// the map view follows the fragment's lifecycle.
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

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            mapView.OnSaveInstanceState(outState);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            mapView.OnLowMemory();
        }


        /// <summary>
        /// Points at welvonor.db in the app's personal folder. It is initialised when the fragment
        /// is constructed, so every query method can use it.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");


    }
}
