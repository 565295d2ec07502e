// Stand-in for Mono.Android's LayoutInflater: reads Resources/layout/<name>.xml (the name comes from
// the app's Resource.Layout constants) and builds one view per element: Android widget names map to
// the stand-in widgets, any other name is the app's own view class, built with (Context, IAttributeSet).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
		/// <summary>
		/// Names are matched and cached case-insensitively here, while Android class names are
		/// case-sensitive.
		/// </summary>
		static readonly Dictionary<string, Type> _typeCache = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

		internal LayoutInflater(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public static LayoutInflater From(Context context)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));
			return (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
		}

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			string path = ResourceTable.LayoutPath(resource);
			var doc = XDocument.Load(path);
			var element = doc.Root;
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
					throw new InflateException("A <merge> layout needs a parent to attach to");
				InflateChildren(element, root);
				return root;
			}
			var view = CreateView(element, root);
			if (view is ViewGroup group)
				InflateChildren(element, group);
			view.OnFinishInflate();
			if (root != null && attachToRoot)
			{
				root.AddView(view, view.LayoutParameters);
				return root;
			}
			return view;
		}

		void InflateChildren(XElement parentElement, ViewGroup parent)
		{
			foreach (var element in parentElement.Elements())
			{
				string name = element.Name.LocalName;
				if (name == "include")
				{
					string layout = (string)element.Attribute("layout");
					int layoutId = ResourceTable.GetId("Layout", layout.Substring(layout.IndexOf('/') + 1));
					if (layoutId == 0)
						throw new InflateException("Included layout " + layout + " is not in the app's Resource.Layout");
					int before = parent.ChildCount;
					Inflate(layoutId, parent, true);
					var idAttr = (string)element.Attribute(AndroidNs + "id");
					if (idAttr != null && parent.ChildCount == before + 1)
						parent.GetChildAt(before).Id = ResolveId(idAttr);
					var visibility = (string)element.Attribute(AndroidNs + "visibility");
					if (visibility != null && parent.ChildCount == before + 1)
						parent.GetChildAt(before).Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
					continue;
				}
				// Both are skipped here; on Android, requestFocus gives focus to the enclosing
				// view and tag sets a keyed tag on it.
				if (name == "requestFocus" || name == "tag")
					continue;
				// Android passes fragment elements to the activity's factory; here inflation
				// throws instead.
				if (name == "fragment")
					throw new InflateException("<fragment> elements are not supported by the stand-in inflater");
				var view = CreateView(element, parent);
				if (view is ViewGroup group)
					InflateChildren(element, group);
				view.OnFinishInflate();
				parent.AddView(view, view.LayoutParameters);
			}
		}

		View CreateView(XElement element, ViewGroup parent)
		{
			var attrs = new XmlAttributeSet(element.Attributes()
				.Where(a => !a.IsNamespaceDeclaration)
				.Select(a => new KeyValuePair<string, string>(a.Name.LocalName, a.Value)));
			string name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
			var type = FindViewType(name);
			View view;
			try
			{
				var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
				if (ctor != null)
				{
					view = (View)ctor.Invoke(new object[] { Context, attrs });
				}
				else
				{
					// Android requires the (Context, AttributeSet) constructor; this stub falls
					// back to a (Context) one and drops the attributes.
					ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null)
						?? throw new InflateException("View class " + type.FullName + " has no (Context, IAttributeSet) constructor");
					view = (View)ctor.Invoke(new object[] { Context });
				}
			}
			catch (TargetInvocationException e)
			{
				throw new InflateException("Error inflating class " + name + ": " + e.InnerException?.Message, e.InnerException);
			}
			var id = attrs.GetAttributeValue(null, "id");
			if (id != null)
				view.Id = ResolveId(id);
			// Without a parent, Android leaves the inflated root with no layout parameters; here
			// they are still built from its attributes.
			var layoutParams = parent != null ? parent.GenerateLayoutParams(attrs) : ViewGroup.LayoutParams.FromAttributes(attrs);
			view.LayoutParameters = layoutParams;
			return view;
		}

		static int ResolveId(string value)
		{
			int slash = value.IndexOf('/');
			string name = slash >= 0 ? value.Substring(slash + 1) : value;
			if (value.StartsWith("@android:id/", StringComparison.Ordinal))
			{
				switch (name)
				{
					case "content": return Android.Resource.Id.Content;
					case "list": return Android.Resource.Id.List;
					case "empty": return Android.Resource.Id.Empty;
					case "text1": return Android.Resource.Id.Text1;
					case "text2": return Android.Resource.Id.Text2;
					// Other @android:id names give NoId here, while Android resolves every
					// android.R.id name.
					default: return View.NoId;
				}
			}
			int id = ResourceTable.GetId("Id", name);
			if (id == 0)
				throw new InflateException("Id " + value + " is not in the app's Resource.Id");
			return id;
		}

		/// <summary>Android short names and android.* class names map to the stand-in widgets; others are the app's own classes.</summary>
		internal static Type FindViewType(string name)
		{
			lock (_typeCache)
			{
				if (_typeCache.TryGetValue(name, out var cached))
					return cached;
				Type found = null;
				var stubAssembly = typeof(View).Assembly;
				if (name.IndexOf('.') < 0)
				{
					foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
					{
						found = stubAssembly.GetType(ns + name);
						if (found != null)
							break;
					}
				}
				else if (name.StartsWith("android.", StringComparison.OrdinalIgnoreCase))
				{
					string simple = name.Substring(name.LastIndexOf('.') + 1);
					found = stubAssembly.GetTypes().FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
						?? stubAssembly.GetTypes().FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && t.Name == simple && (t.Namespace ?? "").StartsWith("Android", StringComparison.Ordinal));
				}
				if (found == null)
				{
					string simple = name.Substring(name.LastIndexOf('.') + 1);
					var candidates = AppDomain.CurrentDomain.GetAssemblies()
						.Where(a => !a.IsDynamic)
						.SelectMany(a =>
						{
							try { return a.GetTypes(); }
							catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
						})
						.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.Name == simple)
						.ToList();
					// A dotted name that matches no full type name still falls back to any class
					// with that simple name, while Android needs a custom view's qualified name to
					// match exactly.
					found = candidates.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
						?? candidates.FirstOrDefault(t => t.Assembly != stubAssembly)
						?? candidates.FirstOrDefault();
				}
				if (found == null || !typeof(View).IsAssignableFrom(found))
					throw new InflateException("Binary XML: Error inflating class " + name + " (no such view class)");
				_typeCache[name] = found;
				return found;
			}
		}
	}

	public class InflateException : System.Exception
	{
		public InflateException(string message) : base(message) { }
		public InflateException(string message, System.Exception inner) : base(message, inner) { }
	}

	/// <summary>A window holds the decor view that the activity or dialog content goes into.</summary>
	public class Window : Java.Lang.Object
	{
		internal Window(Context context)
		{
			Context = context;
			// Here the decor view itself carries the content id; on Android, a frame below the
			// decor view has it.
			DecorView = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
		}

		public Context Context { get; }
		public View DecorView { get; }
		public WindowManagerFlags Flags { get; private set; }
		public View CurrentFocus => Android.App.DeviceHost.FocusedView is View v && ((ViewGroup)DecorView).FindFocus() == v ? v : null;

		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
	}

	public interface IWindowManager : Android.Runtime.IJavaObject
	{
	}
}

namespace Android
{
	/// <summary>Android's own resource ids (android.R).</summary>
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Content = 16908290;
			public const int Empty = 16908292;
			public const int List = 16908298;
			public const int Text1 = 16908308;
			public const int Text2 = 16908309;
		}

		public sealed class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}

	public sealed class Manifest
	{
		public sealed class Permission
		{
			public const string Camera = "android.permission.CAMERA";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string CallPhone = "android.permission.CALL_PHONE";
		}
	}
}
