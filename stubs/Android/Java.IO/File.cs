// Stand-in for Mono.Android's Java.IO types, over System.IO.
using System;
using System.IO;
using System.Linq;

namespace Java.IO
{
	public interface ISerializable : Android.Runtime.IJavaObject
	{
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException() { }
		public IOException(string message) : base(message) { }
		public IOException(string message, System.Exception inner) : base(message, inner) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException() { }
		public FileNotFoundException(string message) : base(message) { }
	}

	public class File : Java.Lang.Object, ISerializable
	{
		public File(string pathname)
		{
			Path = pathname ?? throw new ArgumentNullException(nameof(pathname));
		}

		public File(string parent, string child)
		{
			Path = string.IsNullOrEmpty(parent) ? child : System.IO.Path.Combine(parent, child);
		}

		public File(File parent, string child) : this(parent?.Path, child)
		{
		}

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public string CanonicalPath => System.IO.Path.GetFullPath(Path);
		public File AbsoluteFile => new File(AbsolutePath);
		public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/'));
		public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
		public File ParentFile => Parent == null ? null : new File(Parent);
		public bool IsDirectory => Directory.Exists(Path);
		public bool IsFile => System.IO.File.Exists(Path);

		public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

		public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;

		public bool Delete()
		{
			if (System.IO.File.Exists(Path))
			{
				System.IO.File.Delete(Path);
				return true;
			}
			if (Directory.Exists(Path) && !Directory.EnumerateFileSystemEntries(Path).Any())
			{
				Directory.Delete(Path);
				return true;
			}
			return false;
		}

		public bool Mkdirs()
		{
			if (Directory.Exists(Path))
				return false;
			Directory.CreateDirectory(Path);
			return true;
		}

		public bool Mkdir() => Mkdirs();

		public bool CreateNewFile()
		{
			if (Exists())
				return false;
			System.IO.File.WriteAllBytes(Path, new byte[0]);
			return true;
		}

		public File[] ListFiles()
		{
			if (!Directory.Exists(Path))
				return null;
			return Directory.EnumerateFileSystemEntries(Path).OrderBy(p => p, StringComparer.Ordinal).Select(p => new File(p)).ToArray();
		}

		public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(Path)).ToUnixTimeMilliseconds() : 0;

		public static File CreateTempFile(string prefix, string suffix, File directory)
		{
			string dir = directory?.Path ?? System.IO.Path.GetTempPath();
			Directory.CreateDirectory(dir);
			while (true)
			{
				string name = prefix + ((ulong)Random.Shared.NextInt64()).ToString() + (suffix ?? ".tmp");
				string path = System.IO.Path.Combine(dir, name);
				if (!System.IO.File.Exists(path))
				{
					using (new FileStream(path, FileMode.CreateNew)) { }
					return new File(path);
				}
			}
		}

		public static File CreateTempFile(string prefix, string suffix) => CreateTempFile(prefix, suffix, null);

		public override string ToString() => Path;
		public override bool Equals(object obj) => obj is File f && f.AbsolutePath == AbsolutePath;
		public override int GetHashCode() => AbsolutePath.GetHashCode();
	}
}
