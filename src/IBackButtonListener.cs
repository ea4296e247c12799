namespace WELVONOR
{
    /// <summary>
    /// Lets HomeActivity hand the Back key to the screen shown in its frame_layout.
    /// </summary>
    public interface IBackButtonListener
    {
        void OnBackPressed();
    }
}
