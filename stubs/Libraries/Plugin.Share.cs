// Stands in for Plugin.Share: sharing and the browser leave the app as intents, printed by the device.
using System.Threading.Tasks;
using Android.Content;
using AndroidStub;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
        Task<bool> OpenBrowser(string url);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();
    }

    /// <summary>
    /// Both intents are only printed, never started, and each call always reports true.
    /// </summary>
    class ShareImplementation : IShare
    {
        public Task<bool> Share(ShareMessage message)
        {
            var send = new Intent(Intent.ActionSend).SetType("text/plain");
            var text = string.IsNullOrEmpty(message.Url) ? message.Text : message.Text + " " + message.Url;
            if (text != null) send.PutExtra(Intent.ExtraText, text);
            if (message.Title != null) send.PutExtra(Intent.ExtraSubject, message.Title);
            Device.Print("[intent] " + send);
            return Task.FromResult(true);
        }

        public Task<bool> OpenBrowser(string url)
        {
            Device.Print("[intent] " + new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
            return Task.FromResult(true);
        }
    }
}
