using System.Net;
using System.Net.Http;

namespace WELVONOR.Net.Helpers
{
    /// <summary>
    /// Handler under the image loader's HttpClient: every image download goes through it, with
    /// compressed replies unpacked.
    /// </summary>
    public class CustomHttpClient : HttpClientHandler
    {
        public CustomHttpClient()
        {
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        }
    }
}
