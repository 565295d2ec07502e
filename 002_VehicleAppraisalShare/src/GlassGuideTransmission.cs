/*
 * Glass Guide transmission drop-down item read from JSON, where "Code" fills TransmissionCode.
 * Json.NET fills the private setters because each one carries a JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideTransmission : IDropDownItem
    {
        [JsonProperty("Code")]
        public string TransmissionCode { get; private set; }

        [JsonProperty("Description")]
        public string Description { get; private set; }

        public string GetDropDownTitle()
        {
            return this.Description;
        }
    }
}
