// Stand-in for Mono.Android's Android.Provider: MediaStore names (camera intent, image columns) and
// Settings.Secure (the device id is made once per data folder and kept there).
using System;
using System.IO;

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class ImageColumns
			{
				public const string Id = "_id";
				public const string Data = "_data";
				public const string BucketDisplayName = "bucket_display_name";
				public const string DateTaken = "datetaken";
				public const string MimeType = "mime_type";
			}

			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
			}
		}
	}

	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			/// <summary>android_id is a 16-digit hex id made on first use and kept in the data folder.</summary>
			public static string GetString(Android.Content.ContentResolver resolver, string name)
			{
				if (name != AndroidId)
					return null;
				string path = Path.Combine(Android.App.DeviceHost.DataFolder, "android_id");
				if (File.Exists(path))
					return File.ReadAllText(path).Trim();
				var bytes = new byte[8];
				System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
				string id = BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
				File.WriteAllText(path, id);
				return id;
			}
		}
	}
}
