using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// A customer or organisation search result: id, name and first address. The selected row is
    /// drawn in the highlight colour.
    /// </summary>
    public class SearchCustomerItemViewHolder : BaseViewHolder<Customer>
    {
        private readonly AndroidTextView _tvCustomerId;
        private readonly AndroidTextView _tvCustomerName;
        private readonly AndroidTextView _tvAddress;

        public SearchCustomerItemViewHolder(View view) : base(view)
        {
            _tvCustomerId = view.FindViewById<AndroidTextView>(Resource.Id.tvCustomerId);
            _tvCustomerName = view.FindViewById<AndroidTextView>(Resource.Id.tvCustomerName);
            _tvAddress = view.FindViewById<AndroidTextView>(Resource.Id.tvAddress);
        }

        public override void LoadData(Customer data)
        {
            // Styling is set in both states because a rebound row keeps its last colour.
            var color = ColorUtil.GetColor(ItemView.Context, data.IsSelected ? Resource.Color.bottom_bar_text_selected : Resource.Color.appTextColor);
            _tvCustomerId.SetTextColor(color);
            _tvCustomerName.SetTextColor(color);
            _tvAddress.SetTextColor(color);

            _tvCustomerId.Text = data.CustomerId?.ToString() ?? string.Empty;
            // An organisation carries its name in CustomerName, a person in the given name and
            // surname.
            _tvCustomerName.Text = !string.IsNullOrEmpty(data.CustomerName)
                ? data.CustomerName
                : string.Format("{0} {1}", data.GivenName, data.Surname).Trim();
            _tvAddress.Text = data.Address;
        }
    }

    /// <summary>
    /// Search results with a single selection. An empty list shows one placeholder row.
    /// </summary>
    public class SearchCustomerAdapter : BaseRecyclerAdapter<SearchCustomerItemViewHolder, Customer>
    {
        public override int ItemCount => DataSource != null && DataSource.Count > 0 ? DataSource.Count : 1;

        public SearchCustomerAdapter(List<Customer> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.OnCreateViewHolder(parent, viewType);
            }

            // For the placeholder the view type is the layout id from GetItemViewType.
            var view = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
            return new InsightEmptyViewHolder(view);
        }

        public override int GetItemViewType(int position)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.GetItemViewType(position);
            }

            return Resource.Layout.recycler_customer_empty;
        }

        /// <summary>
        /// Leaves only the row at position selected; AppraisalInstance.SelectedCustomer reads this
        /// flag.
        /// </summary>
        public void SetCustomerSelected(int position)
        {
            for (int i = 0; i < DataSource.Count; i++)
            {
                DataSource[i].IsSelected = i == position;
            }

            NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// Lists the customers held in AppraisalInstance.Instance.CustomerSearchResults and marks the
    /// tapped one selected; the host saves the selection when the positive button is pressed.
    /// </summary>
    public class SearchCustomerGridDialog : BaseDialog
    {
        private AndroidRecyclerView _rvCustomer;
        private SearchCustomerAdapter _adapter;

        protected override int DialogLayoutResId => Resource.Layout.dialog_search_customer_grid;

        protected SearchCustomerGridDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SearchCustomerGridDialog(Context context) : base(context)
        {
        }

        public SearchCustomerGridDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            // The adapter shares the result list, so selecting a row marks the stored customer.
            List<Customer> customers = AppraisalInstance.Instance.CustomerSearchResults;
            _adapter = new SearchCustomerAdapter(customers, Resource.Layout.recycler_customer_item);

            _rvCustomer = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rvCustomer);
            _rvCustomer.LayoutType = RecyclerViewType.ListVertical;
            _rvCustomer.HasFixedSize = true;
            _rvCustomer.SetAdapter(_adapter);

            // Above five rows the list is held at 300dp and scrolls inside the dialog.
            if (customers?.Count > 5)
            {
                var layoutParams = _rvCustomer.LayoutParameters;
                layoutParams.Height = new PixelConverter(Context).FromDp(300);
                _rvCustomer.LayoutParameters = layoutParams;
            }

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.LabelResults;

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _adapter.ItemClicked += CustomerItemClick;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _adapter.ItemClicked -= CustomerItemClick;
        }

        private void CustomerItemClick(object sender, ItemClickEventArgs<Customer> e)
        {
            _adapter.SetCustomerSelected(e.Position);
        }
    }
}
