/*
 * Shows prayer times for a state and zone picked from two spinners backed by a local SQLite
 * database. OnCreateView first blocks until waktuSolatAsync finishes, then reads ZonSolat rows to
 * fill the state spinner and a zone spinner, each list starting with a prompt entry. Picking a
 * state rebuilds the zone list. Picking a zone looks up its KodZon and copies the matching
 * WaktuSolat row into seven text views. The chosen state and zone names are saved in Settings and
 * reapplied on the next visit.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Preferences;
using Android.Media;
using WELVONOR.Net.Services;
using Android.Widget;
using Android.Content.Res;
using WELVONOR.Net.Helpers;
using FFImageLoading.Views;
using SQLite;
using System.Threading.Tasks;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    public class PrayerTimes : Fragment
    {
        /// <summary>
        /// Zone names currently offered, without the prompt. The zone handler indexes it, so it
        /// must always match the zone spinner's adapter minus its first entry.
        /// </summary>
        List<string> prayerZon;
        List<string> prayerNegeri;

        List<string> prayerStat;
        string selectedState = string.Empty;
        string zon = string.Empty;

        TextView textImsak, textSubuh, textSyuruk, textZuhur, textAsar, textMagrib, textIsya;
        /// <summary>
        /// The database file sits in the app's Personal folder; each query opens its own connection
        /// to it.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        string selectedZone;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public static PrayerTimes NewInstance()
        {
            // Attaches an empty Bundle so the fragment has an Arguments object.
            return new PrayerTimes { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Pg_WaktuSolat, container, false);

            // Task.Run plus Wait blocks the UI thread until the download completes. The async work
            // runs on the thread pool, so its continuations don't need the blocked thread. A
            // failure surfaces here as an AggregateException.
            Task.Run(async () => { await SoldaTixDataManager.DefaultManager.waktuSolatAsync(); }).Wait();

            var negeri = view.FindViewById<TextView>(Resource.Id.textNegeri);
            var zon = view.FindViewById<TextView>(Resource.Id.textZon);

            var items = new SQLiteConnection(dbPath, true)
                                        .Table<ZonSolat>();

            // Sorting by state, then zone, makes the Distinct lists below come out alphabetical,
            // since Distinct keeps first-seen order. For example, rows (B,Z3), (A,Z2), (A,Z1)
            // yield zones Z1, Z2, Z3 and states A, B.
            var prayerZone = (from x in items orderby x.Negeri, x.Zon select x).ToList();

            prayerZon = prayerZone.Select(s => s.Zon).Distinct().ToList();
            var selprayerZon = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selprayerZon.Add("Select Zone");
            }
            else
            {
                selprayerZon.Add("Pilih Zon");
            }
            // The prompt sits at position 0, so spinner position p maps to prayerZon[p - 1].
            selprayerZon.AddRange(prayerZon);
            var zoneAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selprayerZon);

            prayerNegeri = prayerZone.Select(s => s.Negeri).Distinct().ToList();
            var selprayerNeg = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                selprayerNeg.Add("Select State");
            }
            else
            {
                selprayerNeg.Add("Pilih Negeri");
            }
            selprayerNeg.AddRange(prayerNegeri);
            var adapterNeg = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selprayerNeg);

            textImsak = view.FindViewById<TextView>(Resource.Id.textImsak);
            textSubuh = view.FindViewById<TextView>(Resource.Id.textSubuh);
            textSyuruk = view.FindViewById<TextView>(Resource.Id.textSyuruk);
            textZuhur = view.FindViewById<TextView>(Resource.Id.textZuhur);
            textAsar = view.FindViewById<TextView>(Resource.Id.textAsar);
            textMagrib = view.FindViewById<TextView>(Resource.Id.textMagrib);
            textIsya = view.FindViewById<TextView>(Resource.Id.textIsya);

            Spinner spinnerZone = view.FindViewById<Spinner>(Resource.Id.solatzone);
            spinnerZone.Adapter = zoneAdapter;
            spinnerZone.ItemSelected += spinnerZone_ItemSelected;

            Spinner spinnerNeg = view.FindViewById<Spinner>(Resource.Id.solatnegeri);
            spinnerNeg.Adapter = adapterNeg;
            // Position 0 is the prompt; then selectedState keeps its previous value and the zone list is
            // rebuilt for that state, empty if none was chosen yet.
            spinnerNeg.ItemSelected += (sender, e) =>
            {

                if (e.Position > 0)
                {
                    // Position 2, for example, selects prayerNegeri[1], the second state.
                    selectedState = prayerNegeri[(e.Position) - 1].ToString();

                    Settings.SolatArea = selectedState;
                }

                // Both prayerZon and the adapter are rebuilt together so the zone handler's index
                // arithmetic stays valid.
                prayerZon = prayerZone.Where(x => x.Negeri == selectedState).Select(s => s.Zon).Distinct().ToList();
                selprayerZon = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selprayerZon.Add("Select Zone");
                }
                else
                {
                    selprayerZon.Add("Pilih Zon");
                }
                selprayerZon.AddRange(prayerZon);
                zoneAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, selprayerZon);
                zoneAdapter.NotifyDataSetChanged();
                spinnerZone.Adapter = zoneAdapter;
                spinnerZone.Invalidate();
                spinnerZone.RefreshDrawableState();

                if (!String.IsNullOrEmpty(Settings.SolatZone)){
                    // IndexOf searches the list that includes the prompt, so its result is already
                    // a spinner position. Restoring it fires the zone handler, which fills in the
                    // times.
                    spinnerZone.SetSelection(selprayerZon.IndexOf(Settings.SolatZone));
                }
            };

            if (!String.IsNullOrEmpty(Settings.SolatArea))
            {
                // The index counts the prompt, so it matches the spinner position. IndexOf gives
                // -1 if the saved name is no longer listed.
                spinnerNeg.SetSelection(selprayerNeg.IndexOf(Settings.SolatArea));
            }

            return view;
        }

        void spinnerZone_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The connection is closed before any lookup, since both tables are loaded fully into
            // memory first.
            SQLiteConnection _Db = new SQLiteConnection(dbPath, true);
            var zones = _Db.Table<ZonSolat>().ToList();
            var times = _Db.Table<WaktuSolat>().ToList();
            _Db.Close();

            if (e.Position > 0)
            {
                // The spinner shows zone names, but times are keyed by KodZon, so the name is
                // mapped to its code here. At position 0, selectedZone keeps its earlier value,
                // which is null before any choice.
                selectedZone = zones.Where(o => o.Zon == prayerZon[(e.Position) - 1]).Select(o => o.KodZon).First();
                Settings.SolatZone = prayerZon[(e.Position) - 1].ToString();
            }

            // FirstOrDefault returns null when no time row exists for the code, including when
            // selectedZone is still null.
            WaktuSolat x = times.Where(o => o.Zone == selectedZone).FirstOrDefault();

            if (x != null)
            {
                textImsak.Text = x.Imsak.ToString();
                textSubuh.Text = x.Subuh.ToString();
                textSyuruk.Text = x.Syuruk.ToString();
                textZuhur.Text = x.Zohor.ToString();
                textAsar.Text = x.Asar.ToString();
                textMagrib.Text = x.Maghrib.ToString();
                textIsya.Text = x.Isyak.ToString();
            } else
            {
                // Runs another blocking download; this call does not read the table again
                // afterwards, so the labels keep their earlier text.
                Task.Run(async () => { await SoldaTixDataManager.DefaultManager.waktuSolatAsync(); }).Wait();
            }
        }
    }
}
