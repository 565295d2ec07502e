// Stand-in for Mono.Android's Android.Media.ExifInterface: reads the tags of a JPEG's Exif block
// (IFD0), enough for the orientation the app asks for.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Media
{
	public enum Orientation
	{
		Normal = 1,
		Rotate180 = 3,
		Rotate90 = 6,
		Rotate270 = 8
	}

	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		public const string TagImageWidth = "ImageWidth";
		public const string TagImageLength = "ImageLength";

		/// <summary>
		/// Only these three IFD0 tags are kept, so GetAttributeInt for any other tag gives the
		/// default, where Android's ExifInterface also reads the other Exif tags and sub-IFDs.
		/// </summary>
		static readonly Dictionary<int, string> _tagNames = new Dictionary<int, string>
		{
			[0x0100] = TagImageWidth,
			[0x0101] = TagImageLength,
			[0x0112] = TagOrientation
		};

		readonly Dictionary<string, int> _tags = new Dictionary<string, int>();

		public ExifInterface(Stream inputStream)
		{
			Read(inputStream);
		}

		public int GetAttributeInt(string tag, int defaultValue) => _tags.TryGetValue(tag, out var v) ? v : defaultValue;

		void Read(Stream stream)
		{
			var ms = new MemoryStream();
			stream.CopyTo(ms);
			byte[] b = ms.ToArray();
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
				return;
			int i = 2;
			while (i + 4 < b.Length && b[i] == 0xFF)
			{
				byte marker = b[i + 1];
				int len = b[i + 2] << 8 | b[i + 3];
				if (marker == 0xE1 && i + 10 < b.Length && b[i + 4] == 'E' && b[i + 5] == 'x' && b[i + 6] == 'i' && b[i + 7] == 'f')
				{
					ReadTiff(b, i + 10, Math.Min(b.Length, i + 2 + len));
					return;
				}
				if (marker == 0xDA)
					return;
				i += 2 + len;
			}
		}

		void ReadTiff(byte[] b, int start, int end)
		{
			if (start + 8 > end)
				return;
			bool little = b[start] == 'I';
			int U16(int p) => little ? b[p] | b[p + 1] << 8 : b[p] << 8 | b[p + 1];
			int U32(int p) => little ? b[p] | b[p + 1] << 8 | b[p + 2] << 16 | b[p + 3] << 24 : b[p] << 24 | b[p + 1] << 16 | b[p + 2] << 8 | b[p + 3];
			int ifd = start + U32(start + 4);
			if (ifd + 2 > end)
				return;
			int count = U16(ifd);
			for (int e = 0; e < count; e++)
			{
				int entry = ifd + 2 + e * 12;
				if (entry + 12 > end)
					return;
				int tag = U16(entry);
				int type = U16(entry + 2);
				if (!_tagNames.TryGetValue(tag, out var name))
					continue;
				_tags[name] = type == 3 ? U16(entry + 8) : U32(entry + 8);
			}
		}
	}
}
