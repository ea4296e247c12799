/*
 * Plays safety videos picked from a list, with a YouTube player fragment embedded above it. The
 * list comes from a JSON string cached in app settings when one exists. Otherwise a pool thread
 * fetches it from a remote table, caches the raw JSON on success and binds it on the UI thread.
 * Tapping a row calls Play, which stores the chosen id and swaps in a new player fragment. This
 * fragment is the player's initialization listener and cues VideoId once a player is ready. Items
 * is shared by the loader, the adapter and the click handler, and a fetch replaces it wholesale.
 */
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using WELVONOR.Net.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Linq;
using WELVONOR.Models;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Com.Google.Android.Youtube.Player;

namespace WELVONOR.Fragments
{
    public class VideoItem
    {
        public string Image { get; set; }
        public string URL { get; set; }
        public string title { get; set; }
    }

    public class SafetyVideoFragment : Fragment, IYouTubePlayerOnInitializedListener
    {
        View view;
        /// <summary>
        /// Rows map one to one onto Items, which the click handler relies on.
        /// </summary>
        ListView videoList;
        /// <summary>
        /// Starts empty in OnCreateView; filled from the cache or replaced by GetYouTubeData.
        /// </summary>
        List<YouTube> Items;
        ProgressBar progress;
        VideoAdapter adapters;
        string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        /// <summary>
        /// The id a fresh player cues on initialization; Play overwrites it before creating each
        /// new player.
        /// </summary>
        string videoId = "WLWo-_QV974";
        string channelUrl = "https://www.googleapis.com/youtube/v3/search?part=Id&maxResults=20&channelId=YOUR_CHANNEL_ID&key=YOUR_YOUTUBE_API_KEY";
        string detailsUrl = "https://www.googleapis.com/youtube/v3/videos?part=snippet,statistics&key=YOUR_YOUTUBE_API_KEY&id={0}";
        private const string PlaylistId = "YOUR_PLAYLIST_ID";
        private const string ChannelId = "YOUR_CHANNEL_ID";
        string playlistUrl = $"https://www.googleapis.com/youtube/v3/playlistItems?part=snippet&playlistId={PlaylistId}&maxResults=20&key=YOUR_YOUTUBE_API_KEY";
        /// <summary>
        /// Passed to every YouTubePlayerSupportFragment.Initialize call in this class.
        /// </summary>
        private const string ApiKey = "YOUR_YOUTUBE_API_KEY";
        /// <summary>
        /// The player created in OnCreateView; OnDestroy disposes it.
        /// </summary>
        Com.Google.Android.Youtube.Player.YouTubePlayerSupportFragment youtubeFrag;
        /// <summary>
        /// Read by OnInitializationSuccess, so it must hold the wanted id before a player finishes
        /// initializing.
        /// </summary>
        public string VideoId { get { return videoId; } set { this.videoId = value; } }

        public static SafetyVideoFragment NewInstance()
        {
            return new SafetyVideoFragment { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your fragment here
            RetainInstance = true;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.safety_video, container, false);

            videoList = view.FindViewById<ListView>(Resource.Id.VideoList);

            Items = new List<YouTube>();

            // Wired before any rows exist; a tap can only arrive once an adapter has been set.
            videoList.ItemClick += OnListItemClick;


            // A non-empty cached string skips the network entirely; it is parsed as the same list
            // of YouTube records that GetYouTubeData stores after a successful fetch.
            if (Net.Helpers.Settings.SafetyVideoString != string.Empty)
            {
                var vidsObjs = JsonConvert.DeserializeObject<List<YouTube>>(Net.Helpers.Settings.SafetyVideoString);
                foreach (var itemVid in vidsObjs)
                {
                    // Each cached record is copied field by field, keeping only these six fields.
                    var itm = new YouTube
                    {
                        Title = itemVid.Title,
                        ChannelTitle = itemVid.ChannelTitle,
                        VideoId = itemVid.VideoId,
                        StandardThumbnailUrl = itemVid.StandardThumbnailUrl,
                        ViewCount = itemVid.ViewCount,
                        PublishedAtHumanized = itemVid.PublishedAtHumanized
                    };

                    Items.Add(itm);

                    adapters = new VideoAdapter(Activity, Items, this);
                    videoList.Adapter = adapters;
                }
            }
            else {
                // With no cache, the fetch runs on a thread-pool thread so the view can be
                // returned at once.
                ThreadPool.QueueUserWorkItem(async o => await GetVideoMethod());
            }




            // The initial player goes into the youtubefrag container; passing this as listener
            // routes its initialization result to OnInitializationSuccess.
            var transaction = base.FragmentManager.BeginTransaction();
            youtubeFrag = new Com.Google.Android.Youtube.Player.YouTubePlayerSupportFragment();
            youtubeFrag.Initialize(ApiKey, this);
            transaction.Replace(Resource.Id.youtubefrag, youtubeFrag);
            transaction.Commit();




            return view;
        }

        /// <summary>
        /// Blocks its pool thread until GetYouTubeData finishes, so Items already holds the fetched
        /// list when the adapter is built.
        /// </summary>
        async Task GetVideoMethod()
        {
            Task.Run(async () =>
            {
                // this code runs on a background thread
                await GetYouTubeData();
            }).Wait();



            // Binding is posted to the UI thread; if the fragment has lost its Activity, nothing
            // is bound.
            Activity?.RunOnUiThread(() =>
            {
                adapters = new VideoAdapter(Activity, Items, this);
                videoList.Adapter = adapters;
            });
        }

