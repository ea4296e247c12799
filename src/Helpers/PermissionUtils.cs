using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using AndroidX.Core.Content;
using Plugin.Permissions.Abstractions;

namespace WELVONOR.Helpers
{
    public static class PermissionUtils
    {
        /// <summary>
        /// Asks the device whether the app holds the runtime permissions behind the plugin's
        /// permission group. The request itself is made by the activities (MainActivity.OnStart).
        /// </summary>
        public static Task<bool> CheckPermissions(Permission permission)
        {
            string[] names = permission switch
            {
                Permission.Location => new[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation },
                _ => throw new ArgumentOutOfRangeException(nameof(permission)),
            };
            return Task.FromResult(names.All(n => ContextCompat.CheckSelfPermission(Application.Context, n) == Android.Content.PM.Permission.Granted));
        }
    }
}
