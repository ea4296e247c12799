using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace WELVONOR.Net.Helpers
{
    /// <summary>
    /// Usage and push-token records for the mobile tables service. Fire-and-forget: nothing waits for
    /// the reply and a failed post is dropped.
    /// </summary>
    public static class LogClient
    {
        const string TablesUrl = "https://mobile-api.example/tables/";

        /// <summary>Records which section of the app was opened.</summary>
        public static void SendLog(string section)
        {
            Post("Log", new Dictionary<string, string>
            {
                { "Section", section },
                { "Email", Settings.UserEmail },
                { "DeviceId", Settings.DeviceId },
                { "AppVersion", Settings.AppVersion },
            });
        }

        /// <summary>Records the device's push token with its tags ("Key:value" joined by ';').</summary>
        public static void SendPushId(string pushId, string registrationId, string tags)
        {
            Post("PushId", new Dictionary<string, string>
            {
                { "PushId", pushId },
                { "RegistrationId", registrationId },
                { "Tags", tags },
                { "Email", Settings.UserEmail },
                { "Platform", Settings.DevicePlatform },
            });
        }

        static async void Post(string table, Dictionary<string, string> record)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
                var content = new StringContent(JsonConvert.SerializeObject(record), Encoding.UTF8, "application/json");
                await client.PostAsync(TablesUrl + table, content).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }
    }
}
