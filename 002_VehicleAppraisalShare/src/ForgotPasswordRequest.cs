/*
 * JSON body for a forgotten-password request, carrying only the account email.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ForgotPasswordRequest
    {
        [JsonProperty("Email")]
        public string Email { get; set; }
    }
}
