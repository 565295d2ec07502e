/*
 * Drives an insights dashboard that filters appraisal records by date range, location,
 * salesperson, valuer, appraiser, make and model. It fetches matching insights through
 * InsightsShareBusiness and shows them as four status doughnut charts, a status percentage line
 * and a result list. Startup runs in stages: InitializeFragment loads locations, requests users
 * and calls GetMake, and the user-list success response fills the dropdowns, binds state, sets
 * _completedInit and runs the first report. Each filter handler ends in RunInsightReport, whose
 * asynchronous result arrives in OnResponseSuccess or OnResponseFailed and replaces
 * _allAppraisalInsights before charts and grid are redrawn. Chart toggles only refilter the
 * already-fetched list on the device, and OnResume and OnPause attach and detach the same set of
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Android.Implementations.UIComponents.Chart;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;
using VehicleAppraisal.Share.Localization;
using Button = Android.Widget.Button;

namespace VehicleAppraisal.Android
{
    [RootScreen]
    public class InsightsFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        /// <summary>
        /// Start and end of the reporting window. Both default to today, which matches the Day
        /// option that _selectedDateOption starts on. After init they are copied from the pickers
        /// only in DateField_TextChanged, and a null in either one blocks RunInsightReport and
        /// Email_Click and shows a required-date error instead.
        /// </summary>
        private DateTime? _dateStart = DateTime.Today;
        private DateTime? _dateEnd = DateTime.Today;
        /// <summary>
        /// Status id shared by the pending and valued charts. The two are told apart only by
        /// CustomerOfferPrice: a status-1 insight with a null, zero or negative offer counts as
        /// pending, and one with a positive offer counts as valued.
        /// </summary>
        private readonly int _inProgressStatusId = 1;
        /// <summary>
        /// Filled from the user-list response; the valuer, salesperson and appraiser dropdown lists
        /// are each derived from it by role flag.
        /// </summary>
        private List<User> _allUsers = new List<User>();
        /// <summary>
        /// Insights from the last report response. Charts, percentages and the grid are all
        /// computed from this list, and it is replaced with an empty list whenever the response
        /// carries no insights or the request fails.
        /// </summary>
        private List<AppraisalInsight> _allAppraisalInsights = new List<AppraisalInsight>();


        private AndroidTextView _lblDashboard;
        private AndroidTextView _lblFavourites;
        private AndroidTextView _lblAllReports;
        private AndroidTextView _lblLocation;
        private AndroidTextView _lblMake;
        private AndroidTextView _lblModel;
        private AutoCompleteSmallTextField _ddMake;
        private AutoCompleteSmallTextField _ddModel;
        private AndroidSmallTextField _ddLocation;
        private DropDownField _ddSalesperson;
        private DropDownField _ddValuer;
        private DropDownField _ddAppraiser;
        /// <summary>
        /// Saved dropdown positions that BindRoleDropdowns writes back after the view is rebuilt.
        /// Position 0 is the inserted "All" entry unless a list already held an item with that
        /// name, and UpdateFilterSummary treats position 0 as no filter.
        /// </summary>
        private int _selectedLocationIndex;
        private int selectedSalespersonIndex;
        private int selectedValuerIndex;
        private int selectedAppraiserIndex;
        private int _selectedMakeIndex;
        private int _selectedModelIndex;
        private View _vDateRange;
        private Button _btnDay;
        private Button _btnWeek;
        private Button _btnMonth;
        private Button _btnCustomDate;
        private DateTextField _dateStartPicker;
        private DateTextField _dateEndPicker;
        private StateChangeableDoughnutSeries _wonChart;
        private StateChangeableDoughnutSeries _pendingChart;
        private StateChangeableDoughnutSeries _valuedChart;
        private StateChangeableDoughnutSeries _lostChart;
        /// <summary>
        /// Chart selections kept across OnPause so RefreshCharts can reapply them to the new series
        /// objects. All start true, so every status is counted and listed at first.
        /// </summary>
        private bool _isWonChartSelected = true;
        private bool _isPendingChartSelected = true;
        private bool _isValuedChartSelected = true;
        private bool _isLostChartSelected = true;
        private Button _btnWon;
        private Button _btnPending;
        private Button _btnValued;
        private Button _btnLost;
        private HorizontalChartView _totalChart;
        private AndroidTextView _lblStatus;
        /// <summary>
        /// Pairs each chart series with its toggle button so RefreshChartButtonsColor can colour
        /// every button from its series state without a separate lookup.
        /// </summary>
        private Dictionary<StateChangeableDoughnutSeries, Button> _chartsAndButtonsMap;
        private AndroidTextView _lblFilters;
        private AndroidRecyclerView _rvInsights;
        private InsightsAdapter _adapter;
        private Button _btnEmail;
        private Appraisal _appraisalResponse;

        /// <summary>
        /// Locations offered by the location picker. IsIncluded marks the ones sent as a filter and
        /// listed in the summary, and a confirmed location dialog replaces the whole list.
        /// </summary>
        public List<Location> Locations;

        /// <summary>
        /// Raw make and family options from the filter response; _makes and _models are both
        /// derived from it, so neither list is built until it arrives.
        /// </summary>
        private List<InsightFilterOption> _filterOptions;
        private List<InsightFilterOption> _models;
        private List<InsightFilterOption> _makes;
        private List<User> _valuers;
        private List<User> _salespeople;
        private List<User> _appraisers;
        private DateOption _selectedDateOption = DateOption.Day;

        private InsightsShareBusiness _shareBusiness;

        /// <summary>
        /// Gates every user-facing handler so changes made by code while binding, such as writing
        /// picker dates, do not send reports. It is set only after BindData has run, either in the
        /// user-list response or in OnResume.
        /// </summary>
        private bool _completedInit;
        /// <summary>
        /// Blocks overlapping insight requests. RunInsightReport raises it and both the success and
        /// failure handlers for the insights tag lower it.
        /// </summary>
        private bool _gettingLatestInsights;
        /// <summary>
        /// Set once users have loaded. When the view is rebuilt, InitializeFragment then reuses the
        /// kept lists instead of requesting them again, and OnResume rebinds the views.
        /// </summary>
        private bool _haveCachedData;
        private AppDialogFragment _locationDialogFragment;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_insights;

        /// <summary>
        /// Looks up every view, sets the localized labels and builds the four doughnut charts in
        /// code. The fields it assigns are used without null checks by every later method.
        /// </summary>
        protected override void BindControls(View rootView)
        {

            //toolbar
            _lblDashboard = rootView.FindViewById<AndroidTextView>(Resource.Id.lblDashboard);
            _lblDashboard.Text = StringResources.LabelDashboard;

            //main menu
            _lblFavourites = rootView.FindViewById<AndroidTextView>(Resource.Id.lblFavourites);
            _lblFavourites.Text = StringResources.LabelFavourites;
            _lblAllReports = rootView.FindViewById<AndroidTextView>(Resource.Id.lblAllReports);
            _lblAllReports.Text = StringResources.LabelAllReports;

            _lblLocation = rootView.FindViewById<AndroidTextView>(Resource.Id.lblLocation);
            _lblLocation.Text = StringResources.LabelLocation.ToUpper();
            _ddLocation = rootView.FindViewById<AndroidSmallTextField>(Resource.Id.ddLocation);
            _ddLocation.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;
            // The location field acts as a button: Location_Click opens a location dialog instead
            // of taking typed input, and InitLocation later disables it for everyone but report
            // managers.
            _ddLocation.Clickable = true;

            _lblMake = rootView.FindViewById<AndroidTextView>(Resource.Id.lblMake);
            _lblMake.Text = StringResources.LabelMake.ToUpper();
            _ddMake = rootView.FindViewById<AutoCompleteSmallTextField>(Resource.Id.ddMake);

            _lblModel = rootView.FindViewById<AndroidTextView>(Resource.Id.lblModel);
            _lblModel.Text = StringResources.LabelFamily.ToUpper();
            _ddModel = rootView.FindViewById<AutoCompleteSmallTextField>(Resource.Id.ddModel);

            var lblSalesperson = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSalesperson);
            lblSalesperson.Text = StringResources.LabelSalesperson.ToUpper();
            _ddSalesperson = rootView.FindViewById<DropDownField>(Resource.Id.ddSalesperson);

            var lblValuer = rootView.FindViewById<AndroidTextView>(Resource.Id.lblValuer);
            lblValuer.Text = StringResources.LabelValuer.ToUpper();
            _ddValuer = rootView.FindViewById<DropDownField>(Resource.Id.ddValuer);

            var lblAppraiser = rootView.FindViewById<AndroidTextView>(Resource.Id.lblAppraiser);
            lblAppraiser.Text = StringResources.LabelAppraiser.ToUpper();
            _ddAppraiser = rootView.FindViewById<DropDownField>(Resource.Id.ddAppraiser);

            //date range
            _btnDay = rootView.FindViewById<Button>(Resource.Id.btnDay);
            _btnDay.Text = StringResources.LabelDay.ToUpper();
            _btnWeek = rootView.FindViewById<Button>(Resource.Id.btnWeek);
            _btnWeek.Text = StringResources.LabelWeek.ToUpper();
            _btnMonth = rootView.FindViewById<Button>(Resource.Id.btnMonth);
            _btnMonth.Text = StringResources.LabelMonth.ToUpper();
            _btnCustomDate = rootView.FindViewById<Button>(Resource.Id.btnCustomDate);
            _btnCustomDate.Text = StringResources.LabelCustomDate.ToUpper();

            _vDateRange = rootView.FindViewById(Resource.Id.vDateRange);
            // The custom start and end pickers stay hidden until UpdateDateRange sees the Custom
            // Date option.
            _vDateRange.Visibility = ViewStates.Gone;

            var lblStartDate = rootView.FindViewById<AndroidTextView>(Resource.Id.lblStartDate);
            lblStartDate.Text = StringResources.LabelInsightDateFrom;
            _dateStartPicker = rootView.FindViewById<DateTextField>(Resource.Id.dateStartPicker);

            var lblEndDate = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEndDate);
            lblEndDate.Text = StringResources.LabelInsightDateTo;
            _dateEndPicker = rootView.FindViewById<DateTextField>(Resource.Id.dateEndPicker);

            //total status chart
            _lblStatus = rootView.FindViewById<AndroidTextView>(Resource.Id.lblStatus);
            _lblStatus.Text = "Status - Won: 0%; Lost: 0%; Pending: 0%; Valued: 0%";

            // Each status gets its own single-series chart. The series Id is the status id that
            // RefreshCharts, RefreshInsightGrid and the request builders match against
            // InsightStatusId.
            var chartWon = new StateChangeableDoughnutChartView(Context, ColorUtil.GetColor(Context, Resource.Color.green), true);
            _wonChart = new StateChangeableDoughnutSeries(true) { Id = 2 };
            chartWon.Series.Add(_wonChart);
            rootView.FindViewById<ViewGroup>(Resource.Id.totalChart).AddView(chartWon);

            var chartValued = new StateChangeableDoughnutChartView(Context, ColorUtil.GetColor(Context, Resource.Color.blue), true);
            // Valued and pending both take id 1, the in-progress status, so both series count
            // status-1 insights and split them by offer price.
            _valuedChart = new StateChangeableDoughnutSeries(true) { Id = 1 };
            chartValued.Series.Add(_valuedChart);
            rootView.FindViewById<ViewGroup>(Resource.Id.valuedChart).AddView(chartValued);

            var chartPending = new StateChangeableDoughnutChartView(Context, ColorUtil.GetColor(Context, Resource.Color.orange), true);
            _pendingChart = new StateChangeableDoughnutSeries(true) { Id = _inProgressStatusId };
            chartPending.Series.Add(_pendingChart);
            rootView.FindViewById<ViewGroup>(Resource.Id.pendingChart).AddView(chartPending);

            var chartLost = new StateChangeableDoughnutChartView(Context, ColorUtil.GetColor(Context, Resource.Color.brown), true);
            _lostChart = new StateChangeableDoughnutSeries(true) { Id = 3 };
            chartLost.Series.Add(_lostChart);
            rootView.FindViewById<ViewGroup>(Resource.Id.lostChart).AddView(chartLost);

            _btnWon = rootView.FindViewById<Button>(Resource.Id.btnWon);
            _btnWon.Text = StringResources.ButtonWon;
            _btnPending = rootView.FindViewById<Button>(Resource.Id.btnPending);
            _btnPending.Text = StringResources.ButtonPending;
            _btnValued = rootView.FindViewById<Button>(Resource.Id.btnValued);
            _btnValued.Text = StringResources.ButtonValued;
            _btnLost = rootView.FindViewById<Button>(Resource.Id.btnLost);
            _btnLost.Text = StringResources.ButtonLost;

            // Keys are the series objects, so lookups work by reference to the series created just
            // above.
            _chartsAndButtonsMap = new Dictionary<StateChangeableDoughnutSeries, Button>
            {
                { _wonChart, _btnWon },
                { _pendingChart, _btnPending },
                { _valuedChart, _btnValued },
                { _lostChart, _btnLost }
            };

            //results
            var lblResults = rootView.FindViewById<AndroidTextView>(Resource.Id.lblResults);
            lblResults.Text = StringResources.LabelResults;

            _lblFilters = rootView.FindViewById<AndroidTextView>(Resource.Id.lblFilters);

            _rvInsights = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvFilteredData);
            _rvInsights.LayoutType = RecyclerViewType.ListVertical;
            _rvInsights.Scrollable = false;

            _btnEmail = rootView.FindViewById<Button>(Resource.Id.btnEmail);
            _btnEmail.Text = StringResources.ButtonEmail;
        }

        /// <summary>
        /// Async void: each await hands control back to the framework before the loads finish, and
        /// the rest of setup happens in response callbacks. On a first load it reads locations from
        /// local storage, requests users and calls GetMake. When _haveCachedData is already set it
        /// only rebuilds the dropdown adapters from the kept lists, and OnResume then rebinds the
        /// views.
        /// </summary>
        protected override async void InitializeFragment()
        {
            // Tablets show results in a two-column grid and phones in a single vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvInsights.LayoutType = RecyclerViewType.Grid;
                _rvInsights.SpanCount = 2;
            }
            else
            {
                _rvInsights.LayoutType = RecyclerViewType.ListVertical;
            }

            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.InsightsPage, false);

            _shareBusiness = new InsightsShareBusiness(this);

            // Cleared before any async work so handlers ignore events until binding has finished
            // again.
            _completedInit = false;

            _adapter =
                new InsightsAdapter(new List<AppraisalInsight>(), Resource.Layout.adapter_insights_logged_in);
            // The currency symbol comes from app storage, with an empty string when none is
            // stored.
            _adapter.CurrencySymbol = AppStorage.GetValue(AppConstants.StorageKeySettingCurrencySymbol, "");
            _adapter.IsTablet = CompatibilityUtil.IsTablet(Context);
            _rvInsights.SetAdapter(_adapter);

            if (!_haveCachedData)
            {
                Locations = await DatabaseStorage.GetAll<Location>();
                await _shareBusiness.RequestAllUsers();
                await _shareBusiness.GetMake();
            }

            else
            {
                ResetDateButtonsColor();
                InitRoleDropdowns();
            }

        }

        /// <summary>
        /// Pushes saved state into the views in order: dropdown positions, picker dates and the
        /// highlighted date button, chart selections and counts, button colours, then the filtered
        /// grid. It is called only while _completedInit is still false, so the picker and dropdown
        /// changes it makes send no reports.
        /// </summary>
        private void BindData()
        {
            BindRoleDropdowns();

            BindDateRange();

            RefreshCharts();

            RefreshChartButtonsColor();

            RefreshInsightGrid();
        }

        /// <summary>
        /// Recomputes the count for each status from _allAppraisalInsights and gives each chart its
        /// count against the rest. Example: 10 insights with 3 won give SetNumberData(3, 7) on the
        /// won chart and a ratio of 0.3, shown as 30 in the label.
        /// </summary>
        private void RefreshCharts()
        {
            // Selection flags are applied first because they come from the saved fields, not from
            // the series, after the view is rebuilt.
            _wonChart.IsSelected = _isWonChartSelected;
            _pendingChart.IsSelected = _isPendingChartSelected;
            _valuedChart.IsSelected = _isValuedChartSelected;
            _lostChart.IsSelected = _isLostChartSelected;

            var total = _allAppraisalInsights.Count;

            if (total == 0)
            {
                // With no insights each chart gets 0 against 1, so it draws an empty ring and the
                // label shows zeros instead of dividing by zero.
                _wonChart.SetNumberData(0, 1);
                _pendingChart.SetNumberData(0, 1);
                _valuedChart.SetNumberData(0, 1);
                _lostChart.SetNumberData(0, 1);

                _lblStatus.Text = "Status- Won: 0%; Lost: 0%; Pending: 0%; Valued: 0%";
            }

            else
            {
                var wonTotal = _allAppraisalInsights.Count(appraisal => appraisal.InsightStatusId == _wonChart.Id);
                // Pending and valued both match status 1. A missing offer is read as 0, so pending
                // takes offers of 0 or less and valued takes positive offers, and no status-1
                // insight is counted twice.
                var pendingTotal = _allAppraisalInsights.Count(appraisal => appraisal.InsightStatusId == _pendingChart.Id && (appraisal.CustomerOfferPrice ?? 0) <= 0);
                var valuedTotal = _allAppraisalInsights.Count(appraisal => appraisal.InsightStatusId == _valuedChart.Id && appraisal.CustomerOfferPrice > 0);
                var lostTotal = _allAppraisalInsights.Count(appraisal => appraisal.InsightStatusId == _lostChart.Id);

                // Cast to float before dividing; integer division would give 0 for every status
                // short of 100 percent.
                float wonPercentage = ((float)wonTotal) / total;
                float valuedPercentage = ((float)valuedTotal) / total;
                float pendingPercentage = ((float)pendingTotal) / total;
                float lostPercentage = ((float)lostTotal) / total;

                // Each ratio is rounded to two decimals before scaling, so 1 of 3 becomes 0.33 and
                // shows as about 33. Because each status is rounded on its own and insights with
                // other status ids are not counted, the four values need not add up to 100.
                _lblStatus.Text = string.Format(
                    "Status- Won: {0}%; Lost: {1}%; Pending: {2}%; Valued: {3}%", (float)Math.Round(wonPercentage, 2) * 100, (float)Math.Round(lostPercentage, 2) * 100, (float)Math.Round(pendingPercentage, 2) * 100, (float)Math.Round(valuedPercentage, 2) * 100);

                _wonChart.SetNumberData(wonTotal, total - wonTotal);
                _pendingChart.SetNumberData(pendingTotal, total - pendingTotal);
                _valuedChart.SetNumberData(valuedTotal, total - valuedTotal);
                _lostChart.SetNumberData(lostTotal, total - lostTotal);


            }


        }

        /// <summary>
        /// Selected charts get blue buttons and unselected ones grey, read from each series'
        /// IsSelected.
        /// </summary>
        private void RefreshChartButtonsColor()
        {
            foreach (var chart in _chartsAndButtonsMap.Keys)
            {
                if (chart.IsSelected)
                {
                    SetSelectedToggleableButtonColor(_chartsAndButtonsMap[chart]);
                }

                else
                {
                    ResetToggleableButtonsColor(_chartsAndButtonsMap[chart]);
                }
            }
        }

        private void ResetToggleableButtonsColor(params Button[] buttons)
        {
            var colorVal = ColorUtil.GetColor(Context, Resource.Color.grey);

            foreach (var button in buttons)
            {
                button.SetBackgroundColor(colorVal);
            }
        }

        /// <summary>
        /// Rebuilds the adapters for the location, role and make dropdowns from the current data
        /// without setting positions; BindRoleDropdowns sets those afterwards.
        /// </summary>
        private void InitRoleDropdowns()
        {
            InitLocation();
            InitSalespeople();
            InitAppraisers();
            InitValuers();
            InitMakes();
        }

        /// <summary>
        /// Restores the saved positions, rebuilds models for the chosen make, and finally locks the
        /// current user's own role dropdown, so that lock overrides any saved position for that
        /// dropdown.
        /// </summary>
        private void BindRoleDropdowns()
        {
            BindSalesperson();
            BindAppraiser();
            BindValuer();
            BindMakes();
            SetHighestRoleDropdownDisabled();
        }

        /// <summary>
        /// Dates come from the saved fields rather than being recomputed from the option, so a
        /// custom range survives the view being rebuilt.
        /// </summary>
        private void BindDateRange()
        {
            _dateStartPicker.Date = _dateStart;
            _dateEndPicker.Date = _dateEnd;

            var dateOptionButton = GetSelectedDateButton(_selectedDateOption);
            SetSelectedDateButton(dateOptionButton);
        }

        /// <summary>
        /// Maps the saved option to its button; an option outside the four known values throws.
        /// </summary>
        private Button GetSelectedDateButton(DateOption dateOption)
        {
            switch (dateOption)
            {
                case DateOption.Day:
                    return _btnDay;
                case DateOption.Week:
                    return _btnWeek;
                case DateOption.Month:
                    return _btnMonth;
                case DateOption.CustomDate:
                    return _btnCustomDate;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dateOption), @"Invalid date option.");
            }
        }

        /// <summary>
        /// Builds the list only when it is missing or empty, so a kept list and its saved position
        /// survive a rebuilt view. An "All" entry is inserted at the top unless a valuer already
        /// has that display name, and the selection resets to it. The adapter is reapplied on every
        /// call.
        /// </summary>
        private void InitValuers()
        {
            if (_valuers == null || _valuers.Count == 0)
            {
                _valuers = _allUsers.Where(user => user.IsValuer).ToList();
                var containsValuerAll = _valuers.Any(valuer => valuer.FullName == Resources.GetString(Resource.String.label_all));
                if (!containsValuerAll)
                {
                    _valuers.Insert(0, new User { FullName = Resources.GetString(Resource.String.label_all) });
                }

                selectedValuerIndex = 0;
            }
            _ddValuer.SetAdapter(_valuers.ToList<IDropDownItem>());
        }

        private void BindValuer()
        {
            _ddValuer.SelectedItemPosition = selectedValuerIndex;
        }

        private void InitSalespeople()
        {
            // Same rule as InitValuers, filtered by the salesperson flag.
            if (_salespeople == null || _salespeople.Count == 0)
            {
                _salespeople = _allUsers.Where(user => user.IsSalesperson).ToList();
                var containSalespersonAll = _salespeople.Any(salesperson => salesperson.FullName == Resources.GetString(Resource.String.label_all));
                if (!containSalespersonAll)
                {
                    _salespeople.Insert(0, new User() { FullName = Resources.GetString(Resource.String.label_all) });
                }

                selectedSalespersonIndex = 0;
            }

            _ddSalesperson.SetAdapter(_salespeople.ToList<IDropDownItem>());
        }

        /// <summary>
        /// Disables the location field by default (SetHighestRoleDropdownDisabled enables it again
        /// for report managers) and marks the current user's default location as included, showing
        /// its title in the field.
        /// </summary>
        private void InitLocation()
        {
            _ddLocation.Enabled = false;
            if (Locations != null || Locations.Count > 0)
            {
                var existLocations = Locations.FirstOrDefault(local => local.LocationId == AndroidApp.Instance.CurrentUser.DefaultLocationId);

                if (existLocations != null)
                {
                    existLocations.IsIncluded = true;
                    _ddLocation.Input = existLocations.GetDropDownTitle();
                }

            }
        }

        private void BindSalesperson()
        {
            _ddSalesperson.SelectedItemPosition = selectedSalespersonIndex;
        }

        private void InitAppraisers()
        {
            // Same rule as InitValuers, filtered by the appraiser flag.
            if (_appraisers == null || _appraisers.Count == 0)
            {
                _appraisers = _allUsers.Where(user => user.IsAppraiser).ToList();
                var containAppraiserAll = _appraisers.Any(appraiser => appraiser.FullName == Resources.GetString(Resource.String.label_all));
                if (!containAppraiserAll)
                {
                    _appraisers.Insert(0, new User() { FullName = Resources.GetString(Resource.String.label_all) });
                }

                selectedAppraiserIndex = 0;
            }
            _ddAppraiser.SetAdapter(_appraisers.ToList<IDropDownItem>());
        }

        private void BindAppraiser()
        {
            _ddAppraiser.SelectedItemPosition = selectedAppraiserIndex;
        }

        /// <summary>
        /// Does nothing until filter options have arrived. It then builds one entry per MakeId from
        /// the first option with that id, drops entries with an empty make name, and adds an "All"
        /// entry at the top unless one exists, matched without regard to case. The list is built
        /// only once while it is non-empty.
        /// </summary>
        private void InitMakes()
        {

            if (_filterOptions != null && _filterOptions.Count > 0)
            {

                if (_makes == null || _makes.Count == 0)
                {
                    _makes = _filterOptions.GroupBy(g => g.MakeId).Select(s => s.FirstOrDefault()).ToList();
                    _makes = _makes.Select(s => new InsightFilterOption()
                    {
                        MakeId = s.MakeId,
                        Filter = s.Make,
                    }).Where(m => !string.IsNullOrEmpty(m.Filter)).ToList();
                    var containMakeALlItem = _makes.Any(m => m.Filter.Equals(Resources.GetString(Resource.String.label_all), StringComparison.OrdinalIgnoreCase));
                    if (!containMakeALlItem)
                    {
                        _makes.Insert(0, new InsightFilterOption() { Filter = Resources.GetString(Resource.String.label_all) });
                    }
                    _selectedMakeIndex = 0;
                }

                _ddMake.SetAdapter(_makes.ToList<IDropDownItem>());
            }
        }

        /// <summary>
        /// The model list depends on the chosen make, so it is rebuilt whenever the make position
        /// is applied.
        /// </summary>
        private void BindMakes()
        {
            _ddMake.SelectedItemPosition = _selectedMakeIndex;
            InitModels();
            BindModels();
        }

        /// <summary>
        /// Unlike makes, the model list is rebuilt from every filter option on each call, and the
        /// selected model always resets to 0. Example: with make position 2 chosen, only families
        /// whose MakeId equals _makes[2].MakeId are kept, plus the "All" entry at the top.
        /// </summary>
        private void InitModels()
        {
            if (_filterOptions != null && _filterOptions.Count > 0)
            {
                _models = _filterOptions.Select(s => new InsightFilterOption()
                {
                    MakeId = s.MakeId,
                    Family = s.Family,
                    Filter = s.Family
                }).ToList();


                _models = _models.Where(m => !string.IsNullOrEmpty(m.Filter)).ToList();

                var isContainsAll = _models.Any(m => m.Filter.Equals(Resources.GetString(Resource.String.label_all), StringComparison.OrdinalIgnoreCase));
                if (!isContainsAll)
                {
                    _models.Insert(0, new InsightFilterOption { Filter = Resources.GetString(Resource.String.label_all) });
                }

                if (_selectedMakeIndex > 0)
                {
                    // This filter reads _makes by _selectedMakeIndex, so that index must already
                    // hold the new make before this method runs.
                    _models = _models.Where(model => model.MakeId == _makes[_selectedMakeIndex].MakeId || model.Filter.Equals(Resources.GetString(Resource.String.label_all))).ToList();
                }

                _selectedModelIndex = 0;
                _ddModel.SetAdapter(_models.ToList<IDropDownItem>());
            }
        }

        private void BindModels()
        {
            _ddModel.SelectedItemPosition = _selectedModelIndex;
        }

        /// <summary>
        /// Report managers keep every user dropdown open and get the location field enabled. For
        /// everyone else the first matching role, checked in the order valuer, appraiser,
        /// salesperson, pins that dropdown to the current user and disables it, so at most one
        /// dropdown is locked. When the username is not in the list, the dropdown falls back to
        /// position 0.
        /// </summary>
        private void SetHighestRoleDropdownDisabled()
        {
            var user = AppInstance.CurrentUser;
            if (user.IsReportManager)
            {
                _ddLocation.Enabled = true;
                return;
            }

            if (user.IsValuer)
            {
                var currentUserIndex = _valuers.FindIndex(valuer => valuer.Username == user.Username);

                _ddValuer.SelectedItemPosition = currentUserIndex != -1 ? currentUserIndex : 0;
                _ddValuer.Enabled = false;


                return;
            }

            if (user.IsAppraiser)
            {
                var currentUserIndex = _appraisers.FindIndex(appraiser => appraiser.Username == user.Username);

                _ddAppraiser.SelectedItemPosition = currentUserIndex != -1 ? currentUserIndex : 0;
                _ddAppraiser.Enabled = false;


                return;
            }


            if (user.IsSalesperson)
            {

                var currentUserIndex = _salespeople.FindIndex(salesperson => salesperson.Username == user.Username);

                _ddSalesperson.SelectedItemPosition = currentUserIndex != -1 ? currentUserIndex : 0;
                _ddSalesperson.Enabled = false;
            }
        }

        /// <summary>
        /// Attaches every handler; OnPause removes the same set. A handler added here without its
        /// removal there would be attached again on each resume and run several times per event.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);

            //insight grid listeners
            _adapter.ItemClicked += Insight_ItemClicked;
            _adapter.ItemLongClicked += Insight_ItemLongClicked;

            //date range option listeners
            _btnDay.Click += DateOption_Click;
            _btnWeek.Click += DateOption_Click;
            _btnMonth.Click += DateOption_Click;
            _btnCustomDate.Click += DateOption_Click;

            _dateStartPicker.InputView.TextChanged += DateField_TextChanged;
            _dateEndPicker.InputView.TextChanged += DateField_TextChanged;

            _ddLocation.Click += Location_Click;

            //dropdown listeners
            _ddSalesperson.ItemClick += UserDropDown_ItemClick;
            _ddValuer.ItemClick += UserDropDown_ItemClick;
            _ddAppraiser.ItemClick += UserDropDown_ItemClick;

            _ddMake.ItemClick += UserDropDown_ItemClick;
            _ddModel.ItemClick += UserDropDown_ItemClick;

            //chart listeners
            _wonChart.OnChartStateChanged += OnChartStateChanged;
            _pendingChart.OnChartStateChanged += OnChartStateChanged;
            _valuedChart.OnChartStateChanged += OnChartStateChanged;
            _lostChart.OnChartStateChanged += OnChartStateChanged;

            //chart button listeners
            _btnWon.Click += ChartButton_Click;
            _btnPending.Click += ChartButton_Click;
            _btnValued.Click += ChartButton_Click;
            _btnLost.Click += ChartButton_Click;

            _btnEmail.Click += Email_Click;

            // When returning with data already loaded, views are rebound here and reports are
            // enabled; on the first load this happens in the user-list response instead.
            if (_haveCachedData)
            {
                BindData();
                _completedInit = true;
            }
        }


        public override void OnPause()
        {
            base.OnPause();

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);

            //insight grid listeners
            _adapter.ItemClicked -= Insight_ItemClicked;
            _adapter.ItemLongClicked -= Insight_ItemLongClicked;

            //date range option listeners
            _btnDay.Click -= DateOption_Click;
            _btnWeek.Click -= DateOption_Click;
            _btnMonth.Click -= DateOption_Click;
            _btnCustomDate.Click -= DateOption_Click;

            _dateStartPicker.InputView.TextChanged -= DateField_TextChanged;
            _dateEndPicker.InputView.TextChanged -= DateField_TextChanged;

            _ddLocation.Click -= Location_Click;

            //dropdown listeners
            _ddSalesperson.ItemClick -= UserDropDown_ItemClick;
            _ddValuer.ItemClick -= UserDropDown_ItemClick;
            _ddAppraiser.ItemClick -= UserDropDown_ItemClick;

            _ddMake.ItemClick -= UserDropDown_ItemClick;
            _ddModel.ItemClick -= UserDropDown_ItemClick;

            //chart listeners
            _wonChart.OnChartStateChanged -= OnChartStateChanged;
            _pendingChart.OnChartStateChanged -= OnChartStateChanged;
            _valuedChart.OnChartStateChanged -= OnChartStateChanged;
            _lostChart.OnChartStateChanged -= OnChartStateChanged;

            //chart button listeners
            _btnWon.Click -= ChartButton_Click;
            _btnPending.Click -= ChartButton_Click;
            _btnValued.Click -= ChartButton_Click;
            _btnLost.Click -= ChartButton_Click;

            _btnEmail.Click -= Email_Click;


            // Chart selections are saved so RefreshCharts can restore them after the view is
            // rebuilt.
            _isWonChartSelected = _wonChart.IsSelected;
            _isPendingChartSelected = _pendingChart.IsSelected;
            _isValuedChartSelected = _valuedChart.IsSelected;
            _isLostChartSelected = _lostChart.IsSelected;
        }

        /// <summary>
        /// Sends the device's Android ID with the appraisal request; the result arrives in
        /// OnResponseSuccess under ServiceGetAppraisalInInsightsTag.
        /// </summary>
        private async void Insight_ItemClicked(object sender, ItemClickEventArgs<AppraisalInsight> e)
        {
            string androidId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId);
            await _shareBusiness.RequestAppraisal(e.Data.Id, androidId);

        }

        /// <summary>
        /// A long press opens the dialer with the insight's mobile number filled in; an empty
        /// number does nothing.
        /// </summary>
        private void Insight_ItemLongClicked(object sender, ItemClickEventArgs<AppraisalInsight> e)
        {
            var phoneNumber = e.Data.Mobile;

            if (string.IsNullOrEmpty(phoneNumber))
            {
                return;
            }

            var intent = new Intent(Intent.ActionDial, global::Android.Net.Uri.Parse("tel:" + phoneNumber));

            StartActivity(intent);
        }

        /// <summary>
        /// Highlights the button, stores the option, then recomputes the dates. UpdateDateRange
        /// reads _selectedDateOption, so the option must be stored before it runs.
        /// </summary>
        private void DateOption_Click(object sender, EventArgs e)
        {
            var dateOptionButton = sender as Button;
            SetSelectedDateButton(dateOptionButton);

            _selectedDateOption = GetSelectedDateOption(dateOptionButton);

            UpdateDateRange();
        }

        private void SetSelectedDateButton(Button dateButton)
        {
            ResetDateButtonsColor();

            SetSelectedToggleableButtonColor(dateButton);
        }

        private void SetSelectedToggleableButtonColor(Button dateButton)
        {
            var colorVal = ColorUtil.GetColor(Context, Resource.Color.blue);
            dateButton.SetBackgroundColor(colorVal);
        }

        private void ResetDateButtonsColor()
        {
            ResetToggleableButtonsColor(_btnDay, _btnWeek, _btnMonth, _btnCustomDate);
        }

        private DateOption GetSelectedDateOption(Button dateButton)
        {
            if (dateButton == _btnDay)
            {
                return DateOption.Day;
            }

            if (dateButton == _btnWeek)
            {
                return DateOption.Week;
            }

            if (dateButton == _btnMonth)
            {
                return DateOption.Month;
            }

            if (dateButton == _btnCustomDate)
            {
                return DateOption.CustomDate;
            }

            return DateOption.Day;
        }

        /// <summary>
        /// Sets picker dates for the preset ranges, counted back from today and including today:
        /// Week starts 6 days back for 7 days, and Month starts 29 days back for 30. Custom Date
        /// leaves the pickers as they are and only shows them. Presets run the report here; custom
        /// ranges run it from DateField_TextChanged instead.
        /// </summary>
        private void UpdateDateRange()
        {
            // Clears any required-date errors from an earlier attempt before new dates are
            // written.
            _dateStartPicker.Error = null;
            _dateEndPicker.Error = null;
            switch (_selectedDateOption)
            {
                case DateOption.Day:
                    _dateStartPicker.Date = DateTime.Today;
                    _dateEndPicker.Date = DateTime.Today;
                    break;
                case DateOption.Week:
                    _dateStartPicker.Date = DateTime.Today.AddDays(-6);
                    _dateEndPicker.Date = DateTime.Today;
                    break;
                case DateOption.Month:
                    _dateStartPicker.Date = DateTime.Today.AddDays(-29);
                    _dateEndPicker.Date = DateTime.Today;
                    break;
            }

            _vDateRange.Visibility = _selectedDateOption == DateOption.CustomDate ? ViewStates.Visible : ViewStates.Gone;

            // Skipped before init so that binding the date buttons sends no requests.
            if (_completedInit && _selectedDateOption != DateOption.CustomDate)
            {
                RunInsightReport();
            }
        }

        /// <summary>
        /// Sends an insight request built from the current dropdown positions and the included
        /// locations. It does nothing while a request is already in flight, and when a date is
        /// missing it marks the empty picker instead. The status list always holds the won, pending
        /// and lost ids; pending and valued share id 1, so this covers all four charts, and chart
        /// toggles later filter the result on the device.
        /// </summary>
        private async void RunInsightReport()
        {
            if (_dateStart.HasValue && _dateEnd.HasValue && !_gettingLatestInsights)
            {   
                UpdateFilterSummary();
                // The in-flight flag is raised only when start is on or before end.
                _gettingLatestInsights =  DateTime.Compare(_dateStart.Value, _dateEnd.Value) <= 0;
                

                var filteredStatuses = new List<int>();
                filteredStatuses.Add(_wonChart.Id);
                filteredStatuses.Add(_pendingChart.Id);
                filteredStatuses.Add(_lostChart.Id);

                // Only locations marked IsIncluded, by InitLocation or by the location dialog, are
                // sent.
                var locations =
                    Locations.Where(l => l.IsIncluded)
                        .Select(s => s.LocationId).ToList();

                // Each dropdown's current position indexes its list, and the ?. operators give
                // null when a list has not been built yet. At position 0 the request carries the
                // "All" entry's fields, which its initializer leaves unset.
                await _shareBusiness.RequestInsights(_dateStartPicker.Date.Value, _dateEndPicker.Date.Value, _salespeople?[_ddSalesperson.SelectedItemPosition]?.Username,
                    _appraisers?[_ddAppraiser.SelectedItemPosition]?.Username, _valuers?[_ddValuer.SelectedItemPosition]?.Username, filteredStatuses,
                    locations, _makes?[_ddMake.SelectedItemPosition]?.MakeId, _models?[_ddModel.SelectedItemPosition]?.Family);
            }

            else
            {
                if (!_dateStart.HasValue)
                {
                    _dateStartPicker.Error = StringResources.ErrorStartDateRequired;
                }

                if (!_dateEnd.HasValue)
                {
                    _dateEndPicker.Error = StringResources.ErrorEndDateRequired;
                }
            }
        }

        /// <summary>
        /// Builds the filter label from the date option text, the included locations, the dropdown
        /// choices other than "All", and the selected statuses, each followed by "; ". Example:
        /// locations A and B with only Won selected give "&lt;date text&gt;; A; B; Won; ", because
        /// the location part's own trailing "; " is trimmed first.
        /// </summary>
        private void UpdateFilterSummary()
        {


            string date = _shareBusiness.GetDateOptionText(_selectedDateOption);

            string make = _ddMake.SelectedItemPosition > 0 ? _makes[_ddMake.SelectedItemPosition].GetDropDownTitle() : "";

            string model = _ddModel.SelectedItemPosition > 0 ? _models[_ddModel.SelectedItemPosition].GetDropDownTitle() : "";

            string location = Locations.Count(c => c.IsIncluded) > 0 ? string.Concat(Locations.Where(l => l.IsIncluded).Select(s => s.GetDropDownTitle() + "; ")) : "";

            // Removes the last two characters, the separator after the final location, so "A; B; "
            // becomes "A; B".
            location = string.IsNullOrEmpty(location) ? "" : location.Remove(location.Length - 2);

            string salesPerson = _ddSalesperson.SelectedItemPosition > 0 ? _salespeople[_ddSalesperson.SelectedItemPosition].GetDropDownTitle() : "";

            string appraiser = _ddAppraiser.SelectedItemPosition > 0 ? _appraisers[_ddAppraiser.SelectedItemPosition].GetDropDownTitle() : "";

            string valuer = _ddValuer.SelectedItemPosition > 0 ? _valuers[_ddValuer.SelectedItemPosition].GetDropDownTitle() : "";

            string won = _wonChart.IsSelected ? "Won" : "";
            string pending = _pendingChart.IsSelected ? "Pending" : "";
            string valued = _valuedChart.IsSelected ? "Valued" : "";
            string lost = _lostChart.IsSelected ? "Lost" : "";

            string[] filters = { date, location, salesPerson, appraiser, valuer, make, model, won, valued, pending, lost };

            var summary = string.Concat(filters.Where(filter => !string.IsNullOrEmpty(filter)).Select(filter => filter.Trim() + "; "));

            _lblFilters.Text = summary;


        }

        /// <summary>
        /// Copies the picker dates into the fields after init. Only the custom option runs a report
        /// here, because preset changes already run one in UpdateDateRange.
        /// </summary>
        private void DateField_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_completedInit)
            {
                _dateStart = _dateStartPicker.Date;
                _dateEnd = _dateEndPicker.Date;

                if (_selectedDateOption == DateOption.CustomDate)
                {
                    RunInsightReport();
                }
            }


        }

        /// <summary>
        /// Opens the location dialog unless one with that tag is already showing. Its confirmed
        /// result comes back through OnClick(IDialogInterface, int).
        /// </summary>
        private void Location_Click(object sender, EventArgs e)
        {
            if (!CheckVisibleDiaglog(_locationDialogFragment, "LocationOptionDialog"))
            {
                _locationDialogFragment = AppDialogFragment.InitDialogFragment("LocationOptionDialog", "");
                _locationDialogFragment.SetOnButtonClickListener(this);
                ShowDialogFragment(_locationDialogFragment, "LocationOptionDialog");
            }

        }

        /// <summary>
        /// Shared by all five dropdowns. It saves every position, and only when the make has
        /// changed does it rebuild the model list, which resets the model to "All", before running
        /// the report.
        /// </summary>
        private void UserDropDown_ItemClick(object sender, DropDownItemClickEventArgs e)
        {
            if (_completedInit)
            {
                selectedSalespersonIndex = _ddSalesperson.SelectedItemPosition;
                selectedAppraiserIndex = _ddAppraiser.SelectedItemPosition;
                selectedValuerIndex = _ddValuer.SelectedItemPosition;
                _selectedModelIndex = _ddModel.SelectedItemPosition;

                if (_selectedMakeIndex != _ddMake.SelectedItemPosition)
                {
                    _selectedMakeIndex = _ddMake.SelectedItemPosition;
                    InitModels();
                    BindModels();
                }

                RunInsightReport();

            }
        }

        /// <summary>
        /// Chart toggles only refilter the cached insights on the device; no request is sent.
        /// </summary>
        private void OnChartStateChanged(object sender, ChartStateChangedEventArgs e)
        {
            RefreshChartButtonsColor();
            RefreshInsightGrid();
        }

        /// <summary>
        /// Only flips the series state; button colours and the grid are updated in
        /// OnChartStateChanged.
        /// </summary>
        private void ChartButton_Click(object sender, EventArgs e)
        {
            var chartButton = sender as Button;
            var chart = GetMatchingChart(chartButton);
            chart.IsSelected = !chart.IsSelected;
        }


        /// <summary>
        /// A sender that matches no chart button falls back to the won chart.
        /// </summary>
        private StateChangeableDoughnutSeries GetMatchingChart(Button chartButton)
        {
            if (chartButton == _btnWon)
            {
                return _wonChart;
            }

            if (chartButton == _btnPending)
            {
                return _pendingChart;
            }

            if (chartButton == _btnValued)
            {
                return _valuedChart;
            }

            if (chartButton == _btnLost)
            {
                return _lostChart;
            }

            return _wonChart;
        }

        /// <summary>
        /// Emails the current report, with statuses taken from the chart selections. Missing dates
        /// block it the same way as RunInsightReport, but it has no in-flight check, and make and
        /// model come from the saved indexes rather than the live dropdown positions.
        /// </summary>
        private async void Email_Click(object sender, EventArgs e)
        {
            if (_dateStart.HasValue && _dateEnd.HasValue)
            {
                var filteredStatuses = GetSelectedStatusIds();
                var locations =
                    Locations.Where(l => l.IsIncluded)
                        .Select(s => s.LocationId).ToList();


                await _shareBusiness.SendInsights(_dateStartPicker.Date.Value, _dateEndPicker.Date.Value, _salespeople?[_ddSalesperson.SelectedItemPosition]?.Username,
                    _appraisers?[_ddAppraiser.SelectedItemPosition]?.Username, _valuers?[_ddValuer.SelectedItemPosition]?.Username, filteredStatuses,
                    locations, _makes?[_selectedMakeIndex]?.MakeId, _models?[_selectedModelIndex]?.Family);
            }

            else
            {
                if (!_dateStart.HasValue)
                {
                    _dateStartPicker.Error = StringResources.ErrorStartDateRequired;
                }

                if (!_dateEnd.HasValue)
                {
                    _dateEndPicker.Error = StringResources.ErrorEndDateRequired;
                }
            }
        }

        /// <summary>
        /// Pending and valued share the in-progress id, so either one adds it exactly once.
        /// Example: Won and Valued selected give [2, 1]; nothing selected gives an empty list.
        /// </summary>
        private List<int> GetSelectedStatusIds()
        {
            var filteredStatuses = new List<int>();
            if (_wonChart.IsSelected)
            {
                filteredStatuses.Add(_wonChart.Id);
            }
            if (_pendingChart.IsSelected)
            {
                filteredStatuses.Add(_inProgressStatusId);
            }

            else if (_valuedChart.IsSelected)
            {
                filteredStatuses.Add(_inProgressStatusId);
            }

            if (_lostChart.IsSelected)
            {
                filteredStatuses.Add(_lostChart.Id);
            }

            return filteredStatuses;
        }

        /// <summary>
        /// Handles the toolbar back button registered in OnResume.
        /// </summary>
        public void OnClick(View v)
        {
            var id = v.Id;
            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        public void OnBackPressed()
        {
            GoToMainPage();
        }


        /// <summary>
        /// Handles service responses by tag and passes unknown tags to the base class. The progress
        /// dialog is dismissed before any tag is handled.
        /// </summary>
        protected override void OnResponseSuccess(object sender,
            ServiceResponseEventArgs<BaseResponseObject> e)
        {
            DismissProgressDialog();
            var tag = e.Tag;
            switch (tag)
            {
                case ServiceConstants.ServiceInsightsTag:
                    // Clears the in-flight guard so the next filter change can send a new request.
                    _gettingLatestInsights = false;
                    var insightReponseObject = e.ResponseObject as RetrieveInsightsResponseObject;
                    // A null or empty insight list becomes an empty list, so counting and
                    // filtering never meet null.
                    _allAppraisalInsights = insightReponseObject?.Insights?.Count > 0 ? insightReponseObject.Insights : new List<AppraisalInsight>();
                    RefreshCharts();
                    RefreshInsightGrid();
                    break;
                case ServiceConstants.ServiceSendInsightsTag:
                    if (e.ResponseObject.IsSuccess)
                    {
                        ShowInsightsSentDialog();
                    }
                    break;
                // Completes first-time setup: fills the dropdowns, binds all state while
                // _completedInit is still false, then opens the handlers and runs the first
                // report. An empty or missing user list leaves the screen unbound and reports
                // disabled.
                case ServiceConstants.ServiceUserListTag:
                    var userListObject = e.ResponseObject as UserListResponseObject;
                    if (userListObject?.UserList?.Count > 0)
                    {
                        _allUsers = userListObject.UserList;

                        ResetDateButtonsColor();
                        InitRoleDropdowns();

                        _haveCachedData = true;
                        BindData();
                        _completedInit = true;

                        RunInsightReport();
                    }
                    break;

                case ServiceConstants.ServiceGetAppraisalInInsightsTag:
                    var appraisalResponse = e.ResponseObject as AppraisalResponseObject;
                    var appraisalDetail = appraisalResponse?.Appraisal;
                    if (appraisalDetail != null)
                    {
                        // Another user holds the appraisal: it is kept in _appraisalResponse and a
                        // confirmation dialog is shown, and the positive button in OnClick opens
                        // it.
                        if (appraisalResponse.Appraisal.IsLocked)
                        {
                            AppInstance.CurrentUser.IsLockingAppraisal = false;
                            _appraisalResponse = appraisalResponse.Appraisal;
                            ShowDialogLockedAppraisal();
                        }
                        else
                        {
                            // Not locked: the current user is marked as holding the lock, the
                            // appraisal is opened and a soft lock is recorded.
                            AppInstance.CurrentUser.IsLockingAppraisal = true;
                            _shareBusiness.OpenAppraisal(appraisalResponse.Appraisal);
                            AddSoftLock(appraisalResponse.Appraisal);
                        }
                    }

                    break;
                // Filter options arrive in their own response; makes and then models are rebuilt
                // and bound as soon as they do.
                case ServiceConstants.ServiceGetFilterInsightsTag:
                    var filterResponse = e.ResponseObject as FilterDataResponseObject;
                    var filterOptionList = filterResponse?.FilterOptionList;
                    if (filterOptionList != null)
                    {
                        _filterOptions = filterResponse.FilterOptionList;
                        InitMakes();
                        BindMakes();
                    }

                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Builds a soft-lock record for the opened appraisal from the current user, the
        /// registration, the device ID and the device type. A null AppraisalId gives Guid.Empty and
        /// a null third-party id gives 0, and the lock is sent only if at least one of the two is
        /// set.
        /// </summary>
        private async void AddSoftLock(Appraisal appraisal)
        {
            var softLock = new AppraisalSoftLock
            {
                VehicleAppraisalId =
                    appraisal.AppraisalId != null ? new Guid(appraisal.AppraisalId) : Guid.Empty,
                ThirdPartyAppraisalId =
                    appraisal.ThirdPartyAppraisalId ?? 0,
                UserName = AppInstance.CurrentUser.Username,
                RegoNumber = appraisal.Vehicle.RegistrationNumber,
                CreationUserName = AppInstance.CurrentUser.Username,
                CreationTimestamp = DateTime.Now,
                DeviceId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId),
                DeviceType = (int)(CompatibilityUtil.IsTablet(Context) ? DeviceType.Tablet : DeviceType.Phone)
            };
            if (softLock.VehicleAppraisalId != Guid.Empty ||
                softLock.ThirdPartyAppraisalId != 0)
                await _shareBusiness.AddSoftLock(softLock);
        }

        private void ShowDialogLockedAppraisal()
        {
            // This formatted message also serves as the dialog id, and OnClick compares against
            // the same text to recognise the dialog.
            var dialog = AppDialogFragment.InitDialogFragment("ConfirmDialog",
                string.Format(StringResources.DialogMessageLockedAppraisal,
                    _appraisalResponse.LockedByFullName));
            dialog.SetOnButtonClickListener(this);
            dialog.CanceledOnTouchOutside = false;
            dialog.Show(ChildFragmentManager, "ConfirmDialog");
        }

        /// <summary>
        /// Acts only on the positive button. The locked-appraisal dialog is recognised by its id
        /// text and opens the kept appraisal; the location dialog is recognised by its type and
        /// copies its text and location list back before running the report.
        /// </summary>
        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            if (which == (int)DialogButtonType.Positive)
            {
                if (dialog is AppAlertDialog)
                {
                    var mAlertDialog = dialog as AppAlertDialog;
                    if (_appraisalResponse != null && mAlertDialog.dialogId == string.Format(StringResources.DialogMessageLockedAppraisal,
                            _appraisalResponse.LockedByFullName))
                        _shareBusiness.OpenAppraisal(_appraisalResponse);
                }

                if (dialog is LocationDialog)
                {
                    var mLocationDialog = dialog as LocationDialog;
                    _ddLocation.Input = mLocationDialog.LocationContent;
                    Locations = mLocationDialog.Locations;
                    RunInsightReport();
                }
            }
        }

        /// <summary>
        /// Rebuilds the adapter's rows from _allAppraisalInsights with the same status and
        /// offer-price rules as RefreshCharts, keeping insights whose chart is selected. It also
        /// refreshes the filter label and the email button, so every chart toggle updates all three
        /// together.
        /// </summary>
        private void RefreshInsightGrid()
        {
            UpdateFilterSummary();

            _adapter.DataSource.Clear();

            var filteredInsights = _allAppraisalInsights.Where(insight =>
            {

                if (_wonChart.IsSelected && insight.InsightStatusId == _wonChart.Id)
                {
                    return true;
                }

                if (_pendingChart.IsSelected && insight.InsightStatusId == _pendingChart.Id && (insight.CustomerOfferPrice ?? 0) <= 0)
                {
                    return true;
                }

                if (_valuedChart.IsSelected && insight.InsightStatusId == _valuedChart.Id && insight.CustomerOfferPrice > 0)
                {
                    return true;
                }

                if (_lostChart.IsSelected && insight.InsightStatusId == _lostChart.Id)
                {
                    return true;
                }


                return false;
            });

            _adapter.DataSource.AddRange(filteredInsights);
            _adapter.NotifyDataSetChanged();

            UpdateButtonEmailState();
        }

        /// <summary>
        /// Email is enabled only when at least one row is shown.
        /// </summary>
        private void UpdateButtonEmailState()
        {
            _btnEmail.Enabled = _adapter.DataSource?.Count > 0;
        }

        private void ShowInsightsSentDialog()
        {
            var dialog = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.DialogMessageInsightsSent);
            dialog.SetOnButtonClickListener(this);
            dialog.Show(ChildFragmentManager, "AlertDialog");
        }

        /// <summary>
        /// A failed insight request clears the data and draws empty charts and an empty grid so old
        /// results are not left on screen, and it lowers the in-flight guard. Other failures go to
        /// the base class.
        /// </summary>
        protected override void OnResponseFailed(object sender,
            ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            if (tag == ServiceConstants.ServiceInsightsTag)
            {
                DismissProgressDialog();
                _gettingLatestInsights = false;
                _allAppraisalInsights = new List<AppraisalInsight>();
                RefreshCharts();
                RefreshInsightGrid();
            }

            else
            {
                DismissProgressDialog();
                base.OnResponseFailed(sender, e);
            }
        }

        /// <summary>
        /// Always reports no unsaved changes.
        /// </summary>
        protected override bool HasChanges()
        {
            return false;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Returns the activity's requested orientation to Unspecified when this view is torn
            // down.
            Activity.RequestedOrientation = ScreenOrientation.Unspecified;

        }
    }
}
