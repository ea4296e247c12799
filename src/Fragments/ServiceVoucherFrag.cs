/*
 * Lists one car's service vouchers. It shows the registration number, fetches the vouchers for the
 * chassis number through MyCarRecycleAdapter, and shows each voucher as a two-line text row.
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
    /// The service vouchers of one car ("regno", "chassis"), from the same lookup the car card
    /// makes.
    /// </summary>
    public class ServiceVoucherFrag : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ServiceVoucherFrag, container, false);
            view.FindViewById<TextView>(Resource.Id.txtVoucherRegNo).Text = Arguments.GetString("regno");

            var vouchers = MyCarRecycleAdapter.GetServiceVoucher(Arguments.GetString("chassis"));
            // Unlike the recall list, the validity part is always added. Value and VoucherEndDate
            // are joined in their default string form, with "RM " before the value.
            var rows = vouchers.Select(x => x.VoucherDescription + " - RM " + x.Value + "\n" + x.StatusDescription + " (valid to " + x.VoucherEndDate + ")").ToList();
            view.FindViewById<ListView>(Resource.Id.listVoucher).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, rows);

            return view;
        }
    }
}
