/*
 * Shows a dialog that lists past appraisals through an AppraisalAdapter which starts with an empty
 * list. InitializeDialog binds the labels, buttons and list view once. LoadData then replaces the
 * adapter's rows in place and notifies it, so the same adapter instance serves every load and
 * shows its empty-state row until data arrives.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class AppraisalHistoryDialog: BaseDialog
    {
        private AndroidRecyclerView _appraisalHistoriesView;
        private AppraisalAdapter _adapter;
        private AndroidTextViewHeavy _tvTitle;
        private MenuShareBusiness _menuShareBusiness;
        public AppraisalHistoryDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override int DialogLayoutResId => Resource.Layout.dialog_appraisal_history;

        protected override void InitializeDialog(View dialogView)
        {
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);

            _btnPositive.Text = StringResources.ButtonOk;
            _tvTitle = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_title);
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_label_customer_name).Text = StringResources.LabelCustomerName;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_label_rego).Text = StringResources.LabelRego;

            // The adapter is created with an empty list so it renders the empty-state row before
            // LoadData is called.
            _adapter = new AppraisalAdapter(new List<AppraisalSearchResult>(), Resource.Layout.appraisal_search_item);
            _appraisalHistoriesView = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.recyclerview_appraisal_histories);
            _appraisalHistoriesView.LayoutType = RecyclerViewType.ListVertical;
            _appraisalHistoriesView.Scrollable = false;
            _appraisalHistoriesView.SetAdapter(_adapter);
        }

        public void LoadData(List<AppraisalSearchResult> data, MenuShareBusiness menuShareBusiness)
        {
            _menuShareBusiness = menuShareBusiness;
            // Clearing before adding makes each call a full replacement rather than an append:
            // after two loads of 3 and then 5 results, the list holds 5.
            _adapter.DataSource?.Clear();
            _adapter.DataSource?.AddRange(data);
            _adapter.CurrencySymbol = CurrencySymbol;
            _adapter.NotifyDataSetChanged();
        }
    }
}
