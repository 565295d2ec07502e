/*
 * Shows and edits pricing settings: two pricing-guide switches and a star value amount.
 * InitializeFragment requests the settings, and responses are told apart by tag. The star price
 * item and the guide source items are kept in fields and passed to SavePricingSettings.
 * LoadSettings fills the screen from AppStorage once the star price response, or its failure,
 * arrives. SaveSettings copies the switch and field values into the kept items and sends them, and
 * HasChanges compares the screen with the values in AppStorage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SettingPricingFragment : BaseSettingsFragment
    {
        Switch _switchRedbook;
        Switch _switchGlassGuide;
        AndroidTextField _tfStarValue;

        List<SettingItem> _pricingGuideSettings;
        SettingItem _starValueSetting;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_settings_pricing;

        public SettingPricingFragment()
        {
        }

        protected override void BindControls(View rootView)
        {
            _switchRedbook = rootView.FindViewById<Switch>(Resource.Id.switchRedbookPricing);
            _switchGlassGuide = rootView.FindViewById<Switch>(Resource.Id.switchGlassG);
            _tfStarValue = rootView.FindViewById<AndroidTextField>(Resource.Id.tfStarValue);
            // The hint shows the current culture's currency symbol. ClassNumber without the
            // decimal flag gives a digits-only keypad, unlike the damage cost fields.
            _tfStarValue.Hint = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
            _tfStarValue.InputType = InputTypes.ClassNumber;

            rootView.FindViewById<AndroidTextView>(Resource.Id.textViewToolbarHeader).Text = StringResources.TitleSettingsPricing;
            rootView.FindViewById<AndroidTextView>(Resource.Id.textViewTitleRedbook).Text = StringResources.LabelRedbook;
            rootView.FindViewById<AndroidTextView>(Resource.Id.textViewTitleGlassGuide).Text = StringResources.LabelGlassGuide;
            rootView.FindViewById<AndroidTextView>(Resource.Id.textViewTitleStarValue).Text = StringResources.LabelStarValue;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.SettingPricingGuide, false);

            await RestfulApi.RequestPricingSettings();

            // Only Admin can configure Pricing Settings
            if (AppInstance.CurrentUser.IsSysAdmin)
            {
                // Only the two switches are gated by role; the star value field stays editable for
                // every user.
                _switchRedbook.Enabled = true;
                _switchGlassGuide.Enabled = true;
            }
            else
            {
                _switchRedbook.Enabled = false;
                _switchGlassGuide.Enabled = false;
            }
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var responseTag = e.Tag;

            switch (responseTag)
            {
                // The star price item is kept for SaveSettings and passed to SavePricingSettings
                // with false as its last argument. The screen is then filled from AppStorage, even
                // when the response held no item.
                case "ServiceGetStarPriceTag":
                    DismissProgressDialog();
                    var responseObjStarPrice = e.ResponseObject as GetSettingsResponseObject;

                    if (responseObjStarPrice?.SettingItem != null)
                    {
                        _starValueSetting = responseObjStarPrice.SettingItem;
                        await RestfulApi.SavePricingSettings(null, _starValueSetting, false);
                    }

                    LoadSettings();
                    break;
                // The guide source list is kept for SaveSettings. This case doesn't refresh the
                // switches, because LoadSettings runs only on the star price response.
                case "ServiceGetPricingGuideSourceTag":
                    var responseObjSetting = e.ResponseObject as GetSettingsResponseObject;

                    if (responseObjSetting?.SettingList?.Count > 0)
                    {
                        _pricingGuideSettings = responseObjSetting.SettingList;
                        await RestfulApi.SavePricingSettings(_pricingGuideSettings, null, false);
                    }
                    break;
                case "ServiceSaveStarPriceTag":
                    // After a successful save, an empty star field is shown as "0".
                    if (string.IsNullOrEmpty(_tfStarValue.Input))
                    {
                        _tfStarValue.Input = "0";
                    }

                    DismissProgressDialog();
                    var title = StringResources.DialogMessageSaveSettingSuccess;
                    var ad = AppDialogFragment.InitDialogFragment("AlertDialog", title);
                    // The fragment itself handles the dialog's button click.
                    ad.SetOnButtonClickListener(this);
                    ad.Show(FragmentManager, "");
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var responseTag = e.Tag;

            switch (responseTag)
            {
                // A failed guide source request is ignored and _pricingGuideSettings keeps its
                // value, so SaveSettings copies the switch states into no item.
                case "ServiceGetPricingGuideSourceTag":
                    break;
                // Even when the request fails, the screen is filled from the values already in
                // AppStorage.
                case "ServiceGetStarPriceTag":
                    DismissProgressDialog();
                    LoadSettings();
                    break;
                case "ServiceSaveStarPriceTag":
                    DismissProgressDialog();
                    var title = StringResources.DialogMessageSaveSettingFail;
                    var ad = AppDialogFragment.InitDialogFragment("ErrorDialog", title);
                    ad.SetOnButtonClickListener(this);
                    ad.Show(FragmentManager, "");
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Reads the stored values with defaults false, false and 0.0. A star value of 0 or less
        /// shows an empty field: a stored 25 shows "25" and a stored 0 shows "".
        /// </summary>
        void LoadSettings()
        {
            var switchPricingGlassGuide = AppStorage.GetValue("StorageKeySettingGlassGuidePricing", false);
            var switchPricingRedbook = AppStorage.GetValue("StorageKeySettingRedbookPricing", false);
            var starValueSettings = AppStorage.GetValue("StorageKeySettingStarValue", 0.0);

            _switchGlassGuide.Checked = switchPricingGlassGuide;
            _switchRedbook.Checked = switchPricingRedbook;
            _tfStarValue.Input = starValueSettings > 0 ? starValueSettings.ToString() : "";
        }

        protected override async Task SaveSettings()
        {
            SoftKeyboardUtil.HideKeyboard(Context, _tfStarValue.InputView);
            ShowProgressDialog();

            if (_pricingGuideSettings != null && _pricingGuideSettings.Count > 0)
            {
                foreach (var item in _pricingGuideSettings)
                {
                    // Items with Id 2 and 3 take the Redbook and Glass Guide switch states; all
                    // other items keep their values.
                    switch (item.Id)
                    {
                        case 2:
                            item.SettingValue = _switchRedbook.Checked;
                            break;
                        
                        case 3:
                            item.SettingValue = _switchGlassGuide.Checked;
                            break;
                    }
                }
            }

            if (_starValueSetting != null)
            {
                // Empty text saves 0, and text that double.Parse rejects also falls back to 0
                // through the catch.
                double starValue = 0.0;
                if (!string.IsNullOrEmpty(_tfStarValue.Input))
                {
                    try
                    {
                        starValue = double.Parse(_tfStarValue.Input);
                    }
                    catch
                    {
                        starValue = 0;
                    }
                }

                _starValueSetting.SettingValue = starValue;
            }

            // Either argument may be null here if its response never arrived.
            await RestfulApi.SavePricingSettings(_pricingGuideSettings, _starValueSetting, true);
        }

        protected override bool HasChanges()
        {
            var switchPricingGlassGuide = AppStorage.GetValue("StorageKeySettingGlassGuidePricing", false);
            var switchPricingRedbook = AppStorage.GetValue("StorageKeySettingRedbookPricing", false);
            var starValueSettings = AppStorage.GetValue("StorageKeySettingStarValue", 0.0);
            // Empty or whitespace text counts as 0. This matches LoadSettings showing an empty
            // field for a stored 0, so an untouched empty field is no change.
            var starValue = string.IsNullOrWhiteSpace(_tfStarValue.Input) ? 0 : double.Parse(_tfStarValue.Input);

            // Any switch that differs from storage, or a star value not equal to the stored
            // double, marks the screen as changed.
            return _switchGlassGuide.Checked != switchPricingGlassGuide ||
                   _switchRedbook.Checked != switchPricingRedbook ||
                   starValue != starValueSettings;
        }
    }
}
