// Stands in for Xamarin's Java bindings (Java.Lang, Java.IO, Java.Util, Java.Interop) and Android.Runtime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        /// <summary>
        /// Dispose does nothing in this stub; in Xamarin it releases the object's handle to its
        /// Java peer.
        /// </summary>
        public void Dispose() { }
        public T JavaCast<T>() where T : class => this as T;
        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }

    public interface ICharSequence : Android.Runtime.IJavaObject
    {
        int Length();
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public int Length() => value.Length;
        public override string ToString() => value;
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override string ToString() => value.ToString();
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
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
        public ExportFieldAttribute(string name) { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        /// <summary>
        /// The language is ignored and not kept in this stub, unlike Java's Locale, which stores it
        /// as the locale's language.
        /// </summary>
        public Locale(string language) { }
        internal static readonly Locale Default = new Locale("en");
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
    public interface IJavaObject : IDisposable { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public class JavaObject : Java.Lang.Object
    {
        public JavaObject(object instance) { Instance = instance; }
        public object Instance { get; }
        public override string ToString() => Instance?.ToString();
    }

    public class JavaList : Java.Lang.Object
    {
        protected readonly List<object> items = new List<object>();
        public Java.Lang.Object Get(int location) => items[location] as Java.Lang.Object ?? (items[location] == null ? null : new JavaObject(items[location]));
        public int Count => items.Count;
        public int Size() => items.Count;
        public void Clear() => items.Clear();
        public void RemoveAt(int index) => items.RemoveAt(index);
        public bool IsReadOnly => false;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class JavaList<T> : JavaList, IList<T>
    {
        public JavaList() { }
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
