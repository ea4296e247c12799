// Stands in for Android.Text, Android.Webkit and Android.Media as far as the app names them.
using System;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after)
        {
        }
    }
}

namespace Android.Webkit
{
    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Android.Content.Context context) : base(context) { }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object { }
}
