/*
 * JSON body for creating a user: login details with the password entered twice, profile fields, a
 * default location, optional employment dates, role names and permission flags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class UserCreateRequest
    {
       [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("ConfirmPassword")]
        public string ConfirmPassword { get; set; }

        [JsonProperty("FullName")]
        public string FullName { get; set; }

        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// A plain int, so an omitted location is sent as 0.
        /// </summary>
        [JsonProperty("DefaultLocationId")]
        public int DefaultLocationId { get; set; }

        [JsonProperty("DmsUserId")]
        public string DmsUserId { get; set; }

        [JsonProperty("AllowNotification")]
        public bool AllowNotification { get; set; }

        /// <summary>
        /// There is no NullValueHandling here, so whether a null date is sent or dropped depends on
        /// the serializer settings in use.
        /// </summary>
        [JsonProperty("CommenceDate")]
        public DateTime? CommenceDate { get; set; }

        [JsonProperty("TerminationDate")]
        public DateTime? TerminationDate { get; set; }

        /// <summary>
        /// Role names are sent as plain strings.
        /// </summary>
        [JsonProperty("Roles")]
        public List<string> Roles { get; set; }

        [JsonProperty("AllowPpsrSearch")]
        public bool AllowPpsrSearch { get; set; }

        [JsonProperty("AllowViewPricingGuidesValue")]
        public bool AllowViewPricingGuidesValue { get; set; }
    }
}
