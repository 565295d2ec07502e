/*
 * Shows a dialog for editing a vehicle option's price and description, using its own Save and
 * Close buttons in place of the standard dialog buttons. SetOption loads an option into the
 * fields. Save writes the entered values into the matching option held by the shared appraisal
 * instance, then calls the listener registered for the positive button. Button handlers are
 * attached in OnStart and removed in OnStop.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Content.Res;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

using Java.Lang;

namespace VehicleAppraisal.Android
{
    public class OptionDialog : AlertDialog
    {
        #region class members
        private TextView _tvTitle;
        private AndroidTextField _tfPrice;
        private AndroidTextArea _tfDescription;
        private ImageButton _btnClose;
        private Button _btnSave;
        /// <summary>
        /// Captured by SetButton for the positive button and called from the custom Save button
        /// instead of a built-in dialog button.
        /// </summary>
        private IDialogInterfaceOnClickListener _positiveButtonListener;
        #endregion

        #region class properties
        public VehicleOptionType Option { get; private set; }
        public string CurrencySymbol { get; set; }
        #endregion

        #region derived methods
        /// <summary>
        /// Constructor used by the Android runtime when wrapping an existing Java object; it skips
        /// the view setup.
        /// </summary>
        protected OptionDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public OptionDialog(Context context) : base(context)
        {
            IntializeDialog(context);
        }

        public OptionDialog(Context context, int theme) : base(context, theme)
        {
            IntializeDialog(context);
        }
        #endregion

        #region class methods
        /// <summary>
        /// Runs from the constructors, before any caller can assign CurrencySymbol, so the hint set
        /// here is replaced when SetOption runs.
        /// </summary>
        private void IntializeDialog(Context context)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.option_dialog, null);
            SetView(view);

            _tvTitle = view.FindViewById<TextView>(Resource.Id.TvTitle);

            _tfPrice = view.FindViewById<AndroidTextField>(Resource.Id.TfPrice);
            _tfPrice.Hint = CurrencySymbol;
            _tfPrice.InputType = InputTypes.ClassNumber;
            _tfPrice.ImeAction = global::Android.Views.InputMethods.ImeAction.Next;

            _tfDescription = view.FindViewById<AndroidTextArea>(Resource.Id.TfDescription);
            // Limits the description to 256 characters.
            _tfDescription.InputView.SetFilters(new[] { new InputFilterLengthFilter(256) });
            _tfDescription.ImeAction = global::Android.Views.InputMethods.ImeAction.Done;

            _btnClose = view.FindViewById<ImageButton>(Resource.Id.BtnClose);
            _btnSave = view.FindViewById<Button>(Resource.Id.BtnSave);
        }

        /// <summary>
        /// Assign CurrencySymbol before calling this so the hint uses it. The hint shows the
        /// default price formatted with the symbol when it is positive, otherwise just the symbol.
        /// The field shows the current price only when it is positive, so a price of 0 or none
        /// leaves it empty, while 1500 shows "1500".
        /// </summary>
        public void SetOption(VehicleOptionType option)
        {
            Option = option;
            _tvTitle.Text = option.Description;
            _tfPrice.Hint = option.DefaultPrice.HasValue && option.DefaultPrice.Value > 0 ? 
                option.DefaultPrice.Value.ToCurrency(CurrencySymbol) : CurrencySymbol;
            _tfPrice.Input = option.Price.HasValue && option.Price.Value > 0 ?  option.Price.Value.ToString() : string.Empty;
            _tfDescription.Input = option.OptionDescription;
        }

        protected override void OnStart()
        {
            base.OnStart();

            _btnClose.Click += DialogButtonClick;
            _btnSave.Click += DialogButtonClick;
        }

        protected override void OnStop()
        {
            base.OnStop();

            _btnClose.Click -= DialogButtonClick;
            _btnSave.Click -= DialogButtonClick;
        }

        /// <summary>
        /// The positive button is remapped to the custom Save button, which takes its label and
        /// listener; other buttons keep the standard behaviour.
        /// </summary>
        public override void SetButton(int whichButton, ICharSequence text, IDialogInterfaceOnClickListener listener)
        {
            if (whichButton == (int)DialogButtonType.Positive)
            {
                _btnSave.SetText(text, TextView.BufferType.Normal);
                _positiveButtonListener = listener;
            }
            else
            {
                base.SetButton(whichButton, text, listener);
            }
        }

        /// <summary>
        /// The dialog is dismissed first for both buttons. Save looks up the option on the shared
        /// appraisal by category id and id, rather than editing the object passed to SetOption. An
        /// empty price becomes null, and text such as "250" is parsed to 250. The positive listener
        /// is called even when the lookup finds no option.
        /// </summary>
        private void DialogButtonClick(object sender, EventArgs e)
        {
            Dismiss();

            var view = sender as View;
            var id = view.Id;

            switch (id)
            {
                case Resource.Id.BtnSave:
                    VehicleOptionType option = AppraisalInstance.Instance.GetOption(Option.VehicleOptionTypeCategoryId, Option.Id);

                    if (option != null)
                    {
                        option.OptionDescription = _tfDescription.Input;
                        option.Price = string.IsNullOrEmpty(_tfPrice.Input)? (double?)null : double.Parse(_tfPrice.Input);
                    }

                    _positiveButtonListener?.OnClick(this, (int)DialogButtonType.Positive);
                    break;
            }
        }
        #endregion
    }
}
