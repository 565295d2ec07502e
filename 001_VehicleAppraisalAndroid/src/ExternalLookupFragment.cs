/*
 * Shows six switches that turn external vehicle lookup sources on or off, and only system
 * administrators can edit them. On start it requests the settings through ra, and the results come
 * back through OnResponseSuccess or OnResponseFailed, keyed by tag. LoadSettings then sets each
 * switch from an AppStorage flag. SaveSettings copies the switch states into the SettingItem list
 * kept from the get response and sends it back through ra. HasChanges compares the same six
 * AppStorage flags with the switches, and the base class uses it to decide whether leaving the
 * screen needs a save prompt.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using EnumCompanySetting = VehicleAppraisal.Share.Enumerations.CompanySetting;

namespace VehicleAppraisal.Android
{
    public class ExternalLookupFragment : BaseSettingsFragment
    {
        private Switch _switchRedBookDirect;
        private Switch _switchMotorWeb;
        private Switch _switchRedbook;
        private Switch _switchGlassGuide;
        private Switch _switchVinLink;
        private Switch _switchHPI;

        /// <summary>
        /// Holds the list from the last get response that had items. SaveSettings edits these
        /// objects in place and sends them back, so it stays null if no such response has arrived.
        /// </summary>
        private List<SettingItem> _lookUpSettings;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_setting_external_lookup;

        protected override void BindControls(View rootView)
        {
            _switchRedBookDirect = rootView.FindViewById<Switch>(Resource.Id.setting_external_lookup_switch_redbook_direct);
            _switchMotorWeb = rootView.FindViewById<Switch>(Resource.Id.setting_external_lookup_switch_motorweb);
            _switchRedbook = rootView.FindViewById<Switch>(Resource.Id.setting_external_lookup_switch_redbook);
            _switchGlassGuide = rootView.FindViewById<Switch>(Resource.Id.setting_external_lookup_switch_glass_guide);
            _switchVinLink = rootView.FindViewById<Switch>(Resource.Id.setting_external_lookup_switch_vin_link);
            _switchHPI = rootView.FindViewById<Switch>(Resource.Id.setting_external_lookup_switch_hpi);

            var txtExternalLookup = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_title);

            var txtRedBookDirect = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_redbook_direct);
            var txtMotorWeb = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_motorweb);
            var txtRedbook = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_redbook);
            var txtGlassGuide = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_glass_guide);
            var txtVinLink = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_vin_link);
            var txtHPI = rootView.FindViewById<AndroidTextView>(Resource.Id.setting_external_lookup_text_hpi);

            txtExternalLookup.Text = StringResources.TitleSettingsExternalLookup;
            txtRedBookDirect.Text = StringResources.DialogTitleRegoSearchByRedbook;
            txtMotorWeb.Text = StringResources.DialogTitleRegoSearchByMotorWeb;
            txtRedbook.Text = StringResources.LabelRedbook;
            txtGlassGuide.Text = StringResources.LabelGlassGuide;
            txtVinLink.Text = StringResources.LabelVinLink;
            txtHPI.Text = StringResources.LabelHpi;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            // The request is awaited before the switches are enabled or disabled, so the Enabled
            // state is set only after it returns.
            Toolbar.ReloadToolbar(ScreenType.Settings, false);
            ra = new SettingsShareBusiness(this);
            await ra.RequestExternalLookupSettings();

            // Non-administrators see the stored states but cannot change any switch.
            if (AppInstance.CurrentUser.IsSysAdmin)
            {
                _switchRedBookDirect.Enabled = true;
                _switchMotorWeb.Enabled = true;
                _switchRedbook.Enabled = true;

                _switchGlassGuide.Enabled = true;
                _switchHPI.Enabled = true;
                _switchVinLink.Enabled = true;
            }
            else
            {
                _switchRedBookDirect.Enabled = false;
                _switchMotorWeb.Enabled = false;
                _switchRedbook.Enabled = false;

                _switchGlassGuide.Enabled = false;
                _switchHPI.Enabled = false;
                _switchVinLink.Enabled = false;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Attached on resume and detached on pause, matching the base class's toolbar
            // listener.
            _switchRedBookDirect.CheckedChange += SwitchRedBookDirectOnCheckedChange;
        }

        public override void OnPause()
        {
            base.OnPause();
            _switchRedBookDirect.CheckedChange -= SwitchRedBookDirectOnCheckedChange;
        }

        private void SwitchRedBookDirectOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Turning RedBook Direct on forces Redbook on, while turning it off leaves Redbook
            // unchanged. Changing Checked in code also raises this event while the handler is
            // attached. For example, with stored values RedBookDirect true and Redbook false,
            // LoadSettings sets RedBookDirect first, which checks Redbook, and the next line sets
            // Redbook back to false.
            if (e.IsChecked && !_switchRedbook.Checked)
            {
                _switchRedbook.Checked = true;
            }
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceSaveAllExternalLookupTag":
                    DismissProgressDialog();

                    var confirmDialog = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.DialogMessageSaveSettingSuccess);
                    confirmDialog.SetOnButtonClickListener(this);
                    confirmDialog.Show(FragmentManager, "");
                    break;
                case "ServiceGetExternalLookupTag":
                    DismissProgressDialog();

                    var responseObject = e.ResponseObject as GetSettingsResponseObject;
                    // A missing or empty list keeps the previous _lookUpSettings. LoadSettings
                    // runs in either case, so the switches always show the stored flags.
                    if (responseObject?.SettingList?.Count > 0)
                    {
                        _lookUpSettings = responseObject.SettingList;
                        // The false argument is passed here on load, while SaveSettings passes
                        // true, and the save response comes back under
                        // ServiceSaveAllExternalLookupTag.
                        await ra.SaveExternalLookupSettings(_lookUpSettings, false);
                    }

                    LoadSettings();
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceGetExternalLookupTag":
                    // When the request fails, the switches still show the flags from the last
                    // successful store.
                    DismissProgressDialog();
                    LoadSettings();
                    break;
                case "ServiceSaveAllExternalLookupTag":
                    DismissProgressDialog();
                    var confirmDialog = AppDialogFragment.InitDialogFragment("ErrorDialog", StringResources.DialogMessageSaveSettingFail);
                    confirmDialog.SetOnButtonClickListener(this);
                    confirmDialog.Show(FragmentManager, "");
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        private void LoadSettings()
        {
            // A key that is missing reads as false, so the matching switch starts off.
            bool isGlassGuideLookup = AppStorage.GetValue("StorageKeySettingGlassGuideLookup", false);
            bool isRedBookDirectLookup = AppStorage.GetValue("StorageKeySettingRedBookDirectLookup", false);
            bool isMotorWebLookup = AppStorage.GetValue("StorageKeySettingMotorWebLookup", false);
            bool isRedBookLookup = AppStorage.GetValue("StorageKeySettingRedbookLookup", false);
            bool isHpiLookup = AppStorage.GetValue("StorageKeySettingHPILookup", false);
            bool isVinLookup = AppStorage.GetValue("StorageKeySettingVinLinkLookup", false);

            _switchGlassGuide.Checked = isGlassGuideLookup;
            _switchRedBookDirect.Checked = isRedBookDirectLookup;
            _switchMotorWeb.Checked = isMotorWebLookup;
            _switchRedbook.Checked = isRedBookLookup;
            _switchHPI.Checked = isHpiLookup;
            _switchVinLink.Checked = isVinLookup;
        }

        protected override async Task SaveSettings()
        {
            ShowProgressDialog();

            // With no list from the server there is nothing to edit, so the progress dialog is
            // closed and nothing is sent. This happens after a failed get or one that returned no
            // items.
            if (_lookUpSettings == null || _lookUpSettings.Count == 0)
            {
                DismissProgressDialog();
                return;
            }

            // Settings are split into two groups because they are matched differently. Items in
            // the external lookup source group are matched by Id, and the rest by
            // CompanySettingId.
            var externalLookupSourceSettings = _lookUpSettings.Where(s => s.CompanySettingId == (int)EnumCompanySetting.VehicleExternalLookupSource).ToList();
            BindExternalLookupSourceSettingsBySettingId(externalLookupSourceSettings);

            var otherSettings = _lookUpSettings.Where(s => s.CompanySettingId != (int)EnumCompanySetting.VehicleExternalLookupSource).ToList();
            BindExternalLookupSettingsByCompanySettingType(otherSettings);

            await ra.SaveExternalLookupSettings(_lookUpSettings, true);
        }

        private void BindExternalLookupSourceSettingsBySettingId(List<SettingItem> externalLookupSourceSettings)
        {
            // Only the GlassGuide, Redbook, Hpi and Vin ids are given switch values, and any other
            // item in the group keeps its value.
            foreach (var setting in externalLookupSourceSettings)
            {
                switch (setting.Id)
                {
                    case (int)EnumSetting.GlassGuideSource:
                        setting.SettingValue = _switchGlassGuide.Checked;
                        break;

                    case (int)EnumSetting.Redbook:
                        setting.SettingValue = _switchRedbook.Checked;
                        break;

                    case (int)EnumSetting.Hpi:
                        setting.SettingValue = _switchHPI.Checked;
                        break;

                    case (int)EnumSetting.Vin:
                        setting.SettingValue = _switchVinLink.Checked;
                        break;
                }
            }
        }

        private void BindExternalLookupSettingsByCompanySettingType(List<SettingItem> otherExternalLookupSettings)
        {
            // Only the RedBookDirect and MotorWeb company settings are given switch values, and
            // other items keep their value.
            foreach (var setting in otherExternalLookupSettings)
            {
                switch (setting.CompanySettingId)
                {
                    case (int)EnumCompanySetting.RedBookDirect:
                        setting.SettingValue = _switchRedBookDirect.Checked;
                        break;

                    case (int)EnumCompanySetting.MotorWeb:
                        setting.SettingValue = _switchMotorWeb.Checked;
                        break;
                }
            }
        }

        protected override bool HasChanges()
        {
            bool isGlassGuideLookup = AppStorage.GetValue("StorageKeySettingGlassGuideLookup", false);
            bool isRedBookDirectLookup = AppStorage.GetValue("StorageKeySettingRedBookDirectLookup", false);
            bool isMotorWebLookup = AppStorage.GetValue("StorageKeySettingMotorWebLookup", false);
            bool isRedBookLookup = AppStorage.GetValue("StorageKeySettingRedbookLookup", false);
            bool isHpiLookup = AppStorage.GetValue("StorageKeySettingHPILookup", false);
            bool isVinLookup = AppStorage.GetValue("StorageKeySettingVinLinkLookup", false);

            // Returns true if any of the six switches differs from its stored flag. For example,
            // with everything stored false, turning RedBook Direct on also checks Redbook, so two
            // switches differ, though either one alone would be enough.
            return isGlassGuideLookup != _switchGlassGuide.Checked
                || isRedBookDirectLookup != _switchRedBookDirect.Checked
                || isRedBookLookup != _switchRedbook.Checked
                || isHpiLookup != _switchHPI.Checked
                || isVinLookup != _switchVinLink.Checked
                || isMotorWebLookup != _switchMotorWeb.Checked;
        }
    }
}
