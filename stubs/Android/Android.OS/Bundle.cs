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

		public bool ContainsKey(string key) => _values.ContainsKey(key);

		T Read<T>(string key, T defaultValue) => _values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public void PutString(string key, string value) => _values[key] = value;
		public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

		public void PutInt(string key, int value) => _values[key] = value;
		public int GetInt(string key) => Read(key, 0);
		public int GetInt(string key, int defaultValue) => Read(key, defaultValue);

		public void PutBoolean(string key, bool value) => _values[key] = value;
		public bool GetBoolean(string key) => Read(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);

		public void PutDouble(string key, double value) => _values[key] = value;
		public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);

		public void PutParcelable(string key, IParcelable value) => _values[key] = value;
		public Java.Lang.Object GetParcelable(string key) => Read<Java.Lang.Object>(key, null);
	}

	public interface IParcelable : Android.Runtime.IJavaObject
	{
	}

	public enum BuildVersionCodes
	{
		OMr1 = 27
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>The stand-in behaves as an API 27 device (runtime permissions apply).</summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.OMr1;
		}
	}

	public static class Environment
	{
		public static string DirectoryPictures => "Pictures";
		public static string DirectoryDocuments => "Documents";
	}
}
