// Stand-in for Mono.Android's Android.Graphics.Drawables: drawables keep what they were made from
// (resource name, bitmap, colour, shape settings); nothing is drawn.
using System;
using System.IO;
using System.Linq;

using Android.Content.Res;

namespace Android.Graphics.Drawables
{
	public enum ShapeType
	{
		Rectangle = 0
	}

	public class Drawable : Java.Lang.Object
	{
		public Drawable() { }

		/// <summary>The drawable/mipmap resource this drawable was loaded from, or 0.</summary>
		public int ResourceId { get; internal set; }
		public string ResourceName { get; internal set; }

		public Rect Bounds { get; } = new Rect();
		public ColorFilter ColorFilter { get; private set; }

		public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);

		/// <summary>Makes new drawables that share this one's source (resource, bitmap, colour).</summary>
		public virtual ConstantState GetConstantState() => new ConstantState(this);

		public class ConstantState : Java.Lang.Object
		{
			readonly Drawable _source;

			internal ConstantState(Drawable source) { _source = source; }

			public Drawable NewDrawable()
			{
				Drawable copy;
				switch (_source)
				{
					case BitmapDrawable b: copy = new BitmapDrawable(b.Bitmap); break;
					case ColorDrawable c: copy = new ColorDrawable(c.Color); break;
					// A GradientDrawable comes back as a plain Drawable without its shape, radius
					// and colour, which Android's constant state keeps.
					default: copy = new Drawable(); break;
				}
				copy.ResourceId = _source.ResourceId;
				copy.ResourceName = _source.ResourceName;
				return copy;
			}
		}
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
		public virtual void Draw(Canvas canvas) { }

		/// <summary>Loads Resources/drawable*/name.* (or mipmap*) for a Drawable or Mipmap id; image files become bitmap drawables.</summary>
		public static Drawable FromResource(int id)
		{
			string kind = "Drawable";
			string name = ResourceTable.GetName("Drawable", id);
			if (name == null)
			{
				kind = "Mipmap";
				name = ResourceTable.GetName("Mipmap", id);
			}
			if (name == null)
			{
				name = ResourceTable.GetName("Color", id);
				if (name != null)
					return new ColorDrawable(Android.Content.Res.Resources.Instance.GetColor(id)) { ResourceId = id, ResourceName = name };
				throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is not a drawable");
			}
			string prefix = kind == "Drawable" ? "drawable" : "mipmap";
			string file = null;
			string root = ResourceTable.ResourcesFolder;
			if (Directory.Exists(root))
			{
				file = Directory.GetDirectories(root, prefix + "*")
					.OrderBy(d => d, StringComparer.Ordinal)
					.SelectMany(d => Directory.GetFiles(d, name + ".*"))
					.FirstOrDefault();
			}
			Drawable drawable = null;
			// XML drawables such as shapes, selectors or vectors are not inflated and give a plain
			// Drawable, where Android builds the drawable they describe.
			if (file != null && !file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
			{
				var bitmap = BitmapFactory.DecodeFile(file);
				if (bitmap != null)
					drawable = new BitmapDrawable(bitmap);
			}
			drawable = drawable ?? new Drawable();
			drawable.ResourceId = id;
			drawable.ResourceName = name;
			return drawable;
		}

		public override string ToString() => ResourceName != null ? "@" + ResourceName : GetType().Name;
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

		public Bitmap Bitmap { get; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
	}

	public class GradientDrawable : Drawable
	{
		public GradientDrawable() { }

		public ShapeType Shape { get; private set; }
		public float CornerRadius { get; private set; }
		public Color Color { get; private set; }

		public void SetShape(ShapeType shape) => Shape = shape;
		public void SetCornerRadius(float radius) => CornerRadius = radius;
		public void SetColor(Color color) => Color = color;
	}
}
