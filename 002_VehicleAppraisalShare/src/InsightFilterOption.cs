/*
 * Make and family filter choice. Filter has no JsonProperty, so it binds to a "Filter" key by
 * name, and it alone supplies the drop-down title.
 */
using Newtonsoft.Json;
namespace VehicleAppraisal.Share
{
    public class InsightFilterOption : IDropDownItem
    {
        [JsonProperty("MakeId")]
        public int? MakeId { get; set; }

        [JsonProperty("Make")]
        public string Make { get; set; }

        [JsonProperty("Family")]
        public string Family { get; set; }

        public string Filter { get; set; }

        public string GetDropDownTitle()
        {
            return this.Filter;
        }
    }
}
