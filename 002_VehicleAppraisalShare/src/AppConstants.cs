/*
 * Gathers compile-time constants the app shares: two build switches, the key strings for key-value
 * storage, two value labels, a date format and the landing-tile enum. Each storage key's text
 * equals its constant name, which keeps the keys distinct; two constants with the same text would
 * read and write the same stored slot. Because these are const, their values are copied into every
 * assembly that uses them at compile time. A change therefore needs those assemblies rebuilt, and
 * changing a key's text leaves values saved under the old text unread.
 */
namespace VehicleAppraisal.Share
{
    public static class AppConstants
    {

        /// <summary>
        /// A const false makes any branch that tests it dead at compile time, so turning it on
        /// takes a rebuild, not a stored setting.
        /// </summary>
        public const bool ShowTestScreen = false;
        public const bool MockupLogin = false;

        //storage keys
        public const string StorageKeyAuthenticationKey = "StorageKeyAuthenticationKey";
        /// <summary>
        /// The expiry and refresh token keys are separate entries from the authentication key, so
        /// each one is written and removed on its own through the storage calls.
        /// </summary>
        public const string StorageKeyExpiredTimeKey = "StorageKeyExpiredTimeKey";
        public const string StorageKeyRefreshTokenKey = "StorageKeyRefreshTokenKey";
        public const string StorageKeyUserJson = "StorageKeyUserJson";
        public const string StorageKeyRememberUsername = "StorageKeyRememberUsername";
        public const string StorageKeyUsername = "StorageKeyUsername";
        public const string StorageKeyPassword = "StorageKeyPassword";

        /// <summary>
        /// StorageKeyFirstInit stands apart. The keys after it, up to
        /// StorageKeyInitApplicationOption, share the StorageKeyInit prefix, one per list name.
        /// </summary>
        public const string StorageKeyFirstInit = "StorageKeyFirstInit";
        public const string StorageKeyInitCompanyList = "StorageKeyInitCompanyList";
        public const string StorageKeyInitRedBookMake = "StorageKeyInitRedBookMake";
        public const string StorageKeyInitGlassGuideMake = "StorageKeyInitGlassGuideMake";
        public const string StorageKeyInitVehicleMake = "StorageKeyInitVehicleMake";
        public const string StorageKeyInitVehicleBodyStyle = "StorageKeyInitVehicleBodyStyle";
        public const string StorageKeyInitVehicleType = "StorageKeyInitVehicleType";
        public const string StorageKeyInitVehicleCondition = "StorageKeyInitVehicleCondition";
        public const string StorageKeyInitUpholsteryType = "StorageKeyInitUpholsteryType";
        public const string StorageKeyInitOverallCondition = "StorageKeyInitOverallCondition";
        public const string StorageKeyInitFloormatCondition = "StorageKeyInitFloormatCondition";
        public const string StorageKeyInitParcelShelf = "StorageKeyInitParcelShelf";
        public const string StorageKeyInitExteriorCondition = "StorageKeyInitExteriorCondition";
        public const string StorageKeyInitExteriorBodyStyle = "StorageKeyInitExteriorBodyStyle";
        public const string StorageKeyInitInteriorCondition = "StorageKeyInitInteriorCondition";
        public const string StorageKeyInitInteriorNoOfSeats = "StorageKeyInitInteriorNoOfSeats";
        public const string StorageKeyInitLocations = "StorageKeyInitLocations";
        public const string StorageKeyInitShadedOutlineStyle = "StorageKeyInitShadedOutlineStyle";
        public const string StorageKeyInitTyreCategory = "StorageKeyInitTyreCategory";
        public const string StorageKeyInitInclusions = "StorageKeyInitInclusions";
        public const string StorageKeyInitOptionTypeCategory = "StorageKeyInitOptionTypeCategory";
        public const string StorageKeyInitOptionType = "StorageKeyInitOptionType";
        public const string StorageKeyInitWeatherCondition = "StorageKeyInitWeatherCondition";
        public const string StorageKeyInitCountry = "StorageKeyInitCountry";
        public const string StorageKeyInitVinLinkMake = "StorageKeyInitVinLinkMake";
        public const string StorageKeyInitSettings = "StorageKeyInitSettings";
        public const string StorageKeyInitApplicationOption = "StorageKeyInitApplicationOption";

