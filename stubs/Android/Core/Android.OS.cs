// Stands in for Android.OS (Bundle, Build, LocaleList, parcelables).
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public class BaseBundle : Java.Lang.Object
    {
        protected readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public ICollection<string> KeySet() => map.Keys;
        public void PutString(string key, string value) => map[key] = value;
        internal void PutStringArray(string key, string[] value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public string GetString(string key) => map.TryGetValue(key, out var v) ? v as string : null;
        public int GetInt(string key, int defaultValue = 0) => map.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? Wrap(v) : null;

        static Java.Lang.Object Wrap(object v) => v switch
        {
            null => null,
            Java.Lang.Object o => o,
            string s => new Java.Lang.String(s),
            int i => new Java.Lang.Integer(i),
            _ => new Android.Runtime.JavaObject(v),
        };
        protected void CopyFrom(BaseBundle other) { foreach (var kv in other.map) map[kv.Key] = kv.Value; }
    }

    public sealed class Bundle : BaseBundle
    {
        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) CopyFrom(other); }
        public void PutSerializable(string key, Java.IO.ISerializable value) => map[key] = value;
        public Java.IO.ISerializable GetSerializable(string key) => map.TryGetValue(key, out var v) ? v as Java.IO.ISerializable : null;
        public void PutParcelableArray(string key, IParcelable[] value) => map[key] = value;
        public IParcelable[] GetParcelableArray(string key) => map.TryGetValue(key, out var v) ? v as IParcelable[] : null;
    }

    public enum BuildVersionCodes
    {
        O = 26, Q = 29,
    }

    /// <summary>
    /// Fixed values: Android reports the running device's model, API level and release here, so
    /// code that branches on SdkInt always takes the Q path in this stub.
    /// </summary>
    public static class Build
    {
        public const string Model = "Device";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public const string Release = "10";
        }
    }

    public class LocaleList : Java.Lang.Object
    {
        readonly Java.Util.Locale[] locales;
        public LocaleList(params Java.Util.Locale[] locales) { this.locales = locales; }
        public static LocaleList Default { get; set; } = new LocaleList(Java.Util.Locale.Default);
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : Android.Runtime.IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
        Java.Lang.Object[] NewArray(int size);
    }

    [Flags]
    public enum ParcelableWriteFlags { }

    public sealed class Parcel : Java.Lang.Object
    {
        readonly Queue<object> values = new Queue<object>();
        public void WriteString(string value) => values.Enqueue(value);
        public string ReadString() => values.Dequeue() as string;
    }
}
