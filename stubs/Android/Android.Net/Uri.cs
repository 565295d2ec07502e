// Stand-in for Mono.Android's Android.Net.Uri over System.Uri; file:// and this app's FileProvider
// content:// URIs map back to local files.
using System;
using System.Collections.Generic;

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

		public static readonly Uri Empty = new Uri("");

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
		public string Host => Parsed?.Host;
		public string Authority => Parsed?.Authority;
		public string Query => Parsed != null && Parsed.Query.Length > 0 ? System.Uri.UnescapeDataString(Parsed.Query.Substring(1)) : null;
		public string LastPathSegment
		{
			get
			{
				var segments = PathSegments;
				return segments.Count == 0 ? null : segments[segments.Count - 1];
			}
		}
		public IList<string> PathSegments => Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		public string EncodedPath => Parsed?.AbsolutePath ?? _text;

		public string GetQueryParameter(string key)
		{
			var query = Query;
			if (query == null)
				return null;
			foreach (var part in query.Split('&'))
			{
				int eq = part.IndexOf('=');
				string name = eq < 0 ? part : part.Substring(0, eq);
				if (name == key)
					return eq < 0 ? "" : part.Substring(eq + 1);
			}
			return null;
		}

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
