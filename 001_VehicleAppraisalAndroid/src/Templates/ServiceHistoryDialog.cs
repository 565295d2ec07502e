using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Templates
{
    /// <summary>
    /// One job of the vehicle's workshop history: date, repair order, description, odometer and
    /// invoice amount.
    /// </summary>
    public class ServiceHistoryItemViewHolder : BaseViewHolder<ServiceHistory>
    {
        private readonly AndroidTextView _tvDate;
        private readonly AndroidTextView _tvRepairOrderNo;
        private readonly AndroidTextView _tvDescription;
        private readonly AndroidTextView _tvOdometer;
        private readonly AndroidTextView _tvInvoiceAmount;

        public ServiceHistoryItemViewHolder(View view) : base(view)
        {
            _tvDate = view.FindViewById<AndroidTextView>(Resource.Id.tvDate);
            _tvRepairOrderNo = view.FindViewById<AndroidTextView>(Resource.Id.tvNumber);
            _tvDescription = view.FindViewById<AndroidTextView>(Resource.Id.tvDescription);
            _tvOdometer = view.FindViewById<AndroidTextView>(Resource.Id.tvOdometer);
            _tvInvoiceAmount = view.FindViewById<AndroidTextView>(Resource.Id.tvTotalAmount);
        }

        public override void LoadData(ServiceHistory data)
        {
            _tvDate.Text = data.Date.ToShortDateString();
            // The numbers arrive as doubles but are whole values, so no decimals are shown.
            _tvRepairOrderNo.Text = data.RepairOrderNumber.ToString("F0");
            _tvDescription.Text = data.Description;
            _tvOdometer.Text = data.Odometer.ToString("N0");
            _tvInvoiceAmount.Text = data.InvoiceAmt.ToString("N2");
        }
    }

    /// <summary>
    /// Workshop history rows; an empty history shows one placeholder row.
    /// </summary>
    public class ServiceHistoryAdapter : BaseRecyclerAdapter<ServiceHistoryItemViewHolder, ServiceHistory>
    {
        public override int ItemCount => DataSource != null && DataSource.Count > 0 ? DataSource.Count : 1;

        public ServiceHistoryAdapter(List<ServiceHistory> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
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

            return Resource.Layout.recycler_service_history_empty;
        }
    }

    /// <summary>
    /// Read-only list of the service history held in AppraisalInstance.Instance.ServiceHistoryResults.
    /// </summary>
    public class ServiceHistoryDialog : BaseDialog
    {
        private AndroidRecyclerView _rvServiceHistory;
        private ServiceHistoryAdapter _adapter;

        protected override int DialogLayoutResId => Resource.Layout.dialog_service_history;

        protected ServiceHistoryDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ServiceHistoryDialog(Context context) : base(context)
        {
        }

        public ServiceHistoryDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            // The list is read once here; the host fills it before the dialog is created.
            List<ServiceHistory> histories = AppraisalInstance.Instance.ServiceHistoryResults;
            _adapter = new ServiceHistoryAdapter(histories, Resource.Layout.recycler_service_history_item);

            _rvServiceHistory = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rvServiceHistory);
            _rvServiceHistory.LayoutType = RecyclerViewType.ListVertical;
            _rvServiceHistory.HasFixedSize = true;
            _rvServiceHistory.SetAdapter(_adapter);

            // Above five rows the list is held at 300dp and scrolls inside the dialog.
            if (histories?.Count > 5)
            {
                var layoutParams = _rvServiceHistory.LayoutParameters;
                layoutParams.Height = new PixelConverter(Context).FromDp(300);
                _rvServiceHistory.LayoutParameters = layoutParams;
            }

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.ButtonServiceHistory;

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }
    }
}
