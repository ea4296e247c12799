/*
 * Shows the lifestyle screen and starts a background sync through SoldaTixDataManager each time
 * the view is created. Tapping the prayer button opens PrayerTimes.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Net.Services;
using WELVONOR.Net.Helpers;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using WELVONOR.Helpers;
using WELVONOR.Net.Models;
using System.Net.Http;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using Plugin.Permissions;

namespace WELVONOR.Fragments
{
    public class Lifestyle : Fragment
    {
        Button buttonweather, buttonprayer;
        /// <summary>
        /// Factory that sets an empty Arguments bundle, so code reading Arguments finds a non-null
        /// bundle.
        /// </summary>
        public static Lifestyle NewInstance()
        {
            return new Lifestyle { Arguments = new Bundle() };
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your fragment here
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.lifestylemain, container, false);

            // Prayer timing
            buttonprayer = view.FindViewById<Button>(Resource.Id.buttonprayer);
            buttonprayer.Click += buttonprayer_Click;

            // GetDataFromAzure is async void and is not awaited. The view is returned at once, and
            // the sync finishes or fails in the background.
            GetDataFromAzure();
            return view;
        }

        private async void GetDataFromAzure()
        {
            var dataManager = SoldaTixDataManager.DefaultManager;
            await dataManager.SyncAsync();
        }

        private void buttonprayer_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            PrayerTimes prayerTimes = new PrayerTimes();
            // Swaps into the container view, not frame_layout as the help screens do. A back-stack
            // entry is added so Back returns here.
            transaction.Replace(Resource.Id.container, prayerTimes);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
