/*
 * Account record for a user, mapped from JSON by Newtonsoft, plus role and permission checks
 * computed from its lists. Each role flag tests whether Roles holds one fixed role name, using an
 * exact, case-sensitive match, and returns false when Roles is null or empty. The pricing-guide
 * flags work the same way over AllowViewPricingGuides. Flags marked JsonIgnore are neither written
 * nor read as JSON, so they only reflect the lists that were deserialized.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class User : IDropDownItem
    {
        /// <summary>
        /// Role names are compared verbatim against the entries of Roles, so a role spelt or cased
        /// differently never matches.
        /// </summary>
        private const string SalespersonRoleName = "Salesperson";
        private const string AppraiserRoleName = "Appraiser";
        private const string ValuerRoleName = "Valuer";
        private const string SupplierRoleName = "Supplier";
        private const string AdministratorRoleName = "Administrator";
        private const string ReportManagerRoleName = "Report Manager";
        private const string SystemAdministratorRoleName = "System Administrator";

        //Account that have hardcores mechanism not allow to change dms details
        private const string AdminAccount = "admin@company.example";
        private const string SysdAdminAccount = "sysad@company.example";

        [JsonProperty("Id")]
        public string UserId { get; set; }
        [JsonProperty("Username")]
        public string Username { get; set; }
        [JsonProperty("FirstName")]
        public string FirstName { get; set; }
        [JsonProperty("LastName")]
        public string LastName { get; set; }
        [JsonProperty("Fullname")]
        public string FullName { get; set; }
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("Email")]
        public string Email { get; set; }
        [JsonProperty("Avatar")]
        public string AvatarUrl { get; set; }
        /// <summary>
        /// Role names as sent in JSON; every role flag below reads only this list.
        /// </summary>
        [JsonProperty("Roles")]
        public List<string> Roles { get; set; }
        [JsonProperty("RoleOptions")]
        public List<int> RoleOptions { get; set; }
        [JsonProperty("DefaultLocationId")]
        public int DefaultLocationId { get; set; }
        [JsonProperty("DmsUserId")]
        public string DmsUserId { get; set; }
        [JsonProperty("AllowNotification")]
        public bool AllowNotification { get; set; }
        [JsonProperty("CommenceDate")]
        public DateTime? CommenceDate { get; set; }
        [JsonProperty("TerminationDate")]
        public DateTime? TerminationDate { get; set; }
        [JsonProperty("AllowPpsrSearch")]
        public bool AllowPpsrSearch { get; set; }

        [JsonProperty("NotifyAppraiser")]
        public bool NotifyAppraiser { get; set; }
        [JsonProperty("NotifyValuer")]
        public bool NotifyValuer { get; set; }
        [JsonProperty("NotifySupplier")]
        public bool NotifySupplier { get; set; }
        [JsonProperty("AppraiserNotifications")]
        public List<string> AppraiserNotifications { get; set; }
        [JsonProperty("ValuersNotifications")]
        public List<string> ValuersNotifications { get; set; }
        [JsonProperty("SupplierNotifications")]
        public List<string> SupplierNotifications { get; set; }

        /// <summary>
        /// True only when AllowViewPricingGuides contains the exact entry "Trade-In Value"; a null
        /// or empty list gives false, and AllowViewStockValue below does the same for "Stock
        /// Value".
        /// </summary>
        public bool AllowViewTradeInValue
        {
            get { return AllowViewPricingGuides != null && AllowViewPricingGuides.Count > 0 && AllowViewPricingGuides.Contains("Trade-In Value"); }
        }

        public bool AllowViewStockValue
        {
            get { return AllowViewPricingGuides != null && AllowViewPricingGuides.Count > 0 && AllowViewPricingGuides.Contains("Stock Value"); }
        }

        [JsonProperty("AllowViewPricingGuides")]
        public List<string> AllowViewPricingGuides { get; set; }

        /// <summary>
        /// Supplier role check; the other role flags follow the same null, empty and exact-match
        /// pattern.
        /// </summary>
        [JsonIgnore]
        public bool IsSupplier
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(SupplierRoleName); }
        }

        [JsonIgnore]
        public bool IsSalesperson
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(SalespersonRoleName); }
        }

        /// <summary>
        /// True when Salesperson is present and neither Appraiser nor Valuer is; other roles such
        /// as Supplier make no difference. On a null list Roles?.Count is null, and null &gt; 0 is
        /// false. Example: [Salesperson, Supplier] gives true, and [Salesperson, Valuer] gives
        /// false.
        /// </summary>
        [JsonIgnore]
        public bool IsSalespersonOnly
        {
            get { return Roles?.Count > 0 && (Roles.Contains(SalespersonRoleName) && !Roles.Contains(AppraiserRoleName) && !Roles.Contains(ValuerRoleName)); }
        }

        [JsonIgnore]
        public bool IsAppraiser
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(AppraiserRoleName); }
        }

        [JsonIgnore]
        public bool IsValuer
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(ValuerRoleName); }
        }

        [JsonIgnore]
        public bool IsReportManager
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(ReportManagerRoleName); }
        }

        [JsonIgnore]
        public bool IsAdmin
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(AdministratorRoleName); }
        }

        [JsonIgnore]
        public bool IsSysAdmin
        {
            get { return Roles != null && Roles.Count > 0 && Roles.Contains(SystemAdministratorRoleName); }
        }

        /// <summary>
        /// Caller-set state, kept out of JSON so it is never sent or loaded with the user.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }
        [JsonIgnore]
        public bool IsLockingAppraisal { get; set; }

        /// <summary>
        /// The drop-down label is the FullName read from the "Fullname" key, and it is null when
        /// the JSON omits that key.
        /// </summary>
        public string GetDropDownTitle()
        {
            return FullName;
        }

        /// <summary>
        /// False only when Username equals one of the two fixed accounts above, using ordinal,
        /// case-sensitive string equality. Any other value, null included, gives true.
        /// </summary>
        [JsonIgnore]
        public bool IsRequestDmsUserId
        {
            get
            {
                if (Username == AdminAccount || Username == SysdAdminAccount)
                    return false;

                return true;
            }
        }
    }
}
