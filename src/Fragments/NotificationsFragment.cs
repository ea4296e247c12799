/*
 * Displays four fixed strings in a ListView, using the platform's one-line list item layout.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;


namespace WELVONOR.Fragments
{
    public class NotificationsFragment : Fragment
    {

        private ListView _notificationsList;
        private string[] _notifications;



        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Must run before the adapter is built below, because it fills _notifications; the
            // array is rebuilt on each view creation.
            BuildNotifications();

            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_notifications, container, false);

            _notificationsList = view.FindViewById<ListView>(Resource.Id.notificationList);
            // Uses the application context rather than the activity for the adapter's inflation.
            _notificationsList.Adapter = new ArrayAdapter<string>(Activity.ApplicationContext, Android.Resource.Layout.SimpleListItem1, _notifications);

            return view;
        }

        private void BuildNotifications()
        {
            _notifications = new string[]
            {
                "Notification 1",
                "Notification 2",
                "Notification 3",
                "Notification 4"
            };
        }
    }
}
