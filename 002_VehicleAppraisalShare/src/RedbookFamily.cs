/*
 * Redbook family drop-down item read from JSON, where "Code" fills FamilyCode and Description is
 * the title.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class RedbookFamily : IDropDownItem
    {
        [JsonProperty("Code")]
        public string FamilyCode { get; private set; }

        [JsonProperty("Description")]
        public string Description { get; private set; }

        public string GetDropDownTitle()
        {
            return this.Description;
        }
    }
}
