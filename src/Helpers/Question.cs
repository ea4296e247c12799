using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// One question of the service-experience survey and its answer: Jawapan is "-1" unanswered,
    /// "1" yes, "2" no. Parcelable so the list travels between the survey screens.
    /// </summary>
    public class Question : Java.Lang.Object, IParcelable
    {
        [ExportField("CREATOR")]
        public static QuestionCreator InitializeCreator()
        {
            return new QuestionCreator();
        }

        public string Code { get; set; }
        public string Text { get; set; }
        public string Jawapan { get; set; }

        public int DescribeContents()
        {
            return 0;
        }

        /// <summary>Write order must match QuestionCreator.CreateFromParcel.</summary>
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            dest.WriteString(Code);
            dest.WriteString(Text);
            dest.WriteString(Jawapan);
        }
    }
}
