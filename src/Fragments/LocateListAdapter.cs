/*
 * Binds a caller-owned list of CarLocation rows to list items showing date, coordinates, name, an
 * image from disk and a delete button. The list is the caller's own List object, so removing an
 * entry here also changes what the caller indexes. GetView inflates a new view on each call and
 * wires two handlers. An image tap opens the details screen. The delete button asks for
 * confirmation, then deletes the row through CarLocationDB, removes it from the list and refreshes
 * the list view.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using WELVONOR.Helpers;
using System;
using System.Collections.Generic;
using System.IO;

namespace WELVONOR.Fragments
{
    public class LocateListAdapter : BaseAdapter<CarLocation>
    {
        private Activity context;
        private LocateFragment fragment;
        private List<CarLocation> list;

        private ImageButton btnDelete;
        private CarLocationDB db;

        public LocateListAdapter(Activity _context, List<CarLocation> _list, LocateFragment fragment)
        {
            this.context = _context;
            this.list = _list;
            this.fragment = fragment;
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override long GetItemId(int position)
        {
            // The row id is just the position, so ids shift after a delete.
            return position;
        }

        public override CarLocation this[int index]
        {
            get { return list[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The CarLocationDB instance stored here is the one the delete handler later uses, so the
            // handler runs against the most recently assigned instance.
            db = new CarLocationDB();

            // convertView is never reused, so every call inflates a fresh view and attaches fresh
            // handlers.
            View view = context.LayoutInflater.Inflate(Resource.Layout.simple_locate_item, parent, false);

            CarLocation item = this[position];

            var txtCreatedAt = view.FindViewById<TextView>(Resource.Id.txtCreatedAt);
            txtCreatedAt.Text = item.CreatedAt.ToString();

            var txtLocationCoordinate = view.FindViewById<TextView>(Resource.Id.txtLocationCoordinate);
            txtLocationCoordinate.Text = item.Latitude + ", " + item.Longitude;

            var txtLocationName = view.FindViewById<TextView>(Resource.Id.txtLocationName);
            txtLocationName.Text = item.LocationName;

            btnDelete = view.FindViewById<ImageButton>(Resource.Id.btnDelete);

            view.FindViewById<ImageView>(Resource.Id.imageCar).Click += delegate
            {
                var frag1 = new LocateCarDetails();
                var bundle = new Bundle();
                bundle.PutString("imageURL", item.ImageFile);
                bundle.PutString("longitude", item.Longitude.ToString());
                bundle.PutString("latitude", item.Latitude.ToString());
                bundle.PutString("locationName", item.LocationName);
                frag1.Arguments = bundle;

                var tx = fragment.FragmentManager.BeginTransaction();
                tx.Replace(Resource.Id.MainFrame, frag1);
                tx.AddToBackStack(null);
                tx.Commit();
            };

            btnDelete.Click += delegate
                {
                    
                    AndroidX.AppCompat.App.AlertDialog.Builder alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this.context);
                    alert.SetTitle("Remove from save location");
                    alert.SetMessage("Are you sure you want to remove item?");
                    alert.SetPositiveButton("REMOVE", (senderAlert, args) =>
                        {
                            // Only Id is copied into the CarLocation passed to DeleteLocation; the
                            // other fields of item are left unset.
                            CarLocation carloc = new CarLocation
                            {
                                Id = item.Id
                            };

                            db.DeleteLocation(carloc);
                            // position is the one captured when this view was built.
                            // NotifyDataSetChanged makes the list call GetView again, so the
                            // remaining rows get new handlers that hold their shifted positions.
                            list.RemoveAt(position);
                            NotifyDataSetChanged();
                        });
                    alert.SetNegativeButton("CANCEL", (senderAlert, args) =>
                        {

                        });

                    Dialog dialog = alert.Create();
                    dialog.Show();
                };

            using (var imageView = view.FindViewById<ImageView>(Resource.Id.imageCar))
            {
                var documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                documents = System.IO.Path.Combine(documents, "CarLocator");

                // File.Exists returns false for a directory, so CreateDirectory runs on every
                // call. It changes nothing when the folder already exists.
                if (!System.IO.File.Exists(documents))
                {
                    Directory.CreateDirectory(documents);
                }

                // ImageFile is a file name inside the CarLocator folder. When no such file exists,
                // the image view keeps whatever its layout sets.
                var filePath = System.IO.Path.Combine(documents, item.ImageFile);

                if (System.IO.File.Exists(filePath))
                {
                    Bitmap bitmap = BitmapFactory.DecodeFile(filePath);

                    imageView.SetImageBitmap(bitmap);
                }
            }
            return view;
        }
    }
}
