/*
 * Holds one category's id, name, picture bytes with their id and MIME type, and a total count.
 */
namespace WELVONOR.Helpers
{
    public class CategoryDetails
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] PictureBinary { get; set; }
        public string PictureId { get; set; }
        public string MimeType { get; set; }
        public int TotalCount { get; set; }
    }
}
