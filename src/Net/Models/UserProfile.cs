namespace WELVONOR.Net.Models
{
    /// <summary>
    /// The signed-in user's profile from MyProfile; avatar is the picture's blob name, may be null.
    /// </summary>
    public class UserProfile
    {
        public string username { get; set; }
        public string email { get; set; }
        public string phoneNo { get; set; }
        public string avatar { get; set; }
    }
}
