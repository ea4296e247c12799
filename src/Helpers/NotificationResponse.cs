using System.Collections.Generic;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// Reply of UserSetting/Get, in the shop API's {"Table":[…]} form.
    /// </summary>
    public class NotificationResponse
    {
        public List<UserSetting> Table { get; set; }
    }
}
