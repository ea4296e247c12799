/*
 * Two-level shop browser in one ListView. It first lists categories. The first tap loads that
 * category's products into the same list, and later taps open ProductDetailsFragment for the
 * tapped product. The cart button and product taps both go through Open, which replaces the main
 * frame and adds to the back stack.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Shop entry: the categories; a category shows its products, a product opens its details.
    /// The cart button opens the cart.
    /// </summary>
    public class CategoryFragment : Fragment
    {
        List<CategoryDetails> categories;
        List<ProductListing> products;
        ListView listCategory;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.CategoryFragment, container, false);
            listCategory = view.FindViewById<ListView>(Resource.Id.listCategory);

            categories = ApiHelper.GetCategoryList();
            listCategory.Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, categories.Select(x => x.Name).ToList());
            listCategory.ItemClick += ListCategory_ItemClick;

            view.FindViewById<Button>(Resource.Id.btnCart).Click += delegate { Open(new ProductCartListFragment()); };
            return view;
        }

        private void ListCategory_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A null products means the list still shows categories. Once set, it stays set, so
            // every later tap is read as a product tap.
            if (products == null)
            {
                products = ApiHelper.GetProductList(categories[e.Position].Id, "");
                // Each row puts the name on one line and the currency and price on the next. The
                // price uses two decimals and group separators in the current culture; for
                // example, 1250 shows as 1,250.00.
                listCategory.Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1,
                    products.Select(x => x.Name + "\n" + x.Currency + " " + string.Format("{0:N2}", x.Price)).ToList());
                return;
            }

            var frag = new ProductDetailsFragment();
            var args = new Bundle();
            // e.Position indexes products because the adapter was built from that list in the same
            // order.
            args.PutInt("ProductId", products[e.Position].Id);
            frag.Arguments = args;
            Open(frag);
        }

        private void Open(Fragment frag)
        {
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_layout, frag);
            // Adding to the back stack lets Back return to this fragment instead of leaving the
            // shop.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
