/*
 * Third-party data provider reference that carries only its JSON Id.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ThirdPartyDataProvider
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
    }
}
