// Stand-in for HockeySDK.Xamarin's Android part (HockeyApp.Android), which no registry serves here.
// There is no HockeyApp service to reach: crash reports are written as files in the app's data folder
// and events tracked after registration are logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace HockeyApp.Android
{
	public abstract class CrashManagerListener : Java.Lang.Object
	{
		/// <summary>True sends stored crash reports without asking the user.</summary>
		public virtual bool ShouldAutoUploadCrashes() => false;
	}

	public static class CrashManager
	{
		static bool _handlerInstalled;

		public static string AppIdentifier { get; private set; }
		public static CrashManagerListener Listener { get; private set; }

		/// <summary>Folder the crash reports of unhandled exceptions are written to.</summary>
		public static string CrashFolder { get; private set; }

		public static void Register(global::Android.Content.Context context, string appIdentifier, CrashManagerListener listener)
		{
			AppIdentifier = appIdentifier;
			Listener = listener;
			CrashFolder = System.IO.Path.Combine(context.FilesDir.AbsolutePath, "HockeyApp");
			if (_handlerInstalled)
				return;
			_handlerInstalled = true;
			AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
			{
				try
				{
					Directory.CreateDirectory(CrashFolder);
					File.WriteAllText(System.IO.Path.Combine(CrashFolder, Guid.NewGuid() + ".stacktrace"),
						"Package: " + context.PackageName + "\nDate: " + DateTime.UtcNow.ToString("o") + "\n\n" + e.ExceptionObject);
				}
				catch (IOException)
				{
				}
			};
		}
	}
}

namespace HockeyApp.Android.Metrics
{
	public static class MetricsManager
	{
		public static string AppIdentifier { get; private set; }

		public static bool IsRegistered => AppIdentifier != null;

		public static void Register(global::Android.App.Application application, string appIdentifier)
		{
			AppIdentifier = appIdentifier;
		}

		/// <summary>Ignored before Register, as the SDK does.</summary>
		public static void TrackEvent(string eventName, IDictionary<string, string> properties = null)
		{
			if (!IsRegistered || string.IsNullOrEmpty(eventName))
				return;
			global::Android.Util.Log.Debug("HockeyApp", "Event: " + eventName);
		}
	}
}
