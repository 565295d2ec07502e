// Stand-in for Mono.Android's Android.Graphics.Color (a struct over ARGB) and Typeface.
using System;
using System.Globalization;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		readonly int _argb;

		public Color(int argb) { _argb = argb; }
		public Color(int r, int g, int b) : this(255 << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }
		public Color(int r, int g, int b, int a) : this((a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255)) { }

		public int ToArgb() => _argb;

		public static implicit operator int(Color color) => color._argb;

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);
		public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

		public static int GetRedComponent(int color) => (color >> 16) & 255;
		public static int GetGreenComponent(int color) => (color >> 8) & 255;
		public static int GetBlueComponent(int color) => color & 255;

		public static Color ParseColor(string colorString)
		{
			if (string.IsNullOrEmpty(colorString))
				throw new ArgumentException("Unknown color");
			if (colorString[0] == '#')
			{
				string hex = colorString.Substring(1);
				// Android's parseColor takes only 6 or 8 hex digits and throws on #RGB or #ARGB,
				// which this stub expands (#F80 becomes #FF8800).
				if (hex.Length == 3 || hex.Length == 4)
				{
					var expanded = new System.Text.StringBuilder();
					foreach (char c in hex) expanded.Append(c).Append(c);
					hex = expanded.ToString();
				}
				long value = long.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				if (hex.Length == 6)
					value |= 0xFF000000L;
				else if (hex.Length != 8)
					throw new ArgumentException("Unknown color");
				return new Color(unchecked((int)value));
			}
			// Android also knows names such as cyan, magenta, yellow, lightgray and darkgray,
			// which throw here.
			switch (colorString.ToLowerInvariant())
			{
				case "black": return Black;
				case "white": return White;
				case "red": return Red;
				case "green": return Green;
				case "blue": return Blue;
				case "gray": case "grey": return Gray;
				case "transparent": return Transparent;
				default: throw new ArgumentException("Unknown color");
			}
		}

		public static Color Transparent => new Color(0);
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Green => new Color(unchecked((int)0xFF00FF00));
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));

		public bool Equals(Color other) => other._argb == _argb;
		public override bool Equals(object obj) => obj is Color c && c._argb == _argb;
		public override int GetHashCode() => _argb;
		public override string ToString() => "#" + ((uint)_argb).ToString("X8", CultureInfo.InvariantCulture);
	}

	[Flags]
	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1
	}

	/// <summary>A typeface is its family (or asset path) and style; fonts are not loaded.</summary>
	public class Typeface : Java.Lang.Object
	{
		Typeface(string family, TypefaceStyle style)
		{
			Family = family;
			Style = style;
		}

		public string Family { get; }
		public TypefaceStyle Style { get; }

		public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);

		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);

		public override string ToString() => Family + (Style == TypefaceStyle.Normal ? "" : " " + Style);
	}
}
