/*
 * Lists appraisal options, each row with a name and a description. An option record holds only an
 * option type id. The adapter therefore keeps the list of vehicle option types and, on each bind,
 * takes the matching type's description as the name. It passes that name and the record to the
 * view holder's two-argument LoadData.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SupplierOptionItemViewHolder : BaseViewHolder<AppraisalOption>
    {
        private AndroidTextView _lblName;
        private AndroidTextView _lblDescription;

        public SupplierOptionItemViewHolder(View itemView) : base(itemView)
        {
            _lblName = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_name);
            _lblDescription = itemView.FindViewById<AndroidTextView>(Resource.Id.lbl_description);
        }

        public void LoadData(string name, AppraisalOption data)
        {
            // The description is set first by the base LoadData, then the name; the one-argument
            // form leaves the name label unchanged.
            LoadData(data);
            _lblName.Text = name;
        }

        public override void LoadData(AppraisalOption data)
        {
            _lblDescription.Text = data.Description;
        }
    }

    public class SupplierOptionAdapter : BaseRecyclerAdapter<SupplierOptionItemViewHolder, AppraisalOption>
    {
        /// <summary>
        /// Lookup table from option type id to its description, which is shown as the row's name.
        /// </summary>
        private List<VehicleOptionType> _optionList;

        public SupplierOptionAdapter(List<AppraisalOption> dataSource, List<VehicleOptionType> optionList, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
            _optionList = optionList;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // setting the tag to the position.
            holder.ItemView.Tag = position;

            // A null data list or a position past its end leaves the row's previous content in
            // place.
            if (DataSource != null && DataSource.Count > position)
            {
                var viewHolder = holder as SupplierOptionItemViewHolder;

                // The first type with a matching id is used; an OptionTypeId with no entry gives
                // an empty name.
                var option = _optionList.Find(obj => obj.Id == DataSource[position].OptionTypeId);
                var optionName = option != null ? option.Description : "";

                viewHolder.LoadData(optionName, DataSource[position]);
            }
        }
    }
}