        void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The tapped position indexes Items directly, matching the adapter built over that
            // list.
            Play(Items[e.Position].VideoId);
        }

        /// <summary>
        /// Fetches the video table as JSON. The raw string is cached in settings only on a success
        /// status, so a later OnCreateView skips the request, but Items is replaced with the parsed
        /// reply either way. Any exception, including a parse failure, is swallowed and leaves
        /// Items as it was.
        /// </summary>
        async Task GetYouTubeData()
        {
            try
            {
                List<string> videoIds = new List<string>();

                var client = new HttpClient();
                client.BaseAddress = new Uri("https://mobile-service.example//tables/YouTube");
                // The GET targets the base address itself, with no relative path added.
                var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

                // Headers are set on the client before sending, so the request carries both the
                // JSON Accept header and ZUMO-API-VERSION.
                HttpResponseMessage response = await client.SendAsync(request);
                string json = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    WELVONOR.Net.Helpers.Settings.SafetyVideoString = json;
                Items = JsonConvert.DeserializeObject<List<YouTube>>(json);
            }
            catch (Exception ex)
            { }

        }

        async Task GetChannelData()
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var videoIds = new List<string>();

                    var playlistObject = JsonConvert.DeserializeObject<YouTubePlaylistObject>(
                       await httpClient.GetStringAsync(
                           String.Format(playlistUrl)
                           )
                    );

                    videoIds.AddRange(playlistObject.items.Select(item => item.snippet.resourceId.videoId));
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// p2 is the player library's restored flag: a fresh player cues VideoId without starting
        /// playback, while a restored player keeps the state it had.
        /// </summary>
        public void OnInitializationSuccess(IYouTubePlayerProvider p0, IYouTubePlayer p1, bool p2)
        {
            if (!p2)
            {
                p1.CueVideo(VideoId);
            }
        }

        public void OnInitializationFailure(IYouTubePlayerProvider p0, YouTubeInitializationResult p1)
        {

        }

        /// <summary>
        /// The id is stored before the new player is created because its success callback reads
        /// VideoId; each call replaces whatever player sits in youtubefrag.
        /// </summary>
        public void Play(string id)
        {
            videoId = id;

            var transaction = base.FragmentManager.BeginTransaction();
            var youtubeFrag = new YouTubePlayerSupportFragment();
            youtubeFrag.Initialize(ApiKey, this);
            transaction.Replace(Resource.Id.youtubefrag, youtubeFrag);
            transaction.Commit();
        }

        async Task<List<YouTubeItem>> GetVideoDetailsAsync(List<string> videoIds)
        {
            try
            {
                var ids = string.Join(",", videoIds);

                List<YouTubeItem> youtubeItems = new List<YouTubeItem>();

                using (var httpClient = new HttpClient())
                {
                    string json = await httpClient.GetStringAsync(String.Format(detailsUrl, ids));

                    WELVONOR.Net.Helpers.Settings.SafetyVideoString = json;

                    var youtubeDetailObject = JsonConvert.DeserializeObject<YouTubeApiDetailsRoot>(
                       json
                    );

                    foreach (YouTubeApiDetailsItem item in youtubeDetailObject.items)
                    {
                        YouTubeItem youTubeItem = new YouTubeItem
                        {
                            Title = item.snippet.title,
                            Description = item.snippet.description,
                            ChannelTitle = item.snippet.channelTitle,
                            PlaylistId = item.snippet.playlistId,
                            PublishedAt = item.snippet.publishedAt,
                            VideoId = item.id,
                            DefaultThumbnailUrl = item.snippet?.thumbnails?.@default?.url,
                            MediumThumbnailUrl = item.snippet?.thumbnails?.medium?.url,
                            HighThumbnailUrl = item.snippet?.thumbnails?.high?.url,
                            StandardThumbnailUrl = item.snippet?.thumbnails?.standard?.url,
                            MaxResThumbnailUrl = item.snippet?.thumbnails?.maxres?.url,
                            ViewCount = item.statistics?.viewCount,
                            LikeCount = item.statistics?.likeCount,
                            DislikeCount = item.statistics?.dislikeCount,
                            FavoriteCount = item.statistics?.favoriteCount,
                            CommentCount = item.statistics?.commentCount,
                            Tags = item.snippet?.tags
                        };
                        youtubeItems.Add(youTubeItem);
                    }

                    return youtubeItems;
                }
            }
            catch (Exception ex)
            {
                return new List<YouTubeItem>();
            }
        }

        /// <summary>
        /// Releases the player created in OnCreateView once the fragment is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            youtubeFrag.Dispose();
        }
    }




    /// <summary>
    /// A player fragment that also implements the initialization listener, with empty callbacks;
    /// NewInstance attaches an empty arguments bundle.
    /// </summary>
    public class SafetyVideoFull : YouTubePlayerSupportFragment, IYouTubePlayerOnInitializedListener
    {
        public static SafetyVideoFull NewInstance()
        {
            return new SafetyVideoFull { Arguments = new Bundle() };
        }

        public void OnInitializationFailure(IYouTubePlayerProvider p0, YouTubeInitializationResult p1)
        {
        }

        public void OnInitializationSuccess(IYouTubePlayerProvider p0, IYouTubePlayer p1, bool p2)
        {
        }
    }
}
