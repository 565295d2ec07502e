// Stand-in for Mono.Android's Java.IO types, over System.IO.
using System;
using System.IO;

namespace Java.IO
{
	public interface ISerializable : Android.Runtime.IJavaObject
	{
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException(string message) : base(message) { }
	}

	public class FileNotFoundException : IOException
	{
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

		public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

		public bool Mkdirs()
		{
			if (Directory.Exists(Path))
				return false;
			// A failure to create throws a .NET IO exception here, while Java's mkdirs returns
			// false.
			Directory.CreateDirectory(Path);
			return true;
		}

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

		public override string ToString() => Path;
		public override bool Equals(object obj) => obj is File f && f.AbsolutePath == AbsolutePath;
		public override int GetHashCode() => AbsolutePath.GetHashCode();
	}
}
