/*
 * Edits one report schedule and saves it: the screen offers a repeat (daily, weekly, or monthly on
 * a chosen day), a date range option, salesperson, appraiser and valuer filters, and won, in
 * progress and lost statuses. InitFragment hands in the schedule and the user, BindControls finds
 * the controls, and InitializeFragment either requests the user list, whose answer
 * OnResponseSuccess turns into the role dropdowns, or rebuilds those dropdowns from lists cached
 * by an earlier load. Choices are held in fields (selected indexes, dates, date option, repeat
 * button, selected status buttons) that the click handlers update and BindData writes back into
 * the controls. Handlers are attached in OnResume and detached in OnPause. BtnOkClicked builds a
 * new ReportSchedule from the fields, and the save response navigates back.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Newtonsoft.Json;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Text;

using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using String = VehicleAppraisal.Share.Localization.StringResources;
using Object = Java.Lang.Object;
using BaseBusinessObject = VehicleAppraisal.Share.ServiceConstants;

namespace VehicleAppraisal.Android
{
	public class ReportScheduleDetailsFragment : BaseFragment, View.IOnClickListener
	{
		/// <summary>
		/// Keys of the argument bundle filled by InitFragment and read back in BindControls and
		/// InitializeFragment.
		/// </summary>
		private const string KeyReportId = "KeyReportId";
		private const string KeyReportSchedule = "KeyReportSchedule";
		private const string KeyUserSetup = "KeyUserSetup";

		private AndroidTextView _lblFilters;

		private DropDownField _ddType;
		private DropDownField _ddStatus;
		private DropDownField _ddDate;

		private AndroidRecyclerView _rvInsightReport;

		/// <summary>
		/// The stored range. DateField_TextChanged copies it from the pickers only once
		/// _completedInit is true, and BindDateRange writes it back into them.
		/// </summary>
		private DateTime? _dateStart = DateTime.Today;
		private DateTime? _dateEnd = DateTime.Today;

		private Button _btnOK;

		private View _vDateRange;

		private List<InsightType> _typeList;
		private List<InsightStatus> _statusList;
		private List<InsightDateOption> _dateOptionList;
		/// <summary>
		/// Replaced by the received user list. Each role list is filtered from it.
		/// </summary>
		private List<User> _allUsers = new List<User>();

		private InsightReportAdapter _adapter;

		/// <summary>
		/// Stays Day unless InitializeFragment finds a non-zero DateOption on the schedule.
		/// </summary>
		private DateOption _selectedDateOption = DateOption.Day;

		private int _reportId;

		private InsightsShareBusiness _shareBusiness;

		private LinearLayout _containerDayWeek;
		private LinearLayout _containerDayForMonth;

		private DropDownField _dropDownDay;

		private Button _btnDay;
		private Button _btnWeek;
		private Button _btnMonth;
		private Button _btnDaily;
		private Button _btnWeekly;
		private Button _btnMonthly;
		private Button _btnCustomDate;

		private Button _btnWon;
		private Button _btnInProgress;
		private Button _btnLost;
		/// <summary>
		/// _statusButton holds the three status buttons in a fixed order for repainting.
		/// _statusSelected holds those now chosen, and its order becomes the order of
		/// InsightStatuses on save.
		/// </summary>
		private List<Button> _statusButton = new List<Button>();
		private List<Button> _statusSelected = new List<Button>();

		private DateTextField _dateStartPicker;
		private DateTextField _dateEndPicker;

        /// <summary>
        /// Filtered from _allUsers. Each list gets an "all" entry at position 0 that has only a
        /// FullName, so its Username is null.
        /// </summary>
        List<User> _valuers;
        List<User> _salespeople;
        List<User> _appraisers;

        private DropDownField _ddSalesperson;
        private DropDownField _ddValuer;
        private DropDownField _ddAppraiser;

        /// <summary>
        /// Dropdown positions that BindRoleDropdowns restores. Position 0 is the "all" entry.
        /// </summary>
        int selectedSalespersonIndex = 0;
        int selectedValuerIndex = 0;
        int selectedAppraiserIndex = 0;

        bool _completedInit = false;

        /// <summary>
        /// Set when a non-empty user list has arrived. A later InitializeFragment on the same
        /// instance then reuses the role lists instead of requesting them again.
        /// </summary>
        bool _haveCachedData = false;

        /// <summary>
        /// One of _btnDaily, _btnWeekly or _btnMonthly. On save it decides ScheduleType, and
        /// whether DaysOfMonth is filled.
        /// </summary>
        private Button _btnSelectedRepeat;

        private User userSetup;

        private ReportSchedule _reportSchedule;

        protected override int FragmentLayoutResId
		{
			get { return Resource.Layout.report_schedule_details; }
		}

		/// <summary>
		/// Keeps the objects on the instance and also as JSON in the arguments. The id is stored
		/// separately as an int, and InitializeFragment reads it back into _reportId.
		/// </summary>
		public static ReportScheduleDetailsFragment InitFragment(ReportSchedule reportSchedule, User userSetup)
		{
			var args = new Bundle();
			args.PutInt(KeyReportId, reportSchedule.Id);
			args.PutString(KeyReportSchedule, JsonConvert.SerializeObject(reportSchedule));
			args.PutString(KeyUserSetup, JsonConvert.SerializeObject(userSetup));

			var fragment = new ReportScheduleDetailsFragment();
            fragment.userSetup = userSetup;
            fragment._reportSchedule = reportSchedule;

			fragment.Arguments = args;


			return fragment;
		}

		/// <summary>
		/// Finds every control the handlers and InitializeFragment use, and sets their texts. The
		/// status selection is also seeded here from the schedule.
		/// </summary>
		protected override void BindControls(View rootView)
		{
			// A fragment that the system recreates has only its arguments.
			_reportSchedule ??= JsonConvert.DeserializeObject<ReportSchedule>(Arguments.GetString(KeyReportSchedule, null));
			userSetup ??= JsonConvert.DeserializeObject<User>(Arguments.GetString(KeyUserSetup, null));

			_btnOK = rootView.FindViewById<Button>(Resource.Id.btnOK);
			_ddSalesperson = rootView.FindViewById<DropDownField>(Resource.Id.dropDownSalesperson);
            _btnOK.Text = String.ButtonOk;

			_vDateRange = rootView.FindViewById(Resource.Id.viewContainerDateRange);
			_vDateRange.Visibility = ViewStates.Gone;

			_containerDayWeek = rootView.FindViewById<LinearLayout>(Resource.Id.containerDayWeek);
			_containerDayForMonth = rootView.FindViewById<LinearLayout>(Resource.Id.containerDayForMonth);

			_dropDownDay = rootView.FindViewById<DropDownField>(Resource.Id.dropDownDay);

			_btnDay = rootView.FindViewById<Button>(Resource.Id.btnShowDay);
			_btnDay.Text = String.LabelDay.ToUpper();

			_btnDaily = rootView.FindViewById<Button>(Resource.Id.btnDay);
			_btnWeekly = rootView.FindViewById<Button>(Resource.Id.btnWeek);
			_btnMonthly = rootView.FindViewById<Button>(Resource.Id.btnMonth);

			_btnWeek = rootView.FindViewById<Button>(Resource.Id.btnShowWeek);
			_btnWeek.Text = String.LabelWeek.ToUpper();

			_btnMonth = rootView.FindViewById<Button>(Resource.Id.btnShowMonth);

			_btnMonth.Text = String.LabelMonth.ToUpper();

			_btnCustomDate = rootView.FindViewById<Button>(Resource.Id.btnShowCustomDate);
			_btnCustomDate.Text = String.LabelCustomDate.ToUpper();

			_vDateRange = rootView.FindViewById(Resource.Id.viewContainerDateRange);
			_vDateRange.Visibility = ViewStates.Gone;

            rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.txtUserFullName).Text = userSetup.FullName;

			rootView.FindViewById<AndroidTextView>(Resource.Id.txtDateFrom).Text = String.LabelInsightDateFrom;
			_dateStartPicker = rootView.FindViewById<DateTextField>(Resource.Id.dateStart);

			rootView.FindViewById<AndroidTextView>(Resource.Id.txtDateTo).Text = String.LabelInsightDateTo;
			_dateEndPicker = rootView.FindViewById<DateTextField>(Resource.Id.dateEnd);

			rootView.FindViewById<AndroidTextView>(Resource.Id.txtDateFrom).Text = String.LabelInsightDateFrom;
			rootView.FindViewById<AndroidTextView>(Resource.Id.txtDateTo).Text = String.LabelInsightDateTo;

			rootView.FindViewById<AndroidTextView>(Resource.Id.txtDropDownSalespersonTitle).Text = String.LabelSalesperson.ToUpper();
			_lblFilters = rootView.FindViewById<AndroidTextView>(Resource.Id.txtFilterSummary);
			_ddType = rootView.FindViewById<DropDownField>(Resource.Id.dropDownType);
			_ddStatus = rootView.FindViewById<DropDownField>(Resource.Id.dropDownStatus);

			rootView.FindViewById<AndroidTextView>(Resource.Id.txtDropDownSalespersonTitle).Text = String.LabelSalesperson.ToUpper();
            _ddSalesperson = rootView.FindViewById<DropDownField>(Resource.Id.dropDownSalesperson);

            rootView.FindViewById<AndroidTextView>(Resource.Id.txtDropDownValuerTitle).Text = String.LabelValuer.ToUpper();
            _ddValuer = rootView.FindViewById<DropDownField>(Resource.Id.dropDownValuer);

            rootView.FindViewById<AndroidTextView>(Resource.Id.txtDropDownAppraiserTitle).Text = String.LabelAppraiser.ToUpper();
            _ddAppraiser = rootView.FindViewById<DropDownField>(Resource.Id.dropDownAppraiser);

			_btnWon = rootView.FindViewById<Button>(Resource.Id.btnWon);
			_btnWon.Text = String.ButtonWon;

			_btnInProgress = rootView.FindViewById<Button>(Resource.Id.btnInProgress);
			_btnInProgress.Text = String.ButtonInProgress;

			_btnLost = rootView.FindViewById<Button>(Resource.Id.btnLost);
			_btnLost.Text = String.ButtonLost;

            _statusButton.Add(_btnWon);
            _statusButton.Add(_btnInProgress);
            _statusButton.Add(_btnLost);

            // Every status starts out selected, then only the schedule's own stay (all of them for
            // a new one). The status buttons are toggled by membership in this list, not by a flag
            // on each button.
            _statusSelected.Add(_btnWon);
            _statusSelected.Add(_btnInProgress);
            _statusSelected.Add(_btnLost);
            // A button maps to a status as follows: Won to StatusWon, Lost to StatusLost, and any
            // other button (In Progress) to StatusOpen. BtnOkClicked uses the same mapping. For a
            // schedule holding only StatusLost, Won and In Progress are removed and only Lost
            // stays selected.
            if (_reportSchedule.InsightStatuses != null)
                _statusSelected.RemoveAll(status => !_reportSchedule.InsightStatuses.Contains(status == _btnWon ? InsightStatus.StatusWon : status == _btnLost ? InsightStatus.StatusLost : InsightStatus.StatusOpen));
        }

        /// <summary>
        /// Writes the stored indexes into the dropdowns. The adapters must already be set by
        /// InitRoleDropdowns.
        /// </summary>
        void BindRoleDropdowns()
        {
            BindSalesperson();
            BindAppraiser();
            BindValuer();
        }

        /// <summary>
        /// Builds 31 entries with Id and text 1 to 31, so the dropdown position is always the day
        /// minus one. Day 15 sits at position 14.
        /// </summary>
        private List<VehicleAppraisal.Share.DomainModel.DayOfMonth> GetDaysMonth()
		{
			var lstDayOfMonth = new List<VehicleAppraisal.Share.DomainModel.DayOfMonth>();

			for (int day = 1; day <= 31; day++)
			{
				var dayOfMonth = new VehicleAppraisal.Share.DomainModel.DayOfMonth();
				dayOfMonth.Id = day;
				dayOfMonth.DayId = day.ToString();

				lstDayOfMonth.Add(dayOfMonth);
			}

			return lstDayOfMonth;
		}

		/// <summary>
		/// This is async void, so it returns to its caller at the first await. Fields set before
		/// the request (_shareBusiness, _adapter, the day dropdown, _selectedDateOption, _reportId)
		/// are ready before any response arrives.
		/// </summary>
		protected override async void InitializeFragment()
		{
			base.InitializeFragment();
            // Cleared on every load so that events raised while the controls are filled do not
            // overwrite stored choices.
            _completedInit = false;

            Toolbar.ReloadToolbar(ScreenType.CreateSchedule, false);

			_shareBusiness = new InsightsShareBusiness(this);

			_adapter = new InsightReportAdapter(new List<InsightReportContent>(), Resource.Layout.layout_report_content_item);

			_dropDownDay.SetAdapter(GetDaysMonth().ToList<IDropDownItem>());
			// Turns the stored day back into a position. DaysOfMonth [15] selects position 14.
			// Only the first day is used.
			if (_reportSchedule.DaysOfMonth?.Length > 0)
				_dropDownDay.SelectedItemPosition = _reportSchedule.DaysOfMonth[0] - 1;
			// A zero DateOption counts as unset and leaves the Day default.
			if (_reportSchedule.DateOption != 0)
				_selectedDateOption = _reportSchedule.DateOption;

			// Without the key, _reportId stays 0, which BtnOkClicked treats as a new schedule.
			if (Arguments != null && Arguments.ContainsKey(KeyReportId))
			{
				_reportId = Arguments.GetInt(KeyReportId, 0);
			}


			// On the first load the role dropdowns are filled from OnResponseSuccess when the user
			// list arrives. On a later load they are rebuilt from the cached lists straight away,
			// the stored choices are bound again, and no request is made.
			if (!_haveCachedData)
			{
				await _shareBusiness.RequestAllUsers();
			}
			else
			{
				ResetDateButtonsColor();

				InitRoleDropdowns();
				BindData();
				_completedInit = true;
			} 

			// Runs after the request in the first branch has been awaited, or right after the
			// cached rebind in the second.
			LoadReport();

			// The schedule's repeat is the starting one (Daily for a new schedule). The rest of the
			// fragment expects _btnSelectedRepeat to be set by this call.
			var repeat = _reportSchedule.ScheduleType == ScheduleType.Weekly ? _btnWeekly : _reportSchedule.ScheduleType == ScheduleType.Monthly ? _btnMonthly : _btnDaily;
			ViewRepeatSetup(repeat);
			SetUpRepeatOption(repeat);


			RefreshChartButtonsColor();
		}

		/// <summary>
		/// Maps a DateOption to its button. Any value other than the four options throws, so
		/// _selectedDateOption must hold one of them before BindDateRange runs.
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
					throw new ArgumentOutOfRangeException("dateOption", "Invalid date option.");
			}
		}

        
		private void InitRoleDropdowns()
		{
            InitSalespeople();
            InitAppraisers();
            InitValuers();
		}

        /// <summary>
        /// The list is built only once, while it is null or empty. Later calls reuse it and its
        /// selected index and only set the adapter again. The FullName check keeps a second "all"
        /// entry from being inserted.
        /// </summary>
        private void InitValuers()
        {
            if (_valuers == null || _valuers.Count == 0)
            {
                _valuers = _allUsers.Where(user => user.IsValuer).ToList();

                bool containsAllOption = _valuers.Any(valuer => valuer.FullName
                                                      == Resources.GetString(Resource.String.kDropDownOptionAll));
                
                if (!containsAllOption)
                {
                    _valuers.Insert(0, new User { FullName = Resources.GetString(Resource.String.kDropDownOptionAll) });
                }

                // Resets the index only when the list is rebuilt, because the old position may
                // point to a different user.
                selectedValuerIndex = 0;
            }

            // Passes a copy of the list to the dropdown. Positions still line up with _valuers,
            // which BtnOkClicked and GetFilterSummary index by position.
            _ddValuer.SetAdapter(_valuers.ToList<IDropDownItem>());
        }

        /// <summary>
        /// Restores the position saved by UserDropDown_ItemClick or set from the schedule in
        /// OnResponseSuccess.
        /// </summary>
        private void BindValuer()
        {
            _ddValuer.SelectedItemPosition = selectedValuerIndex;
        }

        /// <summary>
        /// Same steps as InitValuers, applied to salespeople.
        /// </summary>
        private void InitSalespeople()
        {
            if (_salespeople == null || _salespeople.Count == 0)
            {
                _salespeople = _allUsers.Where(user => user.IsSalesperson).ToList();

                bool containsAllOption = _salespeople.Any(salesperson => salesperson.FullName
                                                      == Resources.GetString(Resource.String.kDropDownOptionAll));

                if (!containsAllOption)
                {
                    _salespeople.Insert(0, new User { FullName = Resources.GetString(Resource.String.kDropDownOptionAll) });
                }

                selectedSalespersonIndex = 0;
            }

            _ddSalesperson.SetAdapter(_salespeople.ToList<IDropDownItem>());
        }

        private void BindSalesperson()
        {
            _ddSalesperson.SelectedItemPosition = selectedSalespersonIndex;
        }


        /// <summary>
        /// Same steps as InitValuers, applied to appraisers.
        /// </summary>
        private void InitAppraisers()
        {
            if (_appraisers == null || _appraisers.Count == 0)
            {
                _appraisers = _allUsers.Where(user => user.IsAppraiser).ToList();

                bool containsAllOption = _appraisers.Any(appraiser => appraiser.FullName
                                                      == Resources.GetString(Resource.String.kDropDownOptionAll));

                if (!containsAllOption)
                {
                    _appraisers.Insert(0, new User { FullName = Resources.GetString(Resource.String.kDropDownOptionAll) });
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
		/// Every handler added here is removed in OnPause. A pause and resume therefore leaves each
		/// event with exactly one subscription instead of stacking a second one.
		/// </summary>
		public override void OnResume() 
		{
			base.OnResume();

			Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
            _btnOK.Click += BtnOkClicked;

			_btnDaily.Click += RepeatOption_Click;
			_btnWeekly.Click += RepeatOption_Click;
			_btnMonthly.Click += RepeatOption_Click;

			_btnDay.Click += DateOption_Click;
			_btnWeek.Click += DateOption_Click;
			_btnMonth.Click += DateOption_Click;
			_btnCustomDate.Click += DateOption_Click;

			_dateStartPicker.InputView.TextChanged += DateField_TextChanged;
			_dateEndPicker.InputView.TextChanged += DateField_TextChanged;


			_ddSalesperson.ItemClick += UserDropDown_ItemClick;
			_ddValuer.ItemClick += UserDropDown_ItemClick;
			_ddAppraiser.ItemClick += UserDropDown_ItemClick;

			_btnWon.Click += Status_Click;
			_btnInProgress.Click += Status_Click;
			_btnLost.Click += Status_Click;
		}

		public override void OnPause() 
		{
			base.OnPause();

			Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
			_btnOK.Click -= BtnOkClicked;

			_btnDay.Click -= DateOption_Click;
			_btnWeek.Click -= DateOption_Click;
			_btnMonth.Click -= DateOption_Click;
			_btnCustomDate.Click -= DateOption_Click;

			_dateStartPicker.InputView.TextChanged -= DateField_TextChanged;
			_dateEndPicker.InputView.TextChanged -= DateField_TextChanged;

			_ddSalesperson.ItemClick -= UserDropDown_ItemClick;
			_ddValuer.ItemClick -= UserDropDown_ItemClick;
			_ddAppraiser.ItemClick -= UserDropDown_ItemClick;

			_btnWon.Click -= Status_Click;
			_btnInProgress.Click -= Status_Click;
			_btnLost.Click -= Status_Click;

			_btnDaily.Click -= RepeatOption_Click;
			_btnWeekly.Click -= RepeatOption_Click;
			_btnMonthly.Click -= RepeatOption_Click;
		}

		/// <summary>
		/// Only the toolbar's back button is routed here. Other views are ignored.
		/// </summary>
		public void OnClick(View v) 
		{
			int id = v.Id;

			if (id == Resource.Id.btn_back) 
			{
				Navigator.NavigateBack();
				return;
			}
		}

		/// <summary>
		/// This is async void, and the three lists are awaited one after another before any
		/// dropdown is filled. An empty or null list leaves its dropdown untouched.
		/// </summary>
		public async void LoadReport()
		{
			_typeList = await _shareBusiness.GetInsightTypeList();
			_statusList = await _shareBusiness.GetInsightStatusList();
			_dateOptionList = await _shareBusiness.GetDateOptionList();

			if (_typeList != null && _typeList.Count > 0)
			{
				_ddType.SetAdapter(_typeList.ToList<IDropDownItem>());
				_ddType.SelectedItemPosition = 0;

				// Selects the first type whose TypeId is 2, or falls back to position 0 when none
				// has it.
				var indexFirstTypeVehicle = _typeList.FindIndex(obj =>
					{
						return obj.TypeId == 2;
					});

				_ddType.SelectedItemPosition = ( indexFirstTypeVehicle >= 0 ? indexFirstTypeVehicle : 0);
			}

			if (_statusList != null && _statusList.Count > 0)
			{
				_ddStatus.SetAdapter(_statusList.ToList<IDropDownItem>());
				_ddStatus.SelectedItemPosition = 0;
			}

			// When date options exist, position 0 is passed to DateItemClicked as if that item had
			// been chosen.
			if (_dateOptionList != null && _dateOptionList.Count > 0)
			{
				this.DateItemClicked(null, new DropDownItemClickEventArgs { Position =  0 });
			}
		}

		private void DateItemClicked(object sender, DropDownItemClickEventArgs e)
		{
		}

		private async void BtnOkClicked(object sender, EventArgs e)
		{
			// Builds a fresh schedule from the form's fields instead of changing _reportSchedule.
			// A role position above 0 becomes that user's Username, and position 0 ("all") becomes
			// null. For Monthly with dropdown position 14, DaysOfMonth is [15]; for other repeats
			// it is empty. A new schedule (id 0) gets today as its Time. The statuses follow the
			// order of _statusSelected.
			var schedule = new ReportSchedule
			{
				Id = _reportId,
				// What the form has no control for keeps the schedule's stored value.
				Name = _reportSchedule.Name ?? userSetup.FullName,
				ScheduleType = _btnSelectedRepeat == _btnWeekly ? ScheduleType.Weekly : _btnSelectedRepeat == _btnMonthly ? ScheduleType.Monthly : ScheduleType.Daily,
				Time = _reportId == 0 ? DateTime.Today : _reportSchedule.Time,
				DaysOfWeek = _reportSchedule.DaysOfWeek ?? new DayOfWeek[0],
				DaysOfMonth = _btnSelectedRepeat == _btnMonthly && _dropDownDay.SelectedItemPosition >= 0 ? new[] { _dropDownDay.SelectedItemPosition + 1 } : new int[0],
				DateOption = _selectedDateOption,
				Salesperson = _ddSalesperson.SelectedItemPosition > 0 ? _salespeople[_ddSalesperson.SelectedItemPosition].Username : null,
				Appraiser = _ddAppraiser.SelectedItemPosition > 0 ? _appraisers[_ddAppraiser.SelectedItemPosition].Username : null,
				Valuer = _ddValuer.SelectedItemPosition > 0 ? _valuers[_ddValuer.SelectedItemPosition].Username : null,
				InsightStatuses = _statusSelected.Select(status => status == _btnWon ? InsightStatus.StatusWon : status == _btnLost ? InsightStatus.StatusLost : InsightStatus.StatusOpen).ToArray()
			};
			// The result arrives through OnResponseSuccess or OnResponseFailed under
			// "ServiceSaveReportScheduleTag".
			await new ReportScheduleShareBusiness(this).SaveSchedule(schedule);
		}

        /// <summary>
        /// Handles every response by its tag. The progress dialog is dismissed first, whichever tag
        /// arrives.
        /// </summary>
        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            DismissProgressDialog();

            switch (e.Tag)
            {
                case BaseBusinessObject.ServiceInsightsReportContentTag:
                    var response = e.ResponseObject as GetInsightReportResponseObject;
                    // Only a non-empty content list replaces the adapter's data. An empty or
                    // missing list keeps what is shown.
                    if (response != null && response.ReportContentList != null && response.ReportContentList.Count > 0)
                    {
                        _adapter.DataSource.Clear();
                        _adapter.DataSource.AddRange(response.ReportContentList);
                        _adapter.NotifyDataSetChanged();
                    }

                    break;
                case BaseBusinessObject.ServiceUserListTag:
                    var _responseObject = e.ResponseObject as UserListResponseObject;
                    if (_responseObject != null)
                    {
                        // A null or empty user list clears the report adapter and leaves the role
                        // dropdowns, the stored indexes and _haveCachedData unchanged.
                        if (_responseObject.UserList?.Count > 0)
                        {
                            _allUsers = _responseObject.UserList;

                            // Status colors are painted again from _statusSelected.
                            ResetDateButtonsColor();
                            RefreshChartButtonsColor();

                            // Must run before the FindIndex calls below, because they search the
                            // lists built here. FindIndex returns -1 when no entry matches the
                            // stored username.
                            InitRoleDropdowns();

                            // The schedule's own filters, "all" (position 0) where it has none.
                            selectedSalespersonIndex = _salespeople.FindIndex(user => user.Username == _reportSchedule.Salesperson);
                            selectedAppraiserIndex = _appraisers.FindIndex(user => user.Username == _reportSchedule.Appraiser);
                            selectedValuerIndex = _valuers.FindIndex(user => user.Username == _reportSchedule.Valuer);

                            _haveCachedData = true;

                            // Writes the new indexes into the dropdowns and binds the date range
                            // and date button.
                            BindData();
                        }
                        else
                        {
                            _adapter.DataSource.Clear();
                            _adapter.NotifyDataSetChanged();
                        }
                    }
                    break;
                // A successful save leaves the screen.
                case "ServiceSaveReportScheduleTag":
                    Navigator.NavigateBack();
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }

            // Set only after the first response has been handled, or at once on a load from the
            // cached users. Until then the TextChanged and ItemClick handlers ignore events that
            // come from filling the date fields and the dropdowns, so those events cannot
            // overwrite the stored dates or selected indexes.
            _completedInit = true;
        }

		/// <summary>
		/// Dismisses the progress dialog only for the two tags handled here. Other tags go to the
		/// base class.
		/// </summary>
		protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			switch (e.Tag)
			{
				case BaseBusinessObject.ServiceInsightsReportContentTag:
					DismissProgressDialog();

					_adapter.DataSource.Clear();
					_adapter.NotifyDataSetChanged();

					break;
				case "ServiceSaveReportScheduleTag":
					DismissProgressDialog();
					ShowErrorResponse(e.ResponseObject as ErrorResponseObject);
					break;
				default:
					base.OnResponseFailed(sender, e);
					break;
			}
		}

		protected override bool HasChanges()
		{
			return false;
		}

		/// <summary>
		/// Shows the weekday container for Weekly, and the day-of-month dropdown with its container
		/// for Monthly. A button id outside the three cases leaves the visibility as it was.
		/// </summary>
		private void ViewRepeatSetup(Button e)
		{
			switch (e.Id)
			{
				case Resource.Id.btnDay:
					_containerDayWeek.Visibility = ViewStates.Gone;
					_dropDownDay.Visibility = ViewStates.Gone;
					_containerDayForMonth.Visibility = ViewStates.Gone;
					break;
				case Resource.Id.btnWeek:
					_containerDayWeek.Visibility = ViewStates.Visible;
					_dropDownDay.Visibility = ViewStates.Gone;
					_containerDayForMonth.Visibility = ViewStates.Gone;

					break;
				case Resource.Id.btnMonth:
					_containerDayWeek.Visibility = ViewStates.Gone;
					_dropDownDay.Visibility = ViewStates.Visible;
					_containerDayForMonth.Visibility = ViewStates.Visible;

					break;
			}
		}

		private void RepeatOption_Click(object sender, EventArgs e)
		{
			var btnRepeat = sender as Button;
			SetUpRepeatOption(btnRepeat);
		}

		/// <summary>
		/// Keeps the chosen button for BtnOkClicked and GetFilterSummary, highlights it among the
		/// three repeat buttons, and shows the matching day controls.
		/// </summary>
		private void SetUpRepeatOption(Button btnRepeat)
		{
			_btnSelectedRepeat = btnRepeat;

			SetSelectedRepeatButton(btnRepeat);
			ViewRepeatSetup(btnRepeat);
		}

		/// <summary>
		/// Highlights the tapped button, stores its option, and moves the pickers to the matching
		/// range.
		/// </summary>
		private void DateOption_Click(object sender, EventArgs e)
		{
			var dateOption = sender as Button;

			SetSelectedDateButton(dateOption);

			_selectedDateOption = GetSelectedDateOption(dateOption);

			UpdateDateRange();
		}

		/// <summary>
		/// Toggles membership of the tapped button in _statusSelected, then repaints all three from
		/// that list. Deselecting every status is allowed and saves an empty InsightStatuses.
		/// </summary>
		private void Status_Click(object sender, EventArgs e)
		{
			var btn = sender as Button;

			if (_statusSelected.Contains(btn))
			    _statusSelected.Remove(btn);
			else
			    _statusSelected.Add(btn);

            RefreshChartButtonsColor();
		}

		/// <summary>
		/// Pushes the stored role indexes, dates and date option back into the controls. The role
		/// adapters must already be set.
		/// </summary>
		private void BindData()
		{
			BindRoleDropdowns();
			BindDateRange();
		}

		private void BindDateRange()
		{
			_dateStartPicker.Date = _dateStart;
			_dateEndPicker.Date = _dateEnd;

			var selectedDateButton = GetSelectedDateButton(_selectedDateOption);
			SetSelectedDateButton(selectedDateButton);
		}

		/// <summary>
		/// Both ranges include today. Week starts six days back, giving seven days, and Month
		/// starts 29 days back, giving thirty days. CustomDate leaves the pickers as they are and
		/// only shows the range container. Any earlier picker error is cleared first.
		/// </summary>
		private void UpdateDateRange()
		{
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
		}

		/// <summary>
		/// Builds a text from the chosen repeat, the date option text, the chosen role users (none
		/// for "all") and the selected statuses. Each non-empty part is trimmed and followed by ";
		/// ". For example, Daily with only Won selected gives "Daily; &lt;date text&gt;; Won; ".
		/// </summary>
		private void GetFilterSummary()
		{
			var weekly = _btnSelectedRepeat.Id == _btnDaily.Id ? "Daily" : "";
			var monthly = _btnSelectedRepeat.Id == _btnWeekly.Id ? "Weekly" : "";
			var quarterly = _btnSelectedRepeat.Id == _btnMonthly.Id ? "Monthly" : "";

			var date = _shareBusiness.GetDateOptionText(_selectedDateOption);
			var salesperson = (_ddSalesperson.SelectedItemPosition > 0) ? _salespeople[_ddSalesperson.SelectedItemPosition].GetDropDownTitle() : "";
			var appraiser = (_ddAppraiser.SelectedItemPosition > 0) ? _appraisers[_ddAppraiser.SelectedItemPosition].GetDropDownTitle() : "";
			var valuer= (_ddValuer.SelectedItemPosition > 0) ? _valuers[_ddValuer.SelectedItemPosition].GetDropDownTitle() : "";

			var won = _statusSelected.Contains(_btnWon) ? "Won" : "";
			var inProgress = _statusSelected.Contains(_btnInProgress) ? "In Progress" : "";
			var lost = _statusSelected.Contains(_btnLost) ? "Lost" : "";

			string[] filters = { weekly, monthly, quarterly, date, salesperson, appraiser, valuer,  won, inProgress, lost };

			var filtered = string.Concat(filters.Where(filter => !string.IsNullOrEmpty(filter)).Select(filter => filter.Trim() + "; "));
		}

		/// <summary>
		/// Before _completedInit is set, date text changes caused by filling the pickers are
		/// ignored.
		/// </summary>
		private void DateField_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (_completedInit)
			{
				_dateStart = _dateStartPicker.Date;
				_dateEnd = _dateEndPicker.Date;
			}
		}

		/// <summary>
		/// Saves all three positions on any click, whichever dropdown raised it.
		/// </summary>
		private void UserDropDown_ItemClick(object sender, DropDownItemClickEventArgs e)
		{
            if (_completedInit)
            {
                selectedSalespersonIndex = _ddSalesperson.SelectedItemPosition;
                selectedAppraiserIndex = _ddAppraiser.SelectedItemPosition;
                selectedValuerIndex = _ddValuer.SelectedItemPosition;
            }
        }


		/// <summary>
		/// Clears all four date buttons first so that only one stays highlighted.
		/// </summary>
		private void SetSelectedDateButton(Button dateButton)
		{
			ResetDateButtonsColor();

			SetSelectedToggleableButtonColor(dateButton);
		}

		private void SetSelectedRepeatButton(Button dateButton)
		{
			ResetToggleableButtonsColor(_btnDaily, _btnWeekly, _btnMonthly);

			SetSelectedToggleableButtonColor(dateButton);
		}

		/// <summary>
		/// A button that matches none of the four falls back to Day.
		/// </summary>
		private DateOption GetSelectedDateOption(Button dateButton)
		{
			if (dateButton == _btnDay)
				return DateOption.Day;
			
			
			if (dateButton == _btnWeek)
				return DateOption.Week;
			
			if (dateButton == _btnMonth)
				return DateOption.Month;
			
			if (dateButton == _btnCustomDate)
				return DateOption.CustomDate;
			
			return DateOption.Day;
		}

		private void SetSelectedToggleableButtonColor(Button dateButton)
		{
			dateButton.SetBackgroundColor(ColorUtil.GetColor(Context, Resource.Color.colorPrimary));
		}

		private void ResetDateButtonsColor()
		{
			ResetToggleableButtonsColor(_btnDay, _btnWeek, _btnMonth, _btnCustomDate);
		}

		private void ResetStatusButtonsColor()
		{
			ResetToggleableButtonsColor(_btnWon, _btnLost, _btnInProgress);
		}

		/// <summary>
		/// Paints each status button from its membership in _statusSelected, so the colors always
		/// follow that list.
		/// </summary>
		private void RefreshChartButtonsColor()
		{
			foreach (var status in _statusButton)
			{
				if (_statusSelected.Contains(status))
					SetSelectedToggleableButtonColor(status);
				else 
					ResetToggleableButtonsColor(status);
			}
		}

		/// <summary>
		/// Looks up the unselected color once, then applies it to each button passed in.
		/// </summary>
		private void ResetToggleableButtonsColor(params Button[] buttons)
		{
			var buttonColor = ColorUtil.GetColor(Context, Resource.Color.colorUnselectedButton);

			foreach (var button in buttons)
			{
				button.SetBackgroundColor(buttonColor);
			}
		}
	}


}
