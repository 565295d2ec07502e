/*
 * Category adapter that supplies only a constructor and inherits everything else from
 * BaseRecyclerAdapter, typed to OptionTypeCategoryItemViewHolder rows.
 */
using System.Collections.Generic;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class OptionTypeCategoryAdapter : BaseRecyclerAdapter<OptionTypeCategoryItemViewHolder, VehicleOptionTypeCategory>
    {
        public OptionTypeCategoryAdapter(List<VehicleOptionTypeCategory> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
