/*
 * Lists supplier conditions as image tiles, one per condition, showing only the first image of
 * each. The adapter passes its list and row layout to the base adapter. The view holder finds its
 * image view once and fills it on each LoadData call.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SupplierImageAdapter : BaseRecyclerAdapter<SupplierImageItemViewHolder, AppraisalCondition>
    {
        public SupplierImageAdapter(List<AppraisalCondition> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }

    public class SupplierImageItemViewHolder : BaseViewHolder<AppraisalCondition>
    {
        private FFImageLoadingView _ivImage;

        public SupplierImageItemViewHolder(View itemView) : base(itemView)
        {
            _ivImage = itemView.FindViewById<FFImageLoadingView>(Resource.Id.iv_image);
        }

        public override void LoadData(AppraisalCondition data)
        {
            // An image loads only when the list exists, is not empty and its first URL is not
            // empty. Otherwise the view is cleared, so a reused row does not keep the previous
            // condition's picture.
            if (data.ConditionImages != null && data.ConditionImages.Count > 0 && !string.IsNullOrEmpty(data.ConditionImages[0].ImageUrl))
            {
                _ivImage.LoadImageUrl(data.ConditionImages[0].ImageUrl);
            }
            else
            {
                _ivImage.SetImageDrawable(null);
            }
        }
    }
}
