// Stands in for Acr.UserDialogs (its debug log, the one member the app uses).
namespace Acr.UserDialogs.Infrastructure
{
    public static class Log
    {
        public static void Debug(string category, string msg) => System.Diagnostics.Debug.WriteLine($"[{category}] {msg}");
    }
}
