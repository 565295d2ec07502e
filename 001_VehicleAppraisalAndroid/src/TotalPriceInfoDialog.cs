/*
 * A read-only dialog that summarises the appraisal's price adjustments: exterior and interior
 * condition costs, inclusions, options, other value and the total. InitializeDialog sets the
 * localized titles, finds the six fields and disables them. UpdateData then fills the fields from
 * AppraisalInstance, so it must run after the dialog view is initialised, or the fields are still
 * null. Amounts are formatted with ToCurrency and the dialog's CurrencySymbol.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class TotalPriceInfoDialog : BaseDialog
    {
        /// <summary>
        /// Six display fields, assigned in InitializeDialog and filled by UpdateData.
        /// </summary>
        AndroidTextField tfExterior;
        AndroidTextField tfInterior;
        AndroidTextField tfInclusion;
        AndroidTextField tfOption;
        AndroidTextField tfOther;
        AndroidTextField tfTotal;

        protected override int DialogLayoutResId => Resource.Layout.custom_total_price_info;

        protected TotalPriceInfoDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public TotalPriceInfoDialog(Context context) : base(context) { }
        public TotalPriceInfoDialog(Context context, int theme) : base(context, theme) { }

        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitleTotalPriceInfo).Text = StringResources.DialogTitleTotalPrices;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitleExteriorTotalPrice).Text = StringResources.LabelExteriorTotalPrice;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitleInteriorTotalPrice).Text = StringResources.LabelInteriorTotalPrice;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitleInclusionTotalPrice).Text = StringResources.LabelInclusionTotalPrice;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitleOptionTotalPrice).Text = StringResources.LabelOptionTotalPrice;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitleTotalPrice).Text = StringResources.LabelTotalPrice;
            tfExterior = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfExteriorTotalPrice);
            tfInterior = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfInteriorTotalPrice);
            tfInclusion = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfInclusionTotalPrice);
            tfOption = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfOptionTotalPrice);
            tfOther = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfOtherTotalPrice);
            tfTotal = dialogView.FindViewById<AndroidTextField>(Resource.Id.tfTotalTotalPrice);
            // Disabled so the values can be read but not edited.
            tfExterior.Enabled = false;
            tfInterior.Enabled = false;
            tfInclusion.Enabled = false;
            tfOption.Enabled = false;
            tfOther.Enabled = false;
            tfTotal.Enabled = false;
            // A bold font sets the total apart from the component amounts.
            tfTotal.InputView.Typeface = FontUtil.LoadFont(Context, FontUtil.BOLD);

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnSaveTotalPriceInfo);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnCloseTotalPriceInfo);
        }

        public void UpdateData()
        {
            // Condition costs are negated so they display as deductions; for example, an exterior
            // cost of 1200 is passed to ToCurrency as -1200.
            tfExterior.Input = (-1 * AppraisalInstance.Instance.TotalExteriorConditionCost).ToCurrency(CurrencySymbol);
            tfInterior.Input = (-1 * AppraisalInstance.Instance.TotalInteriorConditionCost).ToCurrency(CurrencySymbol);
            // Inclusion, option and other values are shown with their stored sign.
            tfInclusion.Input = (AppraisalInstance.Instance.TotalInclusionCost).ToCurrency(CurrencySymbol);
            tfOption.Input = AppraisalInstance.Instance.TotalOptionCost.ToCurrency(CurrencySymbol);
            tfOther.Input = AppraisalInstance.Instance.OtherValue.ToCurrency(CurrencySymbol);
            // The total comes from CalculateAdjustmentValue, not from adding the fields shown
            // above.
            tfTotal.Input = AppraisalInstance.Instance.CalculateAdjustmentValue().ToCurrency(CurrencySymbol);
        }
    }
}
