/*
 * Loads every Procare row from the local SQLite database once, when the view is created, and uses
 * it to drive three linked spinners for model, variant and service interval. Each spinner list
 * starts with a prompt at position 0 whose language follows Settings.LocaleLanguage. Picking a
 * model narrows the variant and interval lists to that model. Picking a variant narrows the
 * intervals to that model and variant. Picking an interval fills the table with one
 * description-and-cost row per matching record. The handlers share the cached rows in tempProcare
 * and the current picks in the model, variant and interval fields.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using WELVONOR.Net.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WELVONOR.Net.Helpers;
using WELVONOR.Helpers;
using System.Net.Http;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;

namespace WELVONOR
{
	public class Procarecalc : AndroidX.Fragment.App.Fragment
	{
		/// <summary>
		/// The database file sits in the app's personal folder and is opened fresh for the one read
		/// in OnCreateView.
		/// </summary>
		string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
		/// <summary>
		/// Static, so every instance of this fragment shares the same lock when it opens and reads
		/// the database.
		/// </summary>
		private static readonly object dbLock = new object();

		/// <summary>
		/// In-memory copy of the whole table, filled once in OnCreateView; every spinner handler
		/// filters this list rather than querying the database again.
		/// </summary>
		List<Procare> tempProcare = new List<Procare>();
		/// <summary>
		/// These lists hold the options shown in the matching spinner, without the prompt, so
		/// spinner position p maps to index p-1 here. The handlers replace them when a selection
		/// higher up changes.
		/// </summary>
		List<string> procareModel;
		List<string> procareVariant;
		List<string> procareIntervals;

		/// <summary>
		/// Current picks, empty until the user chooses a non-prompt entry. Choosing the prompt
		/// (position 0) leaves the previous value in place.
		/// </summary>
		string model = string.Empty;
		string variant = string.Empty;
		string interval = string.Empty;

		/// <summary>
		/// Table that shows the cost breakdown; it is rebuilt on each interval selection.
		/// </summary>
		TableLayout procareInfo;

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// Use this to return your custom view for this Fragment

			var view = inflater.Inflate(Resource.Layout.proCare_view_calc, container, false);
			// The Proceed button jumps the activity's ViewPager back to its first page, and false
			// turns off the smooth-scroll animation.
			var next = view.FindViewById<Button>(Resource.Id.btnProceed);

			var viewPager = Activity.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.viewpager);

			procareInfo = view.FindViewById<TableLayout>(Resource.Id.procareInfo);

			next.Click += delegate
			{
				viewPager.SetCurrentItem(0, false);
			};

			List<Procare> procareList;
			// The connection is opened and disposed inside the lock, so only the read itself is
			// serialized.
			lock (dbLock)
			{
				using (var data = new SQLite.SQLiteConnection(dbPath))
				{
					tempProcare = data.Table<Procare>().ToList();
				}
			}

			// Rows are ordered by model first, so the distinct model names are listed in that
			// order.
			procareList = tempProcare.OrderBy(s => s.Model).ToList<Procare>();

			procareModel = procareList.Select(s => s.Model).Distinct().ToList<string>();

			// Position 0 is the prompt. "en" gives English text, and any other LocaleLanguage
			// value gives the other-language text.
			List<string> selModel = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
				selModel.Add("Select Car Model");
			}
			else
            {
				selModel.Add("Pilih Model Kereta");
			}

			selModel.AddRange(procareModel);

			var modelAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selModel);

			// Before any model is picked, the variant list holds every distinct variant across all
			// models, in table order.
			procareVariant = tempProcare.Select(s => s.Variant).Distinct().ToList<string>();

			List<string> selVariant= new List<string>();

			if (Settings.LocaleLanguage == "en")
			{
				selVariant.Add("Select Variant");
			}
			else
			{
				selVariant.Add("Pilih Varian");
			}

			selVariant.AddRange(procareVariant);

			var variantAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selVariant);

			// The sort key is the number between the first '/' and the next space. For example, "6
			// months / 10000 km" becomes " 10000 km", then "10000 km", then 10000. An interval
			// with no '/' throws IndexOutOfRangeException, and one whose number does not parse
			// throws FormatException.
			var sortedIntervals = tempProcare.Select(s => new { Intervals = s.Intervals }).Distinct().ToList()
				.OrderBy(s => Convert.ToInt32(s.Intervals.Split('/')[1].TrimStart().Split(' ')[0].TrimStart().TrimEnd()));

			// The anonymous-type Distinct compares by the Intervals value; this step turns the
			// sorted result into a plain string list in numeric order.
			procareIntervals = sortedIntervals.Select(s => s.Intervals).Distinct().ToList<string>();

			List<string> selIntervals = new List<string>();

			if (Settings.LocaleLanguage == "en")
			{
				selIntervals.Add("Select Service Interval");
			}
			else
			{
				selIntervals.Add("Pilih Tempoh Servis");
			}

			selIntervals.AddRange(procareIntervals);

			var intervalAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selIntervals);

			var spinnerModel = view.FindViewById<Spinner>(Resource.Id.spinnerModel);
            spinnerModel.Adapter = modelAdapter;

			var spinnerVariant = view.FindViewById<Spinner>(Resource.Id.spinnerVariant);
            spinnerVariant.Adapter = variantAdapter;

			var spinnerInterval = view.FindViewById<Spinner>(Resource.Id.spinnerInterval);
            spinnerInterval.Adapter = intervalAdapter;

			// The interval handler is a named method, while the model and variant handlers are
			// inline so they can reach the local spinners and adapters.
			spinnerInterval.ItemSelected += spinnerInterval_ItemSelected;

			// While model is still empty, a position-0 event filters on the empty string, which
			// leaves the variant and interval lists with only their prompts.
			spinnerModel.ItemSelected += delegate ( object sender, AdapterView.ItemSelectedEventArgs e)
			{
                if (e.Position > 0)
                {
					model = procareModel[e.Position-1].ToString();
                }

				// Variants are narrowed to the chosen model. The variant field itself is not
				// changed here.
				procareVariant = tempProcare.Where(s => s.Model == model).Select(s => s.Variant).Distinct().ToList<string>();

				selVariant = new List<string>();

				if (Settings.LocaleLanguage == "en")
				{
					selVariant.Add("Select Variant");
				}
				else
				{
					selVariant.Add("Pilih Varian");
				}

				selVariant.AddRange(procareVariant);

				// New adapters are built from the narrowed lists and assigned below, replacing
				// what the variant and interval spinners showed.
				variantAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selVariant);

				// Uses the same '/'-then-space numeric sort key as the initial list, limited to
				// rows of the chosen model.
				var sortedIntervals = tempProcare.Where(s => s.Model == model).Select(s => new { Intervals = s.Intervals }).Distinct().ToList()
				.OrderBy(s => Convert.ToInt32(s.Intervals.Split('/')[1].TrimStart().Split(' ')[0].TrimStart().TrimEnd()));

				procareIntervals = sortedIntervals.Select(s => s.Intervals).Distinct().ToList<string>();

				selIntervals = new List<string>();

				if (Settings.LocaleLanguage == "en")
				{
					selIntervals.Add("Select Service Interval");
				}
				else
				{
					selIntervals.Add("Pilih Tempoh Servis");
				}

				selIntervals.AddRange(procareIntervals);

				intervalAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selIntervals);

				spinnerVariant.Adapter = variantAdapter;

				spinnerInterval.Adapter = intervalAdapter;
            };

			spinnerVariant.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
			{
                if (e.Position > 0)
                {
					variant = procareVariant[e.Position-1].ToString();
                }

				// Intervals are narrowed to rows matching both the chosen model and the chosen
				// variant, with the same numeric sort.
				var sortedIntervals = tempProcare.Where(s => s.Model == model && s.Variant == variant).Select(s => new { Intervals = s.Intervals }).Distinct().ToList()
					.OrderBy(s => Convert.ToInt32(s.Intervals.Split('/')[1].TrimStart().Split(' ')[0].TrimStart().TrimEnd()));

				procareIntervals = sortedIntervals.Select(s => s.Intervals).Distinct().ToList<string>();

				selIntervals = new List<string>();

				if (Settings.LocaleLanguage == "en")
				{
					selIntervals.Add("Select Service Interval");
				}
				else
				{
					selIntervals.Add("Pilih Tempoh Servis");
				}

				selIntervals.AddRange(procareIntervals);

				intervalAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selIntervals);

				spinnerInterval.Adapter = intervalAdapter;
            };

			return view;
		}

		public static Procarecalc NewInstance()
		{
			// The Arguments bundle is empty; the fragment reads its data from the database, not
			// from arguments.
			var fragment = new Procarecalc { Arguments = new Bundle() };
			return fragment;
		}

		/// <summary>
		/// Fills the table with the service items for the current model, variant and interval.
		/// </summary>
		void spinnerInterval_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
            if (e.Position > 0)
            {
                interval = procareIntervals[e.Position - 1].ToString();
            }

            // All three picks must match exactly. SORTNO sets the order in which the items appear.
            List<Procare> procareList = tempProcare.Where(s => s.Model == model && s.Variant == variant && s.Intervals == interval).OrderBy(x => x.SORTNO).ToList();

            // Existing rows are removed before the new ones are added, so the table reflects only
            // the current selection.
            var count = procareInfo.ChildCount;
            if (count > 0)
            {
                for (int i = count; i >= 0; i--)
                {
                    procareInfo.RemoveView(procareInfo.GetChildAt(i));
                }
                procareInfo.Invalidate();
                procareInfo.RefreshDrawableState();
            }

            for (int i = 0; i < procareList.Count; i++)
            {
                // In each row the description has weight 0.75 and the right-aligned cost has
                // weight 0.25, so the description takes three quarters of the width.
                var row = new TableRow(Activity);
                row.SetGravity(GravityFlags.Left);
                row.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 1.0f);

                var textView1 = new TextView(Activity);
                textView1.Text = procareList[i].Description;
                textView1.Gravity = GravityFlags.Left;
                textView1.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 0.75f);

                var textView2 = new TextView(Activity);
                // N2 uses the current culture, so 1234.5 shows as "1,234.50" under en-US.
                textView2.Text = String.Format("{0:N2}", procareList[i].TotalCost);
                textView2.Gravity = GravityFlags.Right;
                textView2.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 0.25f);

                row.AddView(textView1);
                row.AddView(textView2);

                procareInfo.AddView(row);
            }

            procareInfo.RefreshDrawableState();
        }
	}
}
