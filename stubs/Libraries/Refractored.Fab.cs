// Stands in for Refractored.Fab (the floating action button view).
using Android.Content;
using Android.Widget;

namespace Refractored.Fab
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }

        // The library hides the button while the list scrolls down; the device never scrolls a list.
        public void AttachToListView(AbsListView listView) { }
    }
}
