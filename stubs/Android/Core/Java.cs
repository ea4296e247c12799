// Stands in for Xamarin's Java bindings (Java.Lang, Java.IO, Java.Util, Java.Interop) and Android.Runtime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
        public T JavaCast<T>() where T : class => this as T;
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static explicit operator string(Object value) => value?.ToString();
    }

    public interface ICharSequence : IEnumerable<char>, Android.Runtime.IJavaObject
    {
        int Length();
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public int Length() => value.Length;
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => value.GetEnumerator();
        public override string ToString() => value;
        public override bool Equals(object o) => o is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override string ToString() => value.ToString();
        public override bool Equals(object o) => o is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object o) => o is Boolean b && b.value == value;
        public override int GetHashCode() => value ? 1 : 0;
    }

    public interface IRunnable : Android.Runtime.IJavaObject { void Run(); }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() => action?.Invoke();
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public interface ISerializable : Android.Runtime.IJavaObject { }
}

namespace Java.Net
{
    public sealed class URLEncoder
    {
        URLEncoder() { }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportFieldAttribute : Attribute
    {
        public ExportFieldAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }
        public string Language { get; }
        internal static readonly Locale Default = new Locale("en");
        public override string ToString() => Language;
    }

    public enum CalendarField { Year = 1, Month = 2, Date = 5, DayOfMonth = 5 }

    public class Calendar : Java.Lang.Object
    {
        DateTime time = DateTime.Now;
        public static Calendar Instance => new Calendar();
        public void Set(int year, int month, int date) => time = new DateTime(year, 1, 1).AddMonths(month).AddDays(date - 1).Add(time.TimeOfDay);
        public int Get(CalendarField field) => field switch
        {
            CalendarField.Year => time.Year,
            CalendarField.Month => time.Month - 1,
            CalendarField.DayOfMonth => time.Day,
            _ => throw new ArgumentException("field " + field),
        };
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public class JavaObject : Java.Lang.Object
    {
        public JavaObject(object instance) { Instance = instance; }
        public object Instance { get; }
        public override string ToString() => Instance?.ToString();
    }

    public class JavaList : Java.Lang.Object, IList
    {
        protected readonly List<object> items = new List<object>();
        public Java.Lang.Object Get(int location) => items[location] as Java.Lang.Object ?? (items[location] == null ? null : new JavaObject(items[location]));
        public int Count => items.Count;
        public int Size() => items.Count;
        public int Add(object value) { items.Add(value); return items.Count - 1; }
        public void Clear() => items.Clear();
        public bool Contains(object value) => items.Contains(value);
        public int IndexOf(object value) => items.IndexOf(value);
        public void Insert(int index, object value) => items.Insert(index, value);
        public void Remove(object value) => items.Remove(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public bool IsFixedSize => false;
        public bool IsReadOnly => false;
        object IList.this[int index] { get => items[index]; set => items[index] = value; }
        public void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public bool IsSynchronized => false;
        public object SyncRoot => items;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class JavaList<T> : JavaList, IList<T>
    {
        public JavaList() { }
        public JavaList(IEnumerable<T> items) { foreach (var i in items) this.items.Add(i); }
        public T this[int index] { get => (T)items[index]; set => items[index] = value; }
        public void Add(T item) => items.Add(item);
        public void Add(int location, T item) => items.Insert(location, item);
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int index) { foreach (var i in items) array[index++] = (T)i; }
        public int IndexOf(T item) => items.IndexOf(item);
        public void Insert(int index, T item) => items.Insert(index, item);
        public bool Remove(T item) => items.Remove(item);
        public new IEnumerator<T> GetEnumerator() { foreach (var i in items) yield return (T)i; }
    }
}
