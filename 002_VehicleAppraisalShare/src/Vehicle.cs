/*
 * Vehicle record exchanged as JSON through Newtonsoft. Several properties take JSON keys that
 * differ from their C# names, such as RegoNumber, VehicleTypeId, MakeId, StatusId and
 * MonthOfCompliance. It also builds a drop-down label from the registration and the VIN. It
 * carries local change flags plus lists of related pricing mappings and warranties.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VehicleAppraisal.Share.DomainModel.Vehicle;

namespace VehicleAppraisal.Share
{
    public class Vehicle : IDropDownItem
    {
        [JsonProperty("Id")]
        public int VehicleId { get; set; }
        [JsonProperty("ThirdPartyVehicleId")]
        public int? ThirdPartyVehicleId { get; set; }
        [JsonProperty("RegoNumber")]
        public string RegistrationNumber { get; set; }
        [JsonProperty("Vin")]
        public string VIN { get; set; }
        [JsonProperty("OwnerCustomerId")]
        public int? OwnerCustomerId { get; set; }
        [JsonProperty("ThirdPartyOwnerCustomerId")]
        public int? ThirdPartyOwnerCustomerId { get; set; }
        [JsonProperty("Family")]
        public string Family { get; set; }
        /// <summary>
        /// The JSON field is an id, held here as a nullable int; VehicleType, EngineType, Make and
        /// Status work the same way.
        /// </summary>
        [JsonProperty("VehicleBodyStyleId")]
        public int? BodyStyle { get; set; }
        [JsonProperty("VehicleTypeId")]
        public int? VehicleType { get; set; }
        /// <summary>
        /// The attribute makes Newtonsoft read and write this private field under "Description".
        /// The public property is JsonIgnore, so the key is not emitted twice.
        /// </summary>
        [JsonProperty("Description")]
        private string _description;
        [JsonIgnore]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [JsonProperty("Engine")]
        public string Engine { get; set; }
        [JsonProperty("EngineNo")]
        public string EngineNo { get; set; }
        [JsonProperty("ExteriorColour")]
        public string ExteriorColour { get; set; }
        [JsonProperty("InteriorColour")]
        public string InteriorColour { get; set; }
        [JsonProperty("OdometerReading")]
        public int? OdometerReading { get; set; }
        [JsonProperty("ModelYear")]
        public string ModelYear { get; set; }
        [JsonProperty("ModelId")]
        public string ModelId { get; set; }
        [JsonProperty("EngineTypeId")]
        public int? EngineType { get; set; }
        [JsonProperty("BuildDate")]
        public DateTime? BuildDate { get; set; }
        [JsonProperty("EngineCapacity")]
        public double? EngineCapacity { get; set; }
        [JsonProperty("NoOfSeat")]
        public int? NoOfSeat { get; set; }
        [JsonProperty("MakeId")]
        public int? Make { get; set; }
        [JsonProperty("Transmission")]
        public string Transmission { get; set; }
        [JsonProperty("StatusId")]
        public int? Status { get; set; }
        [JsonProperty("Owner")]
        public string Owner { get; set; }
        [JsonProperty("DMSLocationId")]
        public int DMSLocationId { get; set; }
        [JsonProperty("RegistrationExpiryDate")]
        public DateTime? RegistrationExpiryDate { get; set; }
        [JsonProperty("MonthOfCompliance")]
        public int? ComplianceMonth { get; set; }
        [JsonProperty("YearOfCompliance")]
        public int? ComplianceYear { get; set; }
        [JsonProperty("ComplianceDate")]
        public DateTime? ComplianceDate { get; set; }
        [JsonProperty("ComplianceNo")]
        public string ComplianceNo { get; set; }
        /// <summary>
        /// These have no JsonProperty, so Newtonsoft uses the property names themselves as keys.
        /// </summary>
        public int? ModelPricingGuideKey { get; set; }
        public int? VehiclePricingGuideCode { get; set; }

        /// <summary>
        /// The label is the registration, then " - " only when the registration is non-empty, then
        /// the VIN, with nulls turned into empty text. Example: "ABC123" and "VIN9" give "ABC123 -
        /// VIN9". A null registration gives "VIN9", and both null give an empty string.
        /// </summary>
        public string GetDropDownTitle()
        {
            return $"{RegistrationNumber ?? ""}{(!string.IsNullOrEmpty(RegistrationNumber) ? " - " : "")}{VIN ?? ""}";
        }

        /// <summary>
        /// Change flags set by callers and kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsUpdated { get; set; }
        [JsonIgnore]
        public bool IsAdded { get; set; }
        public List<VehicleModelPricingMapping> VehicleModelPricingMappings { get; set; }
        /// <summary>
        /// Serialized under "VehicleWarrantyInformations", while VehicleModelPricingMappings above
        /// uses its own name as the key.
        /// </summary>
        [JsonProperty("VehicleWarrantyInformations")]
        public List<VehicleWarrantyInformation> VehicleWarranties { get; set; }
    }
}
