/*
 * Loads typefaces from the app's assets by numeric id and caches them in a static dictionary. Ids
 * 1 to 4 select the light, roman, medium and heavy files. BOLD, REGULAR and the FontType constants
 * are aliases for those ids.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace VehicleAppraisal.Android
{
	public static class FontUtil
	{
		public const int FontLight = 1;
		public const int FontRoman = 2;
		public const int FontMedium = 3;
		public const int FontHeavy = 4;

		/// <summary>
		/// Bold is the heavy face and regular the roman face.
		/// </summary>
		public const int BOLD = FontHeavy;
		public const int REGULAR = FontRoman;

		public static class FontType
		{
			public const int Regular = FontRoman;
			public const int HeavyFont = FontHeavy;
		}

		/// <summary>
		/// The cache is keyed by font id and is shared by every context that calls LoadFont.
		/// </summary>
		static Dictionary<int, Typeface> Typefaces = new Dictionary<int, Typeface>(5);

		public static Typeface LoadFont(Context context, int font)
		{
			try
			{
				Typeface typeface = null;
				if (Typefaces.ContainsKey(font))
				{
					typeface = Typefaces[font];
				}
				// A missing key or a cached null both lead to CreateFont.
				if (typeface == null)
				{
					typeface = CreateFont(context, font);
					Typefaces.Add(font, typeface);
				}
				return typeface;
			}
			catch(Exception)
			{
			}
			// Any exception yields null. An id outside 1 to 4 yields null on every call.
			return null;
		}

		private static Typeface CreateFont(Context context, int typefaceValue)
		{
			try
			{
				Typeface typeface = null;

				// Ids not matched by any case leave the typeface null.
				switch (typefaceValue)
				{
					case FontLight:
						typeface = Typeface.CreateFromAsset(context.Assets, "fonts/AvenirLTStd-Light.otf");
						break;

					case FontRoman:
						typeface = Typeface.CreateFromAsset(context.Assets, "fonts/AvenirLTStd-Roman.otf");
						break;

					case FontMedium:
						typeface = Typeface.CreateFromAsset(context.Assets, "fonts/AvenirLTStd-Medium.otf");
						break;

					case FontHeavy:
						typeface = Typeface.CreateFromAsset(context.Assets, "fonts/AvenirLTStd-Heavy.otf");
						break;
				}
				return typeface;
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
