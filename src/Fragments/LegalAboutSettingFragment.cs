/*
 * A fragment whose factory always attaches an empty Bundle as Arguments; OnCreateView returns
 * null, so the fragment supplies no view of its own.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR;

using AlertDialog = Android.App.AlertDialog;
using Exception = System.Exception;
using Android.Content;
using Android.App;
using Android.Content.PM;

namespace WELVONOR.Fragments
{
    public class LegalAboutSettingFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Setting Arguments here means code that reads Arguments on this fragment finds a Bundle
        /// rather than null.
        /// </summary>
        public static LegalAboutSettingFragment NewInstance()
        {
            LegalAboutSettingFragment fragment = new LegalAboutSettingFragment { Arguments = new Bundle() };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            return null;
        }
    }
}
