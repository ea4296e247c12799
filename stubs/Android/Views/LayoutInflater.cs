// Stands in for Android.Views.LayoutInflater: builds the stand-in views from the app's embedded layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;
using AndroidStub;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static Dictionary<string, Type> viewTypes;

        LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Android.Resource.Layout.Create(resource, Context);
            if (view == null)
            {
                var xml = AppResources.Xml(resource)
                    ?? throw new InflateException("Resource ID #0x" + resource.ToString("x") + " is not a layout");
                if (xml.Name.LocalName == "merge")
                {
                    if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                    AddChildren(xml, root);
                    return root;
                }
                view = Create(xml);
            }
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            // A root that is given but not attached is ignored here, whereas Android still uses it
            // to build the view's layout params.
            return view;
        }

        View Create(XElement e)
        {
            string tag = e.Name.LocalName;
            var type = FindType(tag) ?? throw new InflateException($"Binary XML file: Error inflating class {tag}");
            View view;
            try { view = (View)Activator.CreateInstance(type, Context); }
            catch (TargetInvocationException ex) { throw new InflateException($"Binary XML file: Error inflating class {tag}: {ex.InnerException?.Message}"); }
            view.Id = ResId(Attr(e, "id"));
            ReadCommon(e, view);
            view.Inflated(e);
            if (view is ViewGroup group) AddChildren(e, group);
            return view;
        }

        void AddChildren(XElement e, ViewGroup group)
        {
            foreach (var child in e.Elements())
                group.AddView(Create(child));
        }

        static void ReadCommon(XElement e, View view)
        {
            switch (Attr(e, "visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "visible": view.Visibility = ViewStates.Visible; break;
            }
            if (Attr(e, "enabled") == "false") view.Enabled = false;
            if (Attr(e, "clickable") == "true") view.Clickable = true;
            if (Attr(e, "focusable") == "true") view.Focusable = true;
        }

        /// <summary>
        /// An attribute written with no namespace prefix is accepted here too, while Android
        /// ignores such layout attributes.
        /// </summary>
        internal static string Attr(XElement e, string name) =>
            e.Attributes().FirstOrDefault(a => a.Name.LocalName == name && a.Name.Namespace != XNamespace.None)?.Value
            ?? e.Attribute(name)?.Value;

        internal static int ResId(string reference)
        {
            if (string.IsNullOrEmpty(reference) || !reference.StartsWith("@")) return 0;
            var parts = reference.TrimStart('@', '+').Split('/');
            if (parts.Length != 2) return 0;
            return AppResources.Id(parts[0], parts[1]);
        }

        static Type FindType(string tag)
        {
            if (tag == null) return null;
            viewTypes ??= LoadViewTypes();
            // Tags are matched without regard to case here, while Android's inflater is
            // case-sensitive, so a miscased tag inflates here but fails on Android.
            var type = Lookup(tag.ToLowerInvariant());
            if (type == null) { viewTypes = LoadViewTypes(); type = Lookup(tag.ToLowerInvariant()); }
            return type;
        }

        // A bare tag is a platform view; a dotted one is the .NET type of that full name, where Java's
        // com.google. / com. package prefixes may be missing from the .NET name.
        static Type Lookup(string key)
        {
            var names = key.Contains('.')
                ? new[] { key, key.StartsWith("com.google.") ? key.Substring(11) : null, key.StartsWith("com.") ? key.Substring(4) : null }
                : new[] { "android.widget." + key, "android.views." + key, "android.webkit." + key };
            foreach (var name in names)
                if (name != null && viewTypes.TryGetValue(name, out var t)) return t;
            return null;
        }

        // The views can live in this assembly, the app, or any library beside the app that builds on this assembly.
        static Dictionary<string, Type> LoadViewTypes()
        {
            var assemblies = new List<Assembly> { typeof(View).Assembly };
            if (Device.App != null)
            {
                assemblies.Add(Device.App);
                var dir = System.IO.Path.GetDirectoryName(Device.App.Location);
                foreach (var file in string.IsNullOrEmpty(dir) ? new string[0] : System.IO.Directory.GetFiles(dir, "*.dll"))
                    try
                    {
                        var a = Assembly.Load(AssemblyName.GetAssemblyName(file));
                        if (a.GetReferencedAssemblies().Any(n => n.Name == typeof(View).Assembly.GetName().Name)) assemblies.Add(a);
                    }
                    catch (Exception) { }
            }
            var map = new Dictionary<string, Type>();
            foreach (var t in assemblies.Distinct().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(x => x != null).ToArray(); } }))
                if (typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.FullName != null)
                    map[t.FullName.Replace('+', '.').ToLowerInvariant()] = t;
            return map;
        }
    }
}
