// Stand-in for Mono.Android's Android.Content.Res types: values come from the app's Resources/values
// XML through ResourceTable; the screen is a fixed tablet-sized display.
using System;
using System.Collections.Generic;
using System.IO;

using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	[Flags]
	public enum ScreenLayout
	{
		SizeUndefined = 0,
		SizeSmall = 1,
		SizeNormal = 2,
		SizeLarge = 3,
		SizeXlarge = 4,
		SizeMask = 15,
		LongNo = 16,
		LongYes = 32,
		LongMask = 48
	}

	public enum Orientation
	{
		Undefined = 0,
		Portrait = 1,
		Landscape = 2
	}

	public class Configuration : Java.Lang.Object
	{
		public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeXlarge | ScreenLayout.LongNo;
		public Orientation Orientation { get; set; } = Orientation.Portrait;
		public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
		public int ScreenWidthDp { get; set; } = 800;
		public int ScreenHeightDp { get; set; } = 1280;
		public int SmallestScreenWidthDp { get; set; } = 800;
		public float FontScale { get; set; } = 1f;
	}

	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
		public Configuration Configuration { get; } = new Configuration();

		public string GetString(int id) => ResourceTable.GetValue("String", id);

		public string GetString(int id, params Java.Lang.Object[] formatArgs)
		{
			string format = GetString(id);
			var args = Array.ConvertAll(formatArgs ?? new Java.Lang.Object[0], a => (object)a?.ToString());
			return Java.Lang.StringFormat.Format(format, args);
		}

		public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));

		public string[] GetStringArray(int id) => new List<string>(ResourceTable.GetArray(id)).ToArray();

		public int GetInteger(int id) => int.Parse(ResourceTable.GetValue("Integer", id), System.Globalization.CultureInfo.InvariantCulture);

		public bool GetBoolean(int id) => bool.Parse(ResourceTable.GetValue("Boolean", id));

		public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(ResourceTable.ParseColor(ResourceTable.GetValue("Color", id)));

		public int GetColor(int id, Theme theme) => GetColor(id).ToArgb();

		public ColorStateList GetColorStateList(int id) => new ColorStateList(GetColor(id));

		public float GetDimension(int id) => ResourceTable.ParseDimension(ResourceTable.GetValue("Dimension", id), DisplayMetrics);

		public int GetDimensionPixelSize(int id)
		{
			float value = GetDimension(id);
			int size = (int)(value + 0.5f);
			return size == 0 && value > 0 ? 1 : size;
		}

		public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

		public Drawable GetDrawable(int id) => Drawable.FromResource(id);

		public Drawable GetDrawable(int id, Theme theme) => Drawable.FromResource(id);

		public string GetResourceEntryName(int id) => ResourceTable.TryFind(id, out _, out var name) ? name : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

		public class NotFoundException : System.Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		public class Theme : Java.Lang.Object
		{
			internal static readonly Theme Instance = new Theme();

			/// <summary>Theme attributes resolve to a resource id of the same name when the app has one.</summary>
			public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
			{
				string name = ResourceTable.GetName("Attribute", resid);
				if (name == null)
					return false;
				outValue.ResourceId = ResourceTable.GetId("Drawable", name);
				outValue.Data = outValue.ResourceId;
				outValue.Type = DataType.Reference;
				return true;
			}
		}
	}

	public enum DataType
	{
		Null = 0,
		Reference = 1,
		String = 3,
		Dimension = 5,
		IntDec = 16,
		IntColorArgb8 = 28
	}

	public class ColorStateList : Java.Lang.Object
	{
		public ColorStateList(int color) { DefaultColor = color; }
		public int DefaultColor { get; }
		public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color.ToArgb());
	}

	/// <summary>Attributes given in a layout element, read back by index of the requested attribute ids.</summary>
	public class TypedArray : Java.Lang.Object
	{
		readonly IAttributeSet _set;
		readonly int[] _attrs;

		internal TypedArray(IAttributeSet set, int[] attrs)
		{
			_set = set;
			_attrs = attrs ?? new int[0];
		}

		string Raw(int index)
		{
			if (_set == null || index < 0 || index >= _attrs.Length)
				return null;
			string name = ResourceTable.GetName("Attribute", _attrs[index]);
			return name == null ? null : _set.GetAttributeValue(null, name);
		}

		public int IndexCount => _attrs.Length;
		public bool HasValue(int index) => Raw(index) != null;
		public string GetString(int index) => Raw(index) == null ? null : ResourceTable.ResolveText(Raw(index));
		public Java.Lang.ICharSequence GetText(int index) => Raw(index) == null ? null : new Java.Lang.String(GetString(index));
		public bool GetBoolean(int index, bool defValue) => Raw(index) == null ? defValue : bool.Parse(Raw(index));
		public int GetInt(int index, int defValue) => Raw(index) == null ? defValue : int.Parse(Raw(index), System.Globalization.CultureInfo.InvariantCulture);
		public int GetInteger(int index, int defValue) => GetInt(index, defValue);
		public float GetFloat(int index, float defValue) => Raw(index) == null ? defValue : float.Parse(Raw(index), System.Globalization.CultureInfo.InvariantCulture);
		public int GetColor(int index, int defValue) => Raw(index) == null ? defValue : ResourceTable.ParseColor(Raw(index));
		public float GetDimension(int index, float defValue) => Raw(index) == null ? defValue : ResourceTable.ParseDimension(Raw(index), Resources.Instance.DisplayMetrics);
		public int GetDimensionPixelSize(int index, int defValue) => Raw(index) == null ? defValue : (int)(GetDimension(index, 0) + 0.5f);
		public int GetResourceId(int index, int defValue)
		{
			string raw = Raw(index);
			if (raw == null || !raw.StartsWith("@", StringComparison.Ordinal))
				return defValue;
			var parts = raw.Substring(1).TrimStart('+').Split('/');
			string kind = parts[0] == "dimen" ? "Dimension" : parts[0] == "bool" ? "Boolean" : parts[0] == "anim" ? "Animation" : char.ToUpperInvariant(parts[0][0]) + parts[0].Substring(1);
			int id = ResourceTable.GetId(kind, parts[1]);
			return id == 0 ? defValue : id;
		}
		public void Recycle() { }
	}

	/// <summary>Assets are read from Assets/ beside the app assembly.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager();

		string Folder => Path.Combine(Path.GetDirectoryName(ResourceTable.ResourcesFolder), "Assets");

		public Stream Open(string fileName)
		{
			string path = Path.Combine(Folder, fileName);
			if (!File.Exists(path))
				throw new Java.IO.FileNotFoundException(fileName);
			return File.OpenRead(path);
		}

		public bool Exists(string fileName) => File.Exists(Path.Combine(Folder, fileName));

		public string[] List(string path)
		{
			string dir = Path.Combine(Folder, path);
			return Directory.Exists(dir) ? Array.ConvertAll(Directory.GetFileSystemEntries(dir), Path.GetFileName) : new string[0];
		}
	}
}
