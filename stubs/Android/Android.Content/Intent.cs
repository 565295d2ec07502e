// Stand-in for Mono.Android's Android.Content.Intent, ComponentName and the dialog interfaces.
using System;
using System.Collections.Generic;

using Android.OS;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 1
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName(string packageName, string className)
		{
			PackageName = packageName;
			ClassName = className;
		}

		public ComponentName(Context context, Type type) : this(context?.PackageName, type.FullName)
		{
			Type = type;
		}

		public string PackageName { get; }
		public string ClassName { get; }
		/// <summary>The activity class when the component is one of the app's own.</summary>
		public Type Type { get; }
		public override string ToString() => PackageName + "/" + ClassName;
	}

	public partial class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";

		readonly Bundle _extras = new Bundle();
		readonly List<string> _categories = new List<string>();

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type)
		{
			Component = new ComponentName(packageContext, type);
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ComponentName Component { get; set; }

		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetType(string type) { Type = type; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent AddCategory(string category) { _categories.Add(category); return this; }

		public Intent PutExtra(string name, IParcelable value) { _extras.PutParcelable(name, value); return this; }

		public Java.Lang.Object GetParcelableExtra(string name) => _extras.GetParcelable(name);

		/// <summary>Own activities resolve to themselves; other actions resolve when the device says it can answer them.</summary>
		public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
		{
			// The pm argument is ignored, and an explicit component is returned without checking
			// that it exists. Android asks the package manager and gives null for an unknown
			// class. An implicit intent that the device accepts resolves to a component with
			// package "device", named after the action.
			if (Component != null)
				return Component;
			return App.DeviceHost.CanHandle(this) ? new ComponentName("device", Action ?? "") : null;
		}

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent("android.intent.action.CHOOSER");
			chooser._extras.PutParcelable("android.intent.extra.INTENT", target);
			chooser._extras.PutString("android.intent.extra.TITLE", title);
			return chooser;
		}

		public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " cmp=" + Component + " }";
	}

	// Intents travel in bundles as parcelables.
	public partial class Intent : IParcelable
	{
	}

	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
		Neutral = -3,
		Accept = -1
	}

	public interface IDialogInterface : Android.Runtime.IJavaObject
	{
		void Dismiss();
	}

	public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
	{
		void OnClick(IDialogInterface dialog, int which);
	}

	public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
	{
		void OnDismiss(IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
	{
		void OnCancel(IDialogInterface dialog);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; }
	}
}
