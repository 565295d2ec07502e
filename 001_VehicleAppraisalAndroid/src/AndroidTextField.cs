/*
 * Wraps an inflated single-line EditText inside a RelativeLayout and exposes its hint, text, error
 * and input settings as properties, plus an optional clickable image on the right. Each setter
 * checks the inner EditText for null, because it is only assigned in IntializeTextField. Error
 * state and the right image are linked: setting the error, typing, and enabling or disabling the
 * field all decide whether the image is shown.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
	public class AndroidTextField : RelativeLayout
	{
		protected EditText _etInput;
		protected View _vLayout;
		private ImageButton _ivRightImage;
		private bool _rightImageEnabled;

		public EditText InputView { get { return _etInput; } }
		public string Hint
		{
			set { if (_etInput != null) _etInput.Hint = value; }
		}
		public float TextSize
		{
			set { if (_etInput != null) _etInput.TextSize = value; }
		}
		public InputTypes InputType
		{
			set { if (_etInput != null) _etInput.InputType = value; }
		}
		public global::Android.Views.InputMethods.ImeAction ImeAction
		{
			set { if (_etInput != null) _etInput.ImeOptions = value; }
		}
		public string Input
		{
			get { if (_etInput != null) return _etInput.Text; else return""; }
			// Error = null runs outside the null check, so assigning Input clears any shown error.
			set { if (_etInput != null) _etInput.Text = value; Error = null; }
		}
		public string Error
		{
			get { if (_etInput != null) return _etInput.Error; else return ""; }
			set
			{
				if (_etInput != null)
					_etInput.Error = value;

				// The image shows only after SetRightImage has been called, while the field is
				// enabled and no error is set; an enabled field given an error hides it, and
				// setting null brings it back.
				if (_ivRightImage != null && _rightImageEnabled)
					_ivRightImage.Visibility = Enabled && value == null ? ViewStates.Visible : ViewStates.Gone;
			}
		}
		public override bool Clickable
		{
			get { return base.Clickable; }
			set
			{
				base.Clickable = value;

				// With clicks enabled, the EditText stops taking focus on touch and forwards its
				// click to PerformClick on this layout, so Click handlers on the field fire
				// instead of the keyboard opening; removing InputClick before adding it keeps
				// repeated sets from stacking handlers.
				if (value && _etInput != null)
				{
					_etInput.Clickable = true;
					_etInput.FocusableInTouchMode = false;
					_etInput.Click -= InputClick;
					_etInput.Click += InputClick;
				}
			}
		}
		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;

				if (_etInput != null)
					_etInput.Enabled = value;

				if (_ivRightImage != null && _rightImageEnabled)
					_ivRightImage.Visibility = value ? ViewStates.Visible : ViewStates.Gone;

				// Disabled fields swap to the disabled background drawable.
				_vLayout.SetBackgroundResource(value ? Resource.Drawable.bg_field_spacing : Resource.Drawable.bg_field_disable);
			}
		}
		public override bool IsFocused
		{
			get { if (_etInput != null) return _etInput.IsFocused; else return base.IsFocused; }
		}

		protected AndroidTextField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public AndroidTextField(Context context) : base(context) { IntializeTextField(context); }
		public AndroidTextField(Context context, IAttributeSet attrs) : base(context, attrs) { IntializeTextField(context); }
		public AndroidTextField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { IntializeTextField(context); }

		protected virtual void IntializeTextField(Context context)
		{
			Inflate(context, Resource.Layout.text_field, this);

			_vLayout = FindViewById(Resource.Id.layout_text_field);
			_etInput = FindViewById<EditText>(Resource.Id.input_text_field);
			_etInput.Typeface = FontUtil.LoadFont(context, FontUtil.FontType.Regular);
			_etInput.SetSingleLine(true);
			// Detaching first keeps a repeated call from subscribing twice; any text change clears
			// the error.
			_etInput.TextChanged -= InputTextChanged;
			_etInput.TextChanged += InputTextChanged;

			_ivRightImage = FindViewById<ImageButton>(Resource.Id.iv_button_right_text_field);
		}
		private void InputClick(object sender, EventArgs e)
		{
			PerformClick();
		}
		/// <summary>
		/// Marks the right image as enabled so later Error and Enabled changes manage its
		/// visibility; removing then adding the handler subscribes it once.
		/// </summary>
		public void SetRightImage(EventHandler touchEvent)
		{
			_rightImageEnabled = true;
			_ivRightImage.Visibility = ViewStates.Visible;
			_ivRightImage.Click -= touchEvent;
			_ivRightImage.Click += touchEvent;
		}
		protected virtual void InputTextChanged(object sender, TextChangedEventArgs e)
		{
			Error = null;
		}
		protected virtual void FocusChanged(object sender, View.FocusChangeEventArgs e)
		{
			Error = null;
		}
	}
}
