// Stands in for FFImageLoading: image loads shown in ImageViewAsync (it records the URL, file or placeholder it shows).
using System.IO;
using System.Net.Http;
using Android.Content;
using AndroidStub;
using FFImageLoading.Work;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public enum ImageSource { Filepath, Url, CompiledResource }

    public interface ITransformation { }

    public class TaskParameter
    {
        internal readonly ImageSource Source;
        internal readonly string Path;
        internal (string path, ImageSource source)? Error;

        internal TaskParameter(ImageSource source, string path) { Source = source; Path = path; }

        /// <summary>
        /// Retry, DownSample, LoadingPlaceholder and Transform ignore their arguments and return
        /// the same parameter, so no retry, resizing, loading image or CircleTransformation
        /// happens; FFImageLoading applies each of them to the load.
        /// </summary>
        public TaskParameter Retry(int retryCount = 0, int millisecondDelay = 0) => this;
        public TaskParameter DownSample(int width = 0, int height = 0) => this;
        public TaskParameter LoadingPlaceholder(string path, ImageSource source = ImageSource.Filepath) => this;
        public TaskParameter ErrorPlaceholder(string path, ImageSource source = ImageSource.Filepath) { Error = (path, source); return this; }
        public TaskParameter Transform(ITransformation transformation) => this;

        // A URL loads while the device is online; a file loads if it exists; otherwise the error placeholder shows.
        // An instance method: the app calls it from files that import only FFImageLoading.Views.
        public void Into(FFImageLoading.Views.ImageViewAsync imageView)
        {
            if (imageView == null) return;
            if (!Show(imageView, Path, Source) && Error is var (errorPath, errorSource))
                Show(imageView, errorPath, errorSource);
        }

        static bool Show(Views.ImageViewAsync view, string path, ImageSource source)
        {
            switch (source)
            {
                case ImageSource.Url when Device.Online && !string.IsNullOrEmpty(path) && path.Contains("://"):
                    view.SetImageURI(Android.Net.Uri.Parse(path));
                    return true;
                case ImageSource.Filepath when File.Exists(path):
                    view.SetImageURI(Android.Net.Uri.Parse("file://" + System.IO.Path.GetFullPath(path)));
                    return true;
                case ImageSource.CompiledResource when AppResources.Id("drawable", System.IO.Path.GetFileNameWithoutExtension(path)) is int id && id != 0:
                    view.SetImageResource(id);
                    return true;
            }
            return false;
        }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation { }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : Android.Widget.ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>
        /// The configuration and its HttpClient are ignored here, while FFImageLoading uses them
        /// for its loads.
        /// </summary>
        public void Initialize(Config.Configuration configuration) { }
        public TaskParameter LoadUrl(string url) => new TaskParameter(ImageSource.Url, url);
    }

    public static class ObjectExtensions
    {
        public static void TryDispose(this object obj)
        {
            try { (obj as System.IDisposable)?.Dispose(); }
            catch (System.Exception) { }
        }
    }
}