        /// <summary>
        /// The setting keys mirror CompanySetting member names, but nothing here ties a key to an
        /// enum number, so the two stay aligned by name only.
        /// </summary>
        public const string StorageKeySettingDMSIntegration = "StorageKeySettingDMSIntegration";
        public const string StorageKeySettingCountry = "StorageKeySettingCountry";
        public const string StorageKeySettingState = "StorageKeySettingState";
        public const string StorageKeySettingGlassGuideLookup = "StorageKeySettingGlassGuideLookup";
        public const string StorageKeySettingRedBookDirectLookup = "StorageKeySettingRedBookDirectLookup";
        public const string StorageKeySettingMotorWebLookup = "StorageKeySettingMotorWebLookup";
        public const string StorageKeySettingRedbookLookup = "StorageKeySettingRedbookLookup";
        public const string StorageKeySettingHPILookup = "StorageKeySettingHPILookup";
        public const string StorageKeySettingVinLinkLookup = "StorageKeySettingVinLinkLookup";
        public const string StorageKeySettingRedbookPricing = "StorageKeySettingRedbookPricing";
        public const string StorageKeySettingGlassGuidePricing = "StorageKeySettingGlassGuidePricing";
        public const string StorageKeySettingStarValue = "StorageKeySettingStarValue";
        public const string StorageKeySettingPPSRIntegration = "StorageKeySettingPPSRIntegration";
        public const string StorageKeySettingPPSRUserName = "StorageKeySettingPPSRUserName";
        public const string StorageKeySettingPPSRPassword = "StorageKeySettingPPSRPassword";
        public const string StorageKeySettingStarValueEffectsTradeValue = "StorageKeySettingStarValueEffectsTradeValue";
        public const string StorageKeySettingAllowCreateCustomer = "StorageKeySettingAllowCreateCustomer";
        public const string StorageKeySettingAppraisalExpiryDays = "StorageKeySettingAppraisalExpiryDays";
        public const string StorageKeySettingAppraisalRetentionDays = "StorageKeySettingAppraisalRetentionDays";
        public const string StorageKeySettingQuickGoOcrEnabled = "StorageKeySettingQuickGoOcrEnabled";

        /// <summary>
        /// StorageKeySettingOdometerUnit and StorageKeySettingCurrencySymbol sit in this group
        /// despite the setting prefix; grouping has no effect on the key text.
        /// </summary>
        public const string StorageKeyDealerId = "StorageKeyDealerId";
        public const string StorageKeyServiceDomain = "StorageKeyServiceDomain";
        public const string StorageKeySettingOdometerUnit = "StorageKeySettingOdometerUnit";
        public const string StorageKeySettingCurrencySymbol = "StorageKeySettingCurrencySymbol";
        public const string StorageKeyRegoNumber = "StorageKeyRegoNumber";
        public const string StorageKeyVin = "StorageKeyVin";

        /// <summary>
        /// These are display labels, not storage keys, so any text compared with them must match
        /// exactly, including the hyphen and spaces.
        /// </summary>
        public const string TradeInValue = "Trade-In Value";
        public const string StockValue = "Stock Value";

        /// <summary>
        /// In the .NET custom format this is a two-digit day, a two-digit month and a four-digit
        /// year, day first. The slash is replaced by the current culture's date separator unless
        /// the invariant culture is used.
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy";

        /// <summary>
        /// Landing tiles by ApplicationOption.OptionId: the server's landing options 1 to 5 in tile
        /// order.
        /// </summary>
        public enum HomeMenu
        {
            /// <summary>
            /// Casting an OptionId to HomeMenu does no range check, so an id outside 1 to 5 yields
            /// an unnamed value rather than an error.
            /// </summary>
            AppraisalVehicle = 1,
            ConductRoadTest = 2,
            VehicleCheckIn = 3,
            ScrapVehicle = 4,
            ReportInformation = 5
        }
    }
}
