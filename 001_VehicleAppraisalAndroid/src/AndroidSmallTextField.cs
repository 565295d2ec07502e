/*
 * A composite text field inflates a layout holding an EditText and an optional right-hand
 * ImageButton, then forwards hint, text size, input type, IME action, enabled state and focus to
 * the inner EditText. Input and Error are the shared value surface: setting Input clears Error,
 * and typing clears it too through the TextChanged handler wired during initialization. The right
 * image only follows Enabled and Error after SetRightImage has switched it on. Subclasses that
 * override IntializeTextField must still assign _vLayout and _etInput, because Enabled and the
 * setters rely on them.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
	public class AndroidSmallTextField : RelativeLayout
	{
		protected EditText _etInput;
		protected View _vLayout;

		private ImageButton _ivRightImage;
		private bool _rightImageEnabled;
        public EditText InputView => _etInput;

		#region Android value
		public string Hint { set { if (_etInput != null) _etInput.Hint = value; } }
		public float TextSize { set { if (_etInput != null) _etInput.TextSize = value; } }
		public InputTypes InputType { set { if (_etInput != null) _etInput.InputType = value; } }
		public ImeAction ImeAction { set { if (_etInput != null) _etInput.ImeOptions = value; } }

	    /// <summary>
	    /// When made clickable, the EditText stops taking focus on touch and forwards its clicks to
	    /// this view's PerformClick, so the whole field acts as one tap target. The -=/+= pair
	    /// keeps repeated sets from attaching InputClick twice. Setting false leaves these changes
	    /// in place.
	    /// </summary>
	    public override bool Clickable
	    {
		    get { return base.Clickable; }
		    set
		    {
				base.Clickable = value;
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
				if (_etInput != null) _etInput.Enabled = value;
				// Gone rather than Invisible, so a disabled field's image takes no space.
				if (_ivRightImage != null && _rightImageEnabled) _ivRightImage.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
				// Requires IntializeTextField to have assigned _vLayout before Enabled is set.
				_vLayout.SetBackgroundResource(value ? Resource.Drawable.small_textfield_enabled : Resource.Drawable.small_textfield_disabled);
			}
		}

		/// <summary>
		/// Focus lives on the inner EditText, so that is what is reported; the layout's own state
		/// is the fallback before initialization.
		/// </summary>
		public override bool IsFocused
		{
			get
			{
				if (_etInput != null)
				{
					return _etInput.IsFocused;
				}

				return base.IsFocused;
			}
		}
		#endregion

		#region ValueShare
		public string Input
		{
			get { return _etInput != null ? _etInput.Text : ""; }
			set
			{
				if (_etInput != null) _etInput.Text = value;
				// Assigning text also fires InputTextChanged, which clears the error again.
				Error = null;
			}
		}
		public string Error
		{
			get { return _etInput != null ? _etInput.Error : ""; }
			set
			{
				if (_etInput != null) _etInput.Error = value;
				if (_ivRightImage != null && _rightImageEnabled)
				{
					// The image shows only while enabled and with a null error; setting any
					// message hides it, and setting null on an enabled field shows it again.
					_ivRightImage.Visibility = (Enabled && value == null) ? ViewStates.Visible : ViewStates.Gone;
				}
			}
		}
		#endregion

		#region Intialization
		/// <summary>
		/// The JNI constructor skips initialization, so fields stay null; the null checks in the
		/// setters cover this case.
		/// </summary>
		protected AndroidSmallTextField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public AndroidSmallTextField(Context context) : base(context)
		{
			IntializeTextField(context);
		}

		public AndroidSmallTextField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			IntializeTextField(context);
		}

		public AndroidSmallTextField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			IntializeTextField(context);
		}

        /// <summary>
        /// Virtual; an override replaces this whole setup.
        /// </summary>
        protected virtual void IntializeTextField(Context context)
        {
			Inflate(context, Resource.Layout.small_text_field, this);

			_vLayout = FindViewById(Resource.Id.layout);
            _etInput = FindViewById<EditText>(Resource.Id.etInput);
            _etInput.Typeface = FontUtil.LoadFont(context, 1);
            _etInput.TextSize = 14;
            _etInput.SetSingleLine(true);
            // Removing before adding keeps a single subscription if initialization runs again.
            _etInput.TextChanged -= InputTextChanged;
            _etInput.TextChanged += InputTextChanged;

			_ivRightImage = FindViewById<ImageButton>(Resource.Id.ivRightImage);
        }
		#endregion

		#region Functions
		private void InputClick(object sender, EventArgs e)
		{
			PerformClick();
		}

		/// <summary>
		/// Shows the image at once whatever the current Enabled or Error; later sets of those
		/// adjust it. The -= avoids a duplicate when the same delegate is passed twice.
		/// </summary>
		public void SetRightImage(EventHandler touchEvent)
		{
			_rightImageEnabled = true;
			_ivRightImage.Visibility = ViewStates.Visible;
			_ivRightImage.Click -= touchEvent;
			_ivRightImage.Click += touchEvent;
		}
		#endregion

		#region Events
		protected virtual void InputTextChanged(object sender, TextChangedEventArgs e)
		{
            Error = null;
		}

		protected virtual void FocusChanged(object sender, View.FocusChangeEventArgs e)
		{
            Error = null;
		}
		#endregion
	}
}
