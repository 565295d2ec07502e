/*
 * Warranty attached to a vehicle, with an expiry by date or by kilometres, both optional.
 */
using System;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleWarrantyInformation
    {
        /// <summary>
        /// New instances start with StatusId 1. Newtonsoft runs this constructor first, so a
        /// StatusId present in the JSON replaces it.
        /// </summary>
        public VehicleWarrantyInformation()
        {
            StatusId = 1;
        }

        /// <summary>
        /// This has no JsonProperty, so Newtonsoft uses the name NewId itself, and it is separate
        /// from Id; IsAdd below is keyed the same way.
        /// </summary>
        public int NewId { get; set; }

        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        [JsonProperty("VehicleWarrantyDmsKey")]
        public int? VehicleWarrantyDmsKey { get; set; }

        [JsonProperty("VehicleId")]
        public int VehicleId { get; set; }

        [JsonProperty("WarrantyCode")]
        public string WarrantyCode { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("IsTransferable")]
        public bool IsTransferable { get; set; }

        [JsonProperty("WarrantyExpiryDate")]
        public DateTime? WarrantyExpiryDate { get; set; }

        [JsonProperty("WarrantyExpiryKm")]
        public int? WarrantyExpiryKm { get; set; }

        public bool IsAdd { get; set; }
    }
}
