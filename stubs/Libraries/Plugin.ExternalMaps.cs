// Stands in for Plugin.ExternalMaps: navigation leaves the app as a geo intent, printed by the device.
using System.Globalization;
using System.Threading.Tasks;
using Android.Content;
using AndroidStub;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps.Abstractions
{
    public enum NavigationType { Default }

    public interface IExternalMaps
    {
        Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default);
    }
}

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        public static IExternalMaps Current { get; } = new ExternalMapsImplementation();
    }

    class ExternalMapsImplementation : IExternalMaps
    {
        /// <summary>
        /// The geo intent is only printed, never started, and the call always reports true.
        /// </summary>
        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default)
        {
            var at = string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);
            var uri = $"geo:{at}?q={at}({System.Uri.EscapeDataString(name ?? "")})";
            Device.Print("[intent] " + new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));
            return Task.FromResult(true);
        }
    }
}
