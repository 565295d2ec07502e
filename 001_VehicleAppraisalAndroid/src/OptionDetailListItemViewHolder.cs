/*
 * Draws one option category as an upper-case title above a nested vertical list of that category's
 * options. Each holder builds its own OptionDetailAdapter once in the constructor. On each bind it
 * refills that adapter's list in place and refreshes it. The Adapter instance therefore stays the
 * same across rebinds, and the parent adapter can keep its click subscription on it.
 */
using System;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class OptionDetailListItemViewHolder : BaseViewHolder<VehicleOptionTypeCategory>
    {
        #region View Components
        public readonly ImageButton _btnCheck;
        readonly AndroidTextView _tvOptionTypeCategory;
        readonly AndroidRecyclerView _rvOptionDetail;
        public OptionDetailAdapter Adapter { get; private set; }
        #endregion

        public OptionDetailListItemViewHolder(View view) : base(view)
        {
            _tvOptionTypeCategory = view.FindViewById<AndroidTextView>(Resource.Id.tv_option_type_category);
            _rvOptionDetail = view.FindViewById<AndroidRecyclerView>(Resource.Id.rv_option_detail);

            Adapter = new OptionDetailAdapter(new System.Collections.Generic.List<VehicleOptionType>(), Resource.Layout.recyclerview_optiondetail);
            _rvOptionDetail.LayoutType = RecyclerViewType.ListVertical;
            _rvOptionDetail.HasFixedSize = true;
            // The nested list is set up once here, not in LoadData, because the holder is reused
            // for many categories.
            _rvOptionDetail.SetItemSpacing(0, 8, 8, 0, 16);
            _rvOptionDetail.SetAdapter(Adapter);
        }

        public override void LoadData(VehicleOptionTypeCategory data)
        {
            _tvOptionTypeCategory.Text = data.Description.ToUpper();

            // The symbol is passed down before the refresh, so the nested rows format prices with
            // it.
            Adapter.CurrencySymbol = CurrencySymbol;
            // The list is cleared before AddRange because the holder is recycled. Without it, the
            // previous category's options would stay in the list.
            Adapter.DataSource.Clear();
            Adapter.DataSource.AddRange(data.OptionTypeList);
            Adapter.NotifyDataSetChanged();
        }
    }
}
