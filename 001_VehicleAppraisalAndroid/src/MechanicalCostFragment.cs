/*
 * Drives the mechanical-cost step of the appraisal flow. BindControls finds the views and sets
 * their labels and input limits. InitializeFragment then fills them from the shared
 * AppraisalInstance.Instance and may lock them for the current user. Handlers attached in OnResume
 * and detached in OnPause copy each edit back into that shared object. Service responses, routed
 * by tag, save the existing appraisal, reload the shared appraisal from the server reply, or show
 * error dialogs.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using System.Threading.Tasks;
using Android.Text;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Appraisal step screen for mechanical cost, mechanical and appraisal notes and star rating;
    /// edits are written straight into AppraisalInstance.Instance as the user types.
    /// </summary>
    public class MechanicalCostFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler
    {
        AndroidTextField _txtMechanicalCost;
        AndroidTextArea _txtMechanicalNote, _txtAppraisalNote;
        NumberSelectionView _numberStar;
        Button _btnNext;
        StepNavigationView _stepView;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_mechanical_cost;

        protected override void BindControls(View rootView)
        {
            // Labels are set from StringResources instead of the layout, so they follow the
            // current localization.
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvMechanicalCost).Text = StringResources.LabelMechanicalCost;
            _txtMechanicalCost = rootView.FindViewById<AndroidTextField>(Resource.Id.txtMechanicalCost);
            _txtMechanicalCost.InputType = global::Android.Text.InputTypes.ClassNumber;
            // A 10-character cap allows at most 9999999999, which a double holds exactly.
            _txtMechanicalCost.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(10) });

            rootView.FindViewById<AndroidTextView>(Resource.Id.tvMechanicalNote).Text = StringResources.LabelMechanicalNote;
            _txtMechanicalNote = rootView.FindViewById<AndroidTextArea>(Resource.Id.txtMechanicalNote);
            // Both note fields are capped at 600 characters each.
            _txtMechanicalNote.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(600) });

            rootView.FindViewById<AndroidTextView>(Resource.Id.tvAppraisalNote).Text = StringResources.LabelAppraisalNote;
            _txtAppraisalNote = rootView.FindViewById<AndroidTextArea>(Resource.Id.txtAppraisalNote);
            _txtAppraisalNote.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(600) });

            rootView.FindViewById<AndroidTextView>(Resource.Id.tvStart).Text = StringResources.LabelStar;
            _numberStar = rootView.FindViewById<NumberSelectionView>(Resource.Id.number_options);
            // The star count starts at 0 here, and InitializeFragment later applies the stored
            // rating.
            _numberStar.Number = 0;

            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
            _btnNext.Text = StringResources.ButtonNext;

            _stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.step_navigation_view);
            _stepView.StepCount = _menuBusiness.GetTotalNumberOfSteps();
            // This screen's position in the indicator is fixed at 7, while the total number of
            // steps comes from _menuBusiness.
            _stepView.SelectedStep = 7;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            // The hint shows the stored currency symbol, or nothing if that setting has no saved
            // value.
            _txtMechanicalCost.Hint = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            Toolbar.ReloadToolbar(ScreenType.ScreenV_MechanicalCost, false);

            // A cost of 0 or less shows an empty field, so the currency hint is visible instead of
            // "0". A cost of 2500 shows as "2500".
            _txtMechanicalCost.Input = AppraisalInstance.Instance.MechanicalCost > 0 ? AppraisalInstance.Instance.MechanicalCost.ToString() : "";
            _txtMechanicalNote.Input = AppraisalInstance.Instance.MechanicalNote;
            _txtAppraisalNote.Input = AppraisalInstance.Instance.AppraisalNote;
            // A null rating is shown as 0 stars.
            _numberStar.Number = AppraisalInstance.Instance.NoOfStar.HasValue ? AppraisalInstance.Instance.NoOfStar.Value : 0;

            LockControlsBasedOnRole();
        }

        private void LockControlsBasedOnRole()
        {
            // A valuer who opened the appraisal from the pending list may edit it even without
            // having taken part in it.
            bool isViewAppraisalFromPending = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            // Controls lock when the user is salesperson-only or has not taken part, unless the
            // pending-valuer case applies. For example, a salesperson-only user who is not a
            // valuer opening from pending gets read-only fields.
            if ((AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) && !isViewAppraisalFromPending)
            {
                _txtMechanicalCost.Enabled = false;
                _txtMechanicalNote.Enabled = false;
                _txtAppraisalNote.Enabled = false;
                _numberStar.Enabled = false;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Every handler added here is removed in OnPause. Without that pairing, each resume
            // would attach another copy of every handler.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
            _txtMechanicalCost.InputView.AfterTextChanged += MechanicalCostInputChanged;
            _txtMechanicalNote.InputView.AfterTextChanged += MechanicalNoteTextChanged;
            _txtAppraisalNote.InputView.AfterTextChanged += AppraisalNoteTextChanged;
            _numberStar.OnNumberChanged += OnStarNumberChanged;
            _btnNext.Click += BtnNextClick;
            _stepView.StepChanged += HandleOnStepChanged;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Clearing the listener stops the toolbar's back button from reaching this fragment
            // while it is paused.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
            _txtMechanicalCost.InputView.AfterTextChanged -= MechanicalCostInputChanged;
            _txtMechanicalNote.InputView.AfterTextChanged -= MechanicalNoteTextChanged;
            _txtAppraisalNote.InputView.AfterTextChanged -= AppraisalNoteTextChanged;
            _numberStar.OnNumberChanged -= OnStarNumberChanged;
            _btnNext.Click -= BtnNextClick;
            _stepView.StepChanged -= HandleOnStepChanged;
        }

        void MechanicalCostInputChanged(object sender, AfterTextChangedEventArgs e)
        {
            // The cost is committed as it is typed, as the notes are. An empty field stores 0.
            // The input type allows digits only and the filter caps length at 10, so the text
            // always parses as a whole number.
            AppraisalInstance.Instance.MechanicalCost = !string.IsNullOrEmpty(_txtMechanicalCost.Input) ? double.Parse(_txtMechanicalCost.Input) : 0;
            // The derived vehicle value is recalculated on every change to the cost. Note and star
            // edits do not trigger it.
            AppraisalInstance.Instance.CalculateVehicleValue();
        }

        void AppraisalNoteTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            AppraisalInstance.Instance.AppraisalNote = _txtAppraisalNote.Input;
        }

        void MechanicalNoteTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            AppraisalInstance.Instance.MechanicalNote = _txtMechanicalNote.Input;
        }

        void OnStarNumberChanged(int star)
        {
            // After any change the rating is stored as a value, so it is no longer null.
            AppraisalInstance.Instance.NoOfStar = star;
        }

        void BtnNextClick(object sender, EventArgs e)
        {
            // Moves forward to the signature screen. The back handler navigates with the same
            // second argument.
            Navigator.Navigate(InitScreen(ScreenType.ScreenV_Sign), true);
        }

        protected async override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                // The vehicle, customer and valuer responses each end with a local save of the
                // existing appraisal.
                case "ServiceVehicleUpdateTag":
                    await _menuBusiness.SaveExistingAppraisal();
                    break;
                case "ServiceAppraisalUpdateTag":
                    var responseObject = e.ResponseObject as AppraisalUpdateResponseObject;
                    if (responseObject?.Appraisal != null)
                    {
                        var appraisal = responseObject.Appraisal;
                        // The three updates start together and are awaited as one, so Init runs
                        // only after all of them have finished.
                        var task1 = _menuBusiness.UpdateInteriorCondition(appraisal);
                        var task2 = _menuBusiness.UpdateExteriorCondition(appraisal);
                        var task3 = _menuBusiness.UpdateAppraisalImages(appraisal);
                        await Task.WhenAll(task1, task2, task3);

                        // Init replaces the shared appraisal with the server copy before the
                        // result and any warning message are shown.
                        AppraisalInstance.Instance.Init(appraisal);
                        DismissProgressDialog();
                        DisplayAppraisalUpdateResult(appraisal.WarningMessage);
                    }
                    else
                    {
                        // The progress dialog is dismissed on both branches, so a reply without an
                        // appraisal still clears it.
                        DismissProgressDialog();
                    }
                    break;
                case "ServiceGetUpdatedAppraisalsTag":
                    // The dialog closes first. A reply without an appraisal leaves the current
                    // shared state unchanged.
                    DismissProgressDialog();
                    var updatedRes = e.ResponseObject as AppraisalResponseObject;
                    if (updatedRes?.Appraisal != null)
                        AppraisalInstance.Instance.Init(updatedRes.Appraisal);
                    break;
                case "ServiceAppraisalForValuerTag":
                    // The existing appraisal is flagged as done by another valuer before it is
                    // saved locally.
                    AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;
                    await _menuBusiness.SaveExistingAppraisal();
                    break;
                case "ServiceCustomerUpdateTag":
                    await _menuBusiness.SaveExistingAppraisal();
                    break;
                default:
                    // Tags not listed above are left to the base class.
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);
            var errResponseObject = e.ResponseObject as ErrorResponseObject;
            // The generic error from the response is shown for every failed tag. The two tags
            // below also get a specific dialog.
            ShowErrorResponse(errResponseObject);
            DismissProgressDialog();

            switch (e.Tag)
            {
                case "ServiceAppraisalUpdateTag":
                    ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
                    break;
                case "ServiceGetUpdatedAppraisalsTag":
                    ShowErrorDialog(StringResources.ErrorLoadUpdatedAppraisal);
                    break;
            }
        }

        protected async override void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            // The Save entry is matched by comparing its title with the localized menu text.
            if (subMenuItem.Title == StringResources.MenuSave)
            {
                ShowProgressDialog();
                // PrepareSaving runs on the shared appraisal before it is saved.
                AppraisalInstance.Instance.PrepareSaving();
                await _menuBusiness.SaveExistingAppraisal();
            }
            else
                base.ToolbarSubMenuClick(subMenuItem);
        }

        public void OnClick(View v)
        {
            int id = v.Id;

            // Only the toolbar back button is registered with this listener in OnResume, so it is
            // the only id checked.
            if (id == Resource.Id.btn_back)
                OnBackPressed();
        }     

        public void OnBackPressed()
        {
            // Back goes to the photo screen. The toolbar back button also reaches this through
            // OnClick.
            Navigator.Navigate(InitScreen(ScreenType.ScreenV_PhotoMain), true);
        }

        /// <summary>
        /// This message is supplied to the base class for confirming that unsaved appraisal changes
        /// will be discarded.
        /// </summary>
        protected override string ChangesDiscardingConfirmationMessage => StringResources.DialogMessageDiscardAppraisalChanges;
    }
}
