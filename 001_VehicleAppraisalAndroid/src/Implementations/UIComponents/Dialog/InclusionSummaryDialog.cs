/*
 * Shows a summary list of appraisal inclusions, titled with the inclusion total label, with the
 * total inclusion cost read from AppraisalInstance. InitializeDialog finds the views and attaches
 * an empty adapter. SetData then fills the adapter's own list in place, so it must be called after
 * InitializeDialog. A list longer than five items is fixed at a 300 dp height.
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
    public class InclusionSummaryDialog : BaseDialog
    {
        private AndroidTextViewHeavy _tvTitle;
        private AndroidRecyclerView _rvInclusion;
        private InclusionSummaryAdapter _adapter;
        private AndroidTextViewHeavy _tvTotalAmount;

        protected override int DialogLayoutResId => Resource.Layout.guiAppraisalInclusionSummaryDialog;

        public InclusionSummaryDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_ok);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.iv_close);
            _tvTitle = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_title);

            // The list view is looked up under the rv_exclude id of this layout.
            _rvInclusion = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_exclude);
            _rvInclusion.LayoutType = RecyclerViewType.ListVertical;
            _rvInclusion.HasFixedSize = true;
            _adapter = new InclusionSummaryAdapter(new List<AppraisalInclusionSummary>(), Resource.Layout.guiclaim_item_inclusion_summary);
            _rvInclusion.SetAdapter(_adapter);

            var tvTotal = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_total);
            tvTotal.Text = StringResources.LabelTotal.ToUpper();
            _tvTotalAmount = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_total_amount);
        }

        public void SetData(List<AppraisalInclusionSummary> inclusions)
        {
            _tvTitle.Text = StringResources.LabelInclusionTotalPrice;
            // Unlike the damage total, this amount is formatted as stored, without negation.
            _tvTotalAmount.Text = AppraisalInstance.Instance.TotalInclusionCost.ToCurrency(CurrencySymbol);

            // Null inclusions still update the title and total but leave the list rows unchanged.
            if (inclusions == null)
            {
                return;
            }

            _adapter.CurrencySymbol = CurrencySymbol;
            _adapter.DataSource.Clear();
            _adapter.DataSource.AddRange(inclusions);
            _adapter.NotifyDataSetChanged();

            // More than five rows fix the list height at 300 dp, converted to pixels. Nothing
            // resets the height if a later call has fewer rows.
            if (inclusions.Count > 5)
            {
                ViewGroup.LayoutParams layoutParams = _rvInclusion.LayoutParameters;
                layoutParams.Height = new PixelConverter(this.Context).FromDp(300);

                _rvInclusion.LayoutParameters = layoutParams;
            }
        }
    }
}
