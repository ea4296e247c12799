namespace WELVONOR.Helpers
{
    /// <summary>
    /// The user's notification choices, sent to UserSetting/Post.
    /// </summary>
    public class UserSettingRequest
    {
        public string emailId { get; set; }
        public bool offer { get; set; }
        public bool shipment { get; set; }
        public bool pushNote { get; set; }
    }
}
