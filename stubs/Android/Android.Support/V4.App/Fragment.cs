// Stand-in for the Android support library's Fragment (Android.Support.V4.App): the lifecycle
// callbacks are run by the FragmentManager that hosts the fragment; requests for activity results
// and permissions go through the hosting activity.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		internal enum FragmentState
		{
			Initializing = 0,
			Created = 1,
			ActivityCreated = 2,
			Started = 3,
			Resumed = 4
		}

		FragmentManager _childFragmentManager;
		Bundle _arguments;

		public Fragment()
		{
		}

		internal FragmentState State { get; set; } = FragmentState.Initializing;
		internal int ContainerId { get; set; }
		internal bool InBackStack { get; set; }
		internal bool Detached { get; set; }
		internal bool Removing { get; set; }
		internal bool Added { get; set; }
		internal FragmentManager Manager { get; set; }
		internal FragmentActivity HostActivity { get; set; }

		public Bundle Arguments
		{
			get => _arguments;
			set
			{
				if (Manager != null && IsStateSaved)
					throw new Java.Lang.IllegalStateException("Fragment already added and state has been saved");
				_arguments = value;
			}
		}

		/// <summary>
		/// This stub always returns false, so the Arguments setter never throws. The real Fragment
		/// returns true once its manager has saved state, and setting Arguments on an added
		/// fragment then throws.
		/// </summary>
		public bool IsStateSaved => false;

		public FragmentActivity Activity => HostActivity;
		public Context Context => HostActivity;
		/// <summary>
		/// With no host, this stub falls back to the application's resources. The real Fragment
		/// throws IllegalStateException when it is not attached.
		/// </summary>
		public Android.Content.Res.Resources Resources => (HostActivity ?? (Context)Application.Context).Resources;
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		public FragmentManager FragmentManager => Manager;
		public Fragment TargetFragment { get; private set; }
		public int TargetRequestCode { get; private set; }
		public bool IsAdded => HostActivity != null && Added;
		public bool IsHidden { get; internal set; }
		public bool UserVisibleHint { get; set; } = true;
		public LayoutInflater LayoutInflater { get; private set; }

		/// <summary>The manager for fragments inside this one; its lifecycle follows this fragment.</summary>
		public FragmentManager ChildFragmentManager
		{
			get
			{
				if (_childFragmentManager == null)
				{
					_childFragmentManager = new FragmentManager(this);
					if (HostActivity != null)
						_childFragmentManager.AttachHost(HostActivity, ContainerLookupForChildren);
					_childFragmentManager.DispatchState(ChildStateFor(State));
				}
				return _childFragmentManager;
			}
		}

		View ContainerLookupForChildren(int id) => View?.FindViewById(id);

		internal static FragmentState ChildStateFor(FragmentState state) => state;

		public void SetTargetFragment(Fragment fragment, int requestCode)
		{
			TargetFragment = fragment;
			TargetRequestCode = requestCode;
		}

		public FragmentActivity RequireActivity() => HostActivity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");

		// Lifecycle callbacks

		public virtual void OnAttach(Android.App.Activity activity)
		{
		}

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState) => LayoutInflater.From(HostActivity);

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public virtual void OnViewCreated(View view, Bundle savedInstanceState)
		{
		}

		public virtual void OnActivityCreated(Bundle savedInstanceState)
		{
		}

		public virtual void OnViewStateRestored(Bundle savedInstanceState)
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnStop()
		{
		}

		public virtual void OnDestroyView()
		{
		}

		public virtual void OnDestroy()
		{
		}

		public virtual void OnDetach()
		{
		}

		public virtual void OnHiddenChanged(bool hidden)
		{
		}

		public virtual void OnLowMemory()
		{
		}

		public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
		}

		// Internal steps, run by the FragmentManager.

		internal void PerformAttach(FragmentActivity host, FragmentManager manager)
		{
			HostActivity = host;
			Manager = manager;
			_childFragmentManager?.AttachHost(host, ContainerLookupForChildren);
			OnAttach(host);
		}

		internal void PerformCreate()
		{
			// This stub never saves or restores fragment state, so every lifecycle call here
			// passes a null savedInstanceState. The real manager passes the saved bundle when a
			// fragment is recreated.
			OnCreate(null);
			State = FragmentState.Created;
			_childFragmentManager?.DispatchState(FragmentState.Created);
		}

		internal View PerformCreateView(ViewGroup container)
		{
			LayoutInflater = OnGetLayoutInflater(null);
			var view = OnCreateView(LayoutInflater, container, null);
			View = view;
			if (view != null)
			{
				if (container != null)
				{
					if (view.Parent is ViewGroup oldParent)
						oldParent.RemoveView(view);
					container.AddView(view);
				}
				OnViewCreated(view, null);
			}
			return view;
		}

		internal void PerformActivityCreated()
		{
			OnActivityCreated(null);
			State = FragmentState.ActivityCreated;
			OnViewStateRestored(null);
			_childFragmentManager?.DispatchState(FragmentState.ActivityCreated);
		}

		internal void PerformStart()
		{
			OnStart();
			State = FragmentState.Started;
			_childFragmentManager?.DispatchState(FragmentState.Started);
		}

		internal void PerformResume()
		{
			OnResume();
			State = FragmentState.Resumed;
			_childFragmentManager?.DispatchState(FragmentState.Resumed);
		}

		internal void PerformPause()
		{
			_childFragmentManager?.DispatchState(FragmentState.Started);
			OnPause();
			State = FragmentState.Started;
		}

		internal void PerformStop()
		{
			_childFragmentManager?.DispatchState(FragmentState.ActivityCreated);
			OnStop();
			State = FragmentState.ActivityCreated;
		}

		internal void PerformDestroyView()
		{
			_childFragmentManager?.DispatchState(FragmentState.Created);
			OnDestroyView();
			if (View != null && View.Parent is ViewGroup parent)
				parent.RemoveView(View);
			View = null;
			State = FragmentState.Created;
		}

		internal void PerformDestroy()
		{
			_childFragmentManager?.DispatchState(FragmentState.Initializing);
			OnDestroy();
			State = FragmentState.Initializing;
		}

		internal void PerformDetach()
		{
			OnDetach();
			HostActivity = null;
			Manager = null;
			_childFragmentManager = null;
		}

		// Requests through the activity

		public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

		public override string ToString() => GetType().Name + (Tag != null ? "{" + Tag + "}" : "");
	}
}
