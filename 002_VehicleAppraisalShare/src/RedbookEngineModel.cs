/*
 * Engine choice read from JSON, with a title built from the engine size and fuel type.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class RedbookEngineModel : IDropDownItem
    {
        [JsonProperty("EngineDescription")]
        public string EngineDescription { get; set; }

        [JsonProperty("FuelTypeDescription")]
        public string FuelTypeDescription { get; set; }

        public string GetDropDownTitle()
        {
            // With a fuel type, "2.0" and "Petrol" give "2.0L Petrol". With none, the bare "2.0"
            // is returned without the L.
            if (!string.IsNullOrEmpty(FuelTypeDescription))
            {
                return $"{EngineDescription}L {FuelTypeDescription}";
            }

            return EngineDescription;
        }
    }
}
