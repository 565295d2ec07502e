/*
 * Lists the inclusions of an appraisal, each row with a checked or unchecked icon, a name and a
 * description. An inclusion record holds only the id of a vehicle inclusion. The adapter therefore
 * keeps the vehicle inclusion list and, on each bind, looks up the name by that id. It then passes
 * the name and the record to the view holder's two-argument LoadData.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SupplierInclusionItemViewHolder : BaseViewHolder<AppraisalInclusion>
    {
        private readonly ImageButton _btnCheck;
        private readonly AndroidTextView _lblName;
        private readonly AndroidTextView _lblDescription;

        public SupplierInclusionItemViewHolder(View itemView) : base(itemView)
        {
            _btnCheck = itemView.FindViewById<ImageButton>(Resource.Id.btn_check);
            _lblName = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_name);
            _lblDescription = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_description);
        }

        /// Overload to take in as additional parameter the inclusion name.
        public void LoadData(string inclusionName, AppraisalInclusion inclusion)
        {
            // The base LoadData sets the icon and description first, then the name label is
            // filled; the one-argument form on its own leaves the name label unchanged.
            LoadData(inclusion);
            _lblName.Text = inclusionName;
        }

        public override void LoadData(AppraisalInclusion inclusion)
        {
            // chec status and set drawable
            _btnCheck.SetImageResource(inclusion.IsIncluded ? Resource.Drawable.ic_check : Resource.Drawable.ic_uncheck);
            _lblDescription.Text = inclusion.Description;
        }
    }

    public class SupplierInclusionAdapter : BaseRecyclerAdapter<SupplierInclusionItemViewHolder, AppraisalInclusion>
    {
        /// <summary>
        /// Lookup table from vehicle inclusion id to its description, which is shown as the row's
        /// name.
        /// </summary>
        private readonly List<VehicleInclusion> _inclusionList;

        public SupplierInclusionAdapter(List<AppraisalInclusion> dataSource, List<VehicleInclusion> inclusionList, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
            _inclusionList = inclusionList;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // setting the tag to the position.
            holder.ItemView.Tag = position;

            // Positions past the end of the data, or a null data list, leave the row as it is.
            if (DataSource == null || DataSource.Count <= position)
            {
                return;
            }

            if (!(holder is SupplierInclusionItemViewHolder viewHolder))
            {
                return;
            }

            // Find scans the list in order and takes the first match; an id with no entry, for
            // example VehicleInclusionId 7 with no inclusion 7, gives an empty name.
            var inclusion = _inclusionList.Find(vehicleInclusion => vehicleInclusion.Id == DataSource[position].VehicleInclusionId);
            var inclusionName = inclusion != null ? inclusion.Description : "";
            viewHolder.LoadData(inclusionName, DataSource[position]);
        }
    }
}
