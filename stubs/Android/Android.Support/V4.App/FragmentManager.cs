// Stand-in for the support library's FragmentManager and FragmentTransaction: committed transactions
// run on the main loop (CommitNow and ExecutePendingTransactions run at once) and move each fragment
// through its lifecycle to the host's state; a fragment's view goes into the container found by id.
// The back stack keeps transactions so PopBackStack reverses them.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	[Flags]
	public enum PopBackStackFlags
	{
		Inclusive = 1
	}

	public interface IBackStackEntry : Android.Runtime.IJavaObject
	{
	}

	public class FragmentManager : Java.Lang.Object
	{
		public const int PopBackStackInclusive = 1;

		readonly List<Fragment> _added = new List<Fragment>();
		readonly List<Fragment> _active = new List<Fragment>();
		readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();
		readonly List<Action> _pending = new List<Action>();
		readonly List<IOnBackStackChangedListener> _backStackListeners = new List<IOnBackStackChangedListener>();
		bool _executing;
		bool _scheduled;
		int _nextRecordId;
		FragmentActivity _host;
		Func<int, View> _containerLookup;
		Fragment.FragmentState _hostState = Fragment.FragmentState.Initializing;
		bool _destroyed;
		bool _popping;

		internal FragmentManager(Fragment parent)
		{
			ParentFragment = parent;
		}

		internal Fragment ParentFragment { get; }

		internal void AttachHost(FragmentActivity host, Func<int, View> containerLookup)
		{
			_host = host;
			_containerLookup = containerLookup;
		}

		public int BackStackEntryCount => _backStack.Count;

		public IList<Fragment> Fragments => _added.ToList();

		public event EventHandler BackStackChanged;

		public FragmentTransaction BeginTransaction() => new BackStackRecord(this);

		public Fragment FindFragmentById(int id)
		{
			for (int i = _added.Count - 1; i >= 0; i--)
				if (_added[i].ContainerId == id)
					return _added[i];
			for (int i = _active.Count - 1; i >= 0; i--)
				if (_active[i].ContainerId == id)
					return _active[i];
			return null;
		}

		public Fragment FindFragmentByTag(string tag)
		{
			if (tag == null)
				return null;
			for (int i = _added.Count - 1; i >= 0; i--)
				if (_added[i].Tag == tag)
					return _added[i];
			for (int i = _active.Count - 1; i >= 0; i--)
				if (_active[i].Tag == tag)
					return _active[i];
			return null;
		}

		// ---- Pending work ----

		internal void Enqueue(Action action)
		{
			// After the host is destroyed, this stub still queues commits and pops but never runs
			// them, and throws nothing. The real manager throws IllegalStateException ("Activity
			// has been destroyed") for them unless state loss is allowed.
			_pending.Add(action);
			if (_scheduled)
				return;
			_scheduled = true;
			new Handler(Looper.MainLooper).Post(() =>
			{
				_scheduled = false;
				if (!_destroyed)
					ExecutePending();
			});
		}

		/// <summary>Runs every committed transaction and pending pop now.</summary>
		public bool ExecutePendingTransactions()
		{
			if (_executing)
				throw new Java.Lang.IllegalStateException("FragmentManager is already executing transactions");
			return ExecutePending();
		}

		bool ExecutePending()
		{
			if (_executing)
				return false;
			bool any = false;
			_executing = true;
			try
			{
				while (_pending.Count > 0)
				{
					var action = _pending[0];
					_pending.RemoveAt(0);
					action();
					any = true;
				}
			}
			finally
			{
				_executing = false;
			}
			return any;
		}

		internal void ExecuteNow(BackStackRecord record)
		{
			if (_executing)
				throw new Java.Lang.IllegalStateException("FragmentManager is already executing transactions");
			_executing = true;
			try
			{
				Run(record);
			}
			finally
			{
				_executing = false;
			}
		}

		internal int Commit(BackStackRecord record)
		{
			// Ids here start at 0 and only grow, and a popped entry's id is never reused. The real
			// manager hands a freed back stack index to a later commit.
			int id = record.AddedToBackStack ? _nextRecordId++ : -1;
			record.SetId(id);
			Enqueue(() => Run(record));
			return id;
		}

		// ---- Running transactions ----

		void Run(BackStackRecord record)
		{
			foreach (var op in record.Ops)
			{
				switch (op.Cmd)
				{
					case OpCmd.Add:
						AddFragment(op.Fragment, op.ContainerId, op.Tag);
						break;
					case OpCmd.Replace:
						op.Removed.Clear();
						foreach (var old in _added.Where(f => f.ContainerId == op.ContainerId && f != op.Fragment).ToList())
						{
							op.Removed.Add(old);
							RemoveFragment(old, record.AddedToBackStack);
						}
						// If the fragment is already added in this container, AddFragment throws
						// here. In that case the real manager removes the container's other
						// fragments and skips the add.
						AddFragment(op.Fragment, op.ContainerId, op.Tag);
						break;
					case OpCmd.Remove:
						RemoveFragment(op.Fragment, record.AddedToBackStack);
						break;
					case OpCmd.Hide:
						SetHidden(op.Fragment, true);
						break;
					case OpCmd.Show:
						SetHidden(op.Fragment, false);
						break;
					case OpCmd.Detach:
						DetachFragment(op.Fragment);
						break;
					case OpCmd.Attach:
						AttachFragment(op.Fragment);
						break;
				}
			}
			if (record.AddedToBackStack)
			{
				_backStack.Add(record);
				foreach (var f in record.Ops.Select(o => o.Fragment))
					f.InBackStack = true;
				ReportBackStackChanged();
			}
		}

		void Reverse(BackStackRecord record)
		{
			for (int i = record.Ops.Count - 1; i >= 0; i--)
			{
				var op = record.Ops[i];
				switch (op.Cmd)
				{
					case OpCmd.Add:
						RemoveFragment(op.Fragment, StillInBackStack(op.Fragment, record));
						break;
					case OpCmd.Replace:
						RemoveFragment(op.Fragment, StillInBackStack(op.Fragment, record));
						foreach (var old in op.Removed)
							AddFragment(old, old.ContainerId, old.Tag);
						break;
					case OpCmd.Remove:
						AddFragment(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag);
						break;
					case OpCmd.Hide:
						SetHidden(op.Fragment, false);
						break;
					case OpCmd.Show:
						SetHidden(op.Fragment, true);
						break;
					case OpCmd.Detach:
						AttachFragment(op.Fragment);
						break;
					case OpCmd.Attach:
						DetachFragment(op.Fragment);
						break;
				}
			}
			foreach (var op in record.Ops)
				op.Fragment.InBackStack = StillInBackStack(op.Fragment, record);
		}

		bool StillInBackStack(Fragment fragment, BackStackRecord except) => _backStack.Any(r => r != except && r.Ops.Any(o => o.Fragment == fragment || o.Removed.Contains(fragment)));

		void AddFragment(Fragment fragment, int containerId, string tag)
		{
			if (_added.Contains(fragment))
				throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
			if (fragment.Manager != null && fragment.Manager != this)
				throw new Java.Lang.IllegalStateException("Fragment " + fragment + " is already attached to another FragmentManager");
			if (containerId != 0)
				fragment.ContainerId = containerId;
			if (tag != null)
				fragment.Tag = tag;
			if (!_active.Contains(fragment))
				_active.Add(fragment);
			_added.Add(fragment);
			fragment.Added = true;
			fragment.Removing = false;
			fragment.Detached = false;
			MoveToState(fragment, _hostState);
		}

		void RemoveFragment(Fragment fragment, bool keepInstance)
		{
			_added.Remove(fragment);
			fragment.Added = false;
			fragment.Removing = true;
			if (keepInstance)
			{
				MoveToState(fragment, Fragment.FragmentState.Created);
			}
			else
			{
				MoveToState(fragment, Fragment.FragmentState.Initializing);
				_active.Remove(fragment);
			}
		}

		void DetachFragment(Fragment fragment)
		{
			if (fragment.Detached)
				return;
			fragment.Detached = true;
			_added.Remove(fragment);
			fragment.Added = false;
			MoveToState(fragment, Fragment.FragmentState.Created);
		}

		void AttachFragment(Fragment fragment)
		{
			if (!fragment.Detached)
				return;
			fragment.Detached = false;
			_added.Add(fragment);
			fragment.Added = true;
			MoveToState(fragment, _hostState);
		}

		void SetHidden(Fragment fragment, bool hidden)
		{
			if (fragment.IsHidden == hidden)
				return;
			fragment.IsHidden = hidden;
			if (fragment.View != null)
				fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
			fragment.OnHiddenChanged(hidden);
		}

		/// <summary>Moves a fragment up or down its lifecycle, one step at a time, to the target state.</summary>
		void MoveToState(Fragment f, Fragment.FragmentState target)
		{
			// As on Android, a pop brings the fragments it puts back up only once all its entries are popped.
			if (_popping && target > f.State)
				return;
			if (target > _hostState)
				target = _hostState;
			if (_host == null && target > Fragment.FragmentState.Initializing)
				target = Fragment.FragmentState.Initializing;
			while (f.State < target)
			{
				switch (f.State)
				{
					case Fragment.FragmentState.Initializing:
						f.PerformAttach(_host, this);
						f.PerformCreate();
						break;
					case Fragment.FragmentState.Created:
						ViewGroup container = null;
						if (f.ContainerId != 0)
						{
							container = _containerLookup?.Invoke(f.ContainerId) as ViewGroup;
							if (container == null)
								throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " (" + Android.Content.Res.ResourceTable.GetName("Id", f.ContainerId) + ") for fragment " + f);
						}
						var view = f.PerformCreateView(container);
						if (view != null && f.IsHidden)
							view.Visibility = ViewStates.Gone;
						f.PerformActivityCreated();
						break;
					case Fragment.FragmentState.ActivityCreated:
						f.PerformStart();
						break;
					case Fragment.FragmentState.Started:
						f.PerformResume();
						break;
				}
			}
			while (f.State > target)
			{
				switch (f.State)
				{
					case Fragment.FragmentState.Resumed:
						f.PerformPause();
						break;
					case Fragment.FragmentState.Started:
						f.PerformStop();
						break;
					case Fragment.FragmentState.ActivityCreated:
						f.PerformDestroyView();
						break;
					case Fragment.FragmentState.Created:
						f.PerformDestroy();
						f.PerformDetach();
						break;
				}
			}
		}

		/// <summary>The host (activity or parent fragment) reached a new state: added fragments follow it.</summary>
		internal void DispatchState(Fragment.FragmentState state)
		{
			_hostState = state;
			if (state == Fragment.FragmentState.Initializing)
			{
				foreach (var f in _active.ToList())
					MoveToState(f, Fragment.FragmentState.Initializing);
				_added.Clear();
				_active.Clear();
				_backStack.Clear();
				_pending.Clear();
				_destroyed = true;
				return;
			}
			var list = state > Fragment.FragmentState.Created ? _added.ToList() : _added.AsEnumerable().Reverse().ToList();
			foreach (var f in list)
				MoveToState(f, state);
		}

		// ---- Back stack ----

		void ReportBackStackChanged()
		{
			foreach (var l in _backStackListeners.ToList())
				l.OnBackStackChanged();
			BackStackChanged?.Invoke(this, EventArgs.Empty);
		}

		public void PopBackStack() => Enqueue(() => PopInternal(null, -1, 0));

		public void PopBackStack(string name, int flags) => Enqueue(() => PopInternal(name, -1, flags));

		public void PopBackStack(string name, PopBackStackFlags flags) => PopBackStack(name, (int)flags);

		public bool PopBackStackImmediate()
		{
			ExecutePendingTransactions();
			return PopInternal(null, -1, 0);
		}

		/// <summary>Pops the top entry (no name, no id), or every entry above the named one (and it too with Inclusive).</summary>
		bool PopInternal(string name, int id, int flags)
		{
			if (_backStack.Count == 0)
				return false;
			int firstToPop;
			if (name == null && id < 0)
			{
				firstToPop = (flags & PopBackStackInclusive) != 0 ? 0 : _backStack.Count - 1;
			}
			else
			{
				int index = _backStack.Count - 1;
				while (index >= 0 && !(name != null ? _backStack[index].Name == name : _backStack[index].Id == id))
					index--;
				if (index < 0)
					return false;
				if ((flags & PopBackStackInclusive) != 0)
				{
					while (index > 0 && (name != null ? _backStack[index - 1].Name == name : _backStack[index - 1].Id == id))
						index--;
					firstToPop = index;
				}
				else
				{
					firstToPop = index + 1;
				}
			}
			if (firstToPop >= _backStack.Count)
				return false;
			bool wasExecuting = _executing;
			_executing = true;
			_popping = true;
			try
			{
				for (int i = _backStack.Count - 1; i >= firstToPop; i--)
				{
					var record = _backStack[i];
					_backStack.RemoveAt(i);
					Reverse(record);
				}
			}
			finally
			{
				_executing = wasExecuting;
				_popping = false;
			}
			foreach (var f in _added.ToList())
				MoveToState(f, _hostState);
			ReportBackStackChanged();
			return true;
		}

		public interface IOnBackStackChangedListener : Android.Runtime.IJavaObject
		{
			void OnBackStackChanged();
		}

		// ---- Transactions ----

		internal enum OpCmd
		{
			Add,
			Replace,
			Remove,
			Hide,
			Show,
			Detach,
			Attach
		}

		internal sealed class Op
		{
			public OpCmd Cmd;
			public Fragment Fragment;
			public int ContainerId;
			public string Tag;
			public readonly List<Fragment> Removed = new List<Fragment>();
		}

		internal sealed class BackStackRecord : FragmentTransaction, IBackStackEntry
		{
			readonly FragmentManager _manager;
			bool _committed;

			public BackStackRecord(FragmentManager manager) { _manager = manager; }

			internal readonly List<Op> Ops = new List<Op>();
			internal bool AddedToBackStack { get; private set; }
			public string Name { get; private set; }
			public int Id { get; private set; } = -1;
			internal void SetId(int id) => Id = id;

			FragmentTransaction AddOp(OpCmd cmd, Fragment fragment, int containerId, string tag)
			{
				if (fragment == null)
					throw new ArgumentNullException(nameof(fragment));
				if (tag != null && fragment.Tag != null && fragment.Tag != tag)
					throw new Java.Lang.IllegalStateException("Can't change tag of fragment " + fragment + ": was " + fragment.Tag + " now " + tag);
				if (containerId != 0 && fragment.ContainerId != 0 && fragment.ContainerId != containerId)
					throw new Java.Lang.IllegalStateException("Can't change container ID of fragment " + fragment);
				Ops.Add(new Op { Cmd = cmd, Fragment = fragment, ContainerId = containerId, Tag = tag });
				return this;
			}

			public override FragmentTransaction Add(Fragment fragment, string tag) => AddOp(OpCmd.Add, fragment, 0, tag);
			public override FragmentTransaction Add(int containerViewId, Fragment fragment) => AddOp(OpCmd.Add, fragment, containerViewId, null);
			public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => AddOp(OpCmd.Add, fragment, containerViewId, tag);
			public override FragmentTransaction Replace(int containerViewId, Fragment fragment) => AddOp(OpCmd.Replace, fragment, containerViewId, null);
			public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => AddOp(OpCmd.Replace, fragment, containerViewId, tag);
			public override FragmentTransaction Remove(Fragment fragment) => AddOp(OpCmd.Remove, fragment, 0, null);
			public override FragmentTransaction Detach(Fragment fragment) => AddOp(OpCmd.Detach, fragment, 0, null);
			public override FragmentTransaction Attach(Fragment fragment) => AddOp(OpCmd.Attach, fragment, 0, null);

			public override FragmentTransaction AddToBackStack(string name)
			{
				AddedToBackStack = true;
				Name = name;
				return this;
			}

			void CheckCommit()
			{
				if (_committed)
					throw new Java.Lang.IllegalStateException("commit already called");
				_committed = true;
			}

			public override int Commit()
			{
				CheckCommit();
				return _manager.Commit(this);
			}

			/// <summary>
			/// This stub never checks whether state was saved, so Commit and
			/// CommitAllowingStateLoss act alike, as do CommitNow and CommitNowAllowingStateLoss.
			/// The real Commit and CommitNow throw IllegalStateException after the host's
			/// onSaveInstanceState, which the AllowingStateLoss variants avoid.
			/// </summary>
			public override int CommitAllowingStateLoss() => Commit();

			public override void CommitNow()
			{
				if (AddedToBackStack)
					throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
				CheckCommit();
				_manager.ExecuteNow(this);
			}

			public override void CommitNowAllowingStateLoss() => CommitNow();
		}
	}

	public abstract class FragmentTransaction : Java.Lang.Object
	{
		public abstract FragmentTransaction Add(Fragment fragment, string tag);
		public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
		public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
		public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
		public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
		public abstract FragmentTransaction Remove(Fragment fragment);
		public abstract FragmentTransaction Detach(Fragment fragment);
		public abstract FragmentTransaction Attach(Fragment fragment);
		public abstract FragmentTransaction AddToBackStack(string name);
		public abstract int Commit();
		public abstract int CommitAllowingStateLoss();
		public abstract void CommitNow();
		public abstract void CommitNowAllowingStateLoss();

		// Animations and transitions are not shown; the calls are accepted as on a device with animations off.
		public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
	}
}
