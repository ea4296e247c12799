/*
 * Shows a fixed list of six car models, each drawn from two drawable resources. Tapping a model
 * replaces frame_layout with that model's detail fragment and adds the step to the back stack. For
 * four of the models, the tap also opens a dialog whose positive button starts a browser intent
 * for that model's booking page. While the fragment's view exists, the activity toolbar holds this
 * fragment's header and close icon, and the activity's list, find and filter buttons are hidden.
 * OnDestroyView restores the home header and menu icon. The models field is both the adapter's
 * data and the lookup used by clicks, so list positions and click positions match.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Runtime;
using Java.IO;
using AndroidX.RecyclerView.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace WELVONOR.Fragments
{
    public class Model : Fragment
    {
        ListView lv;
        ModelAdapter adapter;
        /// <summary>
        /// Filled by GetModelList and indexed by the clicked position; it is the same list the
        /// adapter shows.
        /// </summary>
        JavaList<ModelList> models;
        Fragment modelFragment;

        string title;

        /// <summary>
        /// These buttons come from the activity's layout, not from this fragment's view.
        /// </summary>
        ImageButton btnFind,btnFilter,btnList;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public static Model NewInstance()
        {
            return new Model { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.model, container, false);

            // This fragment swaps its own header into the shared activity toolbar; OnDestroyView
            // puts the home header and menu icon back.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                toolbar.RemoveAllViews();
                var headView = this.LayoutInflater.Inflate(Resource.Layout.toolbar_head, toolbar, false);
                toolbar.AddView(headView);
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);

                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.close_button);
            }

            btnList = ((HomeActivity)Activity).FindViewById<ImageButton>(Resource.Id.btnList);
            btnFind = ((HomeActivity)Activity).FindViewById<ImageButton>(Resource.Id.btnFind);
            btnFilter = ((HomeActivity)Activity).FindViewById<ImageButton>(Resource.Id.btnFilter);

            // The buttons are hidden here, and nothing in this class makes them visible again.
            btnList.Visibility = ViewStates.Gone;
            btnFind.Visibility = ViewStates.Gone;
            btnFilter.Visibility = ViewStates.Gone;


            lv = view.FindViewById<ListView>(Resource.Id.lvModel);
            // GetModelList also assigns the models field, so it must run before any click.
            adapter = new ModelAdapter(Activity, GetModelList());
            lv.Adapter = adapter;
            lv.ItemClick += lv_ItemClick;

            return view;
        }

        private void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // This plain Fragment is only used when no name matches, and every one of the six
            // names in the list has its own branch below.
            Fragment fragment = new Fragment();
            // Names are compared exactly and case-sensitively.
            if (models[e.Position].NameToast == "X50")
                fragment = new PgX50();
            else if (models[e.Position].NameToast == "X70")
                fragment = new PgX70();
            else if (models[e.Position].NameToast == "Saga")
            {
                // The dialog opens and the fragment swap below still runs, so the dialog appears
                // over the new detail page.
                fragment = new PgSaga();
                var view = LayoutInflater.Inflate(Resource.Layout.dialogCustom, null);
                var tvDialog = (TextView)view.FindViewById(Resource.Id.tvDialog);
                tvDialog.SetText(Resource.String.message_booking_now);
                var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme); // Creating an Alert Dialog Window
                alertDialog.SetView(view);
                alertDialog.SetTitle("BOOK NOW"); // Setting the title for the window
                // "Later" only closes the dialog; the detail page stays.
                alertDialog.SetNegativeButton("Later", (c, ev) =>
                {
                    alertDialog.Dispose();
                });
                // "Book Now" hands the booking page address to whatever app handles ACTION_VIEW.
                alertDialog.SetPositiveButton("Book Now", (c, ev) =>
                {
                    Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/saga/online-booking"));
                    StartActivity(browserIntent);
                });
                alertDialog.Show(); // Showing the alert dialog box
            }
            else if (models[e.Position].NameToast == "Persona")
            {
                fragment = new PgPersona();
                var view = LayoutInflater.Inflate(Resource.Layout.dialogCustom, null);
                var tvDialog = (TextView)view.FindViewById(Resource.Id.tvDialog);
                tvDialog.SetText(Resource.String.message_booking_now);
                var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme); // Creating an Alert Dialog Window
                alertDialog.SetView(view);
                alertDialog.SetTitle("BOOK NOW"); // Setting the title for the window
                alertDialog.SetNegativeButton("Later", (c, ev) =>
                {
                    alertDialog.Dispose();
                });
                alertDialog.SetPositiveButton("Book Now", (c, ev) =>
                {
                    Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/persona/online-booking"));
                    StartActivity(browserIntent);
                });
                alertDialog.Show(); // Showing the alert dialog box
            }
            else if (models[e.Position].NameToast == "Iriz")
            {
                fragment = new PgIriz();
                var view = LayoutInflater.Inflate(Resource.Layout.dialogCustom, null);
                var tvDialog = (TextView)view.FindViewById(Resource.Id.tvDialog);
                tvDialog.SetText(Resource.String.message_booking_now);
                var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme); // Creating an Alert Dialog Window
                alertDialog.SetView(view);
                alertDialog.SetTitle("BOOK NOW"); // Setting the title for the window
                alertDialog.SetNegativeButton("Later", (c, ev) =>
                {
                    alertDialog.Dispose();
                });
                alertDialog.SetPositiveButton("Book Now", (c, ev) =>
                {
                    Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/iriz/online-booking"));
                    StartActivity(browserIntent);
                });
                alertDialog.Show(); // Showing the alert dialog box
            }
            else if (models[e.Position].NameToast == "Exora")
            {
                fragment = new PgExora();
                var view = LayoutInflater.Inflate(Resource.Layout.dialogCustom, null);
                var tvDialog = (TextView)view.FindViewById(Resource.Id.tvDialog);
                tvDialog.SetText(Resource.String.message_booking_now);
                var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme); // Creating an Alert Dialog Window
                alertDialog.SetView(view);
                alertDialog.SetTitle("BOOK NOW"); // Setting the title for the window
                alertDialog.SetNegativeButton("Later", (c, ev) =>
                {
                    alertDialog.Dispose();
                });
                alertDialog.SetPositiveButton("Book Now", (c, ev) =>
                {
                    Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/exora/online-booking"));
                    StartActivity(browserIntent);
                });
                alertDialog.Show(); // Showing the alert dialog box
            }

            // The swap goes on the back stack, so Back returns to this list.
            FragmentTransaction trans = this.Activity.SupportFragmentManager.BeginTransaction();
            trans.Replace(Resource.Id.frame_layout, fragment);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// The order of the adds sets both the row order and click positions; for example position
        /// 2 is Saga.
        /// </summary>
        private JavaList<ModelList> GetModelList()
        {
            models = new JavaList<ModelList>();

            ModelList model = new ModelList("X50",Resource.Drawable.model_x50_white,Resource.Drawable.letter_x50);
            models.Add(model);
            model = new ModelList("X70", Resource.Drawable.model_x70_white, Resource.Drawable.letter_x70);
            models.Add(model);
            model = new ModelList("Saga", Resource.Drawable.model_saga_white, Resource.Drawable.letter_saga);
            models.Add(model);
            model = new ModelList("Persona", Resource.Drawable.model_persona_white, Resource.Drawable.letter_persona);
            models.Add(model);
            model = new ModelList("Iriz", Resource.Drawable.model_iriz_white, Resource.Drawable.letter_iriz);
            models.Add(model);
            model = new ModelList("Exora", Resource.Drawable.model_exora_white, Resource.Drawable.letter_exora);
            models.Add(model);
            return models;
        }

        /// <summary>
        /// This reverses the toolbar change made in OnCreateView: the home header and menu icon
        /// come back.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            // The layout is inflated with no parent and added to the toolbar only when the toolbar
            // is found.
            var headView = this.LayoutInflater.Inflate(Resource.Layout.toolbar_home, null);
            if (toolbar != null)
            {
                toolbar.RemoveAllViews();
                toolbar.AddView(headView);
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);

                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_button);
            }

        }
    }

    /// <summary>
    /// Binds each ModelList entry to a model_adapter row showing two images.
    /// </summary>
    internal class ModelAdapter : BaseAdapter
    {
        private readonly Context c;
        private readonly JavaList<ModelList> models;
        private LayoutInflater inflater;
        public ModelAdapter(Context c, JavaList<ModelList> models)
        {
            this.c = c;
            this.models = models;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the stored entry; GetItemId just echoes the position.
            return models.Get(position);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The inflater is fetched from the context once, on the first row request, and then
            // reused.
            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            // A recycled row view is rebound as is; only a null convertView is inflated.
            if (convertView == null)
            {
                convertView = inflater.Inflate(Resource.Layout.model_adapter, parent, false);
            }

            // A new holder is made on every call, even for recycled rows.
            var holder = new ModelAdapterViewHolder(convertView);
            holder.Img.SetImageResource(models[position].Image);
            // Name is passed to SetImageResource, so it is used as a drawable resource id, like
            // Image.
            holder.WordImg.SetImageResource(models[position].Name);
            return convertView;
        }

        public override int Count
        {
            // The row count is the list size, six here.
            get { return models.Size(); }
        }
    }
}
