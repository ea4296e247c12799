using Android.OS;
using AndroidX.AppCompat.App;

namespace WELVONOR
{
    /// <summary>
    /// Common activity base: sets the subclass's layout as the content view, so subclasses can
    /// look up views straight after base.OnCreate.
    /// </summary>
    public abstract class BaseActivity : AppCompatActivity
    {
        protected abstract int LayoutResource { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(LayoutResource);
        }
    }
}
