// Stands in for Plugin.Geolocator: the device's location, and reverse geocoding from the device's place name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidStub;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Address
    {
        public string SubLocality { get; set; }
        public string Locality { get; set; }
        public string CountryName { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new Geolocator();
    }

    class Geolocator : IGeolocator
    {
        /// <summary>
        /// DesiredAccuracy is stored but never read here.
        /// </summary>
        public double DesiredAccuracy { get; set; } = 100;

        static Position Fix() =>
            Device.Latitude == 0 && Device.Longitude == 0 ? null : new Position(Device.Latitude, Device.Longitude);

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(Fix());

        // Waits for the device's first fix (`location LAT LON`); a timeout ends the wait as the plugin's does.
        public async Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            Position fix;
            while ((fix = Fix()) == null)
            {
                if (clock.Elapsed >= timeout) throw new TaskCanceledException("Timeout waiting for a position");
                await Task.Delay(100, token ?? CancellationToken.None);
            }
            return fix;
        }

        /// <summary>
        /// Only the device's exact position gives an address, split from its place name: the last
        /// part is the country, the one before it the locality, and the rest the sub-locality. Any
        /// other position gives an empty list, where the plugin asks the platform geocoder.
        /// </summary>
        public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));
            var found = new List<Address>();
            if (Device.PlaceName != null && position.Latitude == Device.Latitude && position.Longitude == Device.Longitude)
            {
                var parts = Device.PlaceName.Split(',').Select(p => p.Trim()).ToArray();
                int n = parts.Length;
                found.Add(new Address
                {
                    CountryName = parts[n - 1],
                    Locality = n > 1 ? parts[n - 2] : null,
                    SubLocality = n > 2 ? string.Join(", ", parts.Take(n - 2)) : null,
                });
            }
            return Task.FromResult<IEnumerable<Address>>(found);
        }
    }
}
