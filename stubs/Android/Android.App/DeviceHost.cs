// Stand-in for the Android system around the app: the device program uses these hooks to start the
// main activity, run the main loop until idle, list what is on screen (activity views, top fragment,
// dialogs, popups, toasts) and answer activity requests (camera, gallery, dialler) and permission prompts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	/// <summary>A request to start an activity that the app itself does not provide (camera, gallery, dialler, ...).</summary>
	public sealed class ActivityRequest
	{
		internal ActivityRequest(Activity caller, Intent intent, int requestCode)
		{
			Caller = caller;
			Intent = intent;
			RequestCode = requestCode;
		}

		public Activity Caller { get; }
		public Intent Intent { get; }
		/// <summary>-1 for StartActivity; the code given to StartActivityForResult otherwise.</summary>
		public int RequestCode { get; }
		public bool ExpectsResult => RequestCode >= 0;

		/// <summary>The file a camera request asked the picture to be written to (its ExtraOutput), or null.</summary>
		public string OutputPath => Android.Net.Uri.ToLocalPath(Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri);
	}

	public sealed class ShownToast
	{
		internal ShownToast(string text, DateTime time) { Text = text; Time = time; }
		public string Text { get; }
		public DateTime Time { get; }
	}

	public sealed class AppManifest
	{
		public string Package { get; internal set; } = "app.standin";
		public string Label { get; internal set; } = "App";
		public string VersionName { get; internal set; } = "1.0";
		public int VersionCode { get; internal set; } = 1;
		public IReadOnlyList<string> Permissions { get; internal set; } = new string[0];
	}

	public static class DeviceHost
	{
		static readonly List<Activity> _activities = new List<Activity>();
		static readonly List<object> _windows = new List<object>();
		static readonly List<ActivityRequest> _pending = new List<ActivityRequest>();
		static readonly List<ShownToast> _toasts = new List<ShownToast>();
		static readonly List<Intent> _broadcasts = new List<Intent>();
		static HashSet<string> _granted;
		static string _dataFolder;
		static AppManifest _manifest;

		static readonly HashSet<string> DangerousPermissions = new HashSet<string>
		{
			Android.Manifest.Permission.Camera,
			Android.Manifest.Permission.WriteExternalStorage,
			Android.Manifest.Permission.ReadExternalStorage,
			Android.Manifest.Permission.CallPhone
		};

		// ---- Data folder and manifest ----

		/// <summary>
		/// The app's private data folder (shared preferences, files, external storage). Defaults to the
		/// ANDROID_DATA_DIR variable, else Environment.SpecialFolder.Personal. Setting it also sets HOME
		/// and XDG_DOCUMENTS_DIR (what .NET reads for Personal on Linux), so Personal is the same folder.
		/// </summary>
		public static string DataFolder
		{
			get
			{
				if (_dataFolder == null)
				{
					var env = System.Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
					_dataFolder = !string.IsNullOrEmpty(env) ? env : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
					if (!string.IsNullOrEmpty(env))
					{
						System.Environment.SetEnvironmentVariable("HOME", env);
						System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", env);
					}
				}
				Directory.CreateDirectory(_dataFolder);
				return _dataFolder;
			}
			set
			{
				_dataFolder = value;
				_granted = null;
				Directory.CreateDirectory(value);
				System.Environment.SetEnvironmentVariable("HOME", value);
				System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", value);
			}
		}

		/// <summary>The app's AndroidManifest.xml (package, label, version, permissions), read from beside the app assembly.</summary>
		public static AppManifest Manifest
		{
			get
			{
				if (_manifest != null)
					return _manifest;
				var manifest = new AppManifest();
				var folder = Path.GetDirectoryName(Android.Content.Res.ResourceTable.ResourcesFolder);
				var path = new[] { Path.Combine(folder, "Properties", "AndroidManifest.xml"), Path.Combine(folder, "AndroidManifest.xml") }.FirstOrDefault(File.Exists);
				if (path != null)
				{
					XNamespace android = "http://schemas.android.com/apk/res/android";
					var root = XDocument.Load(path).Root;
					manifest.Package = (string)root.Attribute("package") ?? manifest.Package;
					manifest.VersionName = (string)root.Attribute(android + "versionName") ?? manifest.VersionName;
					manifest.VersionCode = (int?)root.Attribute(android + "versionCode") ?? manifest.VersionCode;
					manifest.Label = (string)root.Element("application")?.Attribute(android + "label") ?? manifest.Label;
					manifest.Permissions = root.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name")).Where(n => n != null).ToList();
				}
				return _manifest = manifest;
			}
		}

		// ---- Main loop ----

		/// <summary>Makes the calling thread the app's main thread (loop and SynchronizationContext).</summary>
		public static void AttachMainThread() => Looper.MainLooper.BindToCurrentThread();

		/// <summary>Runs queued work until nothing is due and <paramref name="isBusy"/> is false, or the time-out passes.</summary>
		public static bool RunUntilIdle(TimeSpan timeout, Func<bool> isBusy = null) => Looper.MainLooper.RunUntilIdle(timeout, isBusy);

		// ---- Activities ----

		/// <summary>The activity on top (the one the user sees), or null.</summary>
		public static Activity CurrentActivity => _activities.LastOrDefault();

		/// <summary>
		/// Ends the app as the phone does when its process is stopped: activities, windows, requests and
		/// queued work are dropped without their callbacks; stored data stays in the data folder.
		/// </summary>
		public static void Reset()
		{
			_activities.Clear();
			_windows.Clear();
			_pending.Clear();
			_toasts.Clear();
			_broadcasts.Clear();
			FocusedView = null;
			CurrentDrag = null;
			ZXing.Mobile.ScanRequests.Clear();
			Looper.MainLooper.Quit();
		}

		/// <summary>The app's class marked [Activity(MainLauncher = true)].</summary>
		public static Type FindMainActivityType(Assembly appAssembly = null)
		{
			var assemblies = appAssembly != null ? new[] { appAssembly } : AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
			foreach (var asm in assemblies)
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				var main = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
				if (main != null)
					return main;
			}
			throw new InvalidOperationException("No activity is marked [Activity(MainLauncher = true)]");
		}

		/// <summary>Starts the main activity on the calling thread, which becomes the main thread: OnCreate, OnStart, OnResume.</summary>
		public static Activity StartMainActivity(Assembly appAssembly = null)
		{
			AttachMainThread();
			var type = FindMainActivityType(appAssembly);
			var intent = new Intent(Application.Context, type) { Action = Intent.ActionMain };
			intent.AddCategory(Intent.CategoryLauncher);
			return Launch(type, intent, null, -1);
		}

		static Activity Launch(Type type, Intent intent, Activity caller, int requestCode)
		{
			var attr = type.GetCustomAttribute<ActivityAttribute>();
			var existing = _activities.FirstOrDefault(a => a.GetType() == type);
			if (existing != null && attr != null && attr.LaunchMode != LaunchMode.Multiple && (attr.LaunchMode != LaunchMode.SingleTop || existing == CurrentActivity))
			{
				// Single-instance activities come to the front and get the intent through OnNewIntent.
				var top = CurrentActivity;
				if (top != existing)
				{
					top.PerformPause();
					_activities.Remove(existing);
					_activities.Add(existing);
					existing.PerformRestart();
					existing.PerformNewIntent(intent);
					existing.PerformResume();
					top.PerformStop();
				}
				else
				{
					existing.PerformPause();
					existing.PerformNewIntent(intent);
					existing.PerformResume();
				}
				return existing;
			}
			var previous = CurrentActivity;
			previous?.PerformPause();
			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			activity.CallingActivity = caller;
			activity.RequestCodeFromCaller = requestCode;
			if (attr?.Label != null)
				activity.Title = attr.Label;
			_activities.Add(activity);
			activity.PerformCreate(null);
			activity.PerformAttachWindow();
			activity.PerformStart();
			activity.PerformResume();
			previous?.PerformStop();
			return activity;
		}

		/// <summary>Raised when the app asks for an activity it does not have (camera, gallery, dialler...).</summary>
		public static event Action<ActivityRequest> ActivityRequested;

		/// <summary>Requests waiting for the device to answer, oldest first.</summary>
		public static IReadOnlyList<ActivityRequest> PendingRequests => _pending.ToList();

		/// <summary>Whether an implicit intent has an activity on the device; the device may replace this.</summary>
		public static Func<Intent, bool> CanHandleIntent { get; set; } = intent => intent.Action != null;

		internal static bool CanHandle(Intent intent) => CanHandleIntent(intent);

		internal static void StartActivity(Activity caller, Intent intent, int requestCode, object unused)
		{
			caller = caller ?? CurrentActivity;
			var type = intent.Component?.Type;
			if (type == null && intent.Component?.ClassName != null)
				type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(intent.Component.ClassName)).FirstOrDefault(t => t != null);
			if (type != null && typeof(Activity).IsAssignableFrom(type))
			{
				new Handler(Looper.MainLooper).Post(() => Launch(type, intent, caller, requestCode));
				return;
			}
			if (!CanHandle(intent))
				throw new ActivityNotFoundException("No Activity found to handle " + intent);
			var request = new ActivityRequest(caller, intent, requestCode);
			_pending.Add(request);
			ActivityRequested?.Invoke(request);
		}

		/// <summary>Answers a pending request: the caller gets OnActivityResult (when it asked for a result) on the main loop.</summary>
		public static void AnswerRequest(ActivityRequest request, Result resultCode, Intent data = null)
		{
			if (!_pending.Remove(request))
				throw new InvalidOperationException("The request is not pending");
			if (!request.ExpectsResult || request.Caller == null)
				return;
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (!request.Caller.IsDestroyed)
					request.Caller.DispatchActivityResult(request.RequestCode, resultCode, data);
			});
		}

		internal static void FinishActivity(Activity activity)
		{
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (!_activities.Contains(activity))
					return;
				bool wasTop = activity == CurrentActivity;
				if (activity.State == ActivityState.Resumed)
					activity.PerformPause();
				_activities.Remove(activity);
				var next = CurrentActivity;
				var caller = activity.CallingActivity;
				if (caller != null && activity.RequestCodeFromCaller >= 0 && _activities.Contains(caller))
					caller.DispatchActivityResult(activity.RequestCodeFromCaller, activity.PendingResultCode, activity.PendingResultData);
				if (wasTop && next != null && next.State != ActivityState.Resumed)
				{
					next.PerformRestart();
					next.PerformResume();
				}
				if (activity.State != ActivityState.Stopped)
					activity.PerformStop();
				activity.PerformDestroy();
				if (FocusedView != null && !FocusedView.IsAttachedToWindow)
					FocusedView = null;
			});
		}

		/// <summary>The back key: the top dialog or popup first, then the top activity.</summary>
		public static void PressBack()
		{
			var top = _windows.LastOrDefault();
			if (top is Dialog dialog)
				dialog.OnBackPressed();
			else if (top is Android.Widget.ListPopupWindow popup)
				popup.Dismiss();
			else
				CurrentActivity?.OnBackPressed();
		}

		// ---- Permissions ----

		static HashSet<string> Granted
		{
			get
			{
				if (_granted == null)
				{
					var path = Path.Combine(DataFolder, "granted_permissions.txt");
					_granted = File.Exists(path) ? new HashSet<string>(File.ReadAllLines(path).Where(l => l.Length > 0)) : new HashSet<string>();
				}
				return _granted;
			}
		}

		/// <summary>Answers a runtime permission prompt; by default the user allows what the manifest declares.</summary>
		public static Func<string, bool> PermissionPrompt { get; set; } = permission => Manifest.Permissions.Contains(permission);

		public static bool IsPermissionGranted(string permission)
		{
			if (!Manifest.Permissions.Contains(permission))
				return false;
			return !DangerousPermissions.Contains(permission) || Granted.Contains(permission);
		}

		public static void GrantPermission(string permission)
		{
			if (Granted.Add(permission))
				File.WriteAllLines(Path.Combine(DataFolder, "granted_permissions.txt"), Granted.OrderBy(p => p, StringComparer.Ordinal));
		}

		internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode, Action<string[], Permission[]> deliver = null)
		{
			new Handler(Looper.MainLooper).Post(() =>
			{
				var results = permissions.Select(p =>
				{
					if (IsPermissionGranted(p))
						return Permission.Granted;
					if (Manifest.Permissions.Contains(p) && PermissionPrompt(p))
					{
						GrantPermission(p);
						return Permission.Granted;
					}
					return Permission.Denied;
				}).ToArray();
				if (deliver != null)
					deliver(permissions, results);
				else
					activity.DispatchPermissionsResult(requestCode, permissions, results);
			});
		}

		// ---- Windows: dialogs, popups, toasts ----

		/// <summary>Open dialogs and popups (Dialog, ListPopupWindow), bottom first.</summary>
		public static IReadOnlyList<object> OpenWindows => _windows.ToList();

		internal static void Register(object window)
		{
			_windows.Remove(window);
			_windows.Add(window);
		}

		internal static void Unregister(object window) => _windows.Remove(window);

		/// <summary>Returns the toasts shown since the last call and forgets them.</summary>
		public static IReadOnlyList<ShownToast> TakeToasts()
		{
			var list = _toasts.ToList();
			_toasts.Clear();
			return list;
		}

		internal static void ShowToast(Android.Widget.Toast toast) => _toasts.Add(new ShownToast(toast.Text, DateTime.Now));

		internal static void SendBroadcast(Intent intent) => _broadcasts.Add(intent);

		// ---- Focus and touch ----

		public static View FocusedView { get; internal set; }

		/// <summary>The last drag started with View.StartDrag; nothing drops it on the stand-in phone.</summary>
		public static DragEvent CurrentDrag { get; internal set; }

		/// <summary>
		/// Sends a touch to a view at (x, y): ancestors may intercept it (top down), then the view and its
		/// ancestors get it until one handles it, as Android dispatches touches.
		/// </summary>
		public static bool Touch(View target, MotionEventActions action, float x, float y)
		{
			var e = MotionEvent.Obtain(System.Environment.TickCount64, System.Environment.TickCount64, action, x, y, 0);
			var chain = new List<View>();
			for (View v = target; v != null; v = v.Parent as View)
				chain.Insert(0, v);
			bool disallow = false;
			for (int i = 0; i < chain.Count - 1; i++)
			{
				if (chain[i] is ViewGroup g)
				{
					disallow |= g.DisallowIntercept;
					if (!disallow && g.OnInterceptTouchEvent(e))
						return g.DispatchTouchEvent(e);
				}
			}
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				if (chain[i].DispatchTouchEvent(e))
					return true;
			}
			return false;
		}

		/// <summary>A tap: down then up in the middle of the view (a tap on a clickable view clicks it).</summary>
		public static bool Tap(View target)
		{
			if (!target.IsShown)
				throw new InvalidOperationException(target + " is not on screen");
			Touch(target, MotionEventActions.Down, target.Width / 2, target.Height / 2);
			return Touch(target, MotionEventActions.Up, target.Width / 2, target.Height / 2);
		}

		// ---- What is on screen ----

		/// <summary>
		/// The children a person can see: visible ones only; a ViewPager shows only its current page,
		/// a DrawerLayout its content plus any open drawer.
		/// </summary>
		public static IEnumerable<View> VisibleChildren(View view)
		{
			if (!(view is ViewGroup group))
				yield break;
			if (view is IVisibleChildren custom)
			{
				foreach (var child in custom.VisibleChildren())
					if (child.Visibility == ViewStates.Visible)
						yield return child;
				yield break;
			}
			foreach (var child in group.Children)
				if (child.Visibility == ViewStates.Visible)
					yield return child;
		}

		/// <summary>Every view a person can see under the root, depth first, with its depth.</summary>
		public static IEnumerable<(View View, int Depth)> VisibleTree(View root)
		{
			if (root == null || root.Visibility != ViewStates.Visible)
				yield break;
			var stack = new Stack<(View, int)>();
			stack.Push((root, 0));
			while (stack.Count > 0)
			{
				var (view, depth) = stack.Pop();
				yield return (view, depth);
				foreach (var child in VisibleChildren(view).Reverse())
					stack.Push((child, depth + 1));
			}
		}

		/// <summary>The resource name of a view id ("btn_login"), or null.</summary>
		public static string IdName(int id) => id == View.NoId ? null : Android.Content.Res.ResourceTable.GetName("Id", id);

		/// <summary>Finds a visible view by its id name under the root.</summary>
		public static View FindVisibleView(View root, string idName) => VisibleTree(root).Select(t => t.View).FirstOrDefault(v => IdName(v.Id) == idName);
	}

	/// <summary>Containers that show only some of their children (pagers, drawers).</summary>
	public interface IVisibleChildren
	{
		IEnumerable<View> VisibleChildren();
	}

}

namespace Android.Content
{
	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}
