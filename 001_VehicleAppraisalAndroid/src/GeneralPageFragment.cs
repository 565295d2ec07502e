/*
 * Shows and edits a company's general settings: DMS and PPSR integration, country and state,
 * odometer unit, currency symbol, star value, customer creation, and appraisal expiry and
 * retention days. BindControls finds the views and sets their labels. InitializeFragment fills the
 * odometer and country dropdowns from local storage and then asks `ra` for the page settings. Each
 * reply arrives in OnResponseSuccess under a tag; the handler keeps the received SettingItem in a
 * field and copies its value into a control. SaveSettings writes control values back onto those
 * same items and sends only the ones that arrived, while HasChanges compares each item with its
 * control. Picking a country clears the state list and requests that country's states, which come
 * back under "ServiceStateListTag".
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.Service.Response.Settings;
using VehicleAppraisal.Share.DomainModel.Settings;

namespace VehicleAppraisal.Android
{
    public class GeneralPageFragment : BaseSettingsFragment
    {
        #region members

        /// <summary>
        /// Matched against CompanySettingId in list replies to route each SettingItem to its
        /// control; the country and state ids are also used by the combined country-and-state
        /// reply.
        /// </summary>
        private const int SettingIdDms = 1;
        private const int SettingIdOdometerUnit = 6;
        private const int SettingIdCurrencySymbol = 7;
        private const int SettingIdPpsr = 8;
        private const int SettingIdPpsrUserName = 9;
        private const int SettingIdPpsrPassword = 10;
        private const int SettingIdStarValueEffectsTradeValue = 11;
        private const int SettingIdAllowCreateCustomer = 12;
        private const int SettingIdAppraisalExpiryDays = 13;
        private const int SettingIdAppraisalRetentionDays = 14;
        private const int SettingIdCountry = 16;
        private const int SettingIdState = 17;

        /// <summary>
        /// Bound in BindControls, so none of these may be used before it has run.
        /// </summary>
        private Switch _switchDMS;
        private AutoCompleteTextField _txtCountry;
        private AutoCompleteTextField _txtState;
        private AutoCompleteTextField _txtOdometerUnit;
        private AndroidTextField _tfCurrencySymbol;
        private Switch _switchPPSR;
        private FrameLayout _layoutPPSRUserName;
        private FrameLayout _layoutPPSRPassword;
        private AndroidTextField _txtPPSRUserName;
        private AndroidTextField _txtPPSRPassword;
        private Switch _switchStarValue;
        private Switch _switchAllowCreateCustomer;
        private AndroidTextField _txtAppraisalExpiryDays;
        private AndroidTextField _txtAppraisalRetentionDays;

        /// <summary>
        /// Items received from the server, kept so that SaveSettings can change and resend them and
        /// HasChanges can compare them with the controls; a null field means that setting never
        /// arrived, and it is then left out of both.
        /// </summary>
        private SettingItem _dmsIntegrationSetting;
        private SettingItem _countrySetting;
        private SettingItem _stateSetting;
        private SettingItem _odometerUnitSetting;
        private SettingItem _currencySymbolSetting;
        private SettingItem _ppsrIntegrationSetting;
        private SettingItem _ppsrUsernameSetting;
        private SettingItem _ppsrPasswordSetting;
        private SettingItem _starValueEffectsTradeValueSetting;
        private SettingItem _allowCreateCustomerSetting;
        private SettingItem _appraisalExpiryDaysSetting;
        private SettingItem _appraisalRetentionDaysSetting;

        /// <summary>
        /// Back the dropdowns, so an index from FindIndex on one of these lists is also that item's
        /// adapter position; each stays null until local storage or the service supplies it.
        /// </summary>
        private List<OdometerUnit> _odometerUnitList = null;
        private List<Country> _countries = null;

        /// <summary>
        /// Created in InitializeFragment with this fragment and used to request the states of a
        /// country.
        /// </summary>
        private SettingsShareBusiness _settingsSb;

        #endregion // members

        #region overrides

        /// <summary>
        /// Layout resource this fragment uses for its view.
        /// </summary>
        protected override int FragmentLayoutResId => Resource.Layout.GeneralPage;

        /// <summary>
        /// Looks up every control, sets the localized titles, limits what the text fields accept,
        /// and hides the fade overlay and the PPSR credential rows until a PPSR setting says they
        /// should show.
        /// </summary>
        protected override void BindControls(View rootView)
        {
            _switchDMS = rootView.FindViewById<Switch>(Resource.Id.switchDMS);
            _txtCountry = rootView.FindViewById<AutoCompleteTextField>(Resource.Id.txtCountry);
            _txtState = rootView.FindViewById<AutoCompleteTextField>(Resource.Id.txtState);
            _txtOdometerUnit = rootView.FindViewById<AutoCompleteTextField>(Resource.Id.txtOdometerUnit);
            _tfCurrencySymbol = rootView.FindViewById<AndroidTextField>(Resource.Id.tfCurrencySymbol);
            _switchPPSR = rootView.FindViewById<Switch>(Resource.Id.switchPPSR);
            _layoutPPSRUserName = rootView.FindViewById<FrameLayout>(Resource.Id.layoutPPSRUserName);
            _layoutPPSRPassword = rootView.FindViewById<FrameLayout>(Resource.Id.layoutPPSRPassword);
            _txtPPSRUserName = rootView.FindViewById<AndroidTextField>(Resource.Id.txtPPSRUserName);
            _txtPPSRPassword = rootView.FindViewById<AndroidTextField>(Resource.Id.txtPPSRPassword);
            // A password variation only masks input when it is combined with the text class, so
            // both flags are set.
            _txtPPSRPassword.InputType = InputTypes.TextVariationPassword | InputTypes.ClassText;
            _switchStarValue = rootView.FindViewById<Switch>(Resource.Id.switchStarValue);
            _switchAllowCreateCustomer = rootView.FindViewById<Switch>(Resource.Id.switchAllowCreateCustomer);
            _txtAppraisalExpiryDays = rootView.FindViewById<AndroidTextField>(Resource.Id.txtAppraisalExpiryDays);
            _txtAppraisalRetentionDays = rootView.FindViewById<AndroidTextField>(Resource.Id.txtAppraisalRetentionDays);

            rootView.FindViewById<AndroidTextView>(Resource.Id.tvHeader).Text = StringResources.TitleSettingsGeneral;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvDMSIntegrationTitle).Text = StringResources.LabelDmsIntegration;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvCountryTitle).Text = StringResources.LabelCountry;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvStateTitle).Text = StringResources.LabelState;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvOdometerUnitTitle).Text = StringResources.LabelOdometerUnit;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvCurrencySymbolTitle).Text = StringResources.LabelCurrencySymbol;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvPPSRIntegrationTitle).Text = StringResources.LabelPpsrIntegration;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvPPSRUsernameTitle).Text = StringResources.LabelPpsrUsername;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvPPSRPasswordTitle).Text = StringResources.LabelPpsrPassword;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvStarValueEffectsTradeValueTitle).Text = StringResources.LabelStarValueEffectsTradeValue;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvAllowCreateCustomerTitle).Text = StringResources.LabelAllowCreateCustomer;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvAppraisalExpiryDaysTitle).Text = StringResources.LabelAppraisalExpiryDays;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvAppraisalRetentionDaysTitle).Text = StringResources.LabelAppraisalRetentionDays;

            _txtCountry.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;
            _txtState.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;
            _txtOdometerUnit.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;
            // The number class without signed or decimal flags accepts digits only.
            _txtAppraisalExpiryDays.InputType = InputTypes.ClassNumber | InputTypes.TextFlagCapSentences;
            _txtAppraisalRetentionDays.InputType = InputTypes.ClassNumber | InputTypes.TextFlagCapSentences;
            // A three-character limit caps the day counts at three digits: "365" is accepted, and
            // a fourth digit is refused.
            _txtAppraisalExpiryDays.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3) });
            _txtAppraisalRetentionDays.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3) });

            rootView.FindViewById<FrameLayout>(Resource.Id.layoutFade).Visibility = ViewStates.Gone;
            // The credential rows stay hidden until a PPSR setting is received and turns them on.
            _layoutPPSRUserName.Visibility = ViewStates.Gone;
            _layoutPPSRPassword.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Requests the DMS settings only when the switch is turned on; turning it off does nothing
        /// here. Code that sets Checked from server values detaches this handler first, so loading
        /// a value does not send a request.
        /// </summary>
        private async void _switchDMS_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                await this.ra.RequestDMSSettings();
            }
        }

        /// <summary>
        /// The step order matters: _settingsSb must exist before a country click can use it, and
        /// both lists are loaded before the settings request so that replies can turn stored ids
        /// into list positions.
        /// </summary>
        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            _settingsSb = new SettingsShareBusiness(this);

            // Populate odometer unit dropdown
            _odometerUnitList = await LocalStorageHelper.GetLocalData<OdometerUnit>(this, "OdometerUnitListTag");
            // `?.Count > 0` is false for both null and empty, so nothing is bound then; the
            // "OdometerUnitListTag" reply can fill the dropdown later.
            if (_odometerUnitList?.Count > 0)
            {
                _txtOdometerUnit.SetAdapter(_odometerUnitList.ToList<IDropDownItem>());
            }

            // Populate country dropdown
            _countries = await LocalStorageHelper.GetLocalData<Country>(this, "ServiceCountryListTag");
            if (_countries?.Count > 0)
            {
                _txtCountry.SetAdapter(_countries.ToList<IDropDownItem>());
            }

            // Starts the country field blank with no error and hooks the click that reloads
            // states.
            _txtCountry.Input = "";
            _txtCountry.Error = null;
            _txtCountry.ItemClick += TxtCountryOnItemClick;
            _txtState.Input = "";
            _txtState.Error = null;
            // Lets the state be free text that is not in the list; it is saved and compared as the
            // typed text, not as an id.
            _txtState.AllowItemInDataSourceOnly = false;

            Toolbar.ReloadToolbar(ScreenType.SettingsGeneral, false);
            // Replies arrive in OnResponseSuccess under their tags.
            await ra.RequestGeneralPageSettings();
        }

        /// <summary>
        /// Clears the current state selection and list so the previous country's states are not
        /// offered, then requests states for the selected country. BindCountry also calls this
        /// directly with null event arguments, which are not read.
        /// </summary>
        private async void TxtCountryOnItemClick(object sender, System.EventArgs eventArgs)
        {
            if (_txtState.DataSource != null) {
                _txtState.SelectedItemPosition = -1;
                _txtState.DataSource.Clear();
            }

            // The pattern match fails when no country is selected, and then no request is sent.
            if (_txtCountry.SelectedItem is Country selectedCountry)
            {
                await _settingsSb.GetStatesByCountry(selectedCountry.CountryId);
            }
        }

        /// <summary>
        /// Builds the list to save from the stored items only, so a setting that was never received
        /// is not sent.
        /// </summary>
        protected override async Task SaveSettings()
        {
            // The toolbar Save checks the fields too, as the leave dialog does.
            if (!Validate())
            {
                return;
            }

            var settingsList = new List<SettingItem>();
            if (_dmsIntegrationSetting != null)
            {
                _dmsIntegrationSetting.SettingValue = _switchDMS.Checked;
                settingsList.Add(_dmsIntegrationSetting);
            }
            // The country is sent only when a position is selected. If the selected item is not a
            // Country, the item goes with its old value. A chosen country with id 13 stores the
            // int 13, and HasCountryChanged reads it through ToString, so both an int and a string
            // compare.
            if (_countrySetting != null && _txtCountry.SelectedItemPosition >= 0)
            {
                if (_txtCountry.SelectedItem is Country country)
                {
                    _countrySetting.SettingValue = country.CountryId;
                }
                settingsList.Add(_countrySetting);
            }
            if (_stateSetting != null)
            {
                // Saved as the typed text to match the free-text state field.
                _stateSetting.SettingValue = _txtState.Input;
                settingsList.Add(_stateSetting);
            }
            if (_odometerUnitSetting != null && _txtOdometerUnit.SelectedItemPosition >= 0)
            {
                // The selected position indexes the adapter's DataSource, which holds the odometer
                // list in its own order.
                if (_txtOdometerUnit.DataSource[_txtOdometerUnit.SelectedItemPosition] is OdometerUnit odometerUnit)
                {
                    _odometerUnitSetting.SettingValue = odometerUnit.Id;
                }
                settingsList.Add(_odometerUnitSetting);
            }
            if (_currencySymbolSetting != null)
            {
                _currencySymbolSetting.SettingValue = _tfCurrencySymbol.Input;
                settingsList.Add(_currencySymbolSetting);
            }
            if (_ppsrIntegrationSetting != null)
            {
                _ppsrIntegrationSetting.SettingValue = _switchPPSR.Checked;
                settingsList.Add(_ppsrIntegrationSetting);
            }
            if (_ppsrUsernameSetting != null)
            {
                _ppsrUsernameSetting.SettingValue = _txtPPSRUserName.Input;
                settingsList.Add(_ppsrUsernameSetting);
            }
            if (_ppsrPasswordSetting != null)
            {
                _ppsrPasswordSetting.SettingValue = _txtPPSRPassword.Input;
                settingsList.Add(_ppsrPasswordSetting);
            }
            if (_starValueEffectsTradeValueSetting != null)
            {
                _starValueEffectsTradeValueSetting.SettingValue = _switchStarValue.Checked;
                settingsList.Add(_starValueEffectsTradeValueSetting);
            }
            if (_allowCreateCustomerSetting != null)
            {
                _allowCreateCustomerSetting.SettingValue = _switchAllowCreateCustomer.Checked;
                settingsList.Add(_allowCreateCustomerSetting);
            }
            if (_appraisalExpiryDaysSetting != null)
            {
                _appraisalExpiryDaysSetting.SettingValue = _txtAppraisalExpiryDays.Input;
                settingsList.Add(_appraisalExpiryDaysSetting);
            }
            if (_appraisalRetentionDaysSetting != null)
            {
                _appraisalRetentionDaysSetting.SettingValue = _txtAppraisalRetentionDays.Input;
                settingsList.Add(_appraisalRetentionDaysSetting);
            }

            // The dialog is dismissed when the "ServiceSettingsSaveGeneralSettingsTag" reply
            // arrives.
            ShowProgressDialog();
            await this.ra.SaveGeneralPageSettings(settingsList);
        }

        /// <summary>
        /// Checks country and state without stopping at the first failure, so both errors can show
        /// at once. The other fields are not checked here.
        /// </summary>
        protected override bool Validate()
        {
            var valid = true;

            // Validate Country
            if (!(_txtCountry.SelectedItem is Country))
            {
                valid = false;
                _txtCountry.Error = StringResources.ErrorCountryRequired;
            }

            // Validate State
            var stateInput = _txtState.Input;
            if (string.IsNullOrEmpty(stateInput))
            {
                valid = false;
                _txtState.Error = StringResources.ErrorStateRequired;
            }

            return valid;
        }

        /// <summary>
        /// Routes each service reply by its tag. Most cases dismiss the progress dialog, keep the
        /// received SettingItem and copy its value into a control; tags not handled here go to the
        /// base class.
        /// </summary>
        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceGetDMSIntegrationTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _dmsIntegrationSetting = responseObject.SettingItem;
                        // Detaching the handler while setting Checked stops the loaded value from
                        // firing a DMS settings request. The cast needs SettingValue to hold a
                        // boxed bool.
                        _switchDMS.CheckedChange -= _switchDMS_CheckedChange;
                        _switchDMS.Checked = (bool)_dmsIntegrationSetting.SettingValue;
                        _switchDMS.CheckedChange += _switchDMS_CheckedChange;
                    }
                    break;
                }
                case "ServiceSaveDMSIntegrationTag":
                {
                    // After a DMS save with the switch on, the whole page is reloaded before the
                    // success dialog is shown.
                    if (_switchDMS.Checked)
                    {
                        await this.ra.RequestGeneralPageSettings();
                    }
                    DismissProgressDialog();
                    ShowSettingDialog(true);
                    break;
                }
                case "ServiceStateListTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as StateListResponseObject;
                    // The adapter is replaced only when states came back; otherwise the state list
                    // stays as TxtCountryOnItemClick cleared it.
                    if (responseObject.States?.Count > 0)
                    {
                        _txtState.SetAdapter(responseObject.States.ToList<IDropDownItem>());
                    }
                    break;
                }
                case "ServiceSettingsSavePPSRIntegrationTag":
                {
                    // Copies the switch into the app-wide PPSR flag once the save succeeds.
                    AndroidApp.Instance.PPSRIntegration = _switchPPSR.Checked;
                    DismissProgressDialog();
                    break;
                }
                case "ServiceSettingsGetPPSRIntegrationTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _ppsrIntegrationSetting = responseObject.SettingItem;
                        _switchPPSR.Checked = (bool)_ppsrIntegrationSetting.SettingValue;
                        if (_switchPPSR.Checked)
                        {
                            _layoutPPSRUserName.Visibility = ViewStates.Visible;
                            _layoutPPSRPassword.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            _layoutPPSRUserName.Visibility = ViewStates.Gone;
                            _layoutPPSRPassword.Visibility = ViewStates.Gone;
                        }

                        // Attached only after the switch and the rows show the loaded value, so
                        // later user toggles show or hide the credential rows.
                        _switchPPSR.CheckedChange += _switchPPSR_CheckedChange;
                    }
                    break;
                }
                // Binds with updateOriginalSetting false, so the controls change but
                // _countrySetting and _stateSetting keep what the general-settings reply gave, and
                // HasChanges and SaveSettings keep using those items.
                case "ServiceGetCountryAndStateTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingList?.Count > 0)
                    {
                        foreach (var setting in responseObject.SettingList)
                        {
                            switch (setting.CompanySettingId)
                            {
                                case SettingIdCountry:
                                {
                                    BindCountry(setting, false);
                                    break;
                                }
                                case SettingIdState:
                                {
                                    BindState(setting, false);
                                    break;
                                }
                            }
                        }
                    }
                    break;
                }
                case "ServiceGetOdometerUnitTag": {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _odometerUnitSetting = responseObject.SettingItem;
                        // The stored id arrives as text. For example, "2" with list ids [1, 2]
                        // gives index 1, which becomes the selected position; an id that is not in
                        // the list leaves the selection as it was.
                        if (int.TryParse((string)_odometerUnitSetting.SettingValue, out var value))
                        {
                            var index = _odometerUnitList.FindIndex(o => o.Id == value);
                            if (index >= 0)
                            {
                                _txtOdometerUnit.SelectedItemPosition = index;
                            }
                        }
                    }
                    break;
                }
                // The first entry fills expiry days and the second fills retention days. Only the
                // text fields change here; the SettingItem fields are not set, so these values are
                // saved only if the general-settings reply supplied those items.
                case "ServiceSettingsGetExpiryRetentionDaysTag": {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as ExpiryRetentionDaysResponseObject;
                    if (responseObject?.SettingList != null) {
                        _txtAppraisalExpiryDays.Input = responseObject.SettingList[0];
                        _txtAppraisalRetentionDays.Input = responseObject.SettingList[1];
                    }
                    break;
                }
                // Replaces the cached units in the database. The dropdown adopts this list only
                // when no cached list was loaded; otherwise it keeps the cached list for the rest
                // of this page's life.
                case "OdometerUnitListTag": {
                        var responseObject = e.ResponseObject as OdometerUnitResponseObject;
                        if (responseObject?.OdometerUnitList?.Count > 0) {
                            await this.DatabaseStorage.DeleteAll<OdometerUnit>();
                            await this.DatabaseStorage.InsertAll(responseObject.OdometerUnitList);
                            if (_odometerUnitList == null || _odometerUnitList.Count == 0) {
                                _odometerUnitList = responseObject.OdometerUnitList;
                                _txtOdometerUnit.SetAdapter(_odometerUnitList.ToList<IDropDownItem>());
                                // The settings may have come back before this list: select the stored unit now.
                                if (int.TryParse(_odometerUnitSetting?.SettingValue?.ToString(), out var unitId))
                                    _txtOdometerUnit.SelectedItemPosition = _odometerUnitList.FindIndex(o => o.Id == unitId);
                            }
                        }
                        break;
                    }
                // The currency, PPSR user name, PPSR password and star value cases below each
                // replace their stored item and copy its value into the matching control.
                case "ServiceGetCurrencySymbolTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _currencySymbolSetting = responseObject.SettingItem;
                        _tfCurrencySymbol.Input = (string)_currencySymbolSetting.SettingValue;
                    }
                    break;
                }
                case "ServiceSettingsGetPPSRUserNameTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _ppsrUsernameSetting = responseObject.SettingItem;
                        _txtPPSRUserName.Input = (string)_ppsrUsernameSetting.SettingValue;
                    }
                    break;
                }
                case "ServiceSettingsGetPPSRPasswordTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _ppsrPasswordSetting = responseObject.SettingItem;
                        _txtPPSRPassword.Input = (string)_ppsrPasswordSetting.SettingValue;
                    }
                    break;
                }
                case "ServiceSettingsGetStarValueEffectsTradeValueTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingItem != null)
                    {
                        _starValueEffectsTradeValueSetting = responseObject.SettingItem;
                        _switchStarValue.Checked = (bool)_starValueEffectsTradeValueSetting.SettingValue;
                    }
                    break;
                }
                // The main load. An empty or missing list ends the method after the dialog is
                // dismissed, and ids that none of the cases match are ignored.
                case "ServiceSettingsGetGeneralSettingsTag":
                {
                    DismissProgressDialog();
                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (responseObject?.SettingList == null || !responseObject.SettingList.Any())
                    {
                        return;
                    }
                    foreach (var setting in responseObject.SettingList) {
                        switch (setting.CompanySettingId)
                        {
                            case SettingIdDms:
                            {
                                _dmsIntegrationSetting = setting;
                                _switchDMS.CheckedChange -= _switchDMS_CheckedChange;
                                _switchDMS.Checked = (bool)_dmsIntegrationSetting.SettingValue;
                                _switchDMS.CheckedChange += _switchDMS_CheckedChange;
                                break;
                            }
                            case SettingIdCountry:
                            {
                                // The default updateOriginalSetting keeps this item as the saved
                                // value that HasChanges and SaveSettings use.
                                BindCountry(setting);
                                break;
                            }
                            case SettingIdState:
                            {
                                BindState(setting);
                                break;
                            }
                            case SettingIdOdometerUnit:
                            {
                                _odometerUnitSetting = setting;
                                // If the odometer list is not loaded yet, nothing is selected
                                // here, and the "OdometerUnitListTag" reply selects the unit later
                                // from _odometerUnitSetting.
                                if (int.TryParse((string)_odometerUnitSetting.SettingValue, out var value))
                                {
                                    var index = _odometerUnitList.FindIndex(o => o.Id == value);
                                    if (index >= 0)
                                    {
                                        _txtOdometerUnit.SelectedItemPosition = index;
                                    }
                                }
                                break;
                            }
                            case SettingIdCurrencySymbol:
                            {
                                _currencySymbolSetting = setting;
                                _tfCurrencySymbol.Input = (string)_currencySymbolSetting.SettingValue;
                                break;
                            }
                            case SettingIdStarValueEffectsTradeValue:
                            {
                                _starValueEffectsTradeValueSetting = setting;
                                _switchStarValue.Checked = (bool)_starValueEffectsTradeValueSetting.SettingValue;
                                break;
                            }
                            case SettingIdPpsr:
                            {
                                _ppsrIntegrationSetting = setting;
                                _switchPPSR.Checked = (bool)_ppsrIntegrationSetting.SettingValue;
                                // Row visibility is set from the loaded value directly, because
                                // the toggle handler is attached only afterwards.
                                if (_switchPPSR.Checked)
                                {
                                    _layoutPPSRUserName.Visibility = ViewStates.Visible;
                                    _layoutPPSRPassword.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    _layoutPPSRUserName.Visibility = ViewStates.Gone;
                                    _layoutPPSRPassword.Visibility = ViewStates.Gone;
                                }
                                _switchPPSR.CheckedChange += _switchPPSR_CheckedChange;
                                break;
                            }
                            case SettingIdPpsrUserName:
                            {
                                _ppsrUsernameSetting = setting;
                                _txtPPSRUserName.Input = (string)_ppsrUsernameSetting.SettingValue;
                                break;
                            }
                            case SettingIdPpsrPassword:
                            {
                                _ppsrPasswordSetting = setting;
                                _txtPPSRPassword.Input = (string)_ppsrPasswordSetting.SettingValue;
                                break;
                            }
                            case SettingIdAllowCreateCustomer:
                            {
                                _allowCreateCustomerSetting = setting;
                                _switchAllowCreateCustomer.Checked = (bool)_allowCreateCustomerSetting.SettingValue;
                                break;
                            }
                            case SettingIdAppraisalExpiryDays:
                            {
                                _appraisalExpiryDaysSetting = setting;
                                _txtAppraisalExpiryDays.Input = (string)_appraisalExpiryDaysSetting.SettingValue;
                                break;
                            }
                            case SettingIdAppraisalRetentionDays:
                            {
                                _appraisalRetentionDaysSetting = setting;
                                _txtAppraisalRetentionDays.Input = (string)_appraisalRetentionDaysSetting.SettingValue;
                                break;
                            }
                        }
                    }
                    break;
                }
                case "ServiceSettingsSaveGeneralSettingsTag":
                {
                    // The success dialog follows the save, and the app-wide PPSR flag is updated
                    // from the switch.
                    DismissProgressDialog();
                    ShowSettingDialog(true);
                    AndroidApp.Instance.PPSRIntegration = _switchPPSR.Checked;
                    break;
                }
                default:
                {
                    // Tags this page does not handle go to the shared handling in the base class.
                    base.OnResponseSuccess(sender, e);
                } break;
            }
        }

        /// <summary>
        /// Parses the stored country id, selects it when it is found (for example "13" selects the
        /// Country with CountryId 13), and then runs the click handler so the states reload as if
        /// the user had picked it. It is called when settings arrive and relies on _countries being
        /// loaded by then.
        /// </summary>
        private void BindCountry(SettingItem setting, bool updateOriginalSetting = true)
        {
            if (int.TryParse((string) setting.SettingValue, out int value))
            {
                var index = _countries.FindIndex(o => o.CountryId == value);
                if (index >= 0)
                {
                    _txtCountry.SelectedItemPosition = index;
                }
            }
            TxtCountryOnItemClick(_txtCountry, null);

            if (updateOriginalSetting) {
                _countrySetting = setting;
            }
        }

        /// <summary>
        /// Writes the text straight into the state field rather than selecting a list item, which
        /// matches the free-text state entry.
        /// </summary>
        private void BindState(SettingItem setting, bool updateOriginalSetting = true)
        {
            _txtState.Input = (string)setting.SettingValue;

            if (updateOriginalSetting) {
                _stateSetting = setting;
            }
        }

        /// <summary>
        /// Shows the PPSR user name and password rows only while the switch is on.
        /// </summary>
        private void _switchPPSR_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                _layoutPPSRUserName.Visibility = ViewStates.Visible;
                _layoutPPSRPassword.Visibility = ViewStates.Visible;
            }
            else
            {
                _layoutPPSRUserName.Visibility = ViewStates.Gone;
                _layoutPPSRPassword.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Handles failures for the tags this page owns and leaves the others to the base class.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceGetDMSIntegrationTag":
                {
                    DismissProgressDialog();
                    // If the DMS handler is attached, unchecking sends no request, because the
                    // handler acts only when the switch is turned on.
                    _switchDMS.Checked = false;
                    break;
                }
                case "ServiceSaveDMSIntegrationTag":
                {
                    DismissProgressDialog();
                    ShowSettingDialog(false);
                    break;
                }
                // These failures only dismiss the dialog and leave the controls as they are.
                case "ServiceSettingsGetExpiryRetentionDaysTag":
                case "ServiceStateListTag":
                case "ServiceGetCountryAndStateTag":
                {
                    DismissProgressDialog();
                    break;
                }
                default:
                {
                    base.OnResponseFailed(sender, e);
                } break;
            }
        }

        /// <summary>
        /// Reports whether any control differs from its stored setting. Odometer units are compared
        /// as ids, with 0 standing for none: a stored "2" against a chosen unit with id 3 gives
        /// true, and no stored value with no selection gives 0 == 0. Bool settings compare a boxed
        /// value with the switch state through Equals, and text settings compare with the field's
        /// input. A stored item with a null value is skipped.
        /// </summary>
        protected override bool HasChanges()
        {
            var odometerUnitSetting = 0;
            var odometerUnitUser = 0;
            if (_txtOdometerUnit.SelectedItemPosition >= 0)
            {
                if (_txtOdometerUnit.DataSource[_txtOdometerUnit.SelectedItemPosition] is OdometerUnit selectedOdometerUnit)
                {
                    odometerUnitUser = selectedOdometerUnit.Id;
                }
            }
            if (_odometerUnitSetting != null && _odometerUnitSetting.SettingValue != null){
                // The TryParse result is ignored; a failed parse sets the out value to 0.
                int.TryParse(_odometerUnitSetting.SettingValue.ToString(), out odometerUnitSetting);
            }

            if ((_dmsIntegrationSetting != null && !_dmsIntegrationSetting.SettingValue.Equals(_switchDMS.Checked)) ||
                HasCountryChanged() ||
                (_stateSetting?.SettingValue != null && !_stateSetting.SettingValue.Equals(_txtState.Input)) ||
                odometerUnitSetting != odometerUnitUser ||
                (_currencySymbolSetting?.SettingValue != null && !_currencySymbolSetting.SettingValue.Equals(_tfCurrencySymbol.Input)) ||
                (_ppsrIntegrationSetting?.SettingValue != null && !_ppsrIntegrationSetting.SettingValue.Equals(_switchPPSR.Checked)) ||
                (_ppsrUsernameSetting?.SettingValue != null && !_ppsrUsernameSetting.SettingValue.Equals(_txtPPSRUserName.Input)) ||
                (_ppsrPasswordSetting?.SettingValue != null && !_ppsrPasswordSetting.SettingValue.Equals(_txtPPSRPassword.Input)) ||
                (_starValueEffectsTradeValueSetting?.SettingValue != null && !_starValueEffectsTradeValueSetting.SettingValue.Equals(_switchStarValue.Checked)) ||
                (_allowCreateCustomerSetting?.SettingValue != null && !_allowCreateCustomerSetting.SettingValue.Equals(_switchAllowCreateCustomer.Checked)) ||
                (_appraisalExpiryDaysSetting?.SettingValue != null && !_appraisalExpiryDaysSetting.SettingValue.Equals(_txtAppraisalExpiryDays.Input)) ||
                (_appraisalRetentionDaysSetting?.SettingValue != null && !_appraisalRetentionDaysSetting.SettingValue.Equals(_txtAppraisalRetentionDays.Input)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the selected country id with the stored one, using 0 when nothing is selected
        /// or the stored value does not parse; a stored "13" with country 13 selected gives false.
        /// </summary>
        private bool HasCountryChanged() {
            var selectedCountryId = 0;
            if (_txtCountry.SelectedItemPosition >= 0)
            {
                if (_txtCountry.SelectedItem is Country selectedCountry)
                {
                    selectedCountryId = selectedCountry.CountryId;
                }
            }

            var settingCountryId = 0;
            if (_countrySetting?.SettingValue != null)
            {
                int.TryParse(_countrySetting.SettingValue.ToString(), out settingCountryId);
            }

            return selectedCountryId != settingCountryId;
        }
        #endregion // overrides
    }
}
