// Stand-in for Mono.Android's Android.Net.Uri over System.Uri; file:// and this app's FileProvider
// content:// URIs map back to local files.
using System;

namespace Android.Net
{
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		internal const string FileProviderMarker = "/files-root";
		readonly string _text;

		protected Uri(string text)
		{
			_text = text;
		}

		public static Uri Parse(string uriString) => uriString == null ? throw new ArgumentNullException(nameof(uriString)) : new Uri(uriString);

		public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

		System.Uri Parsed => System.Uri.TryCreate(_text, UriKind.Absolute, out var u) ? u : null;

		public string Scheme
		{
			get
			{
				int colon = _text.IndexOf(':');
				int slash = _text.IndexOf('/');
				return colon > 0 && (slash < 0 || colon < slash) ? _text.Substring(0, colon) : null;
			}
		}

		public string Path => Parsed != null ? System.Uri.UnescapeDataString(Parsed.AbsolutePath) : _text;

		/// <summary>The local file behind a file:// URI, a FileProvider URI or a plain path; null otherwise.</summary>
		public static string ToLocalPath(Uri uri)
		{
			if (uri == null)
				return null;
			string scheme = uri.Scheme;
			if (scheme == null)
				return uri._text;
			if (scheme == "file")
				return uri.Path;
			if (scheme == "content")
			{
				string path = uri.Path;
				if (path.StartsWith(FileProviderMarker + "/", StringComparison.Ordinal))
					return path.Substring(FileProviderMarker.Length);
			}
			return null;
		}

		public override string ToString() => _text;
		public override bool Equals(object obj) => obj is Uri u && u._text == _text;
		public override int GetHashCode() => _text.GetHashCode();
	}
}
