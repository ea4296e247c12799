// Stands in for the dialogs of Android.App and AndroidX.AppCompat.App (Dialog, AlertDialog and its Builder, ProgressDialog, Date/TimePickerDialog).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidStub;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal static readonly List<Dialog> Showing = new List<Dialog>();
        internal string title, message;
        internal View view;
        internal readonly SortedDictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons =
            new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        internal AndroidX.Fragment.App.DialogFragment fragment;

        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;

        public void SetContentView(View view) => this.view = view;
        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            lock (Showing) Showing.Add(this);
            // Showing here only prints the dialog's description through Device.Print and records
            // it in Showing; unlike Android, no window is ever put on screen.
            Device.Print(Describe());
        }

        public void Hide() => Close();
        public virtual void Dismiss()
        {
            if (!Close()) return;
            fragment?.Dismissed();
        }
        /// <summary>
        /// Cancel only dismisses in this stub; Android also sends the cancel event to a cancel
        /// listener before dismissing.
        /// </summary>
        public void Cancel() => Dismiss();

        bool Close()
        {
            if (!IsShowing) return false;
            IsShowing = false;
            lock (Showing) Showing.Remove(this);
            return true;
        }

        internal static void DismissAll(Activity owner)
        {
            Dialog[] list;
            lock (Showing) list = Showing.Where(d => owner == null || d.Context == owner).ToArray();
            foreach (var d in list) d.Close();
        }

        internal virtual string Describe()
        {
            var parts = new List<string>();
            if (!string.IsNullOrEmpty(title)) parts.Add(title + (string.IsNullOrEmpty(message) ? "" : ":"));
            if (!string.IsNullOrEmpty(message)) parts.Add(message);
            parts.AddRange(buttons.Values.Select(b => "[" + b.text + "]"));
            return "[dialog] " + string.Join(" ", parts);
        }

        internal View View => view;

        internal virtual bool Press(string text)
        {
            foreach (var kv in buttons)
                if (string.Equals(kv.Value.text, text, StringComparison.OrdinalIgnoreCase))
                {
                    kv.Value.handler?.Invoke(this, new DialogClickEventArgs(kv.Key));
                    Dismiss();
                    return true;
                }
            return false;
        }
    }

    class DialogSpec
    {
        internal string title, message;
        internal View view;
        internal readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> buttons =
            new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        internal T Fill<T>(T d) where T : Dialog
        {
            d.title = title;
            d.message = message;
            d.view = view;
            foreach (var kv in buttons) d.buttons[kv.Key] = kv.Value;
            return d;
        }
    }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }
        public void SetMessage(string message) => this.message = message;
    }

    public enum ProgressDialogStyle { Spinner = 0 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
        /// <summary>
        /// The style is ignored in this stub, while Android's ProgressDialog uses it to choose
        /// between a spinning wheel and a horizontal bar.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
    }

    public class DatePickerDialog : AlertDialog
    {
        public interface IOnDateSetListener : Android.Runtime.IJavaObject
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        readonly IOnDateSetListener listener;
        readonly int year, month, day;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            this.listener = listener; this.year = year; this.month = month; day = dayOfMonth;
            DatePicker = new DatePicker(context);
        }
        public DatePicker DatePicker { get; }

        static DateTime Day(long millis) => DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime.Date;

        internal override string Describe()
        {
            string range = "";
            if (DatePicker.MinDate != 0) range += " from " + Day(DatePicker.MinDate).ToString("yyyy-MM-dd");
            if (DatePicker.MaxDate != 0) range += " to " + Day(DatePicker.MaxDate).ToString("yyyy-MM-dd");
            return $"[dialog] date {year:D4}-{month + 1:D2}-{day:D2}{range} [OK] [Cancel]";
        }

        internal string Answer(int y, int m, int d)
        {
            DateTime picked;
            try { picked = new DateTime(y, m, d); } catch (ArgumentOutOfRangeException) { return "no such date"; }
            if (DatePicker.MinDate != 0 && picked < Day(DatePicker.MinDate) || DatePicker.MaxDate != 0 && picked > Day(DatePicker.MaxDate))
                return "date out of range";
            listener?.OnDateSet(DatePicker, y, m - 1, d);
            Dismiss();
            return null;
        }

        internal override bool Press(string text)
        {
            // Only Cancel is handled as a button in this stub. A date is chosen through Answer
            // instead, whereas on Android the OK button reports the date set on the picker.
            if (!string.Equals(text, "Cancel", StringComparison.OrdinalIgnoreCase)) return false;
            Cancel();
            return true;
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        public interface IOnTimeSetListener : Android.Runtime.IJavaObject
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        readonly IOnTimeSetListener listener;
        readonly int hour, minute;

        /// <summary>
        /// The is24HourView argument is ignored in this stub; Android uses it to choose a 12-hour
        /// or 24-hour clock.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            this.listener = listener; hour = hourOfDay; this.minute = minute;
        }
        internal override string Describe() => $"[dialog] time {hour:D2}:{minute:D2} [OK] [Cancel]";

        internal string Answer(int h, int m)
        {
            if (h < 0 || h > 23 || m < 0 || m > 59) return "no such time";
            listener?.OnTimeSet(new TimePicker(Context), h, m);
            Dismiss();
            return null;
        }

        internal override bool Press(string text)
        {
            if (!string.Equals(text, "Cancel", StringComparison.OrdinalIgnoreCase)) return false;
            Cancel();
            return true;
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AlertDialog : Android.App.Dialog
    {
        protected AlertDialog(Context context) : base(context) { }
        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly Android.App.DialogSpec spec = new Android.App.DialogSpec();
            public Builder(Context context) { this.context = context; }
            /// <summary>
            /// The theme resource id is ignored in this stub, unlike AndroidX, which builds the
            /// dialog with that theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }
            public Builder SetTitle(string title) { spec.title = title; return this; }
            public Builder SetMessage(string message) { spec.message = message; return this; }
            public Builder SetView(View view) { spec.view = view; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.buttons[-1] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.buttons[-2] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { spec.buttons[-3] = (text, handler); return this; }
            public AlertDialog Create() => spec.Fill(new AlertDialog(context));
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }
}
