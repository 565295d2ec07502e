/*
 * Drives a vehicle identification page: it binds the form, fills the make, body style and vehicle
 * type dropdowns from local storage, and looks vehicles up by registration, VIN, barcode scan or
 * lookup dialogs. Requests go through VehicleSB. Replies arrive in OnResponseSuccess or
 * OnResponseFailed, which switch on the service tag to cache lists, fill the form through
 * HandleSelected* and LoadVehicleData, or feed the dialog held in _dialogFragment.
 * AppraisalInstance.Instance shares the vehicle, customer and search results with VehicleSB and
 * the dialogs. The VIN flags tie focus changes, search replies and a confirmation dialog to
 * IsPageValidated, which copies the form into the shared vehicle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using ServiceMessageTags = VehicleAppraisal.Share.ServiceConstants;
using DialogFragmentTags = VehicleAppraisal.Android.AppDialogFragment;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using ZXing.Mobile;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Besides being a pager page, the fragment is the screen object handed to VehicleSB through
    /// its constructor, and the dialog click listener for the VIN confirmation and
    /// VinLinkGridDialog dialogs. Those dialogs are wired with SetOnButtonClickListener(this), and
    /// their button presses come back through OnClick. The public Show*Error methods are not called
    /// inside this class. ShowInvalidVin is called only from IsPageValidated. They are reachable
    /// from any code holding this fragment as its screen, such as VehicleSB.
    /// </summary>
    public class VehiclePageFragment : BasePagerFragment, IVehicleVehicleIdentificationScreen, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Gets the vehicle SB.
        /// </summary>
        /// <value>The vehicle SB.</value>
        public VehicleVehicleIdentificationShareBusiness VehicleSB { get; private set; }

        #region BasePagerFragment

        /// <summary>
        /// Gets the fragment layout res identifier.
        /// </summary>
        /// <value>The fragment layout res identifier.</value>
        protected override int FragmentLayoutResId { get { return Resource.Layout.LayoutPageVehicleIdentification; } }

        /// <summary>
        /// Binds the controls.
        /// </summary>
        /// <param name="rootView">Root view.</param>
        protected override void BindControls(View rootView)
        {
            // Every control found here is cached in a field and later dereferenced without null
            // checks, so each resource id must exist in the inflated layout. The one exception is
            // the pager, which is looked up on the hosting activity instead of on this page's root
            // view.
            _btnNext = rootView.FindViewById<Button> (Resource.Id.vehicle_id_btn_next);
            _btnRegoSearch = rootView.FindViewById<Button> (Resource.Id.vehicle_id_btn_rego_search);
            _btnRedBook = rootView.FindViewById<Button> (Resource.Id.vehicle_id_btn_redbook);
            _btnGlassGuide = rootView.FindViewById<Button> (Resource.Id.vehicle_id_btn_glass);
			_btnVinLink = rootView.FindViewById<Button>(Resource.Id.vehicle_id_btn_vinlink);
			_btnVinBarcode = rootView.FindViewById<Button>(Resource.Id.vehicle_id_btn_barcode);
            _txtRegistrationNumber = rootView.FindViewById<SearchTextField> (Resource.Id.vehicle_id_txt_registration_number);
            _txtMake = rootView.FindViewById<AutoCompleteTextField>(Resource.Id.vehicle_id_txt_make);
			_txtBodyStyle = rootView.FindViewById<AutoCompleteTextField>(Resource.Id.vehicle_id_txt_body_style);
            // The description's inner TextView gets a 128-character InputFilter.LengthFilter, so
            // typed or pasted text beyond that length is cut off by the filter, not rejected later
            // by validation.
            _txtDescription = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_description);
            ((TextView)_txtDescription.InputView).SetFilters(new IInputFilter[] { new InputFilterLengthFilter(128) });
            _txtVehicleType = rootView.FindViewById<AutoCompleteTextField>(Resource.Id.vehicle_id_txt_vehicle_type);
            _txtModel = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_model);
            _txtEngineNo = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_engine_no);
            _txtEngine = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_engine);
            // The transmission field gets the same 128-character length cap as the description,
            // applied to its inner TextView.
            _txtTransmission = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_transmission);
            ((TextView)_txtTransmission.InputView).SetFilters(new IInputFilter[] { new InputFilterLengthFilter(128) });
            _txtExteriorColour = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_exterior_colour);
            _txtInteriorColour = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_interior_colour);
            _txtMileage = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_mileage);
            _txtModelYear = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_model_year);
			// The build date shows only month and four-digit year, while the compliance and expiry
			// dates below also show the day. These are display formats for DateTextField, whose
			// Date value is what LoadVehicleData and IsPageValidated exchange with the vehicle.
			_txtBuildDate = rootView.FindViewById<DateTextField>(Resource.Id.vehicle_id_txt_build_date);
			_txtBuildDate.Format = "MM/yyyy";
			_txtComplianceDate = rootView.FindViewById<DateTextField>(Resource.Id.vehicle_id_txt_compliance_date);
			_txtComplianceDate.Format = "dd/MM/yyyy";
			_txtExpiryDate = rootView.FindViewById<DateTextField>(Resource.Id.vehicle_id_txt_expiry_date);
			_txtExpiryDate.Format = "dd/MM/yyyy";
			_txtComplianceNo = rootView.FindViewById<AndroidTextField>(Resource.Id.vehicle_id_txt_compliance_no);
            _txtEngineCapacity = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_engine_capacity);
            _txtVIN = rootView.FindViewById<SearchTextField> (Resource.Id.vehicle_id_txt_vin);
            _txtSeats = rootView.FindViewById<AndroidTextField> (Resource.Id.vehicle_id_txt_seats);
            // set input type
			_txtRegistrationNumber.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
			// Registration and VIN request an all-capitals soft keyboard. The flag does not force
			// upper case on pasted or hardware input, which is why the VIN reply handler
			// upper-cases the typed text before comparing. The VIN inner view also gets a
			// 17-character cap and an AfterTextChanged hook that mirrors every edit into the
			// shared vehicle.
			_txtVIN.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
            ((TextView)_txtVIN.InputView).SetFilters(new IInputFilter[] { new InputFilterLengthFilter(17) });
            ((TextView)_txtVIN.InputView).AfterTextChanged += InputView_AfterTextChanged;
            // These four fields are the ones IsPageValidated parses. Mileage and seats go through
            // int.Parse and engine capacity through double.Parse, so they are restricted to the
            // number input class here.
            _txtMileage.InputType = InputTypes.ClassNumber;
            _txtModelYear.InputType = InputTypes.ClassNumber;
            _txtEngineCapacity.InputType = InputTypes.ClassNumber;
			_txtSeats.InputType = InputTypes.ClassNumber;
            // Free-text vehicle fields and the three autocomplete dropdowns use word
            // capitalisation, so each word starts with a capital on the soft keyboard.
            _txtMake.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
			_txtBodyStyle.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtVehicleType.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtEngineNo.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            // The engine field is capped at 20 characters on its inner TextView, a tighter limit
            // than the 128 used for description and transmission.
            _txtEngine.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            ((TextView)_txtEngine.InputView).SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
			_txtTransmission.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtModel.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtExteriorColour.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtInteriorColour.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            // The pager is taken from the activity, not from this page's view, because it hosts
            // this page. BtnNextClick uses it to move on and treats a null pager as "do nothing".
            _pager = Activity.FindViewById<ViewPager> (Resource.Id.viewpager);
            // Six labels are marked mandatory: registration, make, description, body style,
            // vehicle type and mileage. These match the six ShowEmpty*Error callbacks and the six
            // ValidationFields that CheckFieldValidate can focus.
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblRegistrationNumber).SetTextMandatory(StringResources.LabelRegistrationNumber);
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblMake).SetTextMandatory(StringResources.LabelMake);
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblDescription).SetTextMandatory(StringResources.Description);
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblBodyStyle).SetTextMandatory(StringResources.LabelBodyStyle);
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblVehicleType).SetTextMandatory(StringResources.LabelVehicleType);
            // The model field is labelled with the family string, in line with _txtModel being
            // loaded from and saved to Vehicle.Family.
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblModel).Text = StringResources.LabelFamily;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblVehicleEngine).Text = StringResources.LabelEngine;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblEngine2).Text = StringResources.LabelVehicleEngine;
			rootView.FindViewById<AndroidTextView>(Resource.Id.lblTransmission).Text = StringResources.LabelTransmission;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblExteriorColour).Text = StringResources.LabelExteriorColor;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblInteriorColour).Text = StringResources.LabelInteriorColor;
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblMileage).SetTextMandatory(StringResources.LabelMileage);
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblModelYear).Text = StringResources.LabelModelYear;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblBuildDate).Text = StringResources.LabelBuildDate;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblVin).Text = StringResources.LabelVin;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblEngineCapacity).Text = StringResources.LabelEngineCapacity;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblSeats).Text = StringResources.LabelSeats;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblComplianceId).Text = StringResources.LabelComplianceId;
			rootView.FindViewById<AndroidTextView>(Resource.Id.lblRegoExpiryDate).Text = StringResources.LabelExpiryDate;
            // Only the text buttons get localised captions. The barcode button keeps whatever the
            // layout gives it.
            _btnNext.Text = StringResources.ButtonNext;
            _btnRegoSearch.Text = StringResources.ButtonRegoSearch;
            _btnRedBook.Text = StringResources.ButtonRedbook;
            _btnGlassGuide.Text = StringResources.ButtonGlassGuide;
			_btnVinLink.Text = StringResources.ButtonVinLink;
        }

        /// <summary>
        /// Keeps the appraisal vehicle VIN in sync with the VIN input.
        /// </summary>
        /// <param name="sender">Object sent the event</param>
        /// <param name="e">Event args</param>
        private void InputView_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // The vehicle is created lazily, so a VIN typed before any vehicle was chosen is still
            // recorded. The handler runs on every change to the VIN's inner TextView and
            // overwrites Vehicle.VIN each time, so the shared vehicle always holds the current
            // field text.
            if (AppraisalInstance.Instance.Vehicle == null)
                AppraisalInstance.Instance.Vehicle = new Vehicle();
            AppraisalInstance.Instance.Vehicle.VIN = _txtVIN.Input;
        }

        /// <summary>
        /// Initialize fragment
        /// </summary>
        protected override async void InitializeFragment()
        {
            // The method is async void, so the caller cannot await the dropdown loading or the
            // vehicle data request, and an exception after the first await is not seen by the
            // caller. The base implementation runs first.
            base.InitializeFragment();
            ((MainActivity)Activity).SetDrawersEnabled(false);
            // A new share-business object is built on every initialisation. It receives this page
            // as its screen and is assigned before the first await, so it is already set when the
            // method first yields back.
            VehicleSB = new VehicleVehicleIdentificationShareBusiness(this);
            // enable/disable search buttons by setting flag
            _btnRedBook.Enabled = AppStorage.GetValue(AppConstants.StorageKeySettingRedbookLookup, false);
            // Each lookup button's enabled state comes from a stored setting, defaulting to false
            // when the setting was never saved, so lookups start disabled on a fresh install.
            _btnGlassGuide.Enabled = AppStorage.GetValue(AppConstants.StorageKeySettingGlassGuideLookup, false);
            _btnVinLink.Enabled = AppStorage.GetValue(AppConstants.StorageKeySettingVinLinkLookup, false);
            // Both registration lookup flags are copied onto AppraisalInstance so other code
            // sharing the appraisal can see them. Here they are only combined to enable the
            // registration search button.
            var regoSearchByRedBookEnabled = AppStorage.GetValue(AppConstants.StorageKeySettingRedBookDirectLookup, false);
            var regoSearchByMotorWebEnabled = AppStorage.GetValue(AppConstants.StorageKeySettingMotorWebLookup, false);
            AppraisalInstance.Instance.RegoSearchByMotorWebEnabled = regoSearchByMotorWebEnabled;
            AppraisalInstance.Instance.RegoSearchByRedBookEnabled = regoSearchByRedBookEnabled;
            // The country comes from the customer's address when it has a CountryId and falls back
            // to the stored setting, default 0, otherwise. For example, a stored setting of 1 with
            // a customer CountryId of 2 yields 2.
            var countryChoice = AppStorage.GetValue(AppConstants.StorageKeySettingCountry, 0);
            var currentCustomerCountryId = AppraisalInstance.Instance.CustomerAddress?.CountryId;
            var countryConfig = currentCustomerCountryId ?? countryChoice;
            // The registration search button is enabled only when at least one of the two flags is
            // on and the resolved country id equals 1. With both flags off, or with country 0 or
            // 2, it stays disabled.
            _btnRegoSearch.Enabled = (regoSearchByRedBookEnabled || regoSearchByMotorWebEnabled) && countryConfig == 1;
            // The VIN conflict and in-progress flags are reset on each initialisation, so a block
            // left over from an earlier visit does not stop IsPageValidated.
            _isExistingVin = false;
            _isVinInAppraisalProgress = false;
            // Locking runs after the storage-driven button states are set. That way it can switch
            // the lookup buttons back off. If it ran earlier, the settings would re-enable them
            // for a user who should be locked out.
            LockControlsBasedOnRole();
            // CheckFieldValidate puts focus on the first field that failed an earlier validation,
            // which matters when the page is rebuilt after errors were found.
            CheckFieldValidate();

            // update make
            _makeList = await LocalStorageHelper.GetLocalData<VehicleMake>(this, ServiceMessageTags.ServiceVehicleMakeTag);
            // The dropdown adapters are built only when the local data is non-empty. The adapter
            // is a new list of IDropDownItem in the same order, so a SelectedItemPosition is also
            // an index into _makeList. ValidateVehicle and IsPageValidated rely on this. When the
            // local data is empty, a later ServiceVehicleMakeTag reply fills the list instead.
            if ((_makeList?.Count ?? 0) > 0)
                _txtMake.SetAdapter(_makeList.ToList<IDropDownItem>());

            // update body style
            _bodyStyleList = await LocalStorageHelper.GetLocalData<VehicleBodyStyle>(this, ServiceMessageTags.ServiceVehicleBodyStyleTag);
            // Body style follows the same pattern as make: the adapter is set only when local data
            // exists, and adapter positions must match _bodyStyleList indices.
            if ((_bodyStyleList?.Count ?? 0) > 0)
                _txtBodyStyle.SetAdapter(_bodyStyleList.ToList<IDropDownItem>());

            // update vehicle type
            _vehicleTypeList = await LocalStorageHelper.GetLocalData<VehicleType>(this, ServiceMessageTags.ServiceVehicleTypeTag);
            // Vehicle types load the same way. BindVehicleType and the id lookups in
            // ValidateVehicle and IsPageValidated index _vehicleTypeList by adapter position.
            if ((_vehicleTypeList?.Count ?? 0) > 0)
                _txtVehicleType.SetAdapter(_vehicleTypeList.ToList<IDropDownItem>());

            // init data
            await this.VehicleSB.RequestVehicleData();
        }

        /// <summary>
        /// Locks the controls based on role.
        /// </summary>
        private void LockControlsBasedOnRole()
        {
            // A valuer opening the appraisal from the pending list is treated like a participant
            // and keeps editing rights, even without having taken part.
            var isValuerPending = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;

            // update control state based on in progress state
            if (!AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username) && !isValuerPending)
            {
                // Everyone else gets a read-only form. Every input and all four lookup buttons are
                // disabled, while Next stays enabled so the user can still page through. The
                // method only ever disables controls and never re-enables them.
                _txtRegistrationNumber.Enabled = false;
                _btnRegoSearch.Enabled = false;
                _btnRedBook.Enabled = false;
                _btnGlassGuide.Enabled = false;
                _btnVinLink.Enabled = false;
                _txtMake.Enabled = false;
                _txtModel.Enabled = false;
                _txtVehicleType.Enabled = false;
                _txtBodyStyle.Enabled = false;
                _txtEngine.Enabled = false;
                _txtEngineNo.Enabled = false;
                _txtTransmission.Enabled = false;
                _txtExteriorColour.Enabled = false;
                _txtInteriorColour.Enabled = false;
                _txtMileage.Enabled = false;
                _txtModelYear.Enabled = false;
                _txtBuildDate.Enabled = false;
                _txtComplianceDate.Enabled = false;
                _txtVIN.Enabled = false;
                _txtEngineCapacity.Enabled = false;
                _txtSeats.Enabled = false;
				_txtExpiryDate.Enabled = false;
				_txtComplianceNo.Enabled = false;
                _txtDescription.Enabled = false;
            }
        }
        #endregion

        #region OnResume
        /// <summary>
        /// Raises the resume event.
        /// </summary>
        public override void OnResume()
        {
            // Handlers are attached here and removed one for one in OnPause. Keeping the two lists
            // identical matters: a handler added here but not removed there would be attached
            // again on every resume and fire several times per click. Both search fields share
            // PerformVehicleSearch and DropDownItemClick, which tell them apart by view id.
            base.OnResume();
            _btnNext.Click += BtnNextClick;
            _btnRegoSearch.Click += BtnRegoSearchClick;
            _btnRedBook.Click += BtnRedBookClick;
            _btnGlassGuide.Click += BtnGlassGuideClick;
            _btnVinLink.Click += BtnVinLinkClick;
            _btnVinBarcode.Click += _btnVinBarcode_Click;
            _txtRegistrationNumber.PerformSearch += PerformVehicleSearch;
            _txtRegistrationNumber.ItemClick += DropDownItemClick;
            ((TextView)_txtVIN.InputView).FocusChange += VinFocusChange;
            _txtVIN.PerformSearch += PerformVehicleSearch;
            _txtVIN.ItemClick += DropDownItemClick;
        }

        #endregion

        #region OnPause
        /// <summary>
        /// Raises the pause event.
        /// </summary>
        public override void OnPause()
        {
            // This mirrors OnResume exactly, including the VIN inner view's focus handler. After a
            // pause no click, search or focus event reaches this page. The VIN AfterTextChanged
            // hook from BindControls is the exception, because it is never removed here.
            base.OnPause();
            _btnNext.Click -= BtnNextClick;
            _btnRegoSearch.Click -= BtnRegoSearchClick;
            _btnRedBook.Click -= BtnRedBookClick;
            _btnGlassGuide.Click -= BtnGlassGuideClick;
            _btnVinLink.Click -= BtnVinLinkClick;
            _btnVinBarcode.Click -= _btnVinBarcode_Click;
            _txtRegistrationNumber.PerformSearch -= PerformVehicleSearch;
            _txtRegistrationNumber.ItemClick -= DropDownItemClick;
            ((TextView)_txtVIN.InputView).FocusChange -= VinFocusChange;
            _txtVIN.PerformSearch -= PerformVehicleSearch;
            _txtVIN.ItemClick -= DropDownItemClick;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handler for rego search button clicked
        /// </summary>
        /// <param name="sender">Object sent the event</param>
        /// <param name="e">Event args</param>
        private void BtnRegoSearchClick(object sender, EventArgs e)
        {
            // Any make selection (position 0 or higher) makes the button do nothing. Only when no
            // make is chosen (position -1) does the registration search dialog open.
            var isManualEntry = _txtMake.SelectedItemPosition >= 0;
            if (isManualEntry)
                return;
            // Any pending registration suggestion search is cancelled and its dropdown emptied
            // first, so a late suggestion list does not appear over the dialog.
            _txtRegistrationNumber.CancelSearch();
            _txtRegistrationNumber.SetResult(null);
            // The visibility check keeps a second copy of the same dialog from stacking. The
            // dialog is seeded with the typed registration. Its positive button leads to OnClick's
            // RedBookDirectDialog branch, which reads RedbookDirectSearchModel.
            if (!CheckVisibleDiaglog(_dialogFragment, DialogFragmentTags.RedBookDirectDialog))
            {
                _dialogFragment = AppDialogFragment.InitRedBookDirectDialog(_txtRegistrationNumber.Input);
                ShowDialogFragment(_dialogFragment, DialogFragmentTags.RedBookDirectDialog);
            }
        }

		/// <summary>
		/// Handler for vin focus changed
		/// </summary>
		/// <param name="sender">Object sent the event</param>
		/// <param name="e">Event args</param>
		private void VinFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Only focus loss is handled. An empty VIN can at most lead to the confirmation
            // dialog. A non-empty VIN either reports a conflict already known from a search reply
            // or starts a server check whose reply is handled later.
            if (!e.HasFocus)
            {
                // Not optimal solution. It needs to add a flag because EditText lose focus when clicking on search items.
                // If lose focus and VIN the same already recent appraisal in new appraisal, nothing to do.
                if (string.IsNullOrEmpty(_txtVIN.Input))
                {
                    // When we have existing vin and we clear input text, we need to show pop up confirmation to let user confirm to nullify ThirdPartyAppraisalId.
                    if (!string.IsNullOrEmpty(_existingVin))
                    {
                        // In case of discarding original opened appraisal in App and DMS with existing appraisal in ThirdParty, no need to confirm again
                        if (!string.IsNullOrEmpty(AppraisalInstance.Instance.ExistingAppraisal?.Vehicle?.RegistrationNumber)
                            && _txtVIN.Input != _existingVin)
                        {
                            // In case of new appraisal (without ID), no need to confirm again
                            if (!string.IsNullOrEmpty(AppraisalInstance.Instance.ExistingAppraisal?.AppraisalId)
                                || (AppraisalInstance.Instance.IsNewInApp && AppraisalInstance.Instance.IsOpen && !AppraisalInstance.Instance.IsNewInDms && AppraisalInstance.Instance.ExistingAppraisal?.ThirdPartyAppraisalId > 0))
                            {
                                // This is reached only when the VIN was cleared, a VIN had been
                                // loaded, the existing appraisal has a registration number, and it
                                // either has an AppraisalId or is open, new in the app, not new in
                                // the DMS, with a ThirdPartyAppraisalId above 0. The early return
                                // skips nothing else, since the empty branch has no later steps.
                                ShowVinConfirmDialog();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // finalErrorMsg collects the alert text. isRequestToServerToValidate records
                    // whether the decision has been handed to the asynchronous VIN search reply.
                    var finalErrorMsg = string.Empty;
                    var isRequestToServerToValidate = false;
                    // A conflict is reported here only when a search reply both found one
                    // (_isExistingVin) and has not yet been consumed (_isSearchVin). The field is
                    // then reset to the loaded VIN. Otherwise ValidateExistingVin fires a search
                    // without awaiting it, because it is async void. Its verdict, length check and
                    // any confirmation come from the reply handler.
                    if (_isExistingVin && _isSearchVin)
                    {
                        _isChangingVin = false;
                        finalErrorMsg = StringResources.ErrorVinExisting;
                        _txtVIN.Input = _existingVin;
                    }
                    else
                    {
                        isRequestToServerToValidate = true;
                        this.ValidateExistingVin();
                    }
                    // The length check runs only on the local path, so after a conflict it checks
                    // the restored VIN. For example, a conflict with a 16-character loaded VIN
                    // gives both messages joined by a space.
                    if (!isRequestToServerToValidate && _txtVIN.Input.Length < 17)
                    {
                        if (string.IsNullOrEmpty(finalErrorMsg))
                            finalErrorMsg = StringResources.ErrorVinLength;
                        else
                            finalErrorMsg = string.Format("{0} {1}", finalErrorMsg, StringResources.ErrorVinLength);
                    }

                    // Clearing _isChangingVin first means it is only left true when this focus
                    // loss decides a confirmation is owed.
                    _isChangingVin = false;
					// A changed VIN on an appraisal with an AppraisalId or a positive
					// ThirdPartyAppraisalId needs confirmation, unless a conflict was just
					// reported. On the server path the confirmation is only recorded in
					// _isChangingVin. The VIN search reply, its failure handler or IsPageValidated
					// then shows it once the lookup outcome is known. On the local path it is
					// shown at once.
					if (finalErrorMsg.IndexOf(StringResources.ErrorVinExisting) == -1 && !string.IsNullOrEmpty(_existingVin))
                    {
                        // In case of discarding original opened appraisal in App and DMS with existing appraisal in ThirdParty, no need to confirm again
                        if (!string.IsNullOrEmpty(AppraisalInstance.Instance.ExistingAppraisal?.Vehicle?.RegistrationNumber)
                            && _txtVIN.Input != _existingVin)
                        {
                            // In case of new appraisal (without ID), no need to confirm again
                            if (!string.IsNullOrEmpty(AppraisalInstance.Instance.ExistingAppraisal?.AppraisalId)
                                || AppraisalInstance.Instance.ExistingAppraisal?.ThirdPartyAppraisalId > 0)
                            {
                                if (isRequestToServerToValidate)
                                     _isChangingVin = true;
								else
									ShowVinConfirmDialog();
                            }
                        }
                    }

					// The alert goes to the activity's FragmentManager with an empty tag, not to
					// ChildFragmentManager like the confirmation dialog.
					if (!string.IsNullOrEmpty(finalErrorMsg))
                    {
                        var errorDialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.AlertDialog, finalErrorMsg);
                        errorDialogFragment.Show(FragmentManager, "");
                    }

                    // _isSearchVin is cleared so a conflict found by one search is reported on one
                    // focus loss only. The next VIN search reply sets it again.
                    _isSearchVin = false;
                }
            }
        }

        /// <summary>
        /// The search is by VIN alone: registration is empty and there is no cancellation source,
        /// unlike PerformVehicleSearch. It reads the inner TextView's Text, not _txtVIN.Input.
        /// Nothing happens after the await; outcomes are handled by the tag-based response
        /// handlers.
        /// </summary>
        private async void ValidateExistingVin()
        {
			var regoNo = string.Empty;
			var vin = ((TextView)_txtVIN.InputView).Text;
			await this.VehicleSB.RequestVehicleList(regoNo, vin, null, 0, 99);
        }

        /// <summary>
        /// The flag set here makes IsPageValidated fail until OnClick clears it. OnClick recognises
        /// this dialog by comparing dialogId with the same message string. Outside touches are
        /// disabled so the dialog cannot be dismissed without a button, which would leave the flag
        /// set. The dialog is shown on ChildFragmentManager with this page as listener.
        /// </summary>
        private void ShowVinConfirmDialog()
        {
            _isWorkingOnVinConfirmDialog = true;
            var errorDialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.ConfirmDialog, StringResources.DialogMessageUpdateVinConfirm);
            errorDialogFragment.SetOnButtonClickListener(this);
            errorDialogFragment.CanceledOnTouchOutside = false;
            errorDialogFragment.Show(ChildFragmentManager, DialogFragmentTags.ConfirmDialog);
        }

		/// <summary>
		/// Performs the vehicle search.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private async void PerformVehicleSearch(object sender, PerformSearchEventArgs e)
        {
            // Only the field that raised the search contributes text; the other search value stays
            // empty. For example, typing ABC in the registration field stores ABC as the
            // registration and an empty VIN, overwriting any VIN stored before.
            var regoNo = string.Empty;
            var vin = string.Empty;
            var view = sender as View;
            // sender is cast with as and used directly, so this handler must only be attached to
            // the two search fields. Any other id matches no case and searches with both values
            // empty.
            switch (view.Id)
            {
                case Resource.Id.vehicle_id_txt_registration_number:
                    regoNo = e.SearchText;
                    break;
                case Resource.Id.vehicle_id_txt_vin:
                    vin = e.SearchText;
                    break;
            }
            AppStorage.SetValue(AppConstants.StorageKeyRegoNumber, regoNo);
            AppStorage.SetValue(AppConstants.StorageKeyVin, vin);
            // The field's own CancellationTokenSource is passed along, so the search field can
            // cancel an outdated request. The two numbers match those used by ValidateExistingVin.
            await this.VehicleSB.RequestVehicleList(regoNo, vin, e.CancellationTokenSource, 0, 99);
        }

		/// <summary>
		/// Handler for dropdown item selected
		/// </summary>
		/// <param name="sender">Object sent the event</param>
		/// <param name="e">Event args</param>
		private async void DropDownItemClick(object sender, DropDownItemClickEventArgs e)
        {
            // A registration suggestion always replaces the vehicle. A VIN suggestion is first
            // checked against the remembered VIN and the appraisal's state, because picking it
            // could swap the vehicle on an appraisal that already has one.
            var view = sender as View;

            switch (view.Id)
            {
                case Resource.Id.vehicle_id_txt_registration_number:
                    await this.ChangeVehicle(e.Item as Vehicle);
                    break;
                // keepExistingVin holds in seven cases. With no loaded VIN, any of four apply: an
                // existing appraisal with a registration when not new in the app; new in the app
                // with no existing appraisal but vehicle and customer ids above 0; new in the app
                // with ThirdPartyAppraisalId above 0 and vehicle and customer ids 0; or the same
                // but not new in the DMS with customer id above 0. Otherwise: a typed registration
                // on a new appraisal with vehicle id 0 and no customer, or a loaded VIN plus
                // registration in two further states.
                case Resource.Id.vehicle_id_txt_vin:
                    // keep the existing VIN when the selected vehicle conflicts with the current appraisal
                    var keepExistingVin =
                        (string.IsNullOrEmpty(_existingVin)
                            && ((!AppraisalInstance.Instance.IsNewInApp && !string.IsNullOrEmpty(AppraisalInstance.Instance.ExistingAppraisal?.Vehicle?.RegistrationNumber))
                                || (AppraisalInstance.Instance.IsNewInApp && AppraisalInstance.Instance.ExistingAppraisal == null
                                    && AppraisalInstance.Instance.Vehicle?.VehicleId > 0 && AppraisalInstance.Instance.Customer?.CustomerId > 0)
                                || (AppraisalInstance.Instance.IsNewInApp && AppraisalInstance.Instance.ExistingAppraisal != null
                                    && AppraisalInstance.Instance.ExistingAppraisal.ThirdPartyAppraisalId > 0
                                    && AppraisalInstance.Instance.Vehicle?.VehicleId == 0 && AppraisalInstance.Instance.Customer?.CustomerId == 0)
                                || (AppraisalInstance.Instance.IsNewInApp && !AppraisalInstance.Instance.IsNewInDms && AppraisalInstance.Instance.ExistingAppraisal != null
                                    && AppraisalInstance.Instance.ExistingAppraisal.ThirdPartyAppraisalId > 0
                                    && AppraisalInstance.Instance.Vehicle?.VehicleId == 0 && AppraisalInstance.Instance.Customer?.CustomerId > 0)))
                        || (!string.IsNullOrEmpty(_txtRegistrationNumber.Input) && AppraisalInstance.Instance.IsNewInApp
                            && AppraisalInstance.Instance.Vehicle?.VehicleId == 0
                            && (AppraisalInstance.Instance.Customer?.CustomerId == 0 || AppraisalInstance.Instance.Customer?.CustomerId == null))
                        || (!string.IsNullOrEmpty(_existingVin) && !string.IsNullOrEmpty(_txtRegistrationNumber.Input) && !AppraisalInstance.Instance.IsNewInApp
                            && AppraisalInstance.Instance.Vehicle?.VehicleId > 0 && AppraisalInstance.Instance.Customer?.CustomerId > 0)
                        || (!string.IsNullOrEmpty(_existingVin) && AppraisalInstance.Instance.IsNewInApp && !string.IsNullOrEmpty(_txtRegistrationNumber.Input)
                            && AppraisalInstance.Instance.ExistingAppraisal != null && AppraisalInstance.Instance.ExistingAppraisal.ThirdPartyAppraisalId > 0
                            && AppraisalInstance.Instance.Vehicle?.VehicleId == 0 && AppraisalInstance.Instance.Customer?.CustomerId > 0);
                    // For example, a new appraisal with no loaded VIN, no existing appraisal,
                    // vehicle id 5 and customer id 7 matches the second case. The pick is refused
                    // and the field is restored to _existingVin. The alert is skipped when
                    // _isExistingVin is already set, and break leaves the switch so ChangeVehicle
                    // never runs.
                    if (keepExistingVin)
                    {
                        if (!_isExistingVin)
                        {
                            _isChangingVin = false;
                            var errorDialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.AlertDialog, StringResources.ErrorVinExisting);
                            errorDialogFragment.Show(FragmentManager, "");
                        }
                        _txtVIN.Input = _existingVin;
                        break;
                    }
                    // Any other VIN pick is handled exactly like a registration pick.
                    await this.ChangeVehicle(e.Item as Vehicle);
                    break;
            }
        }

        /// <summary>
        /// Load vehicle data from DMS
        /// </summary>
        /// <param name="vehicle"></param>
private async Task ChangeVehicle(Vehicle vehicle)
        {
            // The selected suggestion becomes the shared vehicle before the form is filled.
            // LoadVehicleData only validates when a shared vehicle exists, and the appraisal
            // search must use this vehicle's registration and VIN.
            AppraisalInstance.Instance.Vehicle = vehicle;
            // update DMSLocationId
            if (vehicle.DMSLocationId != 0)
                AppraisalInstance.Instance.LocationId = vehicle.DMSLocationId;
            // LoadVehicleData is async void, so it is not awaited. Its customer request and
            // validation may still be pending when the appraisal search below is sent.
            LoadVehicleData(vehicle);
            // A matching appraisal, if one exists, comes back under ServiceAppraisalSearchTag,
            // where only the first result is passed to HandleSearchAppraisal.
            await this.VehicleSB.SearchAppraisal(vehicle.RegistrationNumber, vehicle.VIN);
        }

        /// <summary>
        /// Load vehicle data
        /// </summary>
        /// <param name="vehicle"></param>
        public async void LoadVehicleData(Vehicle vehicle)
        {
            // A null vehicle leaves the form untouched. This is the only guard, since the method
            // is public.
            if (vehicle == null)
                return;
            
            // The registration and VIN are stored the same way PerformVehicleSearch stores them,
            // so stored values follow the last vehicle shown.
            AppStorage.SetValue(AppConstants.StorageKeyRegoNumber, vehicle.RegistrationNumber);
            AppStorage.SetValue(AppConstants.StorageKeyVin, vehicle.VIN);
            // The registration stays editable only while the appraisal is new in both the app and
            // the DMS. A loaded vehicle otherwise fixes its registration.
            _txtRegistrationNumber.Enabled = AppraisalInstance.Instance.IsNewInAppAndDms;
            // A null registration becomes an empty string, so the empty checks elsewhere treat it
            // as blank.
            _txtRegistrationNumber.Input = vehicle.RegistrationNumber ?? string.Empty;
            _txtRegistrationNumber.Error = null;
            _txtModel.Input = vehicle.Family;
            _txtEngine.Input = vehicle.Engine;
            _txtEngineNo.Input = vehicle.EngineNo;
            _txtTransmission.Input = vehicle.Transmission;
            _txtExteriorColour.Input = vehicle.ExteriorColour;
            _txtInteriorColour.Input = vehicle.InteriorColour;
            // Nullable numbers become empty strings when absent. IsPageValidated turns empty
            // strings back into null, so an absent reading survives a load and save without
            // becoming 0.
            _txtMileage.Input = vehicle.OdometerReading?.ToString() ?? string.Empty;
            _txtModelYear.Input = vehicle.ModelYear;
            _txtComplianceNo.Input = vehicle.ComplianceNo;
            _txtDescription.Input = vehicle.Description;

            // Dates are assigned as the vehicle holds them; null handling is up to DateTextField.
            _txtExpiryDate.Date = vehicle.RegistrationExpiryDate;
            _txtBuildDate.Date = vehicle.BuildDate;
			_txtComplianceDate.Date = vehicle.ComplianceDate;
            _txtVIN.Input = vehicle.VIN;
            // _existingVin becomes the baseline for VIN change detection. VinFocusChange,
            // DropDownItemClick and the VIN search reply compare the field with it, and a refused
            // change or a negative confirmation restores it.
            _existingVin = vehicle.VIN;
            _txtEngineCapacity.Input = vehicle.EngineCapacity?.ToString() ?? string.Empty;
            _txtSeats.Input = vehicle.NoOfSeat?.ToString() ?? string.Empty;

            // Missing ids map to 0. BindMake and BindBodyStyle leave the dropdown unchanged when
            // no list item has the id, and BindVehicleType does the same because clearIfNotFound
            // defaults to false. A vehicle with no make therefore keeps whatever make was selected
            // before.
            BindMake(vehicle.Make ?? 0);
            BindBodyStyle(vehicle.BodyStyle ?? 0);
            BindVehicleType(vehicle.VehicleType ?? 0);

            // The third-party owner ID takes priority whenever it is positive. For example, with
            // owner ID 5 and a third-party ID of 0, the request is made with 5.
            if (vehicle.OwnerCustomerId > 0 || vehicle.ThirdPartyOwnerCustomerId > 0)
            {
                // The customer request is awaited before validation runs, so it is issued first.
                // The cast to int matches what RequestCustomer takes.
                if (vehicle.ThirdPartyOwnerCustomerId > 0)
                    await this.VehicleSB.RequestCustomer((int)vehicle.ThirdPartyOwnerCustomerId);
                else
                    await this.VehicleSB.RequestCustomer((int)vehicle.OwnerCustomerId);
            }

            // Validation needs a shared vehicle, because ValidateVehicle reads its VIN.
            // ChangeVehicle always sets one, but other callers of this public method may not have.
            if (AppraisalInstance.Instance.Vehicle != null)
                this.ValidateVehicle();
        }

        /// <summary>
        /// Validate vehicle data, check for error to display
        /// </summary>
        private async void ValidateVehicle()
        {
            // Validate on load. Not yet a dialog display
            var regNumber = _txtRegistrationNumber.Input;
            // Dropdown positions map back to list ids, and an empty selection (-1) maps to 0. Body
            // style uses BodyStyleId where the others use Id. For example, a selected vehicle type
            // at position 2 sends _vehicleTypeList[2].Id.
            var makeId = _txtMake.SelectedItemPosition >= 0 ? _makeList[_txtMake.SelectedItemPosition].Id : 0;
            var vehicleTypeId = _txtVehicleType.SelectedItemPosition >= 0 && (_vehicleTypeList?.Count ?? 0) > 0
                ? _vehicleTypeList[_txtVehicleType.SelectedItemPosition].Id : 0;
            var bodyStyleId = _txtBodyStyle.SelectedItemPosition >= 0 && (_bodyStyleList?.Count ?? 0) > 0
                ? _bodyStyleList[_txtBodyStyle.SelectedItemPosition].BodyStyleId : 0;
            // Required-field checks run on the current field values. This call is synchronous,
            // unlike the in-progress check below.
            VehicleSB.ValidateVehicle(regNumber, makeId, vehicleTypeId, bodyStyleId
                , _txtDescription.Input, _txtMileage.Input);

            // The in-progress check applies only to appraisals new in the app whose shared vehicle
            // has a VIN. Its outcome sets _isVinInAppraisalProgress under
            // ServiceAppraisalValidateInProgressTag, which IsPageValidated turns into a VIN error
            // and a failed check.
            if (AppraisalInstance.Instance.IsNewInApp && !string.IsNullOrEmpty(AppraisalInstance.Instance.Vehicle.VIN))
            {
                await this.VehicleSB.ValidateVehicleInProgressAppraisal(_txtVIN.Input);
            }
        }

        /// <summary>
        /// Bind vehicle type based on vehicle type id
        /// </summary>
        /// <param name="vehicleTypeId">Vehicle type identifier.</param>
        /// <param name="clearIfNotFound">Is clear vehicle type dropdown if not found</param>
        private void BindVehicleType(int vehicleTypeId, bool clearIfNotFound = false)
        {
            // FindIndex gives -1 when no item has the id or the list is empty. For example, id 4
            // missing from the list clears the selection when clearIfNotFound is true and leaves
            // the previous one when it is false. A match also clears any error shown on the field.
            var itemIndex = -1;
            if ((_vehicleTypeList?.Count ?? 0) > 0)
                itemIndex = _vehicleTypeList.FindIndex((m) => m.Id == vehicleTypeId);
            if (itemIndex >= 0)
            {
                _txtVehicleType.SelectedItemPosition = itemIndex;
                _txtVehicleType.Error = null;
            }
            else if (clearIfNotFound)
            {
                _txtVehicleType.SelectedItemPosition = -1;
                _txtVehicleType.Error = null;
            }
        }

        /// <summary>
        /// Bind make based on make id
        /// </summary>
        /// <param name="makeId">Make identifier.</param>
        private void BindMake(int makeId)
        {
            // There is no clear option, so an unknown make id keeps both the previous selection
            // and any error text on the field.
            var itemIndex = -1;
            if ((_makeList?.Count ?? 0) > 0)
                itemIndex = _makeList.FindIndex((m) => m.Id == makeId);
            if (itemIndex >= 0)
            {
                _txtMake.SelectedItemPosition = itemIndex;
                _txtMake.Error = null;
            }
        }

        /// <summary>
        /// Bind body style based on body style id
        /// </summary>
        /// <param name="bodyStyleId">Body style identifier.</param>
        private void BindBodyStyle(int bodyStyleId)
        {
            // Body styles match on BodyStyleId, not Id, just as ValidateVehicle and
            // IsPageValidated read them.
            var itemIndex = -1;
            if ((_bodyStyleList?.Count ?? 0) > 0)
                itemIndex = _bodyStyleList.FindIndex((m) => m.BodyStyleId == bodyStyleId);
            if (itemIndex >= 0)
            {
                _txtBodyStyle.SelectedItemPosition = itemIndex;
                _txtBodyStyle.Error = null;
            }
        }

        #endregion

        #region HttpConnection
        /// <summary>
        /// Handle HTTP response success
        /// </summary>
        /// <param name="sender">Who the sender is</param>
        /// <param name="e">Event args</param>
		protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // The progress dialog is dismissed before any tag is examined, so each successful
            // reply ends the spinner even if its case ignores the content. The reference-list
            // cases below replace the whole stored table only when the reply holds at least one
            // row, so an empty reply keeps the previous cache.
            DismissProgressDialog();
            base.OnResponseSuccess(sender, e);
            switch (e.Tag)
            {
                // Lookup makes are only cached to the database; nothing on this page shows them
                // directly.
                case ServiceMessageTags.ServiceRedbookMakesTag:
                    var redbookMakeResponseObject = e.ResponseObject as RedbookMakeResponseObject;
                    if (redbookMakeResponseObject?.RedbookMakeResponse?.Count > 0)
                    {
                        // clear data
                        await DatabaseStorage.DeleteAll<RedbookMake>();
                        // insert new data
                        await DatabaseStorage.InsertAll<RedbookMake>(redbookMakeResponseObject.RedbookMakeResponse);
                    }
                    redbookMakeResponseObject = null;
                    break;
                // Same delete-then-insert caching as the case above, for a different make table.
                case ServiceMessageTags.ServiceGlassGuideMakesTag:
                    var glassGuideMakeResponseObject = e.ResponseObject as GlassGuideMakeResponseObject;
                    if (glassGuideMakeResponseObject?.GlassGuideMakeResponse?.Count > 0)
                    {
                        // clear data
                        await DatabaseStorage.DeleteAll<GlassGuideMake>();
                        // insert new data
                        await DatabaseStorage.InsertAll<GlassGuideMake>(glassGuideMakeResponseObject.GlassGuideMakeResponse);
                    }
                    glassGuideMakeResponseObject = null;
                    break;
                // Same caching again, for the VinLink make table.
                case ServiceMessageTags.ServiceVinLinkMakeTag:
                    var vinLinkMakeResponseObject = e.ResponseObject as VinLinkMakeResponseObject;
                    if (vinLinkMakeResponseObject?.MakeList?.Count > 0)
                    {
                        // clear data
                        await DatabaseStorage.DeleteAll<VinLinkMake>();
                        // insert new data
                        await DatabaseStorage.InsertAll<VinLinkMake>(vinLinkMakeResponseObject.MakeList);
                    }
                    vinLinkMakeResponseObject = null;
                    break;
                // Vehicle makes are cached and, unlike the lookup makes, also shown in the
                // dropdown, but only when the page had none. Replacing a populated list would
                // shift the positions that a current selection points at.
                case ServiceMessageTags.ServiceVehicleMakeTag:
                    var vehicleMakeResponseObject = e.ResponseObject as VehicleMakeResponseObject;
                    if (vehicleMakeResponseObject?.MakeList?.Count > 0)
                    {
                        // clear data
                        await DatabaseStorage.DeleteAll<VehicleMake>();
                        // insert new data
                        await DatabaseStorage.InsertAll<VehicleMake>(vehicleMakeResponseObject.MakeList);
                        if (_makeList == null || _makeList.Count == 0)
                        {
                            _makeList = vehicleMakeResponseObject.MakeList;
                            _txtMake.SetAdapter(_makeList.ToList<IDropDownItem>());
                        }
                    }
                    vehicleMakeResponseObject = null;
                    break;
                // Body styles follow the make pattern: cache always, adopt for the dropdown only
                // when the page's list is null or empty.
                case ServiceMessageTags.ServiceVehicleBodyStyleTag:
                    var vehicleBodyStyleResponseObject = e.ResponseObject as VehicleBodyStyleResponseObject;
                    if (vehicleBodyStyleResponseObject?.VehicleBodyStyleList?.Count > 0)
                    {
                        // clear data
                        await DatabaseStorage.DeleteAll<VehicleBodyStyle>();
                        // insert new data
                        await DatabaseStorage.InsertAll<VehicleBodyStyle>(vehicleBodyStyleResponseObject.VehicleBodyStyleList);
                        if (_bodyStyleList == null || _bodyStyleList.Count == 0)
                        {
                            _bodyStyleList = vehicleBodyStyleResponseObject.VehicleBodyStyleList;
                            _txtBodyStyle.SetAdapter(_bodyStyleList.ToList<IDropDownItem>());
                        }
                    }
                    vehicleBodyStyleResponseObject = null;
                    break;
                // Vehicle types follow the same pattern as makes and body styles.
                case ServiceMessageTags.ServiceVehicleTypeTag:
                    var vehicleTypeResponseObject = e.ResponseObject as VehicleTypeResponseObject;
                    if (vehicleTypeResponseObject?.VehicleTypeList?.Count > 0)
                    {
                        // clear data
                        await DatabaseStorage.DeleteAll<VehicleType>();
                        // insert new data
                        await DatabaseStorage.InsertAll<VehicleType>(vehicleTypeResponseObject.VehicleTypeList);
                        if (_vehicleTypeList == null || _vehicleTypeList.Count == 0)
                        {
                            _vehicleTypeList = vehicleTypeResponseObject.VehicleTypeList;
                            _txtVehicleType.SetAdapter(_vehicleTypeList.ToList<IDropDownItem>());
                        }
                    }
                    vehicleTypeResponseObject = null;
                    break;
                // Registration suggestions are shown only while that field still has focus, so a
                // late reply after the user has moved on is dropped. An empty list shows nothing.
                case ServiceMessageTags.ServiceVehiclesTag:
                    var vehicleListResponseObject = e.ResponseObject as VehicleListResponseObject;
                    if (vehicleListResponseObject?.VehicleList?.Count > 0 && _txtRegistrationNumber.IsFocused)
                        _txtRegistrationNumber.SetResult(vehicleListResponseObject.VehicleList.ToList<IDropDownItem>());
                    break;
                // Each VIN search reply first clears the conflict flag and marks that a reply
                // exists. VinFocusChange uses that pair on the next focus loss. A reply with no
                // vehicles leaves it there.
                case ServiceMessageTags.ServiceSearchVehiclesByVinTag:
                    var vehicleListResponseObject1 = e.ResponseObject as VehicleListResponseObject;
                    _isExistingVin = false;
                    _isSearchVin = true;
                    if (vehicleListResponseObject1?.VehicleList?.Count > 0)
                    {
                        var errorMsg = string.Empty;
                        // A conflict is checked only when exactly one vehicle comes back. It
                        // counts when an existing appraisal is open, the returned VIN equals the
                        // typed one and the typed one differs from _existingVin. It also counts
                        // for a new appraisal with vehicle id 0, a registration and a VIN typed,
                        // and the returned VIN equal to the typed one. Typed text is upper-cased
                        // first, so lower-case input still matches.
                        if (vehicleListResponseObject1.VehicleList.Count == 1)
                        {
                            var typedVin = ((TextView)_txtVIN.InputView).Text.ToUpper();
                            if ((AppraisalInstance.Instance.ExistingAppraisal != null
                                    && vehicleListResponseObject1.VehicleList[0].VIN == typedVin
                                    && _existingVin != typedVin)
                                || (AppraisalInstance.Instance.IsNewInApp && AppraisalInstance.Instance.Vehicle?.VehicleId == 0
                                    && !string.IsNullOrEmpty(_txtRegistrationNumber.Input) && !string.IsNullOrEmpty(_txtVIN.Input)
                                    && vehicleListResponseObject1.VehicleList[0].VIN == typedVin))
                            {
                                _isExistingVin = true;
                                // While the VIN still has focus, nothing is reported yet.
                                // _isExistingVin and _isSearchVin stay true, so VinFocusChange
                                // reports the conflict and restores the VIN when focus leaves.
                                // Without focus it is reported and restored here.
                                if (!_txtVIN.IsFocused)
                                {
                                    _isSearchVin = false;
                                    _isChangingVin = false;
                                    errorMsg = StringResources.ErrorVinExisting;
                                    _txtVIN.Input = _existingVin;
                                }
                            }
                        }
                        // With focus, the returned vehicles become suggestions. Without it, a VIN
                        // shorter than 17 characters adds the length error. For example, a
                        // 15-character VIN with a conflict produces both messages separated by a
                        // space.
                        if (_txtVIN.IsFocused)
                            _txtVIN.SetResult(vehicleListResponseObject1.VehicleList.ToList<IDropDownItem>());
                        else if (_txtVIN.Input.Length < 17)
                        {
                            if (string.IsNullOrEmpty(errorMsg))
                                errorMsg = StringResources.ErrorVinLength;
                            else
                                errorMsg = string.Format("{0} {1}", errorMsg, StringResources.ErrorVinLength);
                        }
                        if (!string.IsNullOrEmpty(errorMsg))
                        {
                            var errorDialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.AlertDialog, errorMsg);
                            errorDialogFragment.Show(FragmentManager, "");
                        }
                        // A confirmation owed from VinFocusChange's server path is shown here
                        // unless a conflict was just reported. Since this sits inside the
                        // non-empty branch, a reply with no vehicles leaves _isChangingVin set,
                        // and IsPageValidated shows the dialog on the next Next press.
                        if (errorMsg.IndexOf(StringResources.ErrorVinExisting) == -1 && _isChangingVin)
                        {
                            // ThirdPartyAppraisalId will be nullified
                            this.ShowVinConfirmDialog();
                            _isChangingVin = false;
                        }
                    }
                    break;
                // One direct-search hit goes straight to HandleSelectedRedbookDirect. Any other
                // count fills the shared results and opens the grid dialog, whose choice returns
                // through OnClick. The results are cleared first, so a null vehicle list leaves
                // them empty and opens nothing.
                case ServiceMessageTags.ServiceRedBookDirectSearchTag:
                    DismissProgressDialog();
                    AppraisalInstance.Instance.RedbookDirectSearchResults.Clear();
                    var redBookVehicleSearchResponse = e.ResponseObject as RedBookVehicleSearchResponse;
                    if (redBookVehicleSearchResponse?.Vehicles != null)
                    {
                        if (redBookVehicleSearchResponse.Vehicles.Count == 1)
                            await HandleSelectedRedbookDirect(redBookVehicleSearchResponse.Vehicles[0]);
                        else
                        {
                            AppraisalInstance.Instance.RedbookDirectSearchResults.AddRange(redBookVehicleSearchResponse.Vehicles);
                            _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.RedBookDirectGridDialog, "");
                            ShowDialogFragment(_dialogFragment, DialogFragmentTags.RedBookDirectGridDialog);
                        }
                    }
                    break;
                // Motor results reuse the same grid as the direct search. Each one is copied into
                // a RedBookVehicle row, with Month falling back to 1 when absent. The grid is
                // titled with the upper-cased LabelMorto string, which OnClick compares
                // case-insensitively to know the rows came from MotorSearchResults.
                case ServiceMessageTags.ServiceMotorWebSearchTag:
                    DismissProgressDialog();
                    AppraisalInstance.Instance.RedbookDirectSearchResults.Clear();
                    AppraisalInstance.Instance.MotorSearchResults.Clear();
                    var motorVehicleSearchResponse = e.ResponseObject as MotorVehicleSearchResponse;
                    if (motorVehicleSearchResponse?.Vehicles != null)
                    {
                        if (motorVehicleSearchResponse.Vehicles.Count == 1)
                            HandleSelectedMotorVehicle(motorVehicleSearchResponse.Vehicles[0]);
                        else
                        {
                            AppraisalInstance.Instance.MotorSearchResults.AddRange(motorVehicleSearchResponse.Vehicles);
                            foreach (var v in motorVehicleSearchResponse.Vehicles)
                            {
                                AppraisalInstance.Instance.RedbookDirectSearchResults.Add(new RedBookVehicle
                                {
                                    Vin = v.Vin,
                                    Description = v.Description,
                                    Year = v.ModelYear.Value,
                                    Month = v.Month.HasValue ? v.Month.Value : 1,
                                    Family = v.Family
                                });
                            }
                            _dialogFragment = AppDialogFragment.InitRedBookDirectGridDialog(StringResources.LabelMorto.ToUpper());
                            ShowDialogFragment(_dialogFragment, DialogFragmentTags.RedBookDirectGridDialog);
                        }
                    }
                    break;
                // A single vehicle returned by code is applied straight to the form through
                // HandleSelectedRedbook; a null vehicle changes nothing.
                case ServiceMessageTags.ServiceRedbookByCodeTag:
                    DismissProgressDialog();
                    var redbookResponse = e.ResponseObject as RedBookResponse;
                    if (redbookResponse?.Vehicle != null)
                    {
                        HandleSelectedRedbook(redbookResponse.Vehicle);
                    }
                    break;
                // The in-progress flag is cleared first and set only when the reply succeeded and
                // its Result is true. Any other reply releases the block on IsPageValidated.
                case ServiceMessageTags.ServiceAppraisalValidateInProgressTag:
                    _isVinInAppraisalProgress = false;
                    if (e.ResponseObject?.IsSuccess == true)
                    {
                        var validateVinResponse = e.ResponseObject as VehicleValidateVinResponseObject;

                        if(validateVinResponse.Result)
                        {
                            _isVinInAppraisalProgress = true;
                        }
                    }
                    break;
                // Only the first matching appraisal is handed on, and awaited, to VehicleSB; later
                // matches are ignored.
                case ServiceMessageTags.ServiceAppraisalSearchTag:
                    var appraisalSearchResponseObject = e.ResponseObject as AppraisalSearchResponseObject;
                    if (appraisalSearchResponseObject?.AppraisalResultList?.Count > 0)
                    {
                        await VehicleSB.HandleSearchAppraisal(appraisalSearchResponseObject.AppraisalResultList[0]);
                    }
                    else
                    {
                        // No need to update anything (vehicle, customer, existing appraisal)
                        this.DismissProgressDialog();
                    }
                    break;
                // A fetched appraisal re-initialises the shared appraisal, unlocks the
                // registration field and rebuilds the toolbar for this screen. The form fields
                // themselves are not refilled here.
                case ServiceMessageTags.ServiceGetAppraisalsTag:
                    DismissProgressDialog();
                    var appraisalResponseObject = e.ResponseObject as AppraisalResponseObject;
                    if (appraisalResponseObject?.Appraisal != null)
                    {
                        AppraisalInstance.Instance.Init(appraisalResponseObject.Appraisal);
                        _txtRegistrationNumber.Enabled = true;
                        this.Toolbar.ReloadToolbar(ScreenType.VehicleIdentification);
                    }
                    break;
                // The DMS vehicle replaces the shared vehicle object only; the form keeps showing
                // what it had, and IsPageValidated later copies the form back over it.
                case ServiceMessageTags.ServiceDMSVehicleSearchTag:
                    var dMSVehicleSearchResponseObject = e.ResponseObject as VehicleResponseObject;
                    if (dMSVehicleSearchResponseObject != null)
                    {
                        // Use vehicle from RMS instead
                        AppraisalInstance.Instance.Vehicle = dMSVehicleSearchResponseObject.Vehicle;
                    }
                    break;
                case ServiceMessageTags.ServiceDMSCustomerSearchTag:
                    var dMSCustomerSearchResponseObject = e.ResponseObject as CustomerResponseObject;
                    if (dMSCustomerSearchResponseObject != null)
                    {
                        // Use customer from RMS instead
                        AppraisalInstance.Instance.Init(dMSCustomerSearchResponseObject.Customer);
                    }
                    break;
                // Before Init, the fetched appraisal's owner and vehicle are replaced with the
                // ones already chosen on this page. That way Init keeps them instead of the DMS
                // record's.
                case ServiceMessageTags.ServiceDMSAppraisalSearchTag:
                    DismissProgressDialog();
                    var dMSAppraisalSearchResponseObject = e.ResponseObject as AppraisalResponseObject;
                    if (dMSAppraisalSearchResponseObject?.Appraisal != null)
                    {
                        // Remove appraisal ID, so will be inserting new appraisal when press save
                        dMSAppraisalSearchResponseObject.Appraisal.AppraisalId = null;
                        dMSAppraisalSearchResponseObject.Appraisal.OwnerCustomer = AppraisalInstance.Instance.AppraisalCustomerObject;
                        dMSAppraisalSearchResponseObject.Appraisal.Vehicle = AppraisalInstance.Instance.Vehicle;
                        AppraisalInstance.Instance.Init(dMSAppraisalSearchResponseObject.Appraisal);
                        _txtRegistrationNumber.Enabled = true;
                        this.Toolbar.ReloadToolbar(ScreenType.VehicleIdentification);
                    }
                    break;
                // Exactly one result is applied directly. Zero or several results open the grid,
                // so a search with no match still shows an empty grid.
                case ServiceMessageTags.ServiceRedbookTag:
                    DismissProgressDialog();
                    var redbookListResponseObject = e.ResponseObject as RedbookResponseObject;
                    AppraisalInstance.Instance.RedbookSearchResults.Clear();
                    if (redbookListResponseObject != null)
                    {
                        if (redbookListResponseObject.RedbookResponse?.Count == 1)
                        {
                            HandleSelectedRedbook(redbookListResponseObject.RedbookResponse[0]);
                        }
                        else
                        {
                            AppraisalInstance.Instance.RedbookSearchResults.AddRange(redbookListResponseObject.RedbookResponse);
                            _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.RedBookGridDialog, "");
                            ShowDialogFragment(_dialogFragment, DialogFragmentTags.RedBookGridDialog);
                        }
                    }
                    break;
                // Extra pages are appended only when the open dialog is still the grid; otherwise
                // they are dropped.
                case ServiceMessageTags.ServiceRedbookMoreTag:
                    DismissProgressDialog();
                    var redbookMoreResponseObject = e.ResponseObject as RedbookResponseObject;
                    if (redbookMoreResponseObject?.RedbookResponse?.Count > 0
                        && _dialogFragment?.Dialog is RedBookGridDialog)
                    {
                        var redbookGridDialog = (RedBookGridDialog)_dialogFragment.Dialog;
                        redbookGridDialog.LoadMore(redbookMoreResponseObject.RedbookResponse);
                    }
                    break;
                // Glass guide results follow the same rule: one result is applied directly, zero
                // or several open the grid.
                case ServiceMessageTags.ServiceGlassGuideTag:
                    DismissProgressDialog();
                    var glassGuideRedbookResponseObject = e.ResponseObject as GlassGuideResponseObject;
                    AppraisalInstance.Instance.GlassGuideSearchResults.Clear();
                    if (glassGuideRedbookResponseObject != null)
                    {
                        if (glassGuideRedbookResponseObject.GlassGuideRepsonse?.Count == 1)
                        {
                            HandleSelectedGlassGuide(glassGuideRedbookResponseObject.GlassGuideRepsonse[0]);
                        }
                        else
                        {
                            AppraisalInstance.Instance.GlassGuideSearchResults.AddRange(glassGuideRedbookResponseObject.GlassGuideRepsonse);
                            _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.GlassGuideGridDialog, "");
                            ShowDialogFragment(_dialogFragment, DialogFragmentTags.GlassGuideGridDialog);
                        }
                    }
                    break;
                // Extra glass guide pages are appended only while GlassGuideGridDialog is the
                // current dialog.
                case ServiceMessageTags.ServiceGlassGuideMoreTag:
                    DismissProgressDialog();
                    var glassGuideRedbookResponseObject1 = e.ResponseObject as GlassGuideResponseObject;
                    if (glassGuideRedbookResponseObject1?.GlassGuideRepsonse?.Count > 0
                        && _dialogFragment?.Dialog is GlassGuideGridDialog)
                    {
                        var glassGuideGridDialog = (GlassGuideGridDialog)_dialogFragment.Dialog;
                        glassGuideGridDialog.LoadMore(glassGuideRedbookResponseObject1.GlassGuideRepsonse);
                    }
                    break;
                // One VIN lookup result is applied directly. Otherwise the grid is built here with
                // this page as its listener and shown on ChildFragmentManager without the
                // ShowDialogFragment helper, so its positive button reaches OnClick's
                // VinLinkGridDialog branch.
                case ServiceMessageTags.ServiceVinLinkSearchTag:
                    DismissProgressDialog();
                    var vinLinkSearchResponseObject = e.ResponseObject as VinLinkSearchResponseObject;
                    AppraisalInstance.Instance.VinLinkSearchResults.Clear();
                    if (vinLinkSearchResponseObject != null)
                    {
                        if (vinLinkSearchResponseObject.VinLinkList != null && vinLinkSearchResponseObject.VinLinkList.Count == 1)
                        {
                            this.HandleSelectedVinLink(vinLinkSearchResponseObject.VinLinkList[0]);
                        }
                        else
                        {
                            AppraisalInstance.Instance.VinLinkSearchResults.AddRange(vinLinkSearchResponseObject.VinLinkList);
                            _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.VinLinkGridDialog, "");
                            _dialogFragment.SetOnButtonClickListener(this);
                            _dialogFragment.Show(ChildFragmentManager, DialogFragmentTags.VinLinkGridDialog);
                        }
                    }
                    break;
                // A found customer updates the shared appraisal's customer; a reply without a
                // customer is ignored.
                case ServiceMessageTags.ServiceSearchCustomerTag:
                    var customerResponseObject = e.ResponseObject as CustomerResponseObject;
                    if (customerResponseObject != null && customerResponseObject.Customer != null)
                        AppraisalInstance.Instance.UpdateCustomer(customerResponseObject.Customer);
                    break;
                // Any other tag is only used while a dialog is showing, and is routed by the
                // dialog's type. The form dialogs fill their cascading dropdowns, with years
                // sorted newest first. Tags that match no case for the open dialog are ignored.
                // HandleRegoSearchDialogResponses is then given the same reply.
                default:
                    if (_dialogFragment?.Dialog != null && _dialogFragment.Dialog.IsShowing)
                    {
                        var redbookFormDialog = _dialogFragment.Dialog as RedBookFormDialog;
                        if (redbookFormDialog != null)
                        {
                            switch (e.Tag)
                            {
                                case ServiceMessageTags.ServiceRedbookYearsTag:
                                    var redbookYearResponseObject = e.ResponseObject as RedbookYearResponseObject;
									if (redbookYearResponseObject?.RedbookYearResponse != null)
                                        redbookFormDialog.LoadYears(redbookYearResponseObject.RedbookYearList.OrderByDescending(y => y.Year).ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceRedbookFamiliesTag:
                                    var redbookFamiliesResponseObject = e.ResponseObject as RedbookFamiliesResponseObject;
                                    if (redbookFamiliesResponseObject?.RedbookFamiliesResponse != null)
                                        redbookFormDialog.LoadFamilies(redbookFamiliesResponseObject.RedbookFamiliesResponse.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceRedbookBadgesTag:
                                    var redbookBadgesResponseObject = e.ResponseObject as RedbookBadgesResponseObject;
                                    if (redbookBadgesResponseObject?.RedbookBadgeResponse != null)
                                        redbookFormDialog.LoadBadges(redbookBadgesResponseObject.RedbookBadgeList.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceRedbookSeriesTag:
                                    var redbookSeriesResponseObject = e.ResponseObject as RedbookSeriesResponseObject;
                                    if (redbookSeriesResponseObject?.RedbookSeriesResponse != null)
                                        redbookFormDialog.LoadSeries(redbookSeriesResponseObject.RedbookSeriesList.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceRedbookBodiesTag:
                                    var redbookBodiesResponseObject = e.ResponseObject as RedbookBodiesResponseObject;
                                    if (redbookBodiesResponseObject?.RedbookBodyResponse != null)
                                        redbookFormDialog.LoadBodies(redbookBodiesResponseObject.RedbookBodyResponse.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceRedbookEnginesTag:
                                    var redbookEnginesResponseObject = e.ResponseObject as RedbookEngineResponseObject;
									if (redbookEnginesResponseObject?.RedbookEnginesResponse?.Count > 0)
                                        redbookFormDialog.LoadEngines(redbookEnginesResponseObject.RedbookEnginesResponse.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceRedbookTransmissionsTag:
                                    var redbookTransmissionsResponseObject = e.ResponseObject as RedbookTransmissionsResponseObject;
                                    if (redbookTransmissionsResponseObject?.TransmissionList != null)
                                        redbookFormDialog.LoadTransmissions(redbookTransmissionsResponseObject.TransmissionList.ToList<IDropDownItem>());
                                    break;
                            }
                        }
                        // A dialog is either a RedBookFormDialog or a GlassGuideFormDialog, never
                        // both, so at most one of the two switches acts on a given reply.
                        var glassGuideFormDialog = _dialogFragment.Dialog as GlassGuideFormDialog;
                        if (glassGuideFormDialog != null)
                        {
                            switch (e.Tag)
                            {
                                case ServiceMessageTags.ServiceGlassGuideYearsTag:
                                    var glassGuideYearResponseObject = e.ResponseObject as GlassGuideYearResponseObject;
                                    if (glassGuideYearResponseObject?.GlassGuideYearResponse != null)
                                        glassGuideFormDialog.LoadYears(glassGuideYearResponseObject.GlassGuideYearList.OrderByDescending(y => y.Year).ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceGlassGuideFamiliesTag:
                                    var glassGuideFamiliesResponseObject = e.ResponseObject as GlassGuideFamiliesResponseObject;
                                    if (glassGuideFamiliesResponseObject?.GlassGuideFamiliesResponse != null)
                                        glassGuideFormDialog.LoadFamilies(glassGuideFamiliesResponseObject.GlassGuideFamilyList.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceGlassGuideVariantsTag:
                                    var glassGuideVariantsResponseObject = e.ResponseObject as GlassGuideVariantsResponseObject;
                                    if (glassGuideVariantsResponseObject?.GlassGuideVariantsResponse != null)
                                        glassGuideFormDialog.LoadVariants(glassGuideVariantsResponseObject.GlassGuideVariantList.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceGlassGuideSeriesTag:
                                    var glassGuideSeriesResponseObject = e.ResponseObject as GlassGuideSeriesResponseObject;
                                    if (glassGuideSeriesResponseObject?.GlassGuideSeriesResponse != null)
                                        glassGuideFormDialog.LoadSeries(glassGuideSeriesResponseObject.GlassGuideSeriesList.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceGlassGuideBodiesTag:
                                    var glassGuideBodiesResponseObject = e.ResponseObject as GlassGuideBodiesResponseObject;
                                    if (glassGuideBodiesResponseObject?.GlassGuideBodiesResponse != null)
                                        glassGuideFormDialog.LoadBodies(glassGuideBodiesResponseObject.GlassGuideBodiesResponse.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceGlassGuideEnginesTag:
                                    var glassGuideEnginesResponseObject = e.ResponseObject as GlassGuideEnginesResponseObject;
                                    if (glassGuideEnginesResponseObject?.GlassGuideEnginesResponse != null)
                                        glassGuideFormDialog.LoadEngines(glassGuideEnginesResponseObject.GlassGuideEnginesResponse.ToList<IDropDownItem>());
                                    break;
                                case ServiceMessageTags.ServiceGlassGuideTransmissionsTag:
                                    var glassGuideTransmissionsResponseObject = e.ResponseObject as GlassGuideTransmissionsResponseObject;
                                    if (glassGuideTransmissionsResponseObject?.GlassGuideTransmissionsResponse != null)
                                        glassGuideFormDialog.LoadTransmissions(glassGuideTransmissionsResponseObject.GlassGuideTransmissionsResponse.ToList<IDropDownItem>());
                                    break;
                            }
                        }
                        // The registration search dialog gets the reply after the form dialog
                        // checks. Since the dialog is known to be showing here, _dialogFragment is
                        // non-null when that method reads it.
                        HandleRegoSearchDialogResponses(e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the state list is handled, and only while the current dialog is the registration
        /// search dialog. An empty state list leaves its dropdown as it was.
        /// </summary>
        private void HandleRegoSearchDialogResponses(ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // latest form dialog using string resource to indicate
            var regoSearchDialog = _dialogFragment.Dialog as RedBookDirectDialog;
            if (regoSearchDialog != null)
            {
                switch (e.Tag)
                {
                    case ServiceMessageTags.ServiceStateListTag:
                        var stateResponseObject = e.ResponseObject as StateListResponseObject;
                        if (stateResponseObject.States?.Count > 0)
                            regoSearchDialog.LoadStates(stateResponseObject.States);
                        break;
                }
            }
        }

        /// <summary>
        /// Handle HTTP response failed
        /// </summary>
        /// <param name="sender">Who the sender is</param>
        /// <param name="e">Event args</param>
		protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // On failure, an open form dialog receives null for the dropdown level whose request
            // failed. An open grid dialog just ends the progress spinner. With no dialog showing,
            // an HTTP error status ends the spinner and stops. A null ResponseMessage falls
            // through to the per-tag handling.
            base.OnResponseFailed(sender, e);
            if (_dialogFragment?.Dialog != null && _dialogFragment.Dialog.IsShowing)
            {
                var redbookFormDialog = _dialogFragment.Dialog as RedBookFormDialog;
                if (redbookFormDialog != null)
                {
                    switch (e.Tag)
                    {
                        case ServiceMessageTags.ServiceRedbookYearsTag:
                            redbookFormDialog.LoadYears(null);
                            break;
                        case ServiceMessageTags.ServiceRedbookFamiliesTag:
                            redbookFormDialog.LoadFamilies(null);
                            break;
                        case ServiceMessageTags.ServiceRedbookBadgesTag:
                            redbookFormDialog.LoadBadges(null);
                            break;
                        case ServiceMessageTags.ServiceRedbookSeriesTag:
                            redbookFormDialog.LoadSeries(null);
                            break;
                        case ServiceMessageTags.ServiceRedbookBodiesTag:
                            redbookFormDialog.LoadBodies(null);
                            break;
                        case ServiceMessageTags.ServiceRedbookEnginesTag:
                            redbookFormDialog.LoadEngines(null);
                            break;
                        case ServiceMessageTags.ServiceRedbookTransmissionsTag:
                            redbookFormDialog.LoadTransmissions(null);
                            break;
                    }
                }
                var glassGuideFormDialog = _dialogFragment.Dialog as GlassGuideFormDialog;
                if (glassGuideFormDialog != null)
                {
                    switch (e.Tag)
                    {
                        case ServiceMessageTags.ServiceGlassGuideYearsTag:
                            glassGuideFormDialog.LoadYears(null);
                            break;
                        case ServiceMessageTags.ServiceGlassGuideFamiliesTag:
                            glassGuideFormDialog.LoadFamilies(null);
                            break;
                        case ServiceMessageTags.ServiceGlassGuideVariantsTag:
                            glassGuideFormDialog.LoadVariants(null);
                            break;
                        case ServiceMessageTags.ServiceGlassGuideSeriesTag:
                            glassGuideFormDialog.LoadSeries(null);
                            break;
                        case ServiceMessageTags.ServiceGlassGuideBodiesTag:
                            glassGuideFormDialog.LoadBodies(null);
                            break;
                        case ServiceMessageTags.ServiceGlassGuideEnginesTag:
                            glassGuideFormDialog.LoadEngines(null);
                            break;
                        case ServiceMessageTags.ServiceGlassGuideTransmissionsTag:
                            glassGuideFormDialog.LoadTransmissions(null);
                            break;
                    }
                }
                // Grid dialogs take no per-tag action on failure; only the progress spinner is
                // dismissed.
                if (_dialogFragment.Dialog is RedBookGridDialog || _dialogFragment.Dialog is GlassGuideGridDialog)
                {
                    DismissProgressDialog();
                    return;
                }
            }
            else
            {
                // A reply that came back with a non-success status is not treated per tag. Only a
                // failure without a status response, or with a success status, reaches the switch
                // below.
                if (e.ResponseMessage != null && !e.ResponseMessage.IsSuccessStatusCode)
                {
                    DismissProgressDialog();
                    return;
                }
                switch (e.Tag)
                {
                    // A failed search still opens its grid with cleared results, so the user sees
                    // an empty list instead of nothing.
                    case ServiceMessageTags.ServiceRedbookTag:
                        DismissProgressDialog();
                        AppraisalInstance.Instance.RedbookSearchResults.Clear();
                        _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.RedBookGridDialog, "");
                        _dialogFragment.Show(ChildFragmentManager, DialogFragmentTags.RedBookGridDialog);
                        break;
                    case ServiceMessageTags.ServiceGlassGuideTag:
                        DismissProgressDialog();
                        AppraisalInstance.Instance.GlassGuideSearchResults.Clear();
                        _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.GlassGuideGridDialog, "");
                        _dialogFragment.Show(ChildFragmentManager, DialogFragmentTags.GlassGuideGridDialog);
                        break;
                    case ServiceMessageTags.ServiceVinLinkSearchTag:
                        DismissProgressDialog();
                        AppraisalInstance.Instance.VinLinkSearchResults.Clear();
                        _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.VinLinkGridDialog, "");
                        _dialogFragment.Show(ChildFragmentManager, DialogFragmentTags.VinLinkGridDialog);
                        break;
                    // A failed VIN search counts as no conflict. The flags are set as for an empty
                    // reply, and any confirmation owed from VinFocusChange is shown now instead of
                    // waiting for IsPageValidated.
                    case ServiceMessageTags.ServiceSearchVehiclesByVinTag:
                        DismissProgressDialog();
                        _isExistingVin = false;
                        _isSearchVin = true;
                        if (_isChangingVin)
                        {
                            // ThirdPartyAppraisalId will be nullified
                            this.ShowVinConfirmDialog();
                            _isChangingVin = false;
                        }
                        break;
                    // A failed in-progress check releases the block on IsPageValidated.
                    case ServiceMessageTags.ServiceAppraisalValidateInProgressTag:
                        DismissProgressDialog();
                        _isVinInAppraisalProgress = false;
                        break;
                    // A failed suggestion search cancels the field's search state and empties its
                    // dropdown, with no progress dialog to dismiss.
                    case ServiceMessageTags.ServiceVehiclesTag:
                        _txtRegistrationNumber.CancelSearch();
                        _txtRegistrationNumber.SetResult(null);
                        break;
                    default:
                        DismissProgressDialog();
                        break;
                }
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Handler for 'RedBook Search' button clicked
        /// </summary>
        /// <param name="sender">Object sent the event</param>
        /// <param name="e">Event args</param>
        private void BtnRedBookClick(object sender, EventArgs e)
        {
            // The visibility check keeps repeated taps from stacking form dialogs. The new dialog
            // becomes _dialogFragment, which the response handlers use to route its dropdown data.
            if (!CheckVisibleDiaglog(_dialogFragment, DialogFragmentTags.RedBookFormDialog))
            {
                _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.RedBookFormDialog, "");
                ShowDialogFragment(_dialogFragment, DialogFragmentTags.RedBookFormDialog);
            }
        }

        /// <summary>
		/// Handler for 'GlassGuide Search' button clicked
		/// </summary>
		/// <param name="sender">Object sent the event</param>
		/// <param name="e">Event args</param>
		private void BtnGlassGuideClick(object sender, EventArgs e)
        {
            // Same guard and routing as the RedBook form, for the glass guide form.
            if (!CheckVisibleDiaglog(_dialogFragment, DialogFragmentTags.GlassGuideFormDialog))
            {
                _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.GlassGuideFormDialog, "");
                ShowDialogFragment(_dialogFragment, DialogFragmentTags.GlassGuideFormDialog);
            }
        }

        /// <summary>
        /// Handler for 'VinLink Search' button clicked
        /// </summary>
        /// <param name="sender">Object sent the event</param>
        /// <param name="e">Event args</param>
        private void BtnVinLinkClick(object sender, EventArgs e)
        {
            // Same guard for the VIN lookup dialog. Its positive button reaches OnClick, which
            // reads VinLinkSearchModel.
            if (!CheckVisibleDiaglog(_dialogFragment, DialogFragmentTags.VinLinkDialog))
            {
                _dialogFragment = AppDialogFragment.InitDialogFragment(DialogFragmentTags.VinLinkDialog, "");
                ShowDialogFragment(_dialogFragment, DialogFragmentTags.VinLinkDialog);
            }
        }

        /// <summary>
        /// Handler for 'Next' button clicked
        /// </summary>
        /// <param name="sender">Object sent the event</param>
        /// <param name="e">Event args</param>
        private void BtnNextClick(object sender, EventArgs e)
        {
            // IsPageValidated both checks and, on success, copies the form into the shared
            // vehicle, so moving on carries the values forward. The pager must exist and have at
            // least one child before it is moved to index 2 with smooth scrolling.
            if (IsPageValidated() && _pager != null && _pager.ChildCount > 0)
                _pager.SetCurrentItem(2, true);
        }

        /// <summary>
        /// Handle when VIN scan requested
        /// </summary>
        /// <param name="sender">Who the sender is</param>
        /// <param name="e">Event args</param>
		private async void _btnVinBarcode_Click(object sender, EventArgs e)
        {
            // Initialize the scanner first so it can track the current context
            MobileBarcodeScanner.Initialize(Activity.Application);

            // A null result, empty text, or text longer than 17 characters is ignored, leaving the
            // field unchanged.
            var scanner = new MobileBarcodeScanner();

            var result = await scanner.Scan();
			
            if (result != null && !string.IsNullOrEmpty(result.Text) && result.Text.Length <= 17)
            {
                // An accepted scan fills the VIN, focuses it with the caret at the end, and
                // searches by VIN with a null registration. Since the field now has focus, a VIN
                // search reply is shown as suggestions instead of running the length check.
                _txtVIN.Input = result.Text;
                _txtVIN.Focus();
                _txtVIN.SetSelection(result.Text.Length);
                await this.VehicleSB.RequestVehicleList(null, result.Text, null, 0, 99);
            }
        }

        #endregion

        #region Custom Public Methods
        /// <summary>
        /// Determines whether this instance is page validated.
        /// </summary>
        /// <returns><c>true</c> if this PI instance is page validated; otherwise, <c>false</c>.</returns>
        public override bool IsPageValidated()
        {
            //Validation - not empty + not in appraisal progress
            var regNumber = _txtRegistrationNumber.Input;
            // The checks run in a fixed order. Format validation comes first, with the conflict
            // flag passed in. Then an in-progress VIN is flagged on the field, and an open
            // confirmation dialog blocks. Focus moves to the VIN on a conflict or in-progress
            // state, and finally any owed confirmation is shown. Each check can only turn the
            // result to false.
            var validateResult = this.VehicleSB.ValidateFormatFieldVehicle(regNumber, _isExistingVin);
            if (_isVinInAppraisalProgress)
            {
                this.ShowInvalidVin(StringResources.ErrorInProgressAppraisal);
                validateResult = false;
            }
            if (_isWorkingOnVinConfirmDialog)
                validateResult = false;
            if (_isExistingVin || _isVinInAppraisalProgress)
                _txtVIN.RequestFocus();
            // An owed confirmation is shown once and the flag cleared. For example, a changed VIN
            // whose server check has not replied yet makes the first Next press open the dialog
            // and fail. The dialog flag then blocks until OnClick clears it, and a later press can
            // pass.
            if (_isChangingVin)
            {
                // ThirdPartyAppraisalId will be nullified
                this.ShowVinConfirmDialog();
                _isChangingVin = false;
                validateResult = false;
            }
            if (validateResult)
            {
                // Positions map to ids as in ValidateVehicle, with -1 giving 0. The form is
                // written back only after every check has passed.
                var makeId = _txtMake.SelectedItemPosition >= 0 ? _makeList[_txtMake.SelectedItemPosition].Id : 0;
                var bodyStyleId = _txtBodyStyle.SelectedItemPosition >= 0 && (_bodyStyleList?.Count ?? 0) > 0
                    ? _bodyStyleList[_txtBodyStyle.SelectedItemPosition].BodyStyleId : 0;
                var vehicleTypeId = _txtVehicleType.SelectedItemPosition >= 0 && (_vehicleTypeList?.Count ?? 0) > 0
                    ? _vehicleTypeList[_txtVehicleType.SelectedItemPosition].Id : 0;

                // A missing shared vehicle is created here, so saving works even if no vehicle was
                // ever chosen.
                var vehicle = AppraisalInstance.Instance.Vehicle;
                if (vehicle == null)
                {
                    vehicle = new Vehicle();
                    AppraisalInstance.Instance.Vehicle = vehicle;
                }
                vehicle.RegistrationNumber = regNumber;
                vehicle.Make = makeId;
                vehicle.BodyStyle = bodyStyleId;
                vehicle.VehicleType = vehicleTypeId;
                vehicle.Family = _txtModel.Input;
                // Engine and engine number are trimmed; every other text field is stored as typed.
                vehicle.Engine = _txtEngine.Input?.Trim();
                vehicle.EngineNo = _txtEngineNo.Input?.Trim();
                vehicle.Transmission = _txtTransmission.Input;
                vehicle.Description = _txtDescription.Input;
                vehicle.ExteriorColour = _txtExteriorColour.Input;
                vehicle.InteriorColour = _txtInteriorColour.Input;
                vehicle.ModelYear = _txtModelYear.Input;
                vehicle.BuildDate = _txtBuildDate.Date;
                vehicle.ComplianceDate = _txtComplianceDate.Date;
                vehicle.VIN = _txtVIN.Input;
                vehicle.RegistrationExpiryDate = _txtExpiryDate.Date;
                // Empty numeric fields become null, not 0, matching how LoadVehicleData shows a
                // null number as an empty field.
                if (!string.IsNullOrEmpty(_txtMileage.Input))
                    vehicle.OdometerReading = int.Parse(_txtMileage.Input);
                else
                    vehicle.OdometerReading = null;
                if (!string.IsNullOrEmpty(_txtEngineCapacity.Input))
                    vehicle.EngineCapacity = double.Parse(_txtEngineCapacity.Input);
                else
                    vehicle.EngineCapacity = null;
                if (!string.IsNullOrEmpty(_txtSeats.Input))
                    vehicle.NoOfSeat = int.Parse(_txtSeats.Input);
                else
                    vehicle.NoOfSeat = null;
                // An empty compliance number is stored as null, never as an empty string.
                if (!string.IsNullOrEmpty(_txtComplianceNo.Input))
                    vehicle.ComplianceNo = _txtComplianceNo.Input;
                else
                    vehicle.ComplianceNo = null;

                // keep track of what has been selected from search result
                // if user overrides this, the value will still stay true to the search result
                if (AppraisalInstance.Instance.MotorVehicleSearchResultItem != null)
                {
                    vehicle.ModelPricingGuideKey = AppraisalInstance.Instance.MotorVehicleSearchResultItem.ModelPricingGuideKey;
                    vehicle.VehiclePricingGuideCode = AppraisalInstance.Instance.MotorVehicleSearchResultItem.VehiclePricingGuideCode;
                }
                // The three result items are checked in turn and a later one overwrites the keys
                // set by an earlier one. The HandleSelected* methods that set them reset the
                // others first, so normally only one is non-null.
                if (AppraisalInstance.Instance.GlassGuideResultItem != null)
                {
                    vehicle.ModelPricingGuideKey = 2;
                    vehicle.VehiclePricingGuideCode = AppraisalInstance.Instance.MotorVehicleSearchResultItem?.VehiclePricingGuideCode;
                }
                // A selected RedBook result supplies its Id as the model key and a fixed code of
                // 1.
                if (AppraisalInstance.Instance.RedbookResultItem != null)
                {
                    vehicle.ModelPricingGuideKey = AppraisalInstance.Instance.RedbookResultItem.Id;
                    vehicle.VehiclePricingGuideCode = 1;
                }
            }
            return validateResult;
        }

        /// <summary>
        /// Shows the empty registration number error.
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowEmptyRegistrationNumberError(string error)
        {
            // The Show*Error callbacks set the field's error text; null, as the Bind* methods and
            // LoadVehicleData pass, clears it.
            _txtRegistrationNumber.Error = error;
        }

        /// <summary>
        /// Shows the empty make error.
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowEmptyMakeError(string error)
        {
            _txtMake.Error = error;
        }

        /// <summary>
        /// Shows the empty body style error.
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowEmptyBodyStyleError(string error)
        {
            _txtBodyStyle.Error = error;
        }

        /// <summary>
        /// Shows the empty vehicle type error.
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowEmptyVehicleTypeError(string error)
        {
            _txtVehicleType.Error = error;
        }
        #endregion

        #region IOnClickListener
        /// <summary>
        /// Dialog Interface OnClick Listener
        /// </summary>
		public override async void OnClick(IDialogInterface dialog, int which)
        {
            // A confirmation answer always clears the blocking flag. The negative button restores
            // the loaded VIN, while the positive button keeps the typed one. The positive-button
            // dispatch below still runs afterwards, but the alert dialog matches none of its
            // types.
            base.OnClick(dialog, which);
            if (dialog is AppAlertDialog)
            {
                var appAlertDialog = dialog as AppAlertDialog;
                if (appAlertDialog?.dialogId.Equals(StringResources.DialogMessageUpdateVinConfirm) == true)
                {
                    _isWorkingOnVinConfirmDialog = false;
                    if (which == (int)DialogButtonType.Negative)
                    {
                        _txtVIN.Input = _existingVin;
                    }
                }
            }
            // Only the positive button triggers searches or applies a grid selection. Each branch
            // checks the dialog's type, so this page can be listener for all of them.
            if (which == (int)DialogButtonType.Positive)
            {
                if (dialog is RedBookFormDialog)
                {
                        // The form dialogs' positive button runs the search described by the
                        // search model held on AppraisalInstance. The reply arrives under the list
                        // tags handled in OnResponseSuccess.
                        await this.VehicleSB.RequestRedbook(AppraisalInstance.Instance.RedbookSearchModel);
                }
                else if (dialog is GlassGuideFormDialog)
                {
                        await this.VehicleSB.RequestGlassGuide(AppraisalInstance.Instance.GlassGuideSearchModel);
                }
                else if (dialog is VinLinkDialog)
                {
                    // The VIN lookup search reads make, VIN and registration from the shared
                    // search model.
                    var makeId = AppraisalInstance.Instance.VinLinkSearchModel.MakeId;
                    var vin = AppraisalInstance.Instance.VinLinkSearchModel.Vin;
                    var rego = AppraisalInstance.Instance.VinLinkSearchModel.Rego;
                    await VehicleSB.RequestVinLink(makeId, vin, rego);
                }
                else if (dialog is RedBookDirectDialog)
                {
                    // A progress dialog is shown before the request; the reply handler dismisses
                    // it. IsRedBookSearch decides which of the two registration lookups runs.
                    ShowProgressDialog();
                    var regoNumber = AppraisalInstance.Instance.RedbookDirectSearchModel.RegoNumber;
                    var state = AppraisalInstance.Instance.RedbookDirectSearchModel.State;
                    if (AppraisalInstance.Instance.RedbookDirectSearchModel.IsRedBookSearch)
                        await VehicleSB.RequestRedBookVehicles(regoNumber, state);
                    else
                        await VehicleSB.RequestMotorWebVehicles(regoNumber, state);
                }
                else if (dialog is RedBookGridDialog)
                {
                    // The row marked IsSelected is applied. With no results or no marked row, the
                    // click does nothing.
                    var results = AppraisalInstance.Instance.RedbookSearchResults;
                    if (results?.Count > 0)
                    {
                        var redbookItem = results.Find((obj) => obj.IsSelected);
                        if (redbookItem != null)
                        {
                            HandleSelectedRedbook(redbookItem);
                        }
                    }
                }
                else if (dialog is GlassGuideGridDialog)
                {
                    // Same selection rule for glass guide rows.
                    var results = AppraisalInstance.Instance.GlassGuideSearchResults;
                    if (results?.Count > 0)
                    {
                        var glassGuideItem = results.Find((obj) => obj.IsSelected);
                        if (glassGuideItem != null)
                        {
                            HandleSelectedGlassGuide(glassGuideItem);
                        }
                    }
                }
                else if (dialog is VinLinkGridDialog)
                {
                    // Same selection rule for VIN lookup rows.
                    var results = AppraisalInstance.Instance.VinLinkSearchResults;
                    if (results?.Count > 0)
                    {
                        var vinLinkItem = results.Find((obj) => obj.IsSelected);
                        if (vinLinkItem != null)
                        {
                            HandleSelectedVinLink(vinLinkItem);
                        }
                    }
                }
				else if (dialog is RedBookDirectGridDialog)
				{
					// Rows in this grid come either from the direct search or from motor results
					// converted in OnResponseSuccess. The grid title tells them apart.
					var vehicles = AppraisalInstance.Instance.RedbookDirectSearchResults;
					if (vehicles?.Count > 0)
					{
						var selectedVehicle = vehicles.Find((v) => v.IsSelected);
                        if (((RedBookDirectGridDialog)dialog).GetDialogTitle().Equals(StringResources.LabelMorto, StringComparison.OrdinalIgnoreCase))
						{
							// A motor row is matched back to its full result by VIN, and the first
							// motor result with that VIN is applied.
							var motorVehicle = AppraisalInstance.Instance.MotorSearchResults.FirstOrDefault(f => f.Vin == selectedVehicle.Vin);
							HandleSelectedMotorVehicle(motorVehicle);
						}
                        else
							await HandleSelectedRedbookDirect(selectedVehicle);
					}
				}
            }
        }

        /// <summary>
        /// Handle files when glass guide details selected
        /// </summary>
        /// <param name="selectedGlassGuide">Selected glass guide details</param>
        private void HandleSelectedGlassGuide(GlassGuide selectedGlassGuide)
        {
            // The other result items are cleared first so IsPageValidated uses only this one.
            // Colours and mileage are blanked, and the VIN is overwritten only when the result has
            // one.
            this.ResetHandleSelectedResult();
            AppraisalInstance.Instance.GlassGuideResultItem = selectedGlassGuide;
            _txtDescription.Input = selectedGlassGuide.VehicleDescription;
            _txtModel.Input = selectedGlassGuide.FamilyDescription;
            _txtEngine.Input = selectedGlassGuide.GlassGuideEngine?.Description;
            _txtTransmission.Input = selectedGlassGuide.GlassGuideTransmission?.Description;
            _txtExteriorColour.Input = "";
            _txtInteriorColour.Input = "";
            _txtMileage.Input = "";
            // A manufacture year of 0 or less leaves the model year empty instead of showing 0.
            _txtModelYear.Input = selectedGlassGuide.ManufactureYear > 0 ? selectedGlassGuide.ManufactureYear.ToString() : "";
            if (!string.IsNullOrEmpty(selectedGlassGuide.VinNumber))
                _txtVIN.Input = selectedGlassGuide.VinNumber;
            _txtEngineCapacity.Input = selectedGlassGuide.EngineCapacity;
            _txtSeats.Input = selectedGlassGuide.NoOfSeat;
            // _vehicleDescription is written only here.
            _vehicleDescription = selectedGlassGuide.VehicleDescription;

            // The make comes from the search model the user filled, not from the result. An
            // unknown vehicle type clears that dropdown, and the body style is matched on
            // TitanBodyStyleId.
            BindMake(AppraisalInstance.Instance.GlassGuideSearchModel.MakeId);
            BindVehicleType(selectedGlassGuide.VehicleType, true);
            BindBodyStyle(AppraisalInstance.Instance.GlassGuideResultItem.TitanBodyStyleId);
        }

        /// <summary>
        /// When any of vehicle search result(motor,redbook,redbookdirect, glassguide) selected
        /// Clear all value before set new value to selected object
        /// </summary>
        private void ResetHandleSelectedResult()
        {
            // All three result items are nulled, so the one set next is the only pricing source
            // IsPageValidated copies onto the vehicle.
            AppraisalInstance.Instance.MotorVehicleSearchResultItem = null;
            AppraisalInstance.Instance.RedbookResultItem = null;
            AppraisalInstance.Instance.GlassGuideResultItem = null;
        }

        /// <summary>
        /// Handle files when redbook details selected
        /// </summary>
        /// <param name="selectedRedbook">Selected redbook details</param>
        private void HandleSelectedRedbook(RedBook selectedRedbook)
        {
            // Colours, mileage and seats are blanked. A missing start year gives a null model
            // year, and the VIN is set only when a direct-search VIN was remembered.
            this.ResetHandleSelectedResult();
            AppraisalInstance.Instance.RedbookResultItem = selectedRedbook;
            _txtDescription.Input = selectedRedbook.VehicleDescription;
            _txtModel.Input = selectedRedbook.FamilyDescription;
            _txtEngine.Input = selectedRedbook.EngineDescription;
            _txtTransmission.Input = selectedRedbook.GearTypeDescription;
            _txtExteriorColour.Input = "";
            _txtInteriorColour.Input = "";
            _txtMileage.Input = "";
            _txtModelYear.Input = selectedRedbook.ManufactureStartYear != null ? selectedRedbook.ManufactureStartYear.ToString() : null;
            _txtEngineCapacity.Input = selectedRedbook.EngineSize;
            _txtSeats.Input = "";
            if (!string.IsNullOrEmpty(_vinRedbookSearch))
                _txtVIN.Input = _vinRedbookSearch;
            // A positive DmsMakeCode wins; otherwise the make from the search model is used. For
            // example, DmsMakeCode 0 with MakeId 12 binds make 12.
            var makeId = selectedRedbook.DmsMakeCode > 0 ? selectedRedbook.DmsMakeCode : AppraisalInstance.Instance.RedbookSearchModel.MakeId;
            BindMake(makeId);
            BindVehicleType(selectedRedbook.VehicleTypeId, true);
            // Body style is matched by description text: the search model's body style if given,
            // otherwise the result's. No exact match sets the position to -1 and clears the
            // selection.
            var bodyStyle = !string.IsNullOrEmpty(AppraisalInstance.Instance.RedbookSearchModel?.BodyStyle)
                            ? AppraisalInstance.Instance.RedbookSearchModel.BodyStyle
                            : AppraisalInstance.Instance.RedbookResultItem.BodyStyleDescription;
            var bodyStyleIndex = _bodyStyleList?.FindIndex((m) => m.Description == bodyStyle) ?? -1;
            _txtBodyStyle.SelectedItemPosition = bodyStyleIndex;
        }

        /// <summary>
		/// Handle files when vin link selected
		/// </summary>
        /// <param name="vinLink">Selected vin link</param>
        private void HandleSelectedVinLink(VinLink vinLink)
        {
            // Unlike the other HandleSelected methods, this one does not reset the other result
            // items. A registration already typed is kept, and the result's registration fills it
            // only when empty.
            AppraisalInstance.Instance.VinLinkResultItem = vinLink;
			_txtDescription.Input = vinLink.Description;
            _txtRegistrationNumber.Input = string.IsNullOrEmpty(_txtRegistrationNumber.Input) ? vinLink.RegoNumber : _txtRegistrationNumber.Input;
			_txtModel.Input = vinLink.Model;
			// VIN lookup results carry no engine or other details besides the transmission, so
			// these fields are blanked to avoid mixing in data from a previous vehicle.
			_txtEngine.Input = "";
			_txtEngineNo.Input = "";
			_txtTransmission.Input = vinLink.Transmission;
			_txtExteriorColour.Input = "";
			_txtInteriorColour.Input = "";
			_txtMileage.Input = "";
			_txtModelYear.Input = "";
            if (!string.IsNullOrEmpty(vinLink.Vin))
                _txtVIN.Input = vinLink.Vin;
			_txtEngineCapacity.Input = "";
			_txtSeats.Input = "";

            // Make is matched by description text. No match, or an empty description, leaves the
            // current make selected.
            var makeIndex = -1;
            if (!string.IsNullOrEmpty(vinLink.MakeDescription))
            {
                if (_makeList?.Count > 0)
                    makeIndex = _makeList.FindIndex((m) => m.Description == vinLink.MakeDescription);
            }
			if (makeIndex >= 0)
				_txtMake.SelectedItemPosition = makeIndex;
			// The result's body style is bound; one missing from the list clears the selection.
			_txtBodyStyle.SelectedItemPosition = _bodyStyleList?.FindIndex((m) => m.BodyStyleId == vinLink.BodyStyleId) ?? -1;
        }

        /// <summary>
		/// Handle files when redbook direct selected
		/// </summary>
        /// <param name="redbookVehicle">Selected redbook vehicle</param>
        private async Task HandleSelectedRedbookDirect(RedBookVehicle redbookVehicle)
        {
            // A null row, as when nothing was marked in the grid, does nothing. Otherwise the form
            // is filled only when the model request's reply arrives.
            if (redbookVehicle == null)
                return;

            // The picked vehicle's VIN is remembered; HandleSelectedRedbook later copies it into
            // the VIN field.
            _vinRedbookSearch = redbookVehicle.Vin;
            await this.VehicleSB.RequestRedBookModel(redbookVehicle.RedBookCode);
        }

        /// <summary>
		/// Handle files when motor vehicle selected
		/// </summary>
        /// <param name="motorVehicle">Selected motor vehicle</param>
        private void HandleSelectedMotorVehicle(MotorVehicleSearch motorVehicle)
        {
            // Motor results fill almost every field, including registration, expiry and compliance
            // dates. A missing vehicle type id falls back to 1, and an unknown type clears the
            // dropdown.
            this.ResetHandleSelectedResult();
            AppraisalInstance.Instance.MotorVehicleSearchResultItem = motorVehicle;
            _txtDescription.Input = motorVehicle.Description;
            _txtModel.Input = motorVehicle.Family;
            _txtEngine.Input = motorVehicle.Engine;
            _txtEngineNo.Input = motorVehicle.EngineNo;
            _txtTransmission.Input = motorVehicle.Transmission;
            _txtExteriorColour.Input = motorVehicle.ExteriorColor;
            _txtInteriorColour.Input = motorVehicle.InteriorColor;
            _txtMileage.Input = "";
            _txtModelYear.Input = motorVehicle.ModelYear.ToString();
            _txtEngineCapacity.Input = motorVehicle.EngineCapacity;
            _txtSeats.Input = motorVehicle.Seats.ToString();
            _txtVIN.Input = motorVehicle.Vin;
            _txtRegistrationNumber.Input = motorVehicle.Rego;
            _txtExpiryDate.Date = motorVehicle.RegistrationExpiryDate;
            _txtComplianceDate.Date = motorVehicle.ComplianceDate;
            BindMake(motorVehicle.MakeId);
            BindVehicleType(motorVehicle.VehicleTypeId ?? 1, true);
            BindBodyStyle(motorVehicle.BodyStyleId);
        }

        /// <summary>
        /// Show vehicle description error
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowEmptyVehicleDescriptionError(string error)
        {
            // The remaining Show* callbacks set or clear one field's error text each.
            // ShowInvalidVin is also used by IsPageValidated for the in-progress error.
            _txtDescription.Error = error;
        }

        /// <summary>
        /// Show odometer error
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowEmptyVehicleOdometerError(string error)
        {
            _txtMileage.Error = error;
        }

        /// <summary>
        /// Show invalid vin error
        /// </summary>
        /// <param name="error">Error.</param>
        public void ShowInvalidVin(string error)
        {
            _txtVIN.Error = error;
        }

        /// <summary>
        /// Check field validate option
        /// </summary>
        private void CheckFieldValidate()
        {
            // Focus goes to the first field the shared appraisal reports as failing. A value
            // matching none of the six cases leaves focus where it is.
            var firstValidationVehicleFields = AppraisalInstance.Instance.GetFirstVehicleFieldError();
            switch (firstValidationVehicleFields)
            {
                // in case of reload page, check which error control we focus on
                case Share.Enumerations.ValidationFields.Rego:
                    _txtRegistrationNumber.RequestFocus();
                    break;
                case Share.Enumerations.ValidationFields.Make:
                    _txtMake.RequestFocus();
                    break;
                case Share.Enumerations.ValidationFields.Odometer:
                    _txtMileage.RequestFocus();
                    break;
                case Share.Enumerations.ValidationFields.Description:
                    _txtDescription.RequestFocus();
                    break;
                case Share.Enumerations.ValidationFields.VehicleType:
                    _txtVehicleType.RequestFocus();
                    break;
                case Share.Enumerations.ValidationFields.BodyStyle:
                    _txtBodyStyle.RequestFocus();
                    break;
            }
        }
        #endregion

        #region Private Properties

        #region UI Fields
        /// <summary>
        /// The control fields are all assigned in BindControls and assumed non-null by every other
        /// member.
        /// </summary>
        private Button _btnNext;
        private Button _btnRegoSearch;
        private Button _btnRedBook;
        private Button _btnGlassGuide;
		private Button _btnVinLink;
		private Button _btnVinBarcode;

		private SearchTextField _txtRegistrationNumber;

		private SearchTextField _txtVIN;

		private AutoCompleteTextField _txtMake;

		private AutoCompleteTextField _txtBodyStyle;

        private AutoCompleteTextField _txtVehicleType;

		private DateTextField _txtBuildDate;

		private DateTextField _txtExpiryDate;
		
		private DateTextField _txtComplianceDate;

		private AndroidTextField _txtModel;

		private AndroidTextField _txtEngine;

		private AndroidTextField _txtTransmission;

		private AndroidTextField _txtExteriorColour;

		private AndroidTextField _txtInteriorColour;

		private AndroidTextField _txtMileage;

		private AndroidTextField _txtModelYear;

		private AndroidTextField _txtEngineCapacity;

		private AndroidTextField _txtSeats;

		private AndroidTextField _txtComplianceNo;

		private AndroidTextField _txtDescription;

		private AndroidTextField _txtEngineNo;

		private ViewPager _pager;

		#endregion UI Fields

		/// <summary>
		/// This holds the most recently opened dialog. The response handlers read its Dialog to
		/// decide where dropdown data, extra pages and state lists go, so opening another dialog
		/// redirects them.
		/// </summary>
		private AppDialogFragment _dialogFragment;
		/// <summary>
		/// Each list's order must match its dropdown's adapter, because selected positions index
		/// straight into it.
		/// </summary>
		private List<VehicleMake> _makeList;
		private List<VehicleBodyStyle> _bodyStyleList;
		private List<VehicleType> _vehicleTypeList;
        private string _vehicleDescription;
        /// <summary>
        /// The VIN the page last loaded; changes are measured against it and refused or declined
        /// changes restore it.
        /// </summary>
        private string _existingVin;
        /// <summary>
        /// Set when a single VIN search result conflicts with the appraisal. It is passed to format
        /// validation and reported on the next focus loss.
        /// </summary>
        private bool _isExistingVin;
        /// <summary>
        /// Set only by a successful in-progress reply whose Result is true; while true,
        /// IsPageValidated fails.
        /// </summary>
        private bool _isVinInAppraisalProgress;
        /// <summary>
        /// True from showing the confirmation dialog until OnClick handles its answer.
        /// </summary>
        private bool _isWorkingOnVinConfirmDialog;
        /// <summary>
        /// A confirmation owed after a VIN change, waiting for the VIN search reply, its failure or
        /// IsPageValidated.
        /// </summary>
        private bool _isChangingVin;
		/// <summary>
		/// Marks an unconsumed VIN search reply; VinFocusChange acts on a conflict only while this
		/// is set.
		/// </summary>
		private bool _isSearchVin;
        /// <summary>
        /// The VIN picked in the direct search, copied into the VIN field by HandleSelectedRedbook.
        /// </summary>
        private string _vinRedbookSearch;
        #endregion Private Properties

    }
}
