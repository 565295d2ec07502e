// Stand-in for the support library's FragmentActivity, DialogFragment, pager adapters and
// ActivityCompat: the activity's lifecycle drives its FragmentManager; results and permission answers
// for requests a fragment made go back to that fragment.
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class FragmentActivity : Activity
	{
		FragmentManager _fragments;
		readonly List<Fragment> _resultFragments = new List<Fragment>();
		bool _activityCreatedDispatched;

		public FragmentActivity() { }

		public FragmentManager SupportFragmentManager
		{
			get
			{
				if (_fragments == null)
				{
					_fragments = new FragmentManager(null);
					_fragments.AttachHost(this, id => Window.DecorView.FindViewById(id));
				}
				return _fragments;
			}
		}

		internal override void PerformCreate(Bundle savedInstanceState)
		{
			SupportFragmentManager.DispatchState(Fragment.FragmentState.Created);
			base.PerformCreate(savedInstanceState);
		}

		internal override void PerformStart()
		{
			base.PerformStart();
			if (!_activityCreatedDispatched)
			{
				_activityCreatedDispatched = true;
				SupportFragmentManager.DispatchState(Fragment.FragmentState.ActivityCreated);
			}
			SupportFragmentManager.ExecutePendingTransactions();
			SupportFragmentManager.DispatchState(Fragment.FragmentState.Started);
		}

		internal override void PerformResume()
		{
			base.PerformResume();
			SupportFragmentManager.DispatchState(Fragment.FragmentState.Resumed);
			SupportFragmentManager.ExecutePendingTransactions();
		}

		internal override void PerformPause()
		{
			SupportFragmentManager.DispatchState(Fragment.FragmentState.Started);
			base.PerformPause();
		}

		internal override void PerformStop()
		{
			SupportFragmentManager.DispatchState(Fragment.FragmentState.ActivityCreated);
			base.PerformStop();
		}

		internal override void PerformDestroy()
		{
			SupportFragmentManager.DispatchState(Fragment.FragmentState.Initializing);
			base.PerformDestroy();
		}

		/// <summary>Back pops the fragment back stack first; with nothing to pop the activity finishes.</summary>
		public override void OnBackPressed()
		{
			if (!SupportFragmentManager.PopBackStackImmediate())
				Finish();
		}

		/// <summary>A request code with a fragment index in its upper 16 bits goes to that fragment.</summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			int index = requestCode >> 16;
			if (index != 0)
			{
				index--;
				var fragment = index < _resultFragments.Count ? _resultFragments[index] : null;
				if (fragment != null)
				{
					_resultFragments[index] = null;
					fragment.OnActivityResult(requestCode & 0xffff, (int)resultCode, data);
				}
				return;
			}
			base.OnActivityResult(requestCode, resultCode, data);
		}
	}

	public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
	{
		public const int StyleNoTitle = 1;

		bool _dismissed;
		bool _viewDestroyed;

		public DialogFragment() { }

		public Dialog Dialog { get; private set; }
		public bool ShowsDialog { get; set; } = true;
		public int Style { get; private set; }
		public int Theme { get; private set; }

		bool _cancelable = true;
		public bool Cancelable
		{
			get => _cancelable;
			set
			{
				_cancelable = value;
				Dialog?.SetCancelable(value);
			}
		}

		public void SetStyle(int style, int theme)
		{
			Style = style;
			if (theme != 0)
				Theme = theme;
		}

		/// <summary>Adds the fragment with the tag (no container); its dialog shows when the fragment starts.</summary>
		public virtual void Show(FragmentManager manager, string tag)
		{
			_dismissed = false;
			_showingManager = manager;
			manager.BeginTransaction().Add(this, tag).Commit();
		}

		// The manager a queued Show adds to: Android gives the fragment its manager when the add is
		// queued, so a Dismiss before the add runs queues the remove behind it.
		FragmentManager _showingManager;

		public virtual void Dismiss() => DismissInternal();

		void DismissInternal()
		{
			if (_dismissed)
				return;
			_dismissed = true;
			if (Dialog != null)
				Dialog.Dismiss();
			_viewDestroyed = true;
			if (FragmentManager != null && IsAdded)
				FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
			else if (_showingManager != null && !IsAdded)
				_showingManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
			_showingManager = null;
		}

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

		public override LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState)
		{
			if (!ShowsDialog)
				return base.OnGetLayoutInflater(savedInstanceState);
			Dialog = OnCreateDialog(savedInstanceState);
			return LayoutInflater.From(Dialog?.Context ?? Activity);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			if (!ShowsDialog || Dialog == null)
				return;
			var view = View;
			if (view != null)
			{
				if (view.Parent != null)
					throw new Java.Lang.IllegalStateException("DialogFragment can not be attached to a container view");
				Dialog.SetContentView(view);
			}
			Dialog.OwnerActivity = Activity;
			Dialog.SetCancelable(_cancelable);
			Dialog.SetOnCancelListener(this);
			Dialog.SetOnDismissListener(this);
		}

		public override void OnStart()
		{
			base.OnStart();
			if (Dialog != null)
			{
				_viewDestroyed = false;
				Dialog.Show();
			}
		}

		public override void OnStop()
		{
			base.OnStop();
			Dialog?.Hide();
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			if (Dialog != null)
			{
				_viewDestroyed = true;
				Dialog.SetOnDismissListener(null);
				Dialog.Dismiss();
				if (!_dismissed)
					OnDismiss(Dialog);
				Dialog = null;
			}
		}

		public virtual void OnCancel(IDialogInterface dialog)
		{
		}

		/// <summary>The dialog went away: the fragment removes itself (unless its view is already gone).</summary>
		public virtual void OnDismiss(IDialogInterface dialog)
		{
			if (!_viewDestroyed)
				DismissInternal();
		}
	}

	/// <summary>
	/// What both fragment pager adapters share: pages are fragments, added and taken away in one
	/// transaction per update, and the primary page is the one the user sees.
	/// </summary>
	public abstract class FragmentPagerAdapterBase : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager _manager;
		FragmentTransaction _current;
		Fragment _primary;

		private protected FragmentPagerAdapterBase(FragmentManager fm) { _manager = fm; }

		private protected FragmentManager Manager => _manager;
		private protected Fragment Primary => _primary;

		/// <summary>The transaction of the update under way, begun when first asked for.</summary>
		private protected FragmentTransaction Transaction
		{
			get
			{
				if (_current == null)
					_current = _manager.BeginTransaction();
				return _current;
			}
		}

		public abstract Fragment GetItem(int position);

		public override void StartUpdate(ViewGroup container)
		{
			if (container.Id == Android.Views.View.NoId)
				throw new Java.Lang.IllegalStateException("ViewPager with adapter " + this + " requires a view id");
		}

		public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			var fragment = @object as Fragment;
			if (fragment == _primary)
				return;
			if (_primary != null)
				_primary.UserVisibleHint = false;
			if (fragment != null)
				fragment.UserVisibleHint = true;
			_primary = fragment;
		}

		public override void FinishUpdate(ViewGroup container)
		{
			if (_current != null)
			{
				_current.CommitNowAllowingStateLoss();
				_current = null;
			}
		}

		public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
	}

	/// <summary>Pages are fragments that stay in the manager (detached when off screen), tagged android:switcher:&lt;pager id&gt;:&lt;item id&gt;.</summary>
	public abstract class FragmentPagerAdapter : FragmentPagerAdapterBase
	{
		protected FragmentPagerAdapter(FragmentManager fm) : base(fm) { }

		public virtual long GetItemId(int position) => position;

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var transaction = Transaction;
			long itemId = GetItemId(position);
			string name = "android:switcher:" + container.Id + ":" + itemId;
			var fragment = Manager.FindFragmentByTag(name);
			if (fragment != null)
			{
				transaction.Attach(fragment);
			}
			else
			{
				fragment = GetItem(position);
				transaction.Add(container.Id, fragment, name);
			}
			if (fragment != Primary)
				fragment.UserVisibleHint = false;
			return fragment;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => Transaction.Detach((Fragment)@object);
	}

	/// <summary>Pages are fragments that are removed when off screen and made again with GetItem.</summary>
	public abstract class FragmentStatePagerAdapter : FragmentPagerAdapterBase
	{
		readonly List<Fragment> _fragments = new List<Fragment>();

		protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			if (_fragments.Count > position && _fragments[position] != null)
				return _fragments[position];
			var transaction = Transaction;
			var fragment = GetItem(position);
			while (_fragments.Count <= position)
				_fragments.Add(null);
			fragment.UserVisibleHint = false;
			_fragments[position] = fragment;
			transaction.Add(container.Id, fragment);
			return fragment;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			var fragment = (Fragment)@object;
			var transaction = Transaction;
			while (_fragments.Count <= position)
				_fragments.Add(null);
			_fragments[position] = null;
			transaction.Remove(fragment);
		}
	}

	public class ActivityCompat : Android.Support.V4.Content.ContextCompat
	{
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => DeviceHost.RequestPermissions(activity, permissions, requestCode);
	}
}
