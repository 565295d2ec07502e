/*
 * Date-range choice for insights, read from JSON where "Id" fills DateOptionId, with Description
 * used as the drop-down title.
 */
using Newtonsoft.Json;
namespace VehicleAppraisal.Share
{
    public class InsightDateOption : IDropDownItem
    {
        [JsonProperty("Id")]
        public int DateOptionId { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        public string GetDropDownTitle()
        {
            return this.Description;
        }
    }
}
