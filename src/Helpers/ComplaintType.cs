/*
 * Pairs a complaint type's numeric id with its display name.
 */
namespace WELVONOR.Helpers
{
    public class ComplaintType
    {
        public int Id { get; set; }
        public string TypeName { get; set; }
    }
}
