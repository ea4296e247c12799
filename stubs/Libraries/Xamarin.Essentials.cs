// Stands in for Xamarin.Essentials (Connectivity, Geolocation), answering from the device's state.
using System.Threading.Tasks;
using AndroidStub;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { None = 1, Internet = 4 }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Device.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geolocation
    {
        // No fix yet (the device is at 0,0 until `location LAT LON`) answers null, as Essentials does.
        public static Task<Location> GetLocationAsync() => Task.Run(() =>
            Device.Latitude == 0 && Device.Longitude == 0 ? null : new Location(Device.Latitude, Device.Longitude));
    }
}
