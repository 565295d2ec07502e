/*
 * A vehicle make that maps to JSON and to SQLite columns under the same names, and shows its
 * description as its drop-down label.
 */
using Newtonsoft.Json;
using SQLite;


namespace VehicleAppraisal.Share
{
    public class VinLinkMake : IDropDownItem
    {

        [JsonProperty("MakeId")]
        [Column("MakeId")]
        public int MakeId { get; set; }

        [JsonProperty("CountryId")]
        [Column("CountryId")]
        public int CountryId { get; set; }

        /// <summary>
        /// The JSON key and column are MakeDescription, not the property name Description.
        /// </summary>
        [JsonProperty("MakeDescription")]
        [Column("MakeDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Returns null if Description was never set.
        /// </summary>
        public string GetDropDownTitle()
        {
            return Description;
        }
    }



}
