/*
 * Rebuilds a Question from a parcel by reading three strings in the order Code, Text, Jawapan, so
 * a parcel must hold them in exactly that order.
 */
using Android.OS;

namespace WELVONOR.Helpers
{
    public class QuestionCreator : Java.Lang.Object, IParcelableCreator
    {
        public Java.Lang.Object CreateFromParcel(Parcel source)
        {
            return new Question { Code = source.ReadString(), Text = source.ReadString(), Jawapan = source.ReadString() };
        }

        public Java.Lang.Object[] NewArray(int size)
        {
            return new Java.Lang.Object[size];
        }
    }
}
