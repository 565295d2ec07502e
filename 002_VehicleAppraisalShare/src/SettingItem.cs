/*
 * Company setting read from JSON, holding its Id, active flag, description, owning company and a
 * loosely typed value.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class SettingItem
    {
        /// <summary>
        /// Named setting Id values for the DMS, pricing, lookup, display and appraisal day
        /// settings, so code can pick a setting from a list without raw numbers.
        /// </summary>
        public const int SettingDMSIntegration = 0;
        public const int SettingRedbookPricing = 2;
        public const int SettingGlassGuidePricing = 3;
        public const int SettingGlassGuideExternalLookup = 4;
        public const int SettingRedbookExternalLookup = 5;
        public const int SettingHPIExternalLookup = 6;
        public const int SettingVinLinkExternalLookup = 7;
        public const int SettingStarValue = 8;
        public const int OdometerUnit = 10;
        public const int CurrencySymbol = 11;
        public const int SettingPPSRIntegration = 12;
        public const int AppraisalExpiryDays = 13;
        public const int AppraisalRetentionDays = 14;

        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("IsActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// This is typed as object, so Json.NET leaves a JSON integer as a boxed long and a nested
        /// object as a JToken. Unboxing it straight to int throws, so reading it needs a conversion
        /// such as Convert.ToInt32.
        /// </summary>
        [JsonProperty("SettingValue")]
        public object SettingValue { get; set; }

        [JsonProperty("CompanySettingId")]
        public int CompanySettingId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
    }
}
