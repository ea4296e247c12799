// Stands in for Android.Widget's plain views (text, buttons, images, layouts, pickers, Toast) as Xamarin binds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using AndroidStub;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        // As on Android, only a thread with a looper (here: the UI thread) can make a toast.
        public static Toast MakeText(Context context, string text, ToastLength duration) => UiThread.IsCurrent ? new Toast(text)
            : throw new Java.Lang.RuntimeException("Can't toast on a thread that has not called Looper.prepare()");

        /// <summary>
        /// Show only prints the text through Device.Print, and the duration given to MakeText is
        /// dropped; Android puts a toast on screen for that duration.
        /// </summary>
        public void Show() => Device.Print("[toast] " + text);
    }

    public class TextView : View
    {
        Java.Lang.ICharSequence text = new Java.Lang.String("");

        public TextView(Context context) : base(context) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text { get => text.ToString(); set => TextFormatted = new Java.Lang.String(value); }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => text;
            set
            {
                int before = text.Length();
                text = value ?? new Java.Lang.String("");
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before, text.Length()));
            }
        }

        public void SetText(int resId) => Text = Context.GetString(resId);
        public int Length() => text.Length();
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }
        /// <summary>
        /// SetTextColor keeps nothing in this stub, while Android redraws the text in the given
        /// colour.
        /// </summary>
        public void SetTextColor(Color color) { }

        internal override void Inflated(XElement e)
        {
            if (LayoutInflater.Attr(e, "text") is string t) text = new Java.Lang.String(AppResources.Resolve(t));
            if (LayoutInflater.Attr(e, "hint") is string h) Hint = AppResources.Resolve(h);
        }

        internal override string Describe() => Text == "" && Hint != null ? " hint=" + ViewCommands.Quote(Hint) : " " + ViewCommands.Quote(Text);
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; Clickable = true; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// These args carry nothing in this stub, whereas Xamarin's
        /// CompoundButton.CheckedChangeEventArgs gives the new IsChecked value.
        /// </summary>
        public class CheckedChangeEventArgs : EventArgs
        {
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
                (Parent as RadioGroup)?.ChildChanged(this);
            }
        }

        public virtual void Toggle() => Checked = !Checked;
        public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }

        internal override void Inflated(XElement e)
        {
            base.Inflated(e);
            if (LayoutInflater.Attr(e, "checked") == "true") isChecked = true;
        }

        internal override string Describe() => base.Describe() + (Checked ? " checked" : " unchecked");
    }

    public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }
    public class ToggleButton : CompoundButton { public ToggleButton(Context context) : base(context) { } }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; }
        /// <summary>
        /// SetGravity is ignored in this stub, while Android realigns the layout's children.
        /// </summary>
        public void SetGravity(GravityFlags gravity) { }
    }

    public enum Orientation { Vertical = 1 }

    public class RadioGroup : LinearLayout
    {
        static int nextId = 0x00f00001;

        public RadioGroup(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public override void AddView(View child, int index)
        {
            if (child is RadioButton && child.Id == 0) child.Id = nextId++;
            base.AddView(child, index);
            if (child is RadioButton r && r.Checked) ChildChanged(r);
        }

        public void ClearCheck()
        {
            foreach (var r in ViewTree().OfType<RadioButton>()) r.Checked = false;
            SetChecked(-1);
        }

        internal void ChildChanged(CompoundButton button)
        {
            if (!button.Checked) return;
            foreach (var r in ViewTree().OfType<RadioButton>().Where(r => r != button)) r.Checked = false;
            SetChecked(button.Id);
        }

        void SetChecked(int id)
        {
            if (CheckedRadioButtonId == id) return;
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class TableLayout : LinearLayout, IRows
    {
        public TableLayout(Context context) : base(context) { }
        IReadOnlyList<View> IRows.Rows => Children.ToList();
        bool IRows.ClickRow(int position) => Children.ElementAt(position).PerformClick();
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        int resource;
        Bitmap bitmap;
        Android.Net.Uri uri;

        public void SetImageResource(int resId) { resource = resId; bitmap = null; uri = null; }
        public void SetImageBitmap(Bitmap bm) { resource = 0; bitmap = bm; uri = null; }
        public void SetImageURI(Android.Net.Uri value) { resource = 0; bitmap = null; uri = value; }
        /// <summary>
        /// The scale type is ignored in this stub, while Android uses it to fit the image to the
        /// view.
        /// </summary>
        public void SetScaleType(ScaleType scaleType) { }

        internal override void Inflated(XElement e)
        {
            if (LayoutInflater.Attr(e, "src") is string src) resource = LayoutInflater.ResId(src);
        }

        internal override string Describe() =>
            resource != 0 ? $" src=@drawable/{AppResources.Name(resource) ?? resource.ToString()}"
            : bitmap != null ? $" bitmap={bitmap}"
            : uri != null ? $" uri={uri}" : "";

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }
            public static readonly ScaleType FitCenter = new ScaleType(), FitXy = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public Drawable IndeterminateDrawable { get; } = new Drawable();
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
    }
}
