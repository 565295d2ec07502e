/*
 * Glass Guide make record that is read from JSON, stored in a local SQLite table, and shown in
 * drop-downs by its description.
 */
using SQLite;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideMake : IDropDownItem
    {
        /// <summary>
        /// SQLite assigns this key on insert, and it is separate from MakeId, which comes from
        /// JSON.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("LocalId")]
        public int LocalId { get; set; }

        [JsonProperty("MakeId")]
        [Column("MakeId")]
        public int MakeId { get; set; }

        [JsonProperty("CountryId")]
        [Column("CountryId")]
        public int CountryId { get; set; }

        [JsonProperty("MakeDescription")]
        [Column("MakeDescription")]
        public string Description { get; set; }

        public string GetDropDownTitle()
        {
            return this.Description;
        }
    }
}
