/*
 * Finds the three text views of one damage row once, in the constructor, and fills them from an
 * AppraisalDamage each time LoadData is called.
 */
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class DamageSummaryItemViewHolder : BaseViewHolder<AppraisalDamage>
    {
        private readonly TextView _tvDamageType;
        private readonly TextView _tvDescription;
        private readonly TextView _tvCost;

        public DamageSummaryItemViewHolder(View view) : base(view)
        {
            _tvDamageType = view.FindViewById<TextView>(Resource.Id.tvDamageType);
            _tvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            _tvCost = view.FindViewById<TextView>(Resource.Id.tvCost);
        }

        public override void LoadData(AppraisalDamage damage)
        {
            _tvDamageType.Text = damage.DamageType;
            _tvDescription.Text = damage.Description;
            // The cost is negated before formatting, so a damage with Cost 250 is shown as
            // ToCurrency of -250 with the base CurrencySymbol.
            _tvCost.Text = (-damage.Cost).ToCurrency(CurrencySymbol);
        }
    }
}
