// Stand-in for the support library's ContextCompat, ResourcesCompat and FileProvider: colours,
// drawables and permission checks through the context; FileProvider URIs name the file they share.
using System;

using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
	public class ContextCompat : Java.Lang.Object
	{
		public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();

		public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);

		public static Android.Content.Res.ColorStateList GetColorStateList(Context context, int id) => context.Resources.GetColorStateList(id);

		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);

		public static Java.IO.File[] GetExternalFilesDirs(Context context, string type) => new[] { context.GetExternalFilesDir(type) };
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
	public static class ResourcesCompat
	{
		public static int GetColor(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetColor(id).ToArgb();

		public static Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetDrawable(id);

		public static Android.Graphics.Typeface GetFont(Context context, int id) => Android.Graphics.Typeface.Create(context.Resources.GetResourceEntryName(id), Android.Graphics.TypefaceStyle.Normal);
	}
}
