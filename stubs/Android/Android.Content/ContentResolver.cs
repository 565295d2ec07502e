// Stand-in for Mono.Android's ContentResolver and cursors: file and content URIs are served from the
// files they name (FileProvider URIs map back to their file); the media gallery is an empty table,
// since the stand-in phone keeps no gallery.
using System;
using System.Collections.Generic;
using System.IO;

using Android.Database;

namespace Android.Content
{
	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();

		public Stream OpenInputStream(Android.Net.Uri uri)
		{
			string path = Android.Net.Uri.ToLocalPath(uri);
			if (path == null || !File.Exists(path))
				throw new Java.IO.FileNotFoundException("No content for " + uri);
			return File.OpenRead(path);
		}

		public Stream OpenOutputStream(Android.Net.Uri uri)
		{
			string path = Android.Net.Uri.ToLocalPath(uri) ?? throw new Java.IO.FileNotFoundException("No file behind " + uri);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			return new FileStream(path, FileMode.Create);
		}

		public string GetType(Android.Net.Uri uri)
		{
			string path = Android.Net.Uri.ToLocalPath(uri);
			switch (Path.GetExtension(path ?? "").ToLowerInvariant())
			{
				case ".jpg": case ".jpeg": return "image/jpeg";
				case ".png": return "image/png";
				case ".pdf": return "application/pdf";
				default: return null;
			}
		}

		public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			return new EmptyCursor(projection ?? new string[0]);
		}

		public int Delete(Android.Net.Uri uri, string where, string[] selectionArgs)
		{
			string path = Android.Net.Uri.ToLocalPath(uri);
			if (path != null && File.Exists(path))
			{
				File.Delete(path);
				return 1;
			}
			return 0;
		}
	}
}

namespace Android.Database
{
	public interface ICursor : Android.Runtime.IJavaObject
	{
		int Count { get; }
		bool MoveToFirst();
		bool MoveToNext();
		int GetColumnIndex(string columnName);
		int GetColumnIndexOrThrow(string columnName);
		string GetString(int columnIndex);
		int GetInt(int columnIndex);
		long GetLong(int columnIndex);
		void Close();
	}

	sealed class EmptyCursor : Java.Lang.Object, ICursor
	{
		readonly List<string> _columns;

		public EmptyCursor(string[] columns) { _columns = new List<string>(columns); }

		public int Count => 0;
		public bool MoveToFirst() => false;
		public bool MoveToNext() => false;
		public int GetColumnIndex(string columnName) => _columns.IndexOf(columnName);
		public int GetColumnIndexOrThrow(string columnName)
		{
			int index = GetColumnIndex(columnName);
			if (index < 0)
				throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
			return index;
		}
		public string GetString(int columnIndex) => throw new InvalidOperationException("Cursor has no rows");
		public int GetInt(int columnIndex) => throw new InvalidOperationException("Cursor has no rows");
		public long GetLong(int columnIndex) => throw new InvalidOperationException("Cursor has no rows");
		public void Close() { }
	}
}
