// Stand-in for Mono.Android's buttons, checkable buttons, radio groups and image views: checked state,
// images and scale type are kept; a tap on a checkable button toggles it and raises CheckedChange.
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
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { Clickable = true; Focusable = true; }
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public interface ICheckable : IJavaObject
	{
		bool Checked { get; set; }
		void Toggle();
	}

	public abstract class CompoundButton : Button, ICheckable
	{
		bool _checked;
		bool _broadcasting;
		IOnCheckedChangeListener _listener;

		protected CompoundButton(Context context) : base(context) { }

		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			_checked = attrs?.GetAttributeValue(null, "checked") == "true";
		}

		protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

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
					_listener?.OnCheckedChanged(this, value);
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

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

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

		public Drawable ButtonDrawable { get; private set; }
		public void SetButtonDrawable(int resId) => ButtonDrawable = resId == 0 ? null : Drawable.FromResource(resId);
		public void SetButtonDrawable(Drawable drawable) => ButtonDrawable = drawable;

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>A checked radio button stays checked when tapped again.</summary>
		public override void Toggle()
		{
			if (!Checked)
				base.Toggle();
		}
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public string TextOn { get; set; }
		public string TextOff { get; set; }
		public bool ShowText { get; set; }
	}

	public class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { }
		public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ToggleButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	/// <summary>Keeps one of its direct radio buttons checked and reports changes.</summary>
	public class RadioGroup : LinearLayout
	{
		int _checkedId = NoId;
		static int _nextGeneratedId = 0x00F00000;
		bool _protect;
		IOnCheckedChangeListener _listener;

		public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs?.GetAttributeValue(null, "orientation") == null)
				Orientation = Orientation.Vertical;
		}
		protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int CheckedRadioButtonId => _checkedId;

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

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
			_listener?.OnCheckedChanged(this, id);
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; }
		}

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged(RadioGroup group, int checkedId);
		}
	}

	public class ImageView : View
	{
		public enum ScaleType
		{
			Matrix = 0,
			FitXy = 1,
			FitStart = 2,
			FitCenter = 3,
			FitEnd = 4,
			Center = 5,
			CenterCrop = 6,
			CenterInside = 7
		}

		public ImageView(Context context) : base(context) { }

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var src = attrs?.GetAttributeValue(null, "src") ?? attrs?.GetAttributeValue(null, "srcCompat");
			if (src != null)
			{
				var parts = src.TrimStart('@').Split('/');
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
		public ScaleType ImageScaleType { get; private set; } = ScaleType.FitCenter;
		public bool AdjustViewBounds { get; set; }
		public int ImageAlpha { get; set; } = 255;
		public ColorFilter ColorFilter { get; private set; }

		public virtual void SetImageResource(int resId) => Drawable = resId == 0 ? null : Drawable.FromResource(resId);
		public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;
		public virtual void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
		public void SetImageURI(Android.Net.Uri uri)
		{
			var path = Android.Net.Uri.ToLocalPath(uri);
			var bitmap = path == null ? null : BitmapFactory.DecodeFile(path);
			Drawable = bitmap == null ? null : new BitmapDrawable(bitmap);
		}
		public void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;
		public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
		public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
		public void ClearColorFilter() => ColorFilter = null;
		public void SetMaxHeight(int maxHeight) { }
		public void SetMaxWidth(int maxWidth) { }
	}

	public class ImageButton : ImageView
	{
		// Like the theme's button background, every image button starts with one.
		public ImageButton(Context context) : base(context) { Clickable = true; Focusable = true; Background ??= new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent); }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; Background ??= new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent); }
		protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int Progress { get; set; }
		public int Max { get; set; } = 100;
		public bool Indeterminate { get; set; }
		public Drawable IndeterminateDrawable { get; set; }
		public Drawable ProgressDrawable { get; set; }
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
