/*
 * Body style stored both in a local SQLite table and in JSON. LocalId is the table's
 * auto-incremented key and is separate from BodyStyleId, which comes from the JSON "Id".
 */
using Newtonsoft.Json;
using SQLite;

namespace VehicleAppraisal.Share
{
    public class VehicleBodyStyle : IDropDownItem
    {
        [PrimaryKey, AutoIncrement, Column("LocalId")]
        public int LocalId { get; set; }

        [JsonProperty("Id"), Column("BodyStyleId")]
        public int BodyStyleId { get; set; }

        [JsonProperty("Description"), Column("Description")]
        public string Description { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
