/*
 * Dealer location read from JSON and shown in drop-downs as its DMS location id and name, such as
 * "12 - North" for id 12.
 */
using Newtonsoft.Json;
using SQLite;

namespace VehicleAppraisal.Share
{
    public class Location : IDropDownItem
    {
        #region Properties

        [JsonProperty("Id")]
        public int LocationId { get; set; }

        [JsonProperty("DmsLocationId")]
        public int DMSLocationId { get; set; }

        [JsonProperty("LocationName")]
        public string LocationName { get; set; }

        [JsonProperty("StatusId")]
        public int Status { get; set; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }

        /// <summary>
        /// The SQLite Ignore attribute keeps this selection flag out of the local table, but JSON
        /// serialization still includes it.
        /// </summary>
        [Ignore]
        public bool IsIncluded { get; set; }
        #endregion

        public string GetDropDownTitle()
        {
            return $"{DMSLocationId} - {LocationName}";
        }
    }
}
