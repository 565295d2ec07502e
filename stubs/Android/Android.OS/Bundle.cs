// Stand-in for Mono.Android's Android.OS.Bundle, Build and Environment.
using System.Collections.Generic;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public Bundle()
		{
		}

		public Bundle(Bundle other)
		{
			if (other != null)
				foreach (var pair in other._values)
					_values[pair.Key] = pair.Value;
		}

		public ICollection<string> KeySet() => _values.Keys;
		public bool ContainsKey(string key) => _values.ContainsKey(key);
		public void Remove(string key) => _values.Remove(key);
		public void Clear() => _values.Clear();
		public int Size() => _values.Count;
		public bool IsEmpty => _values.Count == 0;

		public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;

		T Read<T>(string key, T defaultValue) => _values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public void PutString(string key, string value) => _values[key] = value;
		public string GetString(string key) => Read<string>(key, null);
		public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

		public void PutInt(string key, int value) => _values[key] = value;
		public int GetInt(string key) => Read(key, 0);
		public int GetInt(string key, int defaultValue) => Read(key, defaultValue);

		public void PutLong(string key, long value) => _values[key] = value;
		public long GetLong(string key) => Read(key, 0L);
		public long GetLong(string key, long defaultValue) => Read(key, defaultValue);

		public void PutBoolean(string key, bool value) => _values[key] = value;
		public bool GetBoolean(string key) => Read(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);

		public void PutDouble(string key, double value) => _values[key] = value;
		public double GetDouble(string key) => Read(key, 0d);
		public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);

		public void PutFloat(string key, float value) => _values[key] = value;
		public float GetFloat(string key) => Read(key, 0f);
		public float GetFloat(string key, float defaultValue) => Read(key, defaultValue);

		public void PutStringArray(string key, string[] value) => _values[key] = value;
		public string[] GetStringArray(string key) => Read<string[]>(key, null);

		public void PutIntArray(string key, int[] value) => _values[key] = value;
		public int[] GetIntArray(string key) => Read<int[]>(key, null);

		public void PutStringArrayList(string key, IList<string> value) => _values[key] = value;
		public IList<string> GetStringArrayList(string key) => Read<IList<string>>(key, null);

		public void PutBundle(string key, Bundle value) => _values[key] = value;
		public Bundle GetBundle(string key) => Read<Bundle>(key, null);

		public void PutParcelable(string key, IParcelable value) => _values[key] = value;
		public Java.Lang.Object GetParcelable(string key) => Read<Java.Lang.Object>(key, null);

		public void PutSerializable(string key, Java.IO.ISerializable value) => _values[key] = value;
		public Java.IO.ISerializable GetSerializable(string key) => Read<Java.IO.ISerializable>(key, null);
	}

	public interface IParcelable : Android.Runtime.IJavaObject
	{
	}

	public enum BuildVersionCodes
	{
		Base = 1,
		Honeycomb = 11,
		IceCreamSandwich = 14,
		JellyBean = 16,
		JellyBeanMr1 = 17,
		JellyBeanMr2 = 18,
		Kitkat = 19,
		Lollipop = 21,
		LollipopMr1 = 22,
		M = 23,
		N = 24,
		NMr1 = 25,
		O = 26,
		OMr1 = 27,
		P = 28
	}

	public static class Build
	{
		public static string Manufacturer => "Stand-in";
		public static string Model => "Console Device";
		public static string Brand => "Stand-in";
		public static string Device => "console";
		public static string Product => "console";
		public static string Serial => "0000000000";

		public static class VERSION
		{
			/// <summary>The stand-in behaves as an API 27 device (runtime permissions apply).</summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.OMr1;
			public static string Release => "8.1.0";
			public static int Sdk => (int)SdkInt;
		}
	}

	public static class Environment
	{
		public const string MediaMounted = "mounted";

		public static string DirectoryPictures => "Pictures";
		public static string DirectoryDownloads => "Download";
		public static string DirectoryDcim => "DCIM";
		public static string DirectoryDocuments => "Documents";

		public static string ExternalStorageState => MediaMounted;

		/// <summary>External storage lives under the app's data folder, in "external".</summary>
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(Android.App.DeviceHost.DataFolder, "external"));

		public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
	}
}
