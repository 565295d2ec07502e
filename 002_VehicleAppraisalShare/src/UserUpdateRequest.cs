/*
 * JSON body for updating a user; it matches the create body except that it has no email field.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class UserUpdateRequest
    {
        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("ConfirmPassword")]
        public string ConfirmPassword { get; set; }

        [JsonProperty("FullName")]
        public string FullName { get; set; }

        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("DefaultLocationId")]
        public int DefaultLocationId { get; set; }

        [JsonProperty("DmsUserId")]
        public string DmsUserId { get; set; }

        [JsonProperty("AllowNotification")]
        public bool AllowNotification { get; set; }

        /// <summary>
        /// NullValueHandling.Include writes a null date as an explicit null even when the settings
        /// drop nulls, so this key is present in every update body.
        /// </summary>
        [JsonProperty("CommenceDate", NullValueHandling = NullValueHandling.Include)]
        public DateTime? CommenceDate { get; set; }

        [JsonProperty("TerminationDate", NullValueHandling = NullValueHandling.Include)]
        public DateTime? TerminationDate { get; set; }

        [JsonProperty("Roles")]
        public List<string> Roles { get; set; }

        [JsonProperty("AllowPpsrSearch")]
        public bool AllowPpsrSearch { get; set; }

        [JsonProperty("AllowViewPricingGuidesValue")]
        public bool AllowViewPricingGuidesValue { get; set; }

    }
}
