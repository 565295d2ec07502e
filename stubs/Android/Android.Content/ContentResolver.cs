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
		bool MoveToFirst();
		int GetColumnIndex(string columnName);
		string GetString(int columnIndex);
		int GetInt(int columnIndex);
		long GetLong(int columnIndex);
	}

	sealed class EmptyCursor : Java.Lang.Object, ICursor
	{
		readonly List<string> _columns;

		public EmptyCursor(string[] columns) { _columns = new List<string>(columns); }

		public bool MoveToFirst() => false;
		public int GetColumnIndex(string columnName) => _columns.IndexOf(columnName);
		public string GetString(int columnIndex) => throw new InvalidOperationException("Cursor has no rows");
		public int GetInt(int columnIndex) => throw new InvalidOperationException("Cursor has no rows");
		public long GetLong(int columnIndex) => throw new InvalidOperationException("Cursor has no rows");
	}
}
