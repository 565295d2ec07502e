/*
 * Maps token login fields from their JSON names onto C# properties through Newtonsoft attributes.
 */
using System;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class LoginResponseObject : BaseResponseObject
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("userName")]
        public String Username { get; set; }

        /// <summary>
        /// The JSON key begins with a dot, so this attribute is the only link between that key and
        /// ExpiredTime.
        /// </summary>
        [JsonProperty(".expires")]
        public DateTime ExpiredTime { get; set; }

        [JsonProperty("refresh_token")] 
        public String RefreshToken { get; set; }

        public LoginResponseObject()
        {
        }
    }
}
