/*
 * State drop-down item where the JSON key "State" fills StateId, which is also the title shown.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class State : IDropDownItem
    {
        public int CountryId { get; set; }

        [JsonProperty("State")]
        public string StateId { get; set; }

        public string GetDropDownTitle()
        {
            return StateId;
        }
    }
}
