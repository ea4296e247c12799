using System;
using SQLite;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// A saved parking spot: the photo taken there, the place name and position, and when it was
    /// saved. The screens look the table up as "LocateCar".
    /// </summary>
    [Table("LocateCar")]
    public class CarLocation
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string ImageFile { get; set; }
        public string LocationName { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool Deleted { get; set; }
    }
}
