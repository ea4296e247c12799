// Stands in for Android.Resource (android.R): the platform's own ids and list-row layouts the app names.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Text1 = 16908308, Home = 16908332;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043, SimpleSpinnerItem = 17367048, SimpleSpinnerDropDownItem = 17367049,
                SimpleDropDownItem1Line = 17367050, SimpleListItemSingleChoice = 17367055;

            // Each of these layouts is a single text row with the id android:id/text1.
            internal static View Create(int layout, Context context)
            {
                TextView row;
                switch (layout)
                {
                    case SimpleListItem1: case SimpleSpinnerItem: case SimpleDropDownItem1Line: row = new TextView(context); break;
                    case SimpleSpinnerDropDownItem: case SimpleListItemSingleChoice: row = new CheckedTextView(context); break;
                    default: return null;
                }
                row.Id = Id.Text1;
                return row;
            }
        }
    }
}
