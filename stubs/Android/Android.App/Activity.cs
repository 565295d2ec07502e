// Stand-in for Mono.Android's Activity, Application and the [Activity] attribute. The device
// (DeviceHost) creates activities and drives their lifecycle; SetContentView inflates into the window.
using System;

using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public LaunchMode LaunchMode { get; set; }
	}

	public class Application : ContextWrapper
	{
		static Application _current;

		public Application() : base(null) { }

		/// <summary>The application context (made on first use when the app has no Application class).</summary>
		public static Context Context => Current;

		internal static Application Current
		{
			get
			{
				if (_current == null)
					_current = new Application();
				return _current;
			}
			set => _current = value;
		}
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper() : base(null) { }
	}

	public enum ActivityState
	{
		Initialized,
		Created,
		Started,
		Resumed,
		Paused,
		Stopped,
		Destroyed
	}

	public class Activity : ContextThemeWrapper
	{
		Window _window;
		Intent _intent;

		public Activity() { }

		public ActivityState State { get; internal set; } = ActivityState.Initialized;

		public Window Window => _window ?? (_window = new Window(this));
		public Application Application => Application.Current;
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		public View CurrentFocus => Window.CurrentFocus;
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed => State == ActivityState.Destroyed;
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public string Title { get; set; }
		public Activity CallingActivity { get; internal set; }
		internal int RequestCodeFromCaller { get; set; } = -1;
		internal Result PendingResultCode { get; private set; } = Result.Canceled;
		internal Intent PendingResultData { get; private set; }

		public Intent Intent
		{
			get => _intent;
			set => _intent = value;
		}

		/// <summary>The root view set with SetContentView, or null.</summary>
		public View ContentView { get; private set; }

		/// <summary>
		/// Android inflates the layout into a content frame nested inside the decor view. This stub
		/// inflates it straight into the decor view, so FindViewById searches from there, and the
		/// first child is kept as ContentView.
		/// </summary>
		public virtual void SetContentView(int layoutResID)
		{
			var content = (ViewGroup)Window.DecorView;
			content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, content, true);
			ContentView = content.ChildCount > 0 ? content.GetChildAt(0) : null;
			OnContentChanged();
		}

		public virtual void OnContentChanged() { }

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		public void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action();
			else
				new Handler(Looper.MainLooper).Post(action);
		}

		// Lifecycle (protected virtual, as in Xamarin; DeviceHost drives them).

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual void OnAttachedToWindow() { }

		/// <summary>Back: finishes the activity.</summary>
		public virtual void OnBackPressed() => Finish();

		internal virtual void PerformCreate(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
			State = ActivityState.Created;
		}

		internal virtual void PerformStart()
		{
			OnStart();
			State = ActivityState.Started;
		}

		internal virtual void PerformRestart()
		{
			OnRestart();
			PerformStart();
		}

		internal virtual void PerformResume()
		{
			OnResume();
			State = ActivityState.Resumed;
			OnPostResume();
		}

		internal virtual void PerformPause()
		{
			OnPause();
			State = ActivityState.Paused;
		}

		internal virtual void PerformStop()
		{
			OnStop();
			State = ActivityState.Stopped;
		}

		internal virtual void PerformDestroy()
		{
			OnDestroy();
			State = ActivityState.Destroyed;
			Window.DecorView.DispatchDetachedFromWindow();
		}

		internal void PerformNewIntent(Intent intent)
		{
			OnNewIntent(intent);
		}

		internal void PerformAttachWindow()
		{
			Window.DecorView.DispatchAttachedToWindow();
			Window.DecorView.RequestLayout();
			OnAttachedToWindow();
		}

		/// <summary>Delivers a result to this activity, to the fragment that asked for it when one did.</summary>
		internal virtual void DispatchActivityResult(int requestCode, Result resultCode, Intent data)
		{
			OnActivityResult(requestCode, resultCode, data);
		}

		internal void DispatchPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
			OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		// Starting other activities

		public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceHost.StartActivity(this, intent, requestCode, null);

		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			DeviceHost.FinishActivity(this);
		}

		/// <summary>
		/// Android's ManagedQuery also has the activity manage the returned cursor through its
		/// lifecycle. This stub only runs the query through ContentResolver.
		/// </summary>
		public Android.Database.ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			return ContentResolver.Query(uri, projection, selection, selectionArgs, sortOrder);
		}

		public override Context ApplicationContext => Application;
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}
}
