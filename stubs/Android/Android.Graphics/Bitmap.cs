// Stand-in for Mono.Android's bitmap types: a bitmap keeps its size and the encoded image bytes it
// came from (PNG/JPEG headers give the size); nothing is decoded or rendered.
using System;
using System.IO;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		public enum CompressFormat
		{
			Jpeg = 0,
			Png = 1
		}

		public enum Config
		{
			Argb8888 = 5
		}

		internal Bitmap(int width, int height, Config config, byte[] encoded)
		{
			if (width <= 0 || height <= 0)
				throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
			Width = width;
			Height = height;
			BitmapConfig = config;
			EncodedBytes = encoded;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public Config BitmapConfig { get; }
		public bool IsRecycled { get; private set; }

		/// <summary>The encoded image this bitmap came from; null for a bitmap made blank.</summary>
		public byte[] EncodedBytes { get; internal set; }

		/// <summary>Writes the bitmap's encoded bytes (an empty PNG-sized stand-in for a blank bitmap).</summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			if (IsRecycled)
				throw new Java.Lang.IllegalStateException("Can't compress a recycled bitmap");
			// Format and quality are ignored: the source bytes are written as they came, so a PNG
			// asked for as Jpeg still comes out PNG, whereas Android re-encodes the pixels.
			var bytes = EncodedBytes ?? ImageHeader.BlankPng(Width, Height);
			stream.Write(bytes, 0, bytes.Length);
			return true;
		}

		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config, null);

		/// <summary>
		/// x and y are ignored and the whole source image is kept, so compressing a crop writes the
		/// full original; Android copies only that region and throws when it falls outside the
		/// source, which is not checked here.
		/// </summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => new Bitmap(width, height, source.BitmapConfig, source.EncodedBytes);

		/// <summary>A rotation by a multiple of 90 degrees swaps width and height; other transforms keep the size.</summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			// Example: PostRotate(90) on 400×300 gives 90/90 = 1, odd, so 300×400; PostRotate(45)
			// rounds 0.5 to 0 and keeps 400×300, where Android sizes the result to the rotated
			// bounds.
			bool swap = m != null && Math.Abs(Math.Round(m.Rotation / 90.0)) % 2 == 1;
			int w = (int)Math.Round(width * (m?.ScaleX ?? 1f));
			int h = (int)Math.Round(height * (m?.ScaleY ?? 1f));
			return swap ? new Bitmap(Math.Max(1, h), Math.Max(1, w), source.BitmapConfig, source.EncodedBytes) : new Bitmap(Math.Max(1, w), Math.Max(1, h), source.BitmapConfig, source.EncodedBytes);
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.BitmapConfig, src.EncodedBytes);
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; } = Bitmap.Config.Argb8888;
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public string OutMimeType { get; set; }
		}

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
		{
			var bytes = new byte[length];
			Array.Copy(data, offset, bytes, 0, length);
			return Decode(bytes, opts);
		}

		public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

		public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null;

		public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
		{
			if (stream == null)
				return null;
			using (var ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				return Decode(ms.ToArray(), opts);
			}
		}

		public static System.Threading.Tasks.Task<Bitmap> DecodeStreamAsync(Stream stream, Rect outPadding, Options opts) => System.Threading.Tasks.Task.Run(() => DecodeStream(stream, outPadding, opts));

		/// <summary>Reads the image size from its header; returns null for bytes that are no PNG/JPEG/GIF/BMP, as Android does.</summary>
		static Bitmap Decode(byte[] bytes, Options opts)
		{
			// WebP and other formats that Android's decoder reads also fail this check and give
			// null here.
			if (!ImageHeader.TryReadSize(bytes, out int width, out int height, out string mime))
			{
				if (opts != null)
				{
					opts.OutWidth = -1;
					opts.OutHeight = -1;
				}
				return null;
			}
			int sample = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
			if (opts != null)
			{
				opts.OutWidth = Math.Max(1, width / sample);
				opts.OutHeight = Math.Max(1, height / sample);
				opts.OutMimeType = mime;
				if (opts.InJustDecodeBounds)
					return null;
			}
			return new Bitmap(Math.Max(1, width / sample), Math.Max(1, height / sample), opts?.InPreferredConfig ?? Bitmap.Config.Argb8888, bytes);
		}
	}

	static class ImageHeader
	{
		public static bool TryReadSize(byte[] b, out int width, out int height, out string mime)
		{
			width = height = 0;
			mime = null;
			if (b == null || b.Length < 24)
				return false;
			// PNG
			if (b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
				height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				mime = "image/png";
				return width > 0 && height > 0;
			}
			// GIF
			if (b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
			{
				width = b[6] | b[7] << 8;
				height = b[8] | b[9] << 8;
				mime = "image/gif";
				return width > 0 && height > 0;
			}
			// BMP
			if (b[0] == 'B' && b[1] == 'M')
			{
				width = BitConverter.ToInt32(b, 18);
				height = Math.Abs(BitConverter.ToInt32(b, 22));
				mime = "image/bmp";
				return width > 0 && height > 0;
			}
			// JPEG: walk the segments to a start-of-frame marker
			if (b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length)
				{
					if (b[i] != 0xFF) { i++; continue; }
					byte marker = b[i + 1];
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
					int len = b[i + 2] << 8 | b[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = b[i + 5] << 8 | b[i + 6];
						width = b[i + 7] << 8 | b[i + 8];
						mime = "image/jpeg";
						return width > 0 && height > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		/// <summary>A valid PNG header with the bitmap's size, for bitmaps that were made blank.</summary>
		public static byte[] BlankPng(int width, int height)
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }, 0, 16);
			foreach (int v in new[] { width, height })
				ms.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
			ms.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			return ms.ToArray();
		}
	}

	public class Point : Java.Lang.Object
	{
		public int X { get; set; }
		public int Y { get; set; }
		public void Set(int x, int y) { X = x; Y = y; }
	}

	public class PointF : Java.Lang.Object
	{
		public PointF(float x, float y) { X = x; Y = y; }
		public float X { get; set; }
		public float Y { get; set; }
	}

	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Height() => Bottom - Top;
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	/// <summary>Keeps the rotation and scale that were asked for, so a transformed bitmap gets its new size.</summary>
	public class Matrix : Java.Lang.Object
	{
		public float Rotation { get; private set; }
		public float ScaleX { get; private set; } = 1f;
		public float ScaleY { get; private set; } = 1f;

		public bool PostRotate(float degrees) { Rotation += degrees; return true; }
	}

	public class Paint : Java.Lang.Object
	{
		public enum Align
		{
			Center = 1
		}

		public enum Style
		{
			Fill = 0,
			Stroke = 1
		}

		public Paint() { }
		public Paint(PaintFlags flags) { AntiAlias = (flags & PaintFlags.AntiAlias) != 0; }

		public Color Color { get; set; } = Color.Black;
		public bool AntiAlias { get; set; }
		public float StrokeWidth { get; set; }
		public Align TextAlign { get; set; }
		public float TextSize { get; set; } = 12f;
		public Typeface Typeface { get; private set; }
		public Style PaintStyle { get; private set; }
		public ColorFilter ColorFilter { get; private set; }

		public void SetStyle(Style style) => PaintStyle = style;
		public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
		public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;
	}

	public class ColorFilter : Java.Lang.Object
	{
	}

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
		public Color Color { get; }
		public PorterDuff.Mode Mode { get; }
	}

	public class ColorMatrix : Java.Lang.Object
	{
		public float Saturation { get; private set; } = 1f;
		public void SetSaturation(float sat) => Saturation = sat;
	}

	public class ColorMatrixColorFilter : ColorFilter
	{
		public ColorMatrixColorFilter(ColorMatrix matrix) { Matrix = matrix; }
		public ColorMatrix Matrix { get; }
	}

	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode
		{
			Multiply = 13
		}
	}

	/// <summary>A canvas records nothing but the bitmap it draws on; drawing a bitmap passes its image on.</summary>
	public class Canvas : Java.Lang.Object
	{
		public Canvas(Bitmap bitmap) { Bitmap = bitmap; }

		public Bitmap Bitmap { get; private set; }
		public int Width => Bitmap?.Width ?? 0;
		public int Height => Bitmap?.Height ?? 0;

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => PassImage(bitmap);

		void PassImage(Bitmap source)
		{
			// Only the first bitmap drawn onto a blank target is kept, whole and regardless of
			// position and paint; later draws change nothing, unlike Android, which composites
			// pixels.
			if (Bitmap != null && Bitmap.EncodedBytes == null)
				Bitmap.EncodedBytes = source.EncodedBytes;
		}

		public void DrawText(string text, float x, float y, Paint paint) { }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
		public Path Clip { get; private set; }
		public bool ClipPath(Path path)
		{
			Clip = path;
			return !path.IsEmpty;
		}
		/// <summary>
		/// Always 1, where Android's count grows with each unrestored Save.
		/// </summary>
		public int Save() => 1;
		public void Restore() { }
	}
}

namespace Android.Graphics
{
	/// <summary>A path keeps the shapes added to it (for clipping); nothing is drawn.</summary>
	public class Path : Java.Lang.Object
	{
		public enum Direction
		{
			Cw = 0
		}

		readonly System.Collections.Generic.List<string> _shapes = new System.Collections.Generic.List<string>();

		public bool IsEmpty => _shapes.Count == 0;

		public void Reset() => _shapes.Clear();

		public void AddCircle(float x, float y, float radius, Direction dir) => _shapes.Add("circle " + x + "," + y + " r" + radius);
	}
}
