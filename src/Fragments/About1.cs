/*
 * Shows the FAQ as a plain list in which each row is a question with its answer on the next line.
 * OnCreateView fetches the questions inline through ApiHelper.GetAllQuestionsForFAQ while it
 * builds the view, so the list is already filled when the view is returned.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// FAQ tab: the questions and answers from the shop service.
    /// </summary>
    public class About1 : Fragment
    {
        public static About1 NewInstance() => new About1 { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.About1, container, false);
            var faq = ApiHelper.GetAllQuestionsForFAQ().Select(x => x.QuestionName + "\n" + x.QuestionAns).ToList();
            view.FindViewById<ListView>(Resource.Id.listFaq).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, faq);
            return view;
        }
    }
}
