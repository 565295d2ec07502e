using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VehicleAppraisal.Android.Core.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Settings requests made on behalf of the settings screen currently shown. Each call goes
    /// through that screen's SettingsShareBusiness, so the progress dialog and the response events
    /// belong to the screen the user sees.
    /// </summary>
    public static class RestfulApi
    {
        /// <summary>
        /// The share business of the settings screen in the main content container. Throws when no
        /// settings screen is shown, since the requests would have no screen to report to.
        /// </summary>
        internal static SettingsShareBusiness CurrentSettings
        {
            get
            {
                var settingsFragment = BaseActivity.Current?.ContentFragment as BaseSettingsFragment;
                if (settingsFragment?.ShareBusiness == null)
                {
                    throw new InvalidOperationException("No settings screen is shown.");
                }
                return settingsFragment.ShareBusiness;
            }
        }

        #region Pricing
        public static Task RequestPricingSettings()
        {
            return CurrentSettings.RequestPricingSettings();
        }

        /// <summary>
        /// A null list or setting is skipped; with uploadToServer false the values are only stored
        /// on the device.
        /// </summary>
        public static Task SavePricingSettings(List<SettingItem> pricingGuideSettings, SettingItem starValueSetting, bool uploadToServer = true)
        {
            return CurrentSettings.SavePricingSettings(pricingGuideSettings, starValueSetting, uploadToServer);
        }
        #endregion

        #region Vehicle Condition
        public static Task RequestVehicleConditionSettings()
        {
            return CurrentSettings.RequestVehicleConditionSettings();
        }

        /// <summary>
        /// Puts each condition setting under the condition type it belongs to, in place; the same
        /// type list is returned.
        /// </summary>
        public static List<VehicleConditionTypeSetting> CombineConditionSettings(List<VehicleConditionTypeSetting> conditionTypeSettings, List<VehicleConditionSetting> conditionSettings)
        {
            return CurrentSettings.CombineConditionSettings(conditionTypeSettings, conditionSettings);
        }

        public static Task UpdateVehicleConditionSettings(List<VehicleConditionTypeSetting> conditionTypeSettings)
        {
            return CurrentSettings.UpdateVehicleConditionSettings(conditionTypeSettings);
        }
        #endregion
    }
}
