// Stands in for the YouTube Android Player API: the player fragment cues a video, and its Play button plays it (printed).
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStub;

namespace Com.Google.Android.Youtube.Player
{
    public interface IYouTubePlayerProvider { }

    public interface IYouTubePlayer
    {
        void CueVideo(string videoId);
    }

    public sealed class YouTubeInitializationResult : Java.Lang.Object { }

    public interface IYouTubePlayerOnInitializedListener
    {
        void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored);
        void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult errorReason);
    }

    public class YouTubePlayerSupportFragment : AndroidX.Fragment.App.Fragment, IYouTubePlayerProvider
    {
        IYouTubePlayerOnInitializedListener listener;
        Player player;

        /// <summary>
        /// The developer key is ignored, and once both a listener and the view exist,
        /// initialization always succeeds on the UI thread; the real fragment checks with the
        /// YouTube service and can call OnInitializationFailure.
        /// </summary>
        public void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener)
        {
            this.listener = listener;
            if (View != null) UiThread.Post(Connect);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            player = new Player(Context);
            if (listener != null) UiThread.Post(Connect);
            return player.View;
        }

        void Connect()
        {
            if (listener == null || player == null || player.Connected) return;
            player.Connected = true;
            listener.OnInitializationSuccess(this, player, false);
        }

        class Player : Java.Lang.Object, IYouTubePlayer
        {
            internal readonly LinearLayout View;
            readonly TextView shown;
            internal bool Connected;
            string video;

            internal Player(global::Android.Content.Context context)
            {
                View = new LinearLayout(context) { Orientation = Orientation.Vertical };
                shown = new TextView(context);
                var play = new Button(context) { Id = AppResources.Id("id", "play"), Text = "Play" };
                play.Click += (s, e) => Play();
                View.AddView(shown);
                View.AddView(play);
            }

            public void CueVideo(string videoId)
            {
                video = videoId;
                shown.Text = "video " + videoId;
                Device.Print("[video] cue " + videoId);
            }

            void Play()
            {
                if (video == null) return;
                Device.Print(Device.Online ? "[video] play " + video : "[video] error: no network");
            }
        }
    }
}
