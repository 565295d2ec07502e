using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Edits the price and note of one inclusion of the appraisal. The edit goes into the copy held
    /// in Inclusion, which the page swaps into its list when the positive button is pressed.
    /// </summary>
    public class InclusionDialog : BaseDialog
    {
        private TextView _tvTitle;
        private AndroidTextField _tfPrice;
        private AndroidTextArea _tfDescription;

        protected override int DialogLayoutResId => Resource.Layout.dialog_inclusion;

        public VehicleInclusion Inclusion { get; private set; }

        protected InclusionDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public InclusionDialog(Context context) : base(context)
        {
        }

        public InclusionDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            _tvTitle = dialogView.FindViewById<TextView>(Resource.Id.TvTitle);

            _tfPrice = dialogView.FindViewById<AndroidTextField>(Resource.Id.TfPrice);
            _tfPrice.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            _tfPrice.ImeAction = global::Android.Views.InputMethods.ImeAction.Next;

            _tfDescription = dialogView.FindViewById<AndroidTextArea>(Resource.Id.TfDescription);
            _tfDescription.InputView.SetFilters(new[] { new InputFilterLengthFilter(256) });
            _tfDescription.ImeAction = global::Android.Views.InputMethods.ImeAction.Done;

            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.BtnClose);
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.BtnSave);
            _btnPositive.Text = StringResources.ButtonSave;
        }

        /// <summary>
        /// Refills every field, so the dialog shows exactly the given inclusion. A null inclusion
        /// leaves the form empty and nothing is saved.
        /// </summary>
        public void SetInclusion(VehicleInclusion inclusion)
        {
            Inclusion = inclusion;

            _tvTitle.Text = inclusion?.Description ?? StringResources.DialogTitleInclusion;
            // A positive default price is offered as the hint; otherwise the bare currency symbol.
            _tfPrice.Hint = inclusion?.DefaultPrice > 0 ? inclusion.DefaultPrice.Value.ToCurrency(CurrencySymbol) : CurrencySymbol;
            // Zero or no price leaves the field empty, so saving it stores null rather than zero.
            _tfPrice.Input = inclusion?.Price > 0 ? inclusion.Price.Value.ToString() : string.Empty;
            _tfDescription.Input = inclusion?.InclusionDescription ?? string.Empty;
        }

        /// <summary>
        /// The positive button writes the fields into Inclusion before the listener runs, so the
        /// page reads the edited values.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context, null);

            var view = sender as View;
            if (view != null && _btnPositive != null && view.Id == _btnPositive.Id && Inclusion != null)
            {
                // Empty or unreadable text clears the price.
                Inclusion.Price = double.TryParse(_tfPrice.Input, out var price) ? price : (double?)null;
                Inclusion.InclusionDescription = _tfDescription.Input;
            }

            base.DialogButtonClick(sender, e);
        }
    }
}
