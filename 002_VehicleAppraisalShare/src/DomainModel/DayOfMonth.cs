/*
 * A day drop-down item whose JSON field Day fills DayId, which is also its displayed title.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share.DomainModel
{
    public class DayOfMonth : IDropDownItem
    {
        public int Id { get; set; }

        [JsonProperty(PropertyName = "Day")]
        public string DayId { get; set; }

        public string GetDropDownTitle()
        {
            return DayId;
        }
    }
}
