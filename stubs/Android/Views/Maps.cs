// Stands in for Google Maps (Android.Gms.Maps + .Model): a map that keeps its markers and camera and raises taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public static class MapsInitializer
    {
        public static int Initialize(Context context) => 0;
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool CompassEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; }
        public bool MapToolbarEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float? zoom) { Target = target; Zoom = zoom; }
        internal LatLng Target { get; }
        internal float? Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(latLng, null);
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        internal readonly List<Marker> Markers = new List<Marker>();

        public UiSettings UiSettings { get; } = new UiSettings();
        internal LatLng CameraTarget { get; private set; } = new LatLng(0, 0);
        internal float Zoom { get; private set; } = 2;

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<MapClickEventArgs> MapClick;

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public class MapClickEventArgs : EventArgs
        {
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            Markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update)
        {
            CameraTarget = update.Target;
            if (update.Zoom is float z) Zoom = z;
        }

        internal bool ClickMarker(int n)
        {
            if (n < 0 || n >= Markers.Count) return false;
            var e = new MarkerClickEventArgs(Markers[n]);
            MarkerClick?.Invoke(this, e);
            if (MarkerClick == null) CameraTarget = Markers[n].Position;
            return true;
        }
    }

    // The map's view: forwards the lifecycle calls the app makes and hands out its one GoogleMap.
    public class MapView : Android.Widget.FrameLayout
    {
        public MapView(Context context) : base(context) { }

        internal GoogleMap Map { get; } = new GoogleMap();

        /// <summary>
        /// The lifecycle calls do nothing in this stub; on Android they drive the map's own
        /// loading, drawing and saved state.
        /// </summary>
        public void OnCreate(Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnDestroy() { }
        public void OnLowMemory() { }
        public void OnSaveInstanceState(Bundle outState) { }

        public void GetMapAsync(IOnMapReadyCallback callback) => AndroidStub.UiThread.Post(() => callback.OnMapReady(Map));

        internal override string Describe() =>
            string.Format(CultureInfo.InvariantCulture, " camera={0},{1} zoom={2}", Map.CameraTarget.Latitude, Map.CameraTarget.Longitude, Map.Zoom);

        internal override IEnumerable<string> DumpLines() => Map.Markers.Select((m, i) => string.Format(CultureInfo.InvariantCulture,
            "[{0}] marker {1}{2} at {3},{4}", i, AndroidStub.ViewCommands.Quote(m.Title ?? ""), m.Snippet == null ? "" : " snippet=" + AndroidStub.ViewCommands.Quote(m.Snippet), m.Position.Latitude, m.Position.Longitude));
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object { }

    public static class BitmapDescriptorFactory
    {
        /// <summary>
        /// The resource id is ignored, and every descriptor is alike in this stub.
        /// </summary>
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor();
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position { get; private set; }
        internal string Title { get; private set; }
        internal string Snippet { get; private set; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        /// <summary>
        /// The icon is dropped in this stub, so markers keep no icon, unlike Android, which draws
        /// it.
        /// </summary>
        public MarkerOptions SetIcon(BitmapDescriptor icon) => this;
    }

    public sealed class Marker : Java.Lang.Object
    {
        readonly GoogleMap map;

        internal Marker(GoogleMap map, MarkerOptions options)
        {
            this.map = map;
            Position = options.Position ?? throw new Java.Lang.IllegalArgumentException("latlng cannot be null - a position is required.");
            Title = options.Title;
            Snippet = options.Snippet;
        }

        public LatLng Position { get; }
        public string Title { get; }
        public string Snippet { get; }
        public void Remove() => map.Markers.Remove(this);
    }
}
