/*
 * Maps error JSON onto one shape; both an error_description field and a Message field land in
 * ErrorDescription.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ErrorResponseObject : BaseResponseObject
    {
        [JsonProperty("error")]
        public string Error { get; private set; }

        [JsonProperty("error_description")]
        public string ErrorDescription { get; set; }

        [JsonProperty("Message")]
        private string ErrorDescription2
        {
            set { ErrorDescription = value; }
        }

        [JsonProperty("ModelState")]
        public ErrorModel ErrorModel { get; private set; }
    }
}
