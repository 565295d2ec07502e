// Stand-in for the support library's ContextCompat, ResourcesCompat and FileProvider: colours
// and permission checks through the context; FileProvider URIs name the file they share.
using System;

using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.Content
{
	public class ContextCompat : Java.Lang.Object
	{
		public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();

		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
	}

	/// <summary>content://&lt;authority&gt;/files-root/&lt;absolute path&gt;; ContentResolver maps it back to the file.</summary>
	public class FileProvider : Java.Lang.Object
	{
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
		{
			if (string.IsNullOrEmpty(authority))
				throw new Java.Lang.IllegalArgumentException("Couldn't find meta-data for provider with authority " + authority);
			return Android.Net.Uri.Parse("content://" + authority + Android.Net.Uri.FileProviderMarker + new System.Uri(file.AbsolutePath).AbsolutePath);
		}
	}
}

namespace Android.Support.V4.Content.Res
{
	/// <summary>Nothing on it is called; it keeps the namespace the app imports.</summary>
	public static class ResourcesCompat
	{
	}
}
