/*
 * Collects setting ids as int constants, so code can compare them or use them as switch cases. The
 * first group converts CompanySetting enum members to their int values. The second repeats
 * SettingItem's ids under shorter names.
 */
using VehicleAppraisal.Share.Enumerations;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Setting ids as the settings screens compare them: the company setting ids of
    /// <see cref="CompanySetting"/> and the pricing and lookup ids of <see cref="SettingItem"/>.
    /// </summary>
    public static class AppSettingType
    {
        #region Company setting ids

        /// <summary>
        /// An enum member cast to int is still a compile-time constant, so these can be declared
        /// const.
        /// </summary>
        public const int DMSIntegration = (int)CompanySetting.DMSIntegration;
        /// <summary>
        /// GlassGuideLookup takes the value of VehicleExternalLookupSource, not a member with its
        /// own name.
        /// </summary>
        public const int GlassGuideLookup = (int)CompanySetting.VehicleExternalLookupSource;
        public const int OdometerUnit = (int)CompanySetting.OdometerUnit;
        public const int CurrencySymbol = (int)CompanySetting.CurrencySymbol;
        public const int PPSRIntegration = (int)CompanySetting.PPSRIntegration;
        public const int PPSRUserName = (int)CompanySetting.PPSRUsername;
        public const int PPSRPassword = (int)CompanySetting.PPSRPassword;
        public const int StarValueEffectsTradeValue = (int)CompanySetting.StarValueEffectsTradeValue;
        public const int AllowCreateCustomer = (int)CompanySetting.AllowCreateCustomer;
        public const int ExpiryRetentionDaysExpiry = (int)CompanySetting.AppraisalExpiryDays;
        public const int ExpiryRetentionDaysRetention = (int)CompanySetting.AppraisalRetentionDays;
        public const int RedBookDirectLookup = (int)CompanySetting.RedBookDirect;
        public const int MotorWebLookup = (int)CompanySetting.MotorWeb;

        #endregion

        #region Setting item ids

        /// <summary>
        /// SettingItem ids are already ints, so no cast is needed.
        /// </summary>
        public const int RedbookPricing = SettingItem.SettingRedbookPricing;
        public const int GlassPricing = SettingItem.SettingGlassGuidePricing;
        public const int GlassLookup = SettingItem.SettingGlassGuideExternalLookup;
        public const int RedbookLookup = SettingItem.SettingRedbookExternalLookup;
        public const int HpilookUp = SettingItem.SettingHPIExternalLookup;
        public const int VinLinkLookup = SettingItem.SettingVinLinkExternalLookup;

        #endregion
    }
}
