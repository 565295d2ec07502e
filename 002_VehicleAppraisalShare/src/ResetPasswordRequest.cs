/*
 * JSON body for resetting a password with the email, a reset code and the new password entered
 * twice.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ResetPasswordRequest
    {
        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Code")]
        public string Code { get; set; }

        [JsonProperty("NewPassword")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Serialised under the key ConfirmPassword.
        /// </summary>
        [JsonProperty("ConfirmPassword")]
        public string ConfirmNewPassword { get; set; }

    }
}
