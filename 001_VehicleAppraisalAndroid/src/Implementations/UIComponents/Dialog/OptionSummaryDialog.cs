/*
 * Shows a summary list of appraisal options, titled with the option total label, with the total
 * option cost taken from AppraisalInstance. InitializeDialog finds the views and attaches an empty
 * adapter. SetData then refills the adapter's own list, so it relies on InitializeDialog having
 * run. Lists with more than five options are fixed at a 300 dp height.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;


namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class OptionSummaryDialog : BaseDialog
    {
        private AndroidTextViewHeavy _tvTitle;
        private AndroidRecyclerView _rvOption;
        private OptionSummaryAdapter _adapter;
        private AndroidTextViewHeavy _tvTotalAmount;

        protected override int DialogLayoutResId => Resource.Layout.guiAppraisalOptionSummaryDialog;

        public OptionSummaryDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_ok);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.iv_close);
            _tvTitle = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_title);

            // The list view lives under the rv_additem id in this layout.
            _rvOption = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_additem);
            _rvOption.LayoutType = RecyclerViewType.ListVertical;
            _rvOption.HasFixedSize = true;
            _adapter = new OptionSummaryAdapter(new List<AppraisalOptionSummary>(),Resource.Layout.guiclaim_item_option_summary);
            _rvOption.SetAdapter(_adapter);

            var tvTotal = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_total);
            tvTotal.Text = StringResources.LabelTotal.ToUpper();
            _tvTotalAmount = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_total_amount);
        }

        public void SetData(List<AppraisalOptionSummary> options)
        {
            _tvTitle.Text = StringResources.LabelOptionTotalPrice;
            // The total is formatted as stored, not negated as in the damage summary.
            _tvTotalAmount.Text = AppraisalInstance.Instance.TotalOptionCost.ToCurrency(CurrencySymbol);

            // A null list still updates the title and total but keeps any rows already shown.
            if (options == null)
            {
                return;
            }

            _adapter.CurrencySymbol = CurrencySymbol;
            _adapter.DataSource.Clear();
            _adapter.DataSource.AddRange(options);
            _adapter.NotifyDataSetChanged();

            // Six or more rows fix the list at 300 dp, converted to pixels. A later call with
            // fewer rows does not undo this.
            if(options.Count > 5)
            {
                ViewGroup.LayoutParams layoutParams = _rvOption.LayoutParameters;
                layoutParams.Height = new PixelConverter(this.Context).FromDp(300);

                _rvOption.LayoutParameters = layoutParams;
            }

        }
    }
}
