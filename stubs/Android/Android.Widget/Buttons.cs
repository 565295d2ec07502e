// Stand-in for Mono.Android's buttons, checkable buttons, radio groups and image views: checked state
// and images are kept; a tap on a checkable button toggles it and raises CheckedChange.
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; Focusable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
	}

	public interface ICheckable : IJavaObject
	{
	}

	public abstract class CompoundButton : Button, ICheckable
	{
		bool _checked;
		bool _broadcasting;

		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			_checked = attrs?.GetAttributeValue(null, "checked") == "true";
		}

		public virtual bool Checked
		{
			get => _checked;
			set
			{
				if (_checked == value)
					return;
				_checked = value;
				if (_broadcasting)
					return;
				_broadcasting = true;
				try
				{
					CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
					CheckedStateChangedInternal?.Invoke(this, value);
				}
				finally
				{
					_broadcasting = false;
				}
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		internal event Action<CompoundButton, bool> CheckedStateChangedInternal;

		public virtual void Toggle() => Checked = !Checked;

		/// <summary>A tap toggles the button, then raises Click.</summary>
		public override bool PerformClick()
		{
			if (!Enabled)
				return false;
			Toggle();
			base.PerformClick();
			return true;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>A checked radio button stays checked when tapped again.</summary>
		public override void Toggle()
		{
			if (!Checked)
				base.Toggle();
		}
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	/// <summary>Keeps one of its direct radio buttons checked and reports changes.</summary>
	public class RadioGroup : LinearLayout
	{
		int _checkedId = NoId;
		static int _nextGeneratedId = 0x00F00000;
		bool _protect;

		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs?.GetAttributeValue(null, "orientation") == null)
				Orientation = Orientation.Vertical;
		}

		public int CheckedRadioButtonId => _checkedId;

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public override void OnViewAdded(View child)
		{
			base.OnViewAdded(child);
			if (child is RadioButton radio)
			{
				// As on Android, a radio button added without an id gets a generated one.
				if (radio.Id == NoId)
					radio.Id = System.Threading.Interlocked.Increment(ref _nextGeneratedId);
				radio.CheckedStateChangedInternal += ChildCheckedChanged;
				if (radio.Checked)
				{
					_protect = true;
					if (_checkedId != NoId)
						SetCheckedStateForView(_checkedId, false);
					_protect = false;
					SetCheckedId(radio.Id);
				}
			}
		}

		public override void OnViewRemoved(View child)
		{
			base.OnViewRemoved(child);
			if (child is RadioButton radio)
				radio.CheckedStateChangedInternal -= ChildCheckedChanged;
		}

		void ChildCheckedChanged(CompoundButton button, bool isChecked)
		{
			if (_protect)
				return;
			_protect = true;
			if (_checkedId != NoId && _checkedId != button.Id)
				SetCheckedStateForView(_checkedId, false);
			_protect = false;
			if (isChecked)
				SetCheckedId(button.Id);
			else if (_checkedId == button.Id)
				SetCheckedId(NoId);
		}

		public void Check(int id)
		{
			if (id != NoId && id == _checkedId)
				return;
			if (_checkedId != NoId)
				SetCheckedStateForView(_checkedId, false);
			if (id != NoId)
				SetCheckedStateForView(id, true);
			SetCheckedId(id);
		}

		public void ClearCheck() => Check(NoId);

		void SetCheckedStateForView(int viewId, bool isChecked)
		{
			if (Children.FirstOrDefault(c => c.Id == viewId) is RadioButton radio)
			{
				bool protect = _protect;
				_protect = true;
				radio.Checked = isChecked;
				_protect = protect;
			}
		}

		void SetCheckedId(int id)
		{
			if (_checkedId == id)
				return;
			_checkedId = id;
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; }
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var src = attrs?.GetAttributeValue(null, "src") ?? attrs?.GetAttributeValue(null, "srcCompat");
			if (src != null)
			{
				var parts = src.TrimStart('@').Split('/');
				// Only @drawable/ and @mipmap/ references are resolved in this stub; any other src
				// value, such as a colour, leaves the image empty, while Android accepts any
				// drawable resource.
				if (parts.Length == 2 && (parts[0] == "drawable" || parts[0] == "mipmap"))
				{
					int id = Android.Content.Res.ResourceTable.GetId(parts[0] == "drawable" ? "Drawable" : "Mipmap", parts[1]);
					if (id != 0)
						SetImageResource(id);
				}
			}
		}

		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Drawable Drawable { get; private set; }

		public virtual void SetImageResource(int resId) => Drawable = resId == 0 ? null : Drawable.FromResource(resId);
		public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;
		public virtual void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
	}

	public class ImageButton : ImageView
	{
		// Like the theme's button background, every image button starts with one.
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; Background ??= new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent); }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
