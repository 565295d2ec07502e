/*
 * Shows a list of supplier condition entries, each row giving a condition name and its value. The
 * adapter only passes its list and row layout on to the shared base recycler adapter. The view
 * holder looks up its two labels once, when the row view is built, so each LoadData call just sets
 * their text.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SupplierConditionItemViewHolder : BaseViewHolder<SupplierConditionDisplay>
    {
        private AndroidTextView _lblName;
        private AndroidTextView _lblDescription;

        public SupplierConditionItemViewHolder(View itemView) : base(itemView)
        {
            _lblName = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_name);
            _lblDescription = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_description);
        }

        public override void LoadData(SupplierConditionDisplay data)
        {
            _lblName.Text = data.ConditionName;
            _lblDescription.Text = data.ConditionValue;
        }
    }

    public class SupplierConditionAdapter : BaseRecyclerAdapter<SupplierConditionItemViewHolder, SupplierConditionDisplay>
    {
        public SupplierConditionAdapter(List<SupplierConditionDisplay> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
