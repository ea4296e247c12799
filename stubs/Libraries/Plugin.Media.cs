// Stands in for Plugin.Media: the device's camera writes a blank photo in its data folder and returns the path.
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using AndroidStub;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    class MediaImplementation : IMedia
    {
        static readonly byte[] BlankJpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };

        public Task<bool> Initialize() => Task.FromResult(true);
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;

        /// <summary>
        /// No camera opens: the capture intent is only printed, and a blank JPEG is written under
        /// Pictures in the device's data folder.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var folder = Path.Combine(Device.DataDir, "Pictures", options.Directory ?? "");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, options.Name ?? $"IMG_{System.DateTime.Now:yyyyMMdd_HHmmss}.jpg");
            Device.Print("[intent] " + new Intent("android.media.action.IMAGE_CAPTURE").PutExtra("output", path));
            File.WriteAllBytes(path, BlankJpeg);
            return Task.FromResult(new MediaFile(path));
        }
    }
}
