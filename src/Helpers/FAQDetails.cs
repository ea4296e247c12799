/*
 * Holds one FAQ entry: its id, question text and answer text.
 */
namespace WELVONOR.Helpers
{
    public class FAQDetails
    { 
        public int Id { get; set; }
        public string QuestionName { get; set; }
        public string QuestionAns { get; set; }
    }
}
