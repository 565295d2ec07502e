/*
 * Option category for drop-downs, labelled by its Description.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace VehicleAppraisal.Share
{
    public class VehicleOptionTypeCategory : IDropDownItem
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        /// <summary>
        /// Kept out of both JSON and the SQLite table, so the selection state and the attached
        /// OptionTypeList must be set in memory after loading.
        /// </summary>
        [JsonIgnore, Ignore]
        public bool IsSelected { get; set; }
        [JsonIgnore, Ignore]
        public List<VehicleOptionType> OptionTypeList { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
