/*
 * Collects a new delivery address and saves it through ApiHelper.SaveAddress. OnCreateView loads
 * the country list into one spinner. Each country selection reloads that country's states into the
 * second spinner and resets the state position, and both spinners record their selected positions
 * in fields. Save_Click requires the name, first address line, city, postcode and phone, plus at
 * least one state. It then saves using the ids at the recorded positions. An empty result or an
 * exception counts as failure; otherwise the dialog dismisses and raises DialogClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Adds a customer address through the shop service, then closes; DialogClosed tells the
    /// checkout to reload its address lists.
    /// </summary>
    public class AddressDialog : DialogFragment
    {
        public event EventHandler DialogClosed;
        /// <summary>
        /// Indexed by countryPosition, so it must keep the order given to the country spinner.
        /// </summary>
        List<AddressCountry> countries;
        List<AddressState> states = new List<AddressState>();
        Spinner spinCountry, spinState;
        /// <summary>
        /// Positions within the current adapters. statePosition refers to the states list loaded
        /// for countryPosition.
        /// </summary>
        int countryPosition, statePosition;
        /// <summary>
        /// Kept so Text can read the edit fields when Save_Click runs, after OnCreateView has
        /// returned.
        /// </summary>
        View view;

        public static AddressDialog NewInstance() => new AddressDialog { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.AddressDialog, container, false);
            spinCountry = view.FindViewById<Spinner>(Resource.Id.spinAddressCountry);
            spinState = view.FindViewById<Spinner>(Resource.Id.spinAddressState);

            countries = ApiHelper.GetAddressCountryList();
            spinCountry.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, countries.Select(s => s.name).ToList());
            spinState.ItemSelected += (sender, e) => { statePosition = e.Position; };
            spinCountry.ItemSelected += (sender, e) =>
            {
                countryPosition = e.Position;
                // Reset to 0 because the new adapter starts on its first item, and the old index
                // may not exist in the new list.
                statePosition = 0;
                // Runs again on every country change. It also runs for the spinner's initial
                // selection, which is what first fills the state list.
                states = ApiHelper.GetAddressStateList(countries[e.Position].id);
                spinState.Adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, states.Select(s => s.name).ToList());
            };

            view.FindViewById<Button>(Resource.Id.btnAddressSave).Click += Save_Click;
            view.FindViewById<Button>(Resource.Id.btnAddressCancel).Click += delegate { Dismiss(); };
            return view;
        }

        /// <summary>
        /// Reads a field's current text from the inflated view by resource id.
        /// </summary>
        private string Text(int id) => view.FindViewById<EditText>(id).Text;

        private void Save_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Text(Resource.Id.txtAddressName)) || string.IsNullOrEmpty(Text(Resource.Id.txtAddress1))
                || string.IsNullOrEmpty(Text(Resource.Id.txtAddressCity)) || string.IsNullOrEmpty(Text(Resource.Id.txtAddressPostcode))
                || string.IsNullOrEmpty(Text(Resource.Id.txtAddressPhone)) || states.Count == 0)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please fill in the address", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila isi alamat", ToastLength.Short).Show();
                return;
            }

            string result;
            try
            {
                // Sends ids, not display names, for the state and the country, taken from the two
                // recorded positions.
                result = ApiHelper.SaveAddress(Text(Resource.Id.txtAddressName), Text(Resource.Id.txtAddress1), Text(Resource.Id.txtAddress2),
                    Text(Resource.Id.txtAddressCity), Text(Resource.Id.txtAddressPostcode), states[statePosition].id,
                    countries[countryPosition].id, Text(Resource.Id.txtAddressPhone), Settings.UserEmail);
            }
            catch (Exception)
            {
                // An exception is treated like an empty reply: both end in the same failure
                // message, and the dialog stays open.
                result = string.Empty;
            }

            if (string.IsNullOrEmpty(result))
            {
                Toast.MakeText(Activity, "Failed to submit.", ToastLength.Short).Show();
                return;
            }
            Toast.MakeText(Activity, "Success", ToastLength.Short).Show();
            Dismiss();
            DialogClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
