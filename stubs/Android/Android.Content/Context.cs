// Stand-in for Mono.Android's Android.Content.Context and ContextWrapper: resources, files, shared
// preferences, system services and activity starts, all served in-process.
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0
	}

	public abstract class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string InputMethodService = "input_method";
		public const string WindowService = "window";

		LayoutInflater _inflater;

		protected Context()
		{
		}

		public virtual Resources Resources => Resources.Instance;
		public virtual AssetManager Assets => AssetManager.Instance;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual string PackageName => PackageManager.AppPackageName;
		public virtual Resources.Theme Theme => Resources.Theme.Instance;
		public virtual Context ApplicationContext => (Context)Application.Current ?? this;

		public virtual Java.IO.File FilesDir => EnsureDir(DeviceHost.DataFolder, "files");

		public virtual Java.IO.File GetExternalFilesDir(string type)
		{
			return string.IsNullOrEmpty(type) ? EnsureDir(DeviceHost.DataFolder, "external", "files") : EnsureDir(DeviceHost.DataFolder, "external", "files", type);
		}

		static Java.IO.File EnsureDir(params string[] parts)
		{
			string path = Path.Combine(parts);
			Directory.CreateDirectory(path);
			return new Java.IO.File(path);
		}

		/// <summary>
		/// Only these three service names are served here. Any other name gives null, where Android
		/// would return the named system service.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService:
					return _inflater ?? (_inflater = new LayoutInflater(this));
				case InputMethodService:
					return Android.Views.InputMethods.InputMethodManager.Instance;
				case WindowService:
					return WindowManagerImpl.Instance;
				default:
					return null;
			}
		}

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

		public virtual Permission CheckSelfPermission(string permission) => DeviceHost.IsPermissionGranted(permission) ? Permission.Granted : Permission.Denied;

		public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(this as Activity, intent, -1, null);

		public virtual void SendBroadcast(Intent intent) => DeviceHost.SendBroadcast(intent);
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper(Context baseContext)
		{
			BaseContext = baseContext;
		}

		public Context BaseContext { get; private set; }
	}

	/// <summary>The window manager service.</summary>
	public sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		internal static readonly WindowManagerImpl Instance = new WindowManagerImpl();
	}
}
