/*
 * Body drop-down item titled "style - config". A null ConfigDescription still leaves the
 * separator, giving "Sedan - " for example.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class RedbookBody : IDropDownItem
    {
        [JsonProperty("BodyStyleDescription")]
        public string StyleDescription { get; set; }

        [JsonProperty("BodyConfigDescription")]
        public string ConfigDescription { get; set; }

        public string GetDropDownTitle()
        {
            return $"{StyleDescription} - {ConfigDescription}";
        }
    }
}
