// Stand-in for Mono.Android's Android.Util types: attribute sets read from layout XML, display
// metrics of the stand-in screen, unit conversion and logging to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Util
{
	public interface IAttributeSet : Android.Runtime.IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
		int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
		bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
		int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
		string IdAttribute { get; }
	}

	/// <summary>The attributes of one layout element, keyed by local name (android:, app: and plain alike).</summary>
	public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly List<KeyValuePair<string, string>> _attributes;

		public XmlAttributeSet(IEnumerable<KeyValuePair<string, string>> attributes)
		{
			_attributes = attributes.ToList();
		}

		public int AttributeCount => _attributes.Count;
		public string GetAttributeName(int index) => _attributes[index].Key;
		public string GetAttributeValue(int index) => _attributes[index].Value;
		public string GetAttributeValue(string namespaceUri, string name) => _attributes.Where(a => a.Key == name).Select(a => a.Value).FirstOrDefault();
		public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue)
		{
			var v = GetAttributeValue(namespaceUri, attribute);
			return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
		}
		public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue)
		{
			var v = GetAttributeValue(namespaceUri, attribute);
			return v == null ? defaultValue : bool.Parse(v);
		}
		public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
		{
			var v = GetAttributeValue(namespaceUri, attribute);
			if (v == null || !v.StartsWith("@", StringComparison.Ordinal))
				return defaultValue;
			var parts = v.Substring(1).TrimStart('+').Split('/');
			string kind = parts[0] == "dimen" ? "Dimension" : parts[0] == "anim" ? "Animation" : char.ToUpperInvariant(parts[0][0]) + parts[0].Substring(1);
			int id = Android.Content.Res.ResourceTable.GetId(kind, parts[1]);
			return id == 0 ? defaultValue : id;
		}
		public string IdAttribute => GetAttributeValue(null, "id");
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
		Pt = 3,
		In = 4,
		Mm = 5
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 2f;
		public int DensityDpi { get; set; } = 320;
		public float ScaledDensity { get; set; } = 2f;
		public int WidthPixels { get; set; } = 1600;
		public int HeightPixels { get; set; } = 2560;
		public float Xdpi { get; set; } = 320f;
		public float Ydpi { get; set; } = 320f;
	}

	public class TypedValue : Java.Lang.Object
	{
		public int ResourceId { get; set; }
		public int Data { get; set; }
		public Android.Content.Res.DataType Type { get; set; }
		public Java.Lang.ICharSequence String { get; set; }

		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit)
			{
				case ComplexUnitType.Dip: return value * metrics.Density;
				case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
				case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
				case ComplexUnitType.In: return value * metrics.Xdpi;
				case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
				default: return value;
			}
		}
	}

	public static class Log
	{
		public static bool Enabled { get; set; } = Environment.GetEnvironmentVariable("ANDROID_LOG") == "1";

		static int Write(string level, string tag, string msg)
		{
			if (Enabled)
				Console.Error.WriteLine(level + "/" + tag + ": " + msg);
			return 0;
		}

		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Info(string tag, string msg) => Write("I", tag, msg);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
		public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write("E", tag, msg + " " + tr);
		public static int Verbose(string tag, string msg) => Write("V", tag, msg);
	}
}
