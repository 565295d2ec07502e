// Stand-in for Mono.Android's Android.Content.Res types: values come from the app's Resources/values
// XML through ResourceTable; the screen is a fixed tablet-sized display.
using System;

using Android.Util;

namespace Android.Content.Res
{
	[Flags]
	public enum ScreenLayout
	{
		SizeLarge = 3,
		SizeXlarge = 4,
		SizeMask = 15,
		LongNo = 16
	}

	public class Configuration : Java.Lang.Object
	{
		public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeXlarge | ScreenLayout.LongNo;
	}

	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
		public Configuration Configuration { get; } = new Configuration();

		public string GetString(int id) => ResourceTable.GetValue("String", id);

		public int GetInteger(int id) => int.Parse(ResourceTable.GetValue("Integer", id), System.Globalization.CultureInfo.InvariantCulture);

		public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(ResourceTable.ParseColor(ResourceTable.GetValue("Color", id)));

		public float GetDimension(int id) => ResourceTable.ParseDimension(ResourceTable.GetValue("Dimension", id), DisplayMetrics);

		public int GetDimensionPixelSize(int id)
		{
			float value = GetDimension(id);
			int size = (int)(value + 0.5f);
			return size == 0 && value > 0 ? 1 : size;
		}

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
		Reference = 1
	}

	/// <summary>The app's assets; typefaces made from them keep the path, nothing is read.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager();
	}
}
