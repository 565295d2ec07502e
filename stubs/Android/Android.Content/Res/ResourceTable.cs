// Stand-in support for Mono.Android's resources: the app's Resource class (found by reflection) names
// every id, and Resources/ beside the app assembly holds the layout and values XML files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
	public static class ResourceTable
	{
		static readonly object _lock = new object();
		static Type _resourceClass;
		static readonly Dictionary<string, Dictionary<int, string>> _namesById = new Dictionary<string, Dictionary<int, string>>();
		static readonly Dictionary<string, Dictionary<string, int>> _idsByName = new Dictionary<string, Dictionary<string, int>>();
		static Dictionary<string, string> _values;
		static string _folder;

		/// <summary>Set by the device to point at the app's Resources folder; found beside the app assembly otherwise.</summary>
		public static string ResourcesFolder
		{
			get
			{
				if (_folder != null)
					return _folder;
				var candidates = new List<string>();
				var asm = ResourceClass?.Assembly;
				if (asm != null && !string.IsNullOrEmpty(asm.Location))
					candidates.Add(Path.Combine(Path.GetDirectoryName(asm.Location), "Resources"));
				candidates.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
				_folder = candidates.FirstOrDefault(Directory.Exists) ?? candidates[0];
				return _folder;
			}
			set { _folder = value; _values = null; }
		}

		/// <summary>The app's Resource class: the loaded type named Resource that has a nested Layout class.</summary>
		public static Type ResourceClass
		{
			get
			{
				lock (_lock)
				{
					if (_resourceClass != null)
						return _resourceClass;
					var assemblies = new List<Assembly>();
					var entry = Assembly.GetEntryAssembly();
					if (entry != null)
						assemblies.Add(entry);
					assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(a => a != entry && !a.IsDynamic));
					foreach (var asm in assemblies)
					{
						if (asm == typeof(ResourceTable).Assembly)
							continue;
						Type[] types;
						try { types = asm.GetTypes(); }
						catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
						var found = types.FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedType("Layout") != null);
						if (found != null)
							return _resourceClass = found;
					}
					return null;
				}
			}
			set { lock (_lock) { _resourceClass = value; _namesById.Clear(); _idsByName.Clear(); } }
		}

		static void LoadKind(string kind)
		{
			if (_namesById.ContainsKey(kind))
				return;
			var byId = new Dictionary<int, string>();
			var byName = new Dictionary<string, int>(StringComparer.Ordinal);
			var nested = ResourceClass?.GetNestedType(kind);
			if (nested != null)
			{
				foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (field.FieldType != typeof(int))
						continue;
					int value = (int)field.GetValue(null);
					byName[field.Name] = value;
					if (!byId.ContainsKey(value))
						byId[value] = field.Name;
				}
			}
			_namesById[kind] = byId;
			_idsByName[kind] = byName;
		}

		/// <summary>Name of a resource id of the given kind (Layout, Id, String, Color, ...), or null.</summary>
		public static string GetName(string kind, int id)
		{
			lock (_lock)
			{
				LoadKind(kind);
				return _namesById[kind].TryGetValue(id, out var name) ? name : null;
			}
		}

		/// <summary>The id of a named resource of the given kind, or 0.</summary>
		public static int GetId(string kind, string name)
		{
			lock (_lock)
			{
				LoadKind(kind);
				return _idsByName[kind].TryGetValue(name, out var id) ? id : 0;
			}
		}

		/// <summary>
		/// Only the unqualified layout folder is used. Android picks qualified folders such as
		/// layout-land by the device configuration.
		/// </summary>
		public static string LayoutPath(int layoutId)
		{
			string name = GetName("Layout", layoutId);
			if (name == null)
				throw new Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x") + " is not a layout of the app's Resource class");
			string path = Path.Combine(ResourcesFolder, "layout", name + ".xml");
			if (!File.Exists(path))
				throw new Resources.NotFoundException("Layout file missing: " + path);
			return path;
		}

		/// <summary>
		/// Only the unqualified values folder is read, and arrays, styles, declare-styleable and
		/// attr entries are skipped. So these cannot be looked up here, unlike on Android, which
		/// serves them and picks qualified folders by configuration.
		/// </summary>
		static void LoadValues()
		{
			if (_values != null)
				return;
			var values = new Dictionary<string, string>(StringComparer.Ordinal);
			string dir = Path.Combine(ResourcesFolder, "values");
			if (Directory.Exists(dir))
			{
				foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
				{
					var doc = XDocument.Load(file);
					foreach (var el in doc.Root.Elements())
					{
						string name = (string)el.Attribute("name");
						if (name == null)
							continue;
						string type = el.Name.LocalName;
						if (type == "item")
							type = (string)el.Attribute("type") ?? "item";
						if (type == "string-array" || type == "integer-array" || type == "array")
							continue;
						if (type == "style" || type == "declare-styleable" || type == "attr")
							continue;
						values[type + "/" + name] = type == "string" ? Unescape(el.Value) : el.Value.Trim();
					}
				}
			}
			_values = values;
		}

		static string Unescape(string text)
		{
			text = text.Trim();
			if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
				text = text.Substring(1, text.Length - 2);
			return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\@", "@").Replace("\\?", "?");
		}

		static readonly Dictionary<string, string> _xmlTypeByKind = new Dictionary<string, string>
		{
			["String"] = "string", ["Color"] = "color", ["Dimension"] = "dimen", ["Integer"] = "integer", ["Boolean"] = "bool"
		};

		/// <summary>The raw value of a values resource, with @type/name references followed.</summary>
		public static string GetValue(string kind, int id)
		{
			string name = GetName(kind, id);
			if (name == null)
				throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is not a " + kind);
			return GetValue(_xmlTypeByKind[kind], name) ?? throw new Resources.NotFoundException(kind + " resource '" + name + "' is not in Resources/values");
		}

		public static string GetValue(string xmlType, string name)
		{
			lock (_lock)
				LoadValues();
			for (int depth = 0; depth < 10; depth++)
			{
				if (!_values.TryGetValue(xmlType + "/" + name, out var value))
					return null;
				if (!value.StartsWith("@", StringComparison.Ordinal) || value.IndexOf('/') < 0)
					return value;
				var parts = value.Substring(1).Split('/');
				xmlType = parts[0];
				name = parts[1];
			}
			return null;
		}

		/// <summary>Resolves text as written in a layout: a literal, or @string/name.</summary>
		public static string ResolveText(string text)
		{
			if (text != null && text.StartsWith("@string/", StringComparison.Ordinal))
				return GetValue("string", text.Substring(8)) ?? throw new Resources.NotFoundException("String resource '" + text + "' is not in Resources/values");
			return text;
		}

		public static int ParseColor(string value)
		{
			if (value.StartsWith("@color/", StringComparison.Ordinal))
				value = GetValue("color", value.Substring(7)) ?? throw new Resources.NotFoundException("Color resource '" + value + "' is not in Resources/values");
			return Android.Graphics.Color.ParseColor(value).ToArgb();
		}

		public static float ParseDimension(string value, Android.Util.DisplayMetrics metrics)
		{
			if (value.StartsWith("@dimen/", StringComparison.Ordinal))
				value = GetValue("dimen", value.Substring(7)) ?? throw new Resources.NotFoundException("Dimension resource '" + value + "' is not in Resources/values");
			string[] units = { "dip", "dp", "sp", "px", "pt", "in", "mm" };
			foreach (var unit in units)
			{
				if (value.EndsWith(unit, StringComparison.Ordinal))
				{
					float number = float.Parse(value.Substring(0, value.Length - unit.Length), CultureInfo.InvariantCulture);
					switch (unit)
					{
						case "dip":
						case "dp": return number * metrics.Density;
						case "sp": return number * metrics.ScaledDensity;
						case "pt": return number * metrics.Xdpi / 72f;
						case "in": return number * metrics.Xdpi;
						case "mm": return number * metrics.Xdpi / 25.4f;
						default: return number;
					}
				}
			}
			return float.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
