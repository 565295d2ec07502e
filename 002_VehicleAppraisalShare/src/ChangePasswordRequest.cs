/*
 * JSON body for a password change, holding the old password and the new one entered twice.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ChangePasswordRequest
    {
        [JsonProperty("OldPassword")]
        public string OldPassword { get; set; }

        [JsonProperty("NewPassword")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Serialised under the key ConfirmPassword, not under the property's own name.
        /// </summary>
        [JsonProperty("ConfirmPassword")]
        public string ConfirmNewPassword { get; set; }

    }
}
