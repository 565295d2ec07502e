/*
 * Provides a date input whose inner EditText cannot take focus, so a click on the field opens a
 * DatePickerDialog instead of accepting typed text. The dialog is built on the first click, starts
 * at today's date from the default-locale calendar, and is then reused; each later click moves it
 * to the current Date when there is one. A picked date goes through OnDateSet into the Date
 * setter, and the neutral Clear button sets Date to null. The setter is the one place that stores
 * the value and rewrites Input.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.App;
using VehicleAppraisal.Share.Localization;
using System;
using Android.Content.PM;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Util;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Represents an input field where a date can be specified.
    /// </summary>
    public class DateTextField : AndroidTextField
    {
        /// <summary>
        /// The default date format.
        /// </summary>
        public const string DefaultFormat = "d";

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        public string Format { get; set; }

        private DatePickerDialog _datePickerDialog;

        private DateTime? _date;

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                if (value.HasValue)
                {
                    // The time part is dropped, so a value taken at any hour is stored as midnight
                    // of that day.
                    _date = value.Value.Date;
                    // Input is formatted only here, so changing Format later affects the next
                    // assignment but leaves the shown text as it is.
                    Input = _date.Value.ToString(Format);
                }
                else
                {
                    _date = null;
                    Input = string.Empty;
                }
            }
        }

        protected DateTextField(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DateTextField(Context context) : base(context)
        { }

        public DateTextField(Context context, IAttributeSet attrs) : base(context, attrs)
        { }

        public DateTextField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        { }

        /// <summary>
        /// Initializes the text field layout.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void IntializeTextField(Context context)
        {
            LongClickable = false;
            // Format starts as "d", the culture's short date pattern.
            Format = DefaultFormat;

            Inflate(context, Resource.Layout.text_field, this);
            _vLayout = FindViewById(Resource.Id.layout);
            _etInput = FindViewById<EditText>(Resource.Id.etInput);
            _etInput.Typeface = FontUtil.LoadFont(context, FontWeight.Light);
            _etInput.SetSingleLine(true);
            // With the EditText unfocusable and not long-clickable, the date can change only
            // through the dialog or the Date property.
            _etInput.Focusable = false;
            _etInput.LongClickable = false;
            Click += (sender, e) =>
            {
                if (_datePickerDialog == null)
                {
                    // Java Calendar months are zero-based, which is what DatePickerDialog takes,
                    // so the values pass straight through.
                    var calendar = Java.Util.Calendar.GetInstance(Locale.Default);
                    _datePickerDialog = new DatePickerDialog(Context, Resource.Style.Theme_Appraisal_Dialog, OnDateSet,
                        calendar.Get(CalendarField.Year), calendar.Get(CalendarField.Month), calendar.Get(CalendarField.DayOfMonth));
                    _datePickerDialog.SetButton((int)DialogButtonType.Neutral, StringResources.ButtonClear, 
                        new EventHandler<DialogClickEventArgs>((object dialogSender, DialogClickEventArgs dialogClickEvent) => 
                        {
                            // Clearing goes through the setter, which also empties Input.
                            Date = null;
                        }));
                }

                // With no date, the reused dialog keeps whatever selection it last showed, such as
                // a date picked before a Clear.
                if (_date.HasValue)
                    _datePickerDialog.UpdateDate(_date.Value);
                _datePickerDialog.Show();
            };
        }

        private void OnDateSet(Object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // The picked date goes through the Date setter, which strips the time and formats it
            // into Input.
            Date = e.Date;
        }
    }
}
