// Stand-in for Mono.Android's Android.Content.PM: package manager, permissions and the activity
// attribute enums.
using System;

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}

	[Flags]
	public enum ConfigChanges
	{
		Locale = 4,
		Keyboard = 16,
		KeyboardHidden = 32,
		Orientation = 128,
		ScreenLayout = 256,
		ScreenSize = 1024
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleInstance = 3
	}

	public enum ScreenOrientation
	{
		Unspecified = -1
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1
	}

	public class ApplicationInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string Label { get; set; }
		public string DataDir { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		internal static string AppPackageName => App.DeviceHost.Manifest.Package;

		/// <summary>
		/// Only the app's own package is known here. Any other name throws NameNotFoundException,
		/// where Android would also find other installed packages, and flags are ignored.
		/// </summary>
		public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
		{
			if (packageName != AppPackageName)
				throw new NameNotFoundException(packageName);
			return new ApplicationInfo { PackageName = packageName, Label = App.DeviceHost.Manifest.Label, DataDir = App.DeviceHost.DataFolder };
		}

		public string GetApplicationLabel(ApplicationInfo info) => info.Label;

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}
}
