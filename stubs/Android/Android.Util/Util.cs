// Stand-in for Mono.Android's Android.Util types: attribute sets read from layout XML, display
// metrics of the stand-in screen, unit conversion and logging to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Util
{
	public interface IAttributeSet : Android.Runtime.IJavaObject
	{
		string GetAttributeValue(string namespaceUri, string name);
	}

	/// <summary>The attributes of one layout element, keyed by local name (android:, app: and plain alike).</summary>
	public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly List<KeyValuePair<string, string>> _attributes;

		public XmlAttributeSet(IEnumerable<KeyValuePair<string, string>> attributes)
		{
			_attributes = attributes.ToList();
		}

		public string GetAttributeValue(string namespaceUri, string name) => _attributes.Where(a => a.Key == name).Select(a => a.Value).FirstOrDefault();
	}

	public enum ComplexUnitType
	{
		Dip = 1,
		Sp = 2,
		Pt = 3,
		In = 4,
		Mm = 5
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		/// <summary>
		/// A new DisplayMetrics starts at these values; on Android a newly constructed one holds
		/// zeros until it is filled.
		/// </summary>
		public float Density { get; set; } = 2f;
		public float ScaledDensity { get; set; } = 2f;
		public float Xdpi { get; set; } = 320f;
	}

	public class TypedValue : Java.Lang.Object
	{
		public int ResourceId { get; set; }
		public int Data { get; set; }
		public Android.Content.Res.DataType Type { get; set; }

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
			// Always returns 0, while Android's Log returns the number of bytes written.
			return 0;
		}

		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
	}
}
