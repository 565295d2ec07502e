// Stand-in for Mono.Android's Android.Preferences.PreferenceManager and Android.Webkit.MimeTypeMap.
namespace Android.Preferences
{
	public static class PreferenceManager
	{
		/// <summary>The default preferences file is "<package>_preferences", as on Android.</summary>
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
		{
			return context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
		}
	}
}

namespace Android.Webkit
{
	public class MimeTypeMap : Java.Lang.Object
	{
		public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

		public static string GetFileExtensionFromUrl(string url)
		{
			if (string.IsNullOrEmpty(url))
				return "";
			int q = url.IndexOfAny(new[] { '?', '#' });
			if (q >= 0)
				url = url.Substring(0, q);
			int slash = url.LastIndexOf('/');
			string name = url.Substring(slash + 1);
			int dot = name.LastIndexOf('.');
			return dot >= 0 ? name.Substring(dot + 1) : "";
		}

		public string GetMimeTypeFromExtension(string extension)
		{
			switch ((extension ?? "").ToLowerInvariant())
			{
				case "jpg": case "jpeg": return "image/jpeg";
				case "png": return "image/png";
				case "gif": return "image/gif";
				case "pdf": return "application/pdf";
				case "txt": return "text/plain";
				case "html": case "htm": return "text/html";
				default: return null;
			}
		}
	}
}
