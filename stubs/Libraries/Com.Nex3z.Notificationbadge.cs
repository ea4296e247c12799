// Stands in for Com.Nex3z.Notificationbadge: the badge view and the number it shows.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Com.Nex3z.Notificationbadge
{
    public class NotificationBadge : FrameLayout
    {
        readonly TextView text;

        public NotificationBadge(Context context) : base(context)
        {
            text = new TextView(context);
            AddView(text);
            Visibility = ViewStates.Invisible;
        }

        // Zero clears the badge and hides it, as the library does.
        public void SetNumber(int number)
        {
            text.Text = number > 0 ? number.ToString() : "";
            Visibility = number > 0 ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
