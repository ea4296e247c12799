// Stands in for AndroidX.Fragment.App: Fragment, FragmentActivity, FragmentManager and transactions with the back stack, DialogFragment, FragmentPagerAdapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidStub;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int state = -1;
        internal bool created, detached;
        internal int containerId;
        internal FragmentManager manager;
        FragmentManager children;

        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id => containerId;
        public View View { get; internal set; }
        public FragmentActivity Activity => manager?.Host;
        public Context Context => Activity;
        public FragmentManager FragmentManager => manager;
        public FragmentManager ChildFragmentManager => children ??= new FragmentManager(this);
        public Fragment ParentFragment => manager?.Parent;
        public bool IsAdded => manager != null && manager.added.Contains(this);
        public bool RetainInstance { get; set; }
        /// <summary>
        /// When the fragment is not attached, Context is null and this throws
        /// NullReferenceException. AndroidX instead throws IllegalStateException, because it
        /// requires a context here.
        /// </summary>
        public Android.Content.Res.Resources Resources => Context.Resources;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);

        public string GetString(int resId) => Resources.GetString(resId);
        public void StartActivity(Intent intent) => (Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.")).StartActivity(intent);

        /// <summary>
        /// The stub always passes null for savedInstanceState to OnCreate, OnCreateView and
        /// OnViewCreated, unlike AndroidX, which passes the saved Bundle when a fragment is
        /// recreated.
        /// </summary>
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnLowMemory() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        internal FragmentManager Children => children;
        internal virtual void CreateView(ViewGroup container)
        {
            View = OnCreateView(LayoutInflater.From(Activity), container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
            }
        }
        internal virtual void DestroyView()
        {
            OnDestroyView();
            if (View?.Parent is ViewGroup parent) parent.RemoveView(View);
            View = null;
        }
        /// <summary>
        /// The stub has no overridable OnStart, and moving a fragment to the started state runs
        /// only this hook. AndroidX calls the fragment's onStart at that point.
        /// </summary>
        internal virtual void Started() { }

        public override string ToString() => $"{GetType().Name}{{{GetHashCode():x7}{(containerId != 0 ? $" id=0x{containerId:x}" : "")}{(Tag != null ? " tag=" + Tag : "")}}}";
    }

    public class FragmentActivity : Activity
    {
        FragmentManager fragments;
        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this);

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }

        internal override void Started()
        {
            SupportFragmentManager.ExecutePendingTransactions();
            SupportFragmentManager.MoveHost(2);
        }
        internal override void Resumed() => fragments?.MoveHost(3);
        internal override void Paused() => fragments?.MoveHost(2);
        internal override void Stopped() => fragments?.MoveHost(1);
        internal override void Destroying() => fragments?.MoveHost(-1);
        internal override void Created() => fragments?.MoveHost(1);
    }

    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        internal readonly List<Fragment> added = new List<Fragment>();
        readonly List<BackStackRecord> backStack = new List<BackStackRecord>();
        readonly List<Action> pending = new List<Action>();
        List<Fragment> settling;
        readonly HashSet<Fragment> dropping = new HashSet<Fragment>();
        readonly FragmentActivity activity;
        int nextIndex, hostState;

        internal FragmentManager(FragmentActivity activity) { this.activity = activity; hostState = activity.created ? 1 : 0; }
        internal FragmentManager(Fragment parent) { Parent = parent; }

        internal Fragment Parent { get; }
        internal FragmentActivity Host => activity ?? Parent?.Activity;
        int HostState => Parent != null ? Parent.state : hostState;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public int BackStackEntryCount => backStack.Count;
        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.containerId == id) ?? backStack.SelectMany(b => b.Fragments).LastOrDefault(f => f.containerId == id);
        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag) ?? backStack.SelectMany(b => b.Fragments).LastOrDefault(f => f.Tag == tag);

        internal void Enqueue(FragmentTransaction t, bool allowStateLoss)
        {
            if (Host == null || Host.IsDestroyed) throw new Java.Lang.IllegalStateException("Activity has been destroyed");
            if (!allowStateLoss && activity != null && activity.created && !activity.started && !activity.IsFinishing)
                throw new Java.Lang.IllegalStateException("Can not perform this action after onSaveInstanceState");
            Schedule(() => Run(t));
        }

        // Commits and asynchronous pops share one queue and run in the order they were asked for.
        void Schedule(Action op)
        {
            pending.Add(op);
            UiThread.Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            bool any = false;
            while (pending.Count > 0)
            {
                var op = pending[0];
                pending.RemoveAt(0);
                op();
                any = true;
            }
            return any;
        }

        internal int Run(FragmentTransaction t)
        {
            var record = new BackStackRecord { Name = t.backStackName, Index = t.addToBackStack ? nextIndex++ : -1 };
            foreach (var op in t.ops) Apply(op, record, t.addToBackStack);
            if (t.addToBackStack) backStack.Add(record);
            return record.Index;
        }

        void Apply(FragmentTransaction.Op op, BackStackRecord record, bool keep)
        {
            var f = op.Fragment;
            switch (op.Kind)
            {
                case "add":
                    AddFragment(f, op.ContainerId, op.Tag);
                    record.Undo.Add(() => RemoveFragment(f, false));
                    break;
                case "replace":
                    foreach (var old in added.Where(x => x.containerId == op.ContainerId && x != f).ToList())
                    {
                        RemoveFragment(old, keep);
                        record.Undo.Add(() => AddFragment(old, old.containerId, old.Tag));
                    }
                    AddFragment(f, op.ContainerId, op.Tag);
                    record.Undo.Add(() => RemoveFragment(f, false));
                    break;
                case "remove":
                    RemoveFragment(f, keep);
                    record.Undo.Add(() => AddFragment(f, f.containerId, f.Tag));
                    break;
                case "detach":
                    f.detached = true;
                    Move(f, Math.Min(0, HostState));
                    record.Undo.Add(() => { f.detached = false; Settle(f); });
                    break;
                case "attach":
                    f.detached = false;
                    Move(f, HostState);
                    record.Undo.Add(() => { f.detached = true; Settle(f); });
                    break;
            }
            if (keep) record.Fragments.Add(f);
        }

        void AddFragment(Fragment f, int containerId, string tag)
        {
            if (f.manager != null && f.manager != this) throw new Java.Lang.IllegalStateException($"Fragment {f} is already added to another FragmentManager");
            if (added.Contains(f)) throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
            f.manager = this;
            f.containerId = containerId;
            if (tag != null) f.Tag = tag;
            added.Add(f);
            if (settling != null) { dropping.Remove(f); Settle(f); return; }
            try { Move(f, HostState); }
            catch
            {
                added.Remove(f);
                f.manager = null;
                throw;
            }
        }

        void RemoveFragment(Fragment f, bool keep)
        {
            added.Remove(f);
            if (settling != null)
            {
                if (!keep) dropping.Add(f);
                Settle(f);
                return;
            }
            Move(f, keep ? Math.Min(0, f.state) : -1);
            if (!keep) f.manager = null;
        }

        // While a pop undoes its records, fragments only change lists; each moves once, at the end, to the state it ends in.
        void Settle(Fragment f)
        {
            if (settling == null) Move(f, Expected(f));
            else if (!settling.Contains(f)) settling.Add(f);
        }

        int Expected(Fragment f) => added.Contains(f) ? (f.detached ? Math.Min(0, HostState) : HostState) : dropping.Contains(f) ? -1 : Math.Min(0, f.state);

        internal void MoveHost(int state)
        {
            hostState = state;
            foreach (var f in added.ToList()) Move(f, f.detached ? Math.Min(0, state) : state);
            if (state < 0)
                foreach (var f in backStack.SelectMany(b => b.Fragments).Distinct().ToList()) Move(f, -1);
        }

        ViewGroup FindContainer(Fragment f)
        {
            var root = Parent != null ? Parent.View : activity.ContentView;
            var found = root?.FindViewById(f.containerId);
            if (found is ViewGroup group) return group;
            string name = AppResources.Name(f.containerId);
            throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{f.containerId:x} ({(name == null ? "unknown" : Device.Package + ":id/" + name)}) for fragment {f}");
        }

        internal void Move(Fragment f, int target)
        {
            if (f.state < 0 && target >= 0)
            {
                if (!f.created) { f.created = true; f.OnCreate(null); }
                f.state = 0;
            }
            if (f.state < 1 && target >= 1 && !f.detached)
            {
                f.CreateView(f.containerId == 0 ? null : FindContainer(f));
                f.state = 1;
            }
            if (f.state < 2 && target >= 2 && f.state == 1)
            {
                f.state = 2;
                f.Started();
                f.Children?.ExecutePendingTransactions();
                f.Children?.MoveHost(2);
            }
            if (f.state < 3 && target >= 3 && f.state == 2)
            {
                f.OnResume();
                f.state = 3;
                f.Children?.MoveHost(3);
            }
            if (f.state > 2 && target <= 2)
            {
                f.Children?.MoveHost(2);
                f.OnPause();
                f.state = 2;
            }
            if (f.state > 1 && target <= 1)
            {
                f.Children?.MoveHost(1);
                f.OnStop();
                f.state = 1;
            }
            if (f.state > 0 && target <= 0)
            {
                f.Children?.MoveHost(0);
                f.DestroyView();
                f.state = 0;
            }
            if (f.state >= 0 && target < 0)
            {
                f.Children?.MoveHost(-1);
                if (!f.RetainInstance || f.manager == null || !added.Contains(f)) { f.OnDestroy(); f.created = false; }
                f.state = -1;
            }
        }

        public void PopBackStack() => Schedule(() => PopLast());
        public void PopBackStack(int id, int flags)
        {
            if (id < 0) throw new Java.Lang.IllegalArgumentException("Bad id: " + id);
            Schedule(() => PopId(id, flags));
        }
        public void PopBackStack(string name, int flags) => Schedule(() => PopName(name, flags));

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            return PopLast();
        }

        bool PopLast()
        {
            if (backStack.Count == 0) return false;
            PopFrom(backStack.Count - 1);
            return true;
        }

        bool PopId(int id, int flags) => PopTo(backStack.FindLastIndex(b => b.Index == id), flags);

        bool PopName(string name, int flags)
        {
            if (name == null) return (flags & PopBackStackInclusive) != 0 ? PopTo(0, flags) : PopTo(backStack.Count - 1, PopBackStackInclusive);
            return PopTo(backStack.FindLastIndex(b => b.Name == name), flags);
        }

        bool PopTo(int index, int flags)
        {
            if (index < 0) return false;
            int keep = (flags & PopBackStackInclusive) != 0 ? index : index + 1;
            if (keep >= backStack.Count) return false;
            PopFrom(keep);
            return true;
        }

        // Pops the records from the top down to `keep` together, as AndroidX does: screens in between that end up removed are never rebuilt.
        void PopFrom(int keep)
        {
            settling = new List<Fragment>();
            try
            {
                for (int i = backStack.Count - 1; i >= keep; i--)
                {
                    var record = backStack[i];
                    backStack.RemoveAt(i);
                    for (int k = record.Undo.Count - 1; k >= 0; k--) record.Undo[k]();
                }
            }
            finally
            {
                var moved = settling;
                settling = null;
                try { foreach (var f in moved) Move(f, Expected(f)); }
                finally
                {
                    foreach (var f in dropping) f.manager = null;
                    dropping.Clear();
                }
            }
        }

        class BackStackRecord
        {
            internal string Name;
            internal int Index;
            internal readonly List<Action> Undo = new List<Action>();
            internal readonly List<Fragment> Fragments = new List<Fragment>();
        }

        internal IEnumerable<Fragment> Shown => added.Where(f => !f.detached && f.state >= 1);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal class Op
        {
            internal string Kind;
            internal Fragment Fragment;
            internal int ContainerId;
            internal string Tag;
        }

        readonly FragmentManager manager;
        internal readonly List<Op> ops = new List<Op>();
        internal bool addToBackStack, committed;
        internal string backStackName;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        FragmentTransaction Add(string kind, Fragment f, int containerId, string tag)
        {
            if (f == null) throw new Java.Lang.IllegalArgumentException("Cannot " + kind + " a null fragment");
            ops.Add(new Op { Kind = kind, Fragment = f, ContainerId = containerId, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Add("add", fragment, containerViewId, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Add("add", fragment, 0, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Add("replace", fragment, containerViewId, null);
        public FragmentTransaction Remove(Fragment fragment) => Add("remove", fragment, 0, null);
        public FragmentTransaction Detach(Fragment fragment) => Add("detach", fragment, 0, null);
        public FragmentTransaction Attach(Fragment fragment) => Add("attach", fragment, 0, null);
        public FragmentTransaction AddToBackStack(string name) { addToBackStack = true; backStackName = name; return this; }

        public int Commit() => Enqueue(false);
        public int CommitAllowingStateLoss() => Enqueue(true);
        /// <summary>
        /// In this stub the transaction runs at once even after AddToBackStack, and its record is
        /// pushed onto the back stack. AndroidX rejects a commitNow on a back-stack transaction
        /// with IllegalStateException.
        /// </summary>
        public void CommitNowAllowingStateLoss() { Check(); manager.Run(this); }

        void Check()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
        }

        int Enqueue(bool allowStateLoss)
        {
            Check();
            manager.Enqueue(this, allowStateLoss);
            // Commit always returns -1 here, even when the transaction goes onto the back stack;
            // AndroidX returns that back stack entry's identifier in that case.
            return -1;
        }
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
            if (IsAdded) FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        internal void Dismissed()
        {
            if (IsAdded) FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        internal override void CreateView(ViewGroup container)
        {
            if (containerId != 0) { base.CreateView(container); return; }
            Dialog = OnCreateDialog(null);
            Dialog.fragment = this;
            View = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (View != null)
            {
                Dialog.SetContentView(View);
                OnViewCreated(View, null);
            }
        }

        internal override void Started() { if (Dialog != null && !Dialog.IsShowing) Dialog.Show(); }

        internal override void DestroyView()
        {
            if (Dialog != null)
            {
                var d = Dialog;
                d.fragment = null;
                d.Dismiss();
            }
            base.DestroyView();
        }
    }

    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        readonly FragmentManager manager;
        FragmentTransaction current;

        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            current ??= manager.BeginTransaction();
            string tag = $"android:switcher:{container.Id}:{GetItemId(position)}";
            var fragment = manager.FindFragmentByTag(tag);
            if (fragment != null) current.Attach(fragment);
            else
            {
                fragment = GetItem(position);
                current.Add(container.Id, fragment, tag);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            current ??= manager.BeginTransaction();
            current.Detach((Fragment)@object);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (current == null) return;
            var t = current;
            current = null;
            t.CommitNowAllowingStateLoss();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }
}
