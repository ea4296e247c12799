/*
 * Event arguments that carry no data beyond System.EventArgs.
 */
namespace WELVONOR.Fragments
{
    public class ScrolledEventArgs : System.EventArgs { }
}
