/*
 * Drives the encumbrance page of the appraisal pager. It captures whether the vehicle is under
 * finance, the financier and amounts, the salesperson and an optional list of appraisers to
 * notify. Every choice is written into the shared AppraisalInstance.Instance. BindControls finds
 * the views, then InitializeFragment loads the stored values and asks EncumbranceShareBusiness for
 * salespeople and appraisers. Results come back through OnResponseSuccess or OnResponseFailed,
 * keyed by tag. OnResume attaches the handlers and OnPause detaches them. The Next button
 * validates and syncs the fields, then either moves to the Condition1 screen or starts a submit
 * chain in which customer, organization and vehicle responses call SubmitAppraisal again until the
 * appraisal-created dialog appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Serves as the IEncumbranceScreen view for EncumbranceShareBusiness, which calls back into
    /// ShowEmptySalespersonError when validation fails.
    /// </summary>
    public class EncumbrancePageFragment : BasePagerFragment, IEncumbranceScreen
    {
        private RadioGroup _rgEncumbrance;
        private RadioButton _rbYes;
        private RadioButton _rbNo;
        private AndroidTextField _txtFinancier;
        private AndroidTextField _txtOutstandingAmount;
        private AndroidTextField _txtMonthlyRepayment;
        private Button _btnNext;

        /// <summary>
        /// Holds the last salesperson list bound to the drop-down, so a drop-down position indexes
        /// straight into this list.
        /// </summary>
        private List<User> _salespeople;
        private DropDownField _ddSalesperson;

        private View _layoutNotification;
        private Switch _switchNotification;
        private AndroidRecyclerView _rvAppraisers;
        private UserAdapter _appraiserAdapter;
        private AndroidTextView _lblEmptyAppraiser;
        /// <summary>
        /// A separate list filled once in InitializeFragment with the appraisal's appraisers.
        /// Clearing the instance's list when the switch is turned off leaves this copy intact, so
        /// turning the switch back on can restore the earlier picks.
        /// </summary>
        private List<AppraisalAppraiser> _appraisalAppraisers;

        private EncumbranceShareBusiness _encumbranceSB;

        protected override int FragmentLayoutResId => Resource.Layout.Encumbrance_Page_Screen;

        protected override void BindControls(View rootView)
        {
            var lblFinancier = rootView.FindViewById<AndroidTextView>(Resource.Id.lblFinancier);
            lblFinancier.Text = Localization.StringResources.LabelFinancier;

            _txtFinancier = rootView.FindViewById<AndroidTextField>(Resource.Id.txtFinancier);
            // Capitalises each word of the financier name; the two amount fields below accept
            // digits only.
            _txtFinancier.InputType = global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextFlagCapWords;

            _rgEncumbrance = rootView.FindViewById<RadioGroup>(Resource.Id.rgEncumbrance);
            _rbYes = rootView.FindViewById<RadioButton>(Resource.Id.rbYes);
            _rbYes.Text = Localization.StringResources.RadioButtonYes;
            _rbNo = rootView.FindViewById<RadioButton>(Resource.Id.rbNo);
            _rbNo.Text = Localization.StringResources.RadioButtonNo;

            var lblOutstandingAmount = rootView.FindViewById<AndroidTextView>(Resource.Id.lblOutstandingAmount);
            lblOutstandingAmount.Text = Localization.StringResources.LabelOutstandingAmount;

            _txtOutstandingAmount = rootView.FindViewById<AndroidTextField>(Resource.Id.txtOutstandingAmount);
            _txtOutstandingAmount.InputType = global::Android.Text.InputTypes.ClassNumber;

            var lblMonthlyRepayment = rootView.FindViewById<AndroidTextView>(Resource.Id.lblMonthlyRepayment);
            lblMonthlyRepayment.Text = Localization.StringResources.LabelMonthlyRepayment;

            _txtMonthlyRepayment = rootView.FindViewById<AndroidTextField>(Resource.Id.txtMonthlyRepayment);
            _txtMonthlyRepayment.InputType = global::Android.Text.InputTypes.ClassNumber;

            // The salesperson label is drawn as mandatory because Validate in
            // EncumbranceShareBusiness checks the chosen salesperson.
            var lblSalesperson = rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblSalesperson);
            lblSalesperson.SetTextMandatory(Localization.StringResources.LabelSalesperson);

            _ddSalesperson = rootView.FindViewById<DropDownField>(Resource.Id.ddSalesperson);

            _layoutNotification = rootView.FindViewById(Resource.Id.layoutNotification);

            var lblNotification = rootView.FindViewById<AndroidTextView>(Resource.Id.lblNotification);
            lblNotification.Text = Localization.StringResources.LabelNotification;

            _switchNotification = rootView.FindViewById<Switch>(Resource.Id.switchNotification);

            _rvAppraisers = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvAppraisers);
            // On tablets the appraiser list becomes a two-column grid; on phones it is a single
            // vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvAppraisers.SpanCount = 2;
                _rvAppraisers.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvAppraisers.LayoutType = RecyclerViewType.ListVertical;
            }

            _lblEmptyAppraiser = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyAppraiser);
            _lblEmptyAppraiser.Text = Localization.StringResources.LabelEmptyAppraiser;

            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
            // A salesperson-only user on a one-step flow saves from this page, so the button reads
            // Save; everyone else moves on with Next.
            _btnNext.Text = AppInstance.CurrentUser.IsSalespersonOnly && IsFinalStep ? Localization.StringResources.ButtonSave : Localization.StringResources.ButtonNext;
        }

        /// <summary>
        /// True when the menu reports exactly one step in total, meaning this page is the last one.
        /// </summary>
        private bool IsFinalStep
        {
            get
            {
                return _menuBusiness.GetTotalNumberOfSteps() == 1;
            }
        }

        /// <summary>
        /// Makes the Yes/No pair act as a three-state toggle, with clicking the already chosen
        /// answer clearing it. For example, if IsEncumbered is true and Yes is clicked, true ==
        /// true gives null and the group is cleared. Clicking No instead stores false. When the
        /// value is null, clicking Yes compares true with null, which is false, so true is stored.
        /// </summary>
        private void EncumbranceRadioButton_Click(object sender, EventArgs e)
        {
            if (!(sender is RadioButton button))
            {
                return;
            }

            bool isEncumbered = button.Id == Resource.Id.rbYes;
            AppraisalInstance.Instance.IsEncumbered = isEncumbered == AppraisalInstance.Instance.IsEncumbered
                ? null as bool?
                : isEncumbered;

            if (AppraisalInstance.Instance.IsEncumbered == null)
            {
                // A RadioGroup keeps the clicked button checked, so the check has to be removed by
                // hand when the value returns to null.
                _rgEncumbrance.ClearCheck();
            }
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            // Uses the stored currency symbol, or an empty string when none is saved, as the hint
            // in both amount fields.
            _txtOutstandingAmount.Hint = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            _txtMonthlyRepayment.Hint = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");

            _encumbranceSB = new EncumbranceShareBusiness(this);

            LockControlsBasedOnRole();

            LoadVehicleEncumbrance();

            // A salesperson who has taken part in this appraisal is made its salesperson,
            // overwriting any stored name, number and phone.
            if (AppInstance.CurrentUser.IsSalesperson && AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
            {
                AppraisalInstance.Instance.Salesperson = AppInstance.CurrentUser.Username;
                AppraisalInstance.Instance.SalespersonName = AppInstance.CurrentUser.FullName;
                AppraisalInstance.Instance.SalespersonPhone = AppInstance.CurrentUser.PhoneNumber;
            }

            _appraiserAdapter = new UserAdapter(new List<User>(), Resource.Layout.User_Item_Screen, true);
            _rvAppraisers.SetAdapter(_appraiserAdapter);

            // Takes the snapshot before any switch change can replace the instance's appraiser
            // list.
            _appraisalAppraisers = new List<AppraisalAppraiser>();
            _appraisalAppraisers.AddRange(AppraisalInstance.Instance.AppraisalAppraisers);

            // The notification section appears only for users allowed to notify. The switch starts
            // on when the appraisal already has appraisers; for a new appraisal it follows the
            // user's NotifyAppraiser default. The appraiser list is requested only when the switch
            // ends up on.
            if (AppInstance.CurrentUser.AllowNotification)
            {
                _layoutNotification.Visibility = ViewStates.Visible;

                if (AppraisalInstance.Instance.AppraisalAppraisers?.Count > 0)
                {
                    _switchNotification.Checked = true;
                    await _encumbranceSB.RequestAppraisers();
                }
                else if (AppraisalInstance.Instance.IsNewInApp)
                {
                    _switchNotification.Checked = AppInstance.CurrentUser.NotifyAppraiser;
                    if (_switchNotification.Checked)
                    {
                        await _encumbranceSB.RequestAppraisers();
                    }
                }
            }
            else
            {
                _layoutNotification.Visibility = ViewStates.Gone;
            }

            // The salesperson list is always requested last. Its response binds the drop-down and
            // selects the current salesperson.
            await _encumbranceSB.RequestSalespeople();
        }

        private void LockControlsBasedOnRole()
        {
            // Despite its name, this flag is true when the user is a valuer and the appraisal was
            // opened from pending.
            var notPendingAndValuer = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            // Editing stays open to anyone who took part in the appraisal or is a valuer opening
            // it from pending; for other users every input is disabled.
            if (!AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username) && !notPendingAndValuer)
            {
                _rgEncumbrance.Enabled = false;
                LockRadioButtonsInGroup(_rgEncumbrance);

                _txtFinancier.Enabled = false;

                _txtOutstandingAmount.Enabled = false;
                _txtMonthlyRepayment.Enabled = false;
                _ddSalesperson.Enabled = false;
                _switchNotification.Enabled = false;
                _rvAppraisers.Enabled = false;

                // Next is disabled only when it would save. On earlier steps it still navigates,
                // so a read-only user can move through the pages.
                if (IsFinalStep)
                {
                    _btnNext.Enabled = false;
                }
            }
        }

        private void LockRadioButtonsInGroup(RadioGroup radioGroup)
        {
            // Disabling a RadioGroup in Android does not disable its children, so each button is
            // disabled on its own.
            for (int i = 0; i < radioGroup.ChildCount; i++)
            {
                var childView = radioGroup.GetChildAt(i);
                childView.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the stored encumbrance values into the controls. A null amount becomes an empty
        /// field, not "0".
        /// </summary>
        private void LoadVehicleEncumbrance()
        {
            if (AppraisalInstance.Instance.IsEncumbered.HasValue)
            {
                _rgEncumbrance.Check(AppraisalInstance.Instance.IsEncumbered.Value ? Resource.Id.rbYes : Resource.Id.rbNo);
            }
            else
            {
                _rgEncumbrance.ClearCheck();
            }
            // Makes the radio buttons show their new state at once, without the check animation.
            _rgEncumbrance.JumpDrawablesToCurrentState();

            _txtFinancier.Input = !string.IsNullOrEmpty(AppraisalInstance.Instance.Financier) ? AppraisalInstance.Instance.Financier : "";
            _txtOutstandingAmount.Input = AppraisalInstance.Instance.OutstandingAmount?.ToString() ?? "";
            _txtMonthlyRepayment.Input = AppraisalInstance.Instance.MonthlyRepaymentAmount?.ToString() ?? "";
        }

        public override void OnResume()
        {
            base.OnResume();

            _rbYes.Click += EncumbranceRadioButton_Click;
            _rbNo.Click += EncumbranceRadioButton_Click;
            _ddSalesperson.ItemClick += SalespersonDropDown_ItemClick;

            _switchNotification.CheckedChange += NotificationCheckedChange;

            _appraiserAdapter.ItemClicked += AppraiserClicked;
            // A plain delegate assignment, unlike the events above, so repeated resumes replace it
            // rather than stacking handlers.
            _appraiserAdapter.OnCheckChanged = OnCheckChanged;

            _btnNext.Click += BtnNextClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _rbYes.Click -= EncumbranceRadioButton_Click;
            _rbNo.Click -= EncumbranceRadioButton_Click;
            _ddSalesperson.ItemClick -= SalespersonDropDown_ItemClick;

            _switchNotification.CheckedChange -= NotificationCheckedChange;

            _appraiserAdapter.ItemClicked -= AppraiserClicked;

            _btnNext.Click -= BtnNextClick;
        }

        /// <summary>
        /// Indexes _salespeople by the clicked position, which relies on the drop-down having been
        /// bound from that same list in BindSalespeople.
        /// </summary>
        private void SalespersonDropDown_ItemClick(object sender, DropDownItemClickEventArgs e)
        {
            AppraisalInstance.Instance.Salesperson = _salespeople[e.Position].Username;
            AppraisalInstance.Instance.SalespersonName = _salespeople[e.Position].FullName;
            AppraisalInstance.Instance.SalespersonPhone = _salespeople[e.Position].PhoneNumber;
        }

        /// <summary>
        /// When the switch is turned on and the appraiser list is loaded, there are two paths. For
        /// a new appraisal whose user defaults to notifying and has saved appraiser names, those
        /// names are preselected and stored with status NotYet. Otherwise the snapshot from
        /// initialization is restored and matched to rows by username. If the list is still empty,
        /// it is fetched and shown when ServiceAllAppraisersTag arrives. Turning the switch off
        /// clears every selection.
        /// </summary>
        private async void NotificationCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                _lblEmptyAppraiser.Visibility = ViewStates.Gone;
                _rvAppraisers.Visibility = ViewStates.Visible;

                if (_appraiserAdapter.DataSource.Count > 0)
                {
                    if (AppraisalInstance.Instance.IsNewInApp && AppInstance.CurrentUser.NotifyAppraiser)
                    {
                        if (AppInstance.CurrentUser.AppraiserNotifications?.Count > 0)
                        {
                            // Replaces, rather than extends, the appraisal's list, so only the
                            // user's saved appraisers are included.
                            AppraisalInstance.Instance.AppraisalAppraisers = new List<AppraisalAppraiser>();
                            var selectedAppraisers = _appraiserAdapter.DataSource.Where(a => AppInstance.CurrentUser.AppraiserNotifications.Contains(a.Username)).ToList();
                            foreach (var appraiser in selectedAppraisers)
                            {
                                appraiser.IsSelected = true;
                                AppraisalInstance.Instance.AppraisalAppraisers.Add(new AppraisalAppraiser
                                {
                                    AppraiserName = appraiser.Username,
                                    Status = (int)AppraisalStatusNotify.NotYet
                                });
                            }
                            _appraiserAdapter.NotifyDataSetChanged();
                            // Returns early so the restore-from-snapshot path below does not
                            // overwrite these default picks.
                            return;
                        }
                    }

                    AppraisalInstance.Instance.AppraisalAppraisers = new List<AppraisalAppraiser>();
                    AppraisalInstance.Instance.AppraisalAppraisers.AddRange(_appraisalAppraisers);
                    foreach (var appraisalAppraiser in _appraisalAppraisers)
                    {
                        // Snapshot entries whose username has no row in the loaded list are still
                        // stored on the appraisal but show no tick.
                        var appraiser = _appraiserAdapter.DataSource.FirstOrDefault(a => a.Username == appraisalAppraiser.AppraiserName);
                        if (appraiser != null)
                        {
                            appraiser.IsSelected = true;
                        }
                    }
                    _appraiserAdapter.NotifyDataSetChanged();
                }
                else
                {
                    await _encumbranceSB.RequestAppraisers();
                }
            }
            else
            {
                ResetSelectedAppraisers();
            }
        }

        /// <summary>
        /// Empties the appraisal's appraiser list and unticks every row. It does not call
        /// NotifyDataSetChanged because the list is hidden.
        /// </summary>
        private void ResetSelectedAppraisers()
        {
            AppraisalInstance.Instance.AppraisalAppraisers.Clear();
            _appraiserAdapter.DataSource.ForEach(appraiser => appraiser.IsSelected = false);
            _rvAppraisers.Visibility = ViewStates.Gone;
        }

        private void AppraiserClicked(object sender, ItemClickEventArgs<User> e)
        {
            UpdateAppraiserNotification(e.Data, e.Position);
        }

        /// <summary>
        /// Callback from the adapter's check control. The row position is found by searching the
        /// data source for the user.
        /// </summary>
        private void OnCheckChanged(User user)
        {
            var position = _appraiserAdapter.DataSource.IndexOf(user);
            UpdateAppraiserNotification(user, position);
        }

        /// <summary>
        /// Flips the row's selection, then passes the whole list and the position to
        /// ChangeAppraiserStatus. After that it redraws only that row. A null user skips the flip
        /// but still runs the other two steps.
        /// </summary>
        private void UpdateAppraiserNotification(User appraiser, int position)
        {
            if (appraiser != null)
            {
                appraiser.IsSelected = !appraiser.IsSelected;
            }

            _encumbranceSB.ChangeAppraiserStatus(_appraiserAdapter.DataSource, position);

            _appraiserAdapter.NotifyItemChanged(position);
        }

        private async void BtnNextClick(object sender, EventArgs e)
        {
            if (IsPageValidated())
            {
                // The salesperson-only final step saves straight away. Next is disabled during the
                // request and re-enabled by a failure or by the appraisal-created response.
                if (AppInstance.CurrentUser.IsSalespersonOnly && IsFinalStep)
                {
                    ShowProgressDialog();
                    _btnNext.Enabled = false;

                    AppraisalInstance.Instance.PrepareSaving();

                    await _encumbranceSB.SubmitAppraisal();
                }
                else
                {
                    // All other users go on to the first condition page; the true flag is passed
                    // through to the navigator.
                    Navigator.Navigate(InitScreen(ScreenType.Condition1), true);
                }
            }
        }

        /// <summary>
        /// Validation looks only at the selected salesperson. The text fields are copied into the
        /// appraisal only once it passes, so a failed check leaves the stored values unchanged.
        /// </summary>
        public override bool IsPageValidated()
        {
            var isValidated = _encumbranceSB.Validate(AppraisalInstance.Instance.Salesperson);
            if (isValidated)
            {
                SyncData();
            }

            return isValidated;
        }

        /// <summary>
        /// Empty amount fields are stored as null and others are parsed as doubles, so "1250"
        /// becomes 1250.0. The financier text is stored exactly as typed.
        /// </summary>
        private void SyncData()
        {
            AppraisalInstance.Instance.Financier = _txtFinancier.Input;
            AppraisalInstance.Instance.MonthlyRepaymentAmount = !string.IsNullOrEmpty(_txtMonthlyRepayment.Input)
                ? double.Parse(_txtMonthlyRepayment.Input)
                : null as double?;
            AppraisalInstance.Instance.OutstandingAmount = !string.IsNullOrEmpty(_txtOutstandingAmount.Input)
                ? double.Parse(_txtOutstandingAmount.Input)
                : null as double?;
        }

        /// <summary>
        /// Reloads the stored encumbrance values each time the pager shows this page again.
        /// </summary>
        public override void PageSelected()
        {
            LoadVehicleEncumbrance();
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            DismissProgressDialog();
            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                // Each create or update response stores the returned record on the appraisal and
                // calls SubmitAppraisal again so the next part of the save can run. Update
                // responses do this only for an appraisal that is new in the app.
                case "ServiceCustomerCreateTag":
                    if (e.ResponseObject is CustomerCreateResponseObject customerCreateResObj)
                    {
                        AppraisalInstance.Instance.Customer = customerCreateResObj.Customer;
                        AppraisalInstance.Instance.Customer.IsAdded = true;
                        await _encumbranceSB.SubmitAppraisal();
                    }
                    break;
                case "ServiceCustomerUpdateTag":
                    {
                        if (AppraisalInstance.Instance.IsNewInApp)
                        {
                            if (e.ResponseObject is CustomerCreateResponseObject customerUpdateResObj)
                            {
                                AppraisalInstance.Instance.SetCustomerAfterUpdating(customerUpdateResObj.Customer);
                                await _encumbranceSB.SubmitAppraisal();
                            }
                        }
                    }
                    break;
                case "ServiceOrganizationCreateTag":
                    if (e.ResponseObject is OrganizationCreateResponseObject organizationCreateResObj)
                    {
                        AppraisalInstance.Instance.SetOrganizationAfterCreating(organizationCreateResObj.Customer);
                        await _encumbranceSB.SubmitAppraisal();
                    }
                    break;
                case "ServiceVehicleCreateTag":
                    if (e.ResponseObject is VehicleCreateResponseObject vehicleCreateResObj)
                    {
                        AppraisalInstance.Instance.Vehicle = vehicleCreateResObj.Vehicle;
                        AppraisalInstance.Instance.Vehicle.IsAdded = true;
                        await _encumbranceSB.SubmitAppraisal();
                    }
                    break;
                case "ServiceVehicleUpdateTag":
                    {
                        if (AppraisalInstance.Instance.IsNewInApp)
                        {
                            if (e.ResponseObject is VehicleCreateResponseObject vehicleUpdateResObj)
                            {
                                AppraisalInstance.Instance.Vehicle = vehicleUpdateResObj.Vehicle;
                                AppraisalInstance.Instance.Vehicle.IsUpdated = true;
                                await _encumbranceSB.SubmitAppraisal();
                            }
                        }
                    }
                    break;
                // Final step of the save. The returned appraisal is kept, Next is enabled again,
                // and the server's warning is shown if there is one, otherwise the standard
                // success message. The fragment listens to the dialog, so OnClick returns to the
                // root screen.
                case "ServiceAppraisalCreateTag":
                    if (e.ResponseObject is AppraisalCreateResponseObject appraisalResObj)
                    {
                        DismissProgressDialog();
                        var appraisal = appraisalResObj.Appraisal;
                        AppraisalInstance.Instance.ExistingAppraisal = appraisal;
                        _btnNext.Enabled = true;
                        var strMessage = string.IsNullOrEmpty(appraisal.WarningMessage) ? Localization.StringResources.DialogMessageCreateAppraisalSuccess : appraisal.WarningMessage;
                        var dialogFragment = AppDialogFragment.InitDialogFragment("AppraisalCreateAlertialog", strMessage);
                        dialogFragment.SetOnButtonClickListener(this);
                        dialogFragment.Show(FragmentManager, "AppraisalCreateAlertialog");
                    }
                    break;
                case "ServiceAllSalespeopleTag":
                    DismissProgressDialog();
                    if (e.ResponseObject is UserListResponseObject responseUserList && responseUserList.UserList?.Count > 0)
                    {
                        BindSalespeople(responseUserList.UserList);
                    }
                    break;
                // The server list and the user's saved notification names are passed to
                // SyncAppraisers. The adapter's existing list is refilled in place. An empty
                // result, or no list at all, shows the empty-appraiser label.
                case "ServiceAllAppraisersTag":
                    DismissProgressDialog();
                    if (e.ResponseObject is UserListResponseObject appraisersObj && appraisersObj.UserList?.Count > 0)
                    {
                        var appraisers = _encumbranceSB.SyncAppraisers(appraisersObj.UserList, AppInstance.CurrentUser.AppraiserNotifications);
                        if (appraisers != null && appraisers.Count > 0)
                        {
                            _appraiserAdapter.DataSource.Clear();
                            _appraiserAdapter.DataSource.AddRange(appraisers);
                            _appraiserAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            _lblEmptyAppraiser.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        _lblEmptyAppraiser.Visibility = ViewStates.Visible;
                    }
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);
            DismissProgressDialog();
            // Only a failed save re-enables Next. Salesperson and appraiser lookups never disabled
            // it.
            if (e.Tag != "ServiceAllSalespeopleTag" && e.Tag != "ServiceAllAppraisersTag")
            {
                _btnNext.Enabled = true;
            }

            var strTag = e.Tag;
            if (strTag == "ServiceAllAppraisersTag")
            {
                _lblEmptyAppraiser.Visibility = ViewStates.Visible;
            }
        }

        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            // Only the appraisal-created dialog closes the flow; other dialogs are left to the
            // base class.
            if (dialog is AppraisalCreateAlertDialog)
            {
                BackToLastRootScreen();
            }
        }

        private void BindSalespeople(List<User> salespeople)
        {
            _salespeople = salespeople;
            _ddSalesperson.SetAdapter(_salespeople.ToList<IDropDownItem>());

            // FindIndex gives -1 when the appraisal's salesperson is not in the list, and that -1
            // is passed to the drop-down unchanged.
            var selectedIndex = _salespeople.FindIndex(user => user.Username == AppraisalInstance.Instance.Salesperson);
            _ddSalesperson.SelectedItemPosition = selectedIndex;
        }

        public void ShowEmptySalespersonError(string message)
        {
            _ddSalesperson.Error = message;
        }
    }
}
