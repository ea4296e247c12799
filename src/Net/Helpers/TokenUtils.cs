using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace WELVONOR.Net.Helpers
{
    public static class TokenUtils
    {
        /// <summary>
        /// Reads "exp" (seconds since 1970, UTC) from the payload of the JWT-shaped login token. A token
        /// that cannot be read counts as expired, so the caller sends the user to log in again.
        /// </summary>
        public static bool IsTokenExpired(string token)
        {
            try
            {
                var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                var exp = (long)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)))["exp"];
                return DateTimeOffset.FromUnixTimeSeconds(exp) <= DateTimeOffset.UtcNow;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
