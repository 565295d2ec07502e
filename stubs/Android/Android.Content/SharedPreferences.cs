// Stand-in for Mono.Android's shared preferences: each preferences file is a JSON object kept in
// <data folder>/shared_prefs/<name>.json, so values survive a restart like on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Android.Content
{
	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		float GetFloat(string key, float defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
	}

	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> _open = new Dictionary<string, SharedPreferences>();
		readonly object _lock = new object();
		readonly string _path;
		Dictionary<string, object> _values;

		SharedPreferences(string path)
		{
			_path = path;
			_values = Load(path);
		}

		internal static SharedPreferences Get(string name)
		{
			string path = Path.Combine(App.DeviceHost.DataFolder, "shared_prefs", name + ".json");
			lock (_open)
			{
				if (!_open.TryGetValue(path, out var prefs))
					_open[path] = prefs = new SharedPreferences(path);
				return prefs;
			}
		}

		// Each entry is stored as {"type": ..., "value": ...} so ints, longs and floats read back as
		// the type they were written with.
		static Dictionary<string, object> Load(string path)
		{
			var values = new Dictionary<string, object>();
			if (!File.Exists(path))
				return values;
			using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (var prop in doc.RootElement.EnumerateObject())
				{
					string type = prop.Value.GetProperty("type").GetString();
					var value = prop.Value.GetProperty("value");
					switch (type)
					{
						case "string": values[prop.Name] = value.GetString(); break;
						case "int": values[prop.Name] = value.GetInt32(); break;
						case "long": values[prop.Name] = value.GetInt64(); break;
						case "float": values[prop.Name] = value.GetSingle(); break;
						case "boolean": values[prop.Name] = value.GetBoolean(); break;
						case "set": values[prop.Name] = value.EnumerateArray().Select(e => e.GetString()).ToList(); break;
					}
				}
			}
			return values;
		}

		static string TypeName(object value)
		{
			switch (value)
			{
				case string _: return "string";
				case int _: return "int";
				case long _: return "long";
				case float _: return "float";
				case bool _: return "boolean";
				default: return "set";
			}
		}

		void Save(Dictionary<string, object> values)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			var entries = values.ToDictionary(p => p.Key, p => new Dictionary<string, object> { ["type"] = TypeName(p.Value), ["value"] = p.Value });
			string tmp = _path + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, _path, true);
		}

		public bool Contains(string key) { lock (_lock) return _values.ContainsKey(key); }

		T Read<T>(string key, T defValue)
		{
			lock (_lock)
			{
				if (!_values.TryGetValue(key, out var v))
					return defValue;
				if (v is T t)
					return t;
				// Mono.Android reports a type mismatch as Java.Lang.ClassCastException, not the
				// InvalidCastException thrown here.
				throw new InvalidCastException("Preference '" + key + "' is a " + v.GetType().Name + ", not a " + typeof(T).Name);
			}
		}

		public string GetString(string key, string defValue) => Read(key, defValue);
		public int GetInt(string key, int defValue) => Read(key, defValue);
		public long GetLong(string key, long defValue) => Read(key, defValue);
		public float GetFloat(string key, float defValue) => Read(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Read(key, defValue);

		public ISharedPreferencesEditor Edit() => new Editor(this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _owner;
			readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			readonly HashSet<string> _removed = new HashSet<string>();

			public Editor(SharedPreferences owner) { _owner = owner; }

			ISharedPreferencesEditor Put(string key, object value)
			{
				if (value == null)
					return Remove(key);
				_removed.Remove(key);
				_changes[key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) { _changes.Remove(key); _removed.Add(key); return this; }

			public bool Commit()
			{
				lock (_owner._lock)
				{
					var values = new Dictionary<string, object>(_owner._values);
					foreach (var key in _removed)
						values.Remove(key);
					foreach (var pair in _changes)
						values[pair.Key] = pair.Value;
					// A failed write throws out of Commit and leaves the in-memory values
					// unchanged, whereas Android's commit returns false.
					_owner.Save(values);
					_owner._values = values;
				}
				return true;
			}
		}
	}
}
