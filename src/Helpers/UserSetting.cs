namespace WELVONOR.Helpers
{
    /// <summary>
    /// The user's notification choices as UserSetting/Get returns them.
    /// </summary>
    public class UserSetting
    {
        public bool Offer { get; set; }
        public bool Shipment { get; set; }
        public bool PushNotification { get; set; }
    }
}
