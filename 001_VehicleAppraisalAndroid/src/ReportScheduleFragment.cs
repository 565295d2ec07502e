/*
 * Lists the report schedules of a user and opens a details screen to edit one or create a new one.
 * InitializeFragment reloads the toolbar, creates the share business and adapter, and requests the
 * schedules; the tagged replies arrive in OnResponseSuccess, which fills the list or shows an
 * error, and also stores insight type, status and date-option lists in DatabaseStorage when they
 * are not empty. A list tap or the Add button sets _selectedReportSchedule and navigates, and
 * InitScreen reads that field to build the details screen. Click handlers and the toolbar back
 * listener are attached in OnResume and removed in OnPause.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class ReportScheduleFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        private AndroidRecyclerView _rvReportSchedule;
        private ReportScheduleAdapter _adapter;
        private Button _btnAdd;

        private ReportScheduleShareBusiness _shareBusiness;
        /// <summary>
        /// Shared between the click handlers and InitScreen: whatever it holds when navigation
        /// starts is what the details screen edits.
        /// </summary>
        private ReportSchedule _selectedReportSchedule;
        /// <summary>
        /// Stays null when the fragment is created without InitFragment.
        /// </summary>
        private User UserSetup;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_report_schedule;

        /// <summary>
        /// The user is set straight on the new instance, so it lives only as long as this fragment
        /// object.
        /// </summary>
        public static ReportScheduleFragment InitFragment(User user)
        {
            var fragment = new ReportScheduleFragment();
            fragment.UserSetup = user;
            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            _rvReportSchedule = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvReportSchedule);
            _rvReportSchedule.LayoutType = RecyclerViewType.ListVertical;

            _btnAdd = rootView.FindViewById<Button>(Resource.Id.btnAdd);
            _btnAdd.Text = Localization.StringResources.ButtonAddSchedule;
        }

        /// <summary>
        /// This relies on BindControls having already found _rvReportSchedule, since the adapter is
        /// attached to it here.
        /// </summary>
        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.ReportSchedule, false);

            _shareBusiness = new ReportScheduleShareBusiness(this);

            _adapter = new ReportScheduleAdapter(new List<ReportSchedule>(), Resource.Layout.item_report_schedule);
            _rvReportSchedule.SetAdapter(_adapter);

            // The reply is handled by the ServiceReportSchedulesTag case of OnResponseSuccess or
            // OnResponseFailed.
            await _shareBusiness.RequestSchedules();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The toolbar back button is routed to OnClick only while the fragment is resumed, and
            // the listener is cleared in OnPause.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
            _adapter.ItemClicked += ReportScheduleSummaryItemClicked;
            _btnAdd.Click += BtnAddOnClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
            _adapter.ItemClicked -= ReportScheduleSummaryItemClicked;
            _btnAdd.Click -= BtnAddOnClick;
        }

        /// <summary>
        /// The tapped schedule is stored before navigating so InitScreen passes it to the details
        /// screen.
        /// </summary>
        private void ReportScheduleSummaryItemClicked(object sender, ItemClickEventArgs<ReportSchedule> e)
        {
            _selectedReportSchedule = e.Data;
            Navigator.Navigate(InitScreen(ScreenType.ReportScheduleDetails), true);
        }

        /// <summary>
        /// _selectedReportSchedule is cleared, so after a list tap this button still opens the
        /// details for a blank schedule rather than that earlier one.
        /// </summary>
        private void BtnAddOnClick(object sender, System.EventArgs e)
        {
            _selectedReportSchedule = null;
            Navigator.Navigate(InitScreen(ScreenType.ReportScheduleDetails), true);
        }

        /// <summary>
        /// Only the toolbar back button is handled; clicks on any other view do nothing.
        /// </summary>
        public void OnClick(View v)
        {
            int id = v.Id;
            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        /// <summary>
        /// Back, from the toolbar or through IFragmentBackHandler, goes to Home with NavigateAsRoot
        /// instead of a plain Navigate.
        /// </summary>
        public void OnBackPressed()
        {
            Navigator.NavigateAsRoot(InitScreen(ScreenType.Home), true);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceReportSchedulesTag":
                    {
                        DismissProgressDialog();
                        // A null list makes the Count comparison false, so null and empty both
                        // take the error branch.
                        if (e.ResponseObject is ReportSchedulesResponseObject response && response.ReportSchedules?.Count > 0)
                        {
                            _adapter.DataSource.Clear();
                            _adapter.DataSource.AddRange(response.ReportSchedules);
                            _adapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            // Unlike a failed request, an empty reply does not clear the rows
                            // already shown; only the error dialog appears.
                            ShowErrorDialog(Localization.StringResources.LabelEmptyRecord);
                        }
                    }
                    break;
                case "ServiceInsightsTypeListTag":
                    // These lookup lists are saved only when non-empty, and their cases do not
                    // touch the progress dialog.
                    if (e.ResponseObject is InsightTypeListResponseObject insightTypeListResponse &&
                        insightTypeListResponse.TypeList?.Count > 0)
                    {
                        DatabaseStorage.Populate(insightTypeListResponse.TypeList);
                    }
                    break;
                case "ServiceInsightsStatusListTag":
                    if (e.ResponseObject is InsightStatusListResponseObject insightStatusListResponse &&
                        insightStatusListResponse.StatusList?.Count > 0)
                    {
                        DatabaseStorage.Populate(insightStatusListResponse.StatusList);
                    }
                    break;
                case "ServiceInsightsDateOptionsTag":
                    if (e.ResponseObject is InsightDateOptionsResponseObject insightDateOptionsResponse &&
                        insightDateOptionsResponse.DateOptionList?.Count > 0)
                    {
                        DatabaseStorage.Populate(insightDateOptionsResponse.DateOptionList);
                    }
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        private List<ReportSchedule> GetReportSchedulesTest()
        {
            var schedules = new List<ReportSchedule>();
            for (int i = 0; i < 10; i++)
            {
                var schedule = new ReportSchedule();
                schedule.Name = "Schedule " + i;
                schedule.ScheduleType = ScheduleType.Immediately;
                schedule.Time = System.DateTime.Now;
                schedules.Add(schedule);
            }

            return schedules;
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                // A failed schedule request empties the list and is handled as other failures are.
                case "ServiceReportSchedulesTag":
                    DismissProgressDialog();
                    _adapter.DataSource.Clear();
                    _adapter.NotifyDataSetChanged();
                    base.OnResponseFailed(sender, e);
                    break;
                // Failures of the three insight lookups are ignored: no dialog is dismissed and no
                // error is shown.
                case "ServiceInsightsTypeListTag":
                    break;
                case "ServiceInsightsStatusListTag":
                    break;
                case "ServiceInsightsDateOptionsTag":
                    break;
                default:
                    // Any other failure closes the progress dialog before the base handler runs.
                    DismissProgressDialog();
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// With no schedule selected, the details screen opens for a new one, for the signed-in
        /// user when the list was opened without a user.
        /// </summary>
        public override IScreen InitScreen(ScreenType screenType)
        {
            if (screenType == ScreenType.ReportScheduleDetails)
            {
                return ReportScheduleDetailsFragment.InitFragment(_selectedReportSchedule ?? new ReportSchedule(), UserSetup ?? AppInstance.CurrentUser);
            }

            return base.InitScreen(screenType);
        }

        protected override bool HasChanges()
        {
            // Nothing on this list screen is edited, so it always reports no changes.
            return false;
        }
    }
}
