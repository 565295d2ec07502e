/*
 * Shows appraisal damages in a list, with an exterior or interior title and a total cost read from
 * the shared AppraisalInstance. InitializeDialog receives the dialog view, finds the title, total
 * and close/OK buttons, and attaches an empty adapter. SetData depends on those fields, so it must
 * run after InitializeDialog. Lists with more than five entries are fixed at a 300 dp height.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class DamageSummaryDialog : BaseDialog
    {
        /// <summary>
        /// Set at construction and used only to pick the title; the isExterior parameter of SetData
        /// picks the amount instead.
        /// </summary>
        private readonly bool _isExterior;
        private AndroidTextViewHeavy _tvTitle;
        private AndroidRecyclerView _rvDamage;
        private DamageSummaryAdapter _adapter;
        private AndroidTextViewHeavy _tvTotalAmount;

        protected override int DialogLayoutResId => Resource.Layout.guiDamageSummaryDialog;

        public DamageSummaryDialog(Context context, int theme, bool isExterior) : base(context, theme)
        {
            _isExterior = isExterior;
        }

        protected override void InitializeDialog(View dialogView)
        {
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_ok);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.iv_close);
            _tvTitle = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_title);

            _rvDamage = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_damage);
            _rvDamage.LayoutType = RecyclerViewType.ListVertical;
            _rvDamage.HasFixedSize = true;
            // The adapter starts empty; SetData fills its DataSource in place instead of creating
            // a new adapter.
            _adapter = new DamageSummaryAdapter(new List<AppraisalDamage>(), Resource.Layout.guiclaim_item_damages_summary);
            _rvDamage.SetAdapter(_adapter);

            var tvTotal = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_total);
            tvTotal.Text = StringResources.LabelTotal.ToUpper();
            _tvTotalAmount = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_total_amount);
        }

        public void SetData(bool isExterior, List<AppraisalDamage> damages)
        {
            _tvTitle.Text = _isExterior ? StringResources.LabelExteriorTotalPrice : StringResources.LabelInteriorTotalPrice;
            var amount = isExterior ? AppraisalInstance.Instance.TotalExteriorConditionCost : AppraisalInstance.Instance.TotalInteriorConditionCost;
            // The total is negated before formatting, so a cost of 150 is passed to ToCurrency as
            // -150.
            _tvTotalAmount.Text = (-amount).ToCurrency(CurrencySymbol);

            // With null damages the title and total are still updated, but the list keeps whatever
            // rows it already had.
            if (damages == null)
            {
                return;
            }
            _adapter.CurrencySymbol = CurrencySymbol;
            _adapter.DataSource.Clear();
            _adapter.DataSource.AddRange(damages);
            _adapter.NotifyDataSetChanged();

            // Six or more rows fix the list at 300 dp, converted to pixels. A later call with
            // fewer rows does not restore the original height.
            if (damages.Count > 5)
            {
                ViewGroup.LayoutParams layoutParams = _rvDamage.LayoutParameters;
                layoutParams.Height = new PixelConverter(this.Context).FromDp(300);

                _rvDamage.LayoutParameters = layoutParams;
            }
        }
    }
}
