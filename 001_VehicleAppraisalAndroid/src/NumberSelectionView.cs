/*
 * A counter control made of a numeric text field plus increase and decrease buttons, inflated from
 * custom_number_selection. The current value is stored in _number and changes through two paths.
 * The Number setter also rewrites the text, and the TextChanged handler parses typed text. Each
 * path raises OnNumberChanged only when the value actually changes.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class NumberSelectionView : FrameLayout
    {
        private EditText _edtNumber;
        private ImageButton _btnIncrease;
        private ImageButton _btnDecrease;

        private int _number;
        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                // Writing the text here fires TextChanged, but _number already holds the new value
                // by then, so the handler does not raise the event a second time.
                if (_number != value)
                {
                    _number = value;
                    _edtNumber.Text = _number.ToString();
                    OnNumberChanged?.Invoke(value);
                }
            }
        }
        /// <summary>
        /// Enables or disables the text field and both buttons together with the frame.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                _edtNumber.Enabled = value;
                _btnIncrease.Enabled = value;
                _btnDecrease.Enabled = value;
            }
        }

        public event Action<int> OnNumberChanged;

        protected NumberSelectionView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public NumberSelectionView(Context context) : base(context)
        {
            Initialize(context);
        }

        public NumberSelectionView(Context context, IAttributeSet attrs) : base(context,attrs)
        {
            Initialize(context);
        }

        public NumberSelectionView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            Inflate(context,Resource.Layout.custom_number_selection,this);
            _edtNumber = FindViewById<EditText>(Resource.Id.edtSelectTireCount);
            _edtNumber.InputType = InputTypes.ClassNumber;
            // The length filter limits typed input to three characters, and the field starts at 0
            // to match _number.
            _edtNumber.SetFilters(new global::Android.Text.IInputFilter[] { new InputFilterLengthFilter(3) });
            _edtNumber.Text = "0";
            _edtNumber.TextChanged += (sender, e) =>
            {
                int intValue;
                // Text that does not parse, such as an empty field after all digits are deleted,
                // counts as 0 while the field keeps its text.
                var number = (!int.TryParse(_edtNumber.Text, out intValue)) ? (intValue = 0) : intValue;
                if (_number != number)
                {
                    _number = number;
                    OnNumberChanged?.Invoke(number);
                }
            };
            _btnIncrease = FindViewById<ImageButton>(Resource.Id.btnIncreaseSelectTire);
            _btnIncrease.Click += (sender, e) =>
            {
                Number += 1;
            };
            _btnDecrease = FindViewById<ImageButton>(Resource.Id.btnDecreaseSelectTire);
            _btnDecrease.Click += (sender, e) =>
            {
                // Decrease stops at 0, so the buttons never push the value below zero.
                if (Number > 0) Number -= 1;
            };
        }
    }
}
