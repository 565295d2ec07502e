/*
 * Redbook vehicle valuation record read from JSON, covering identity codes, description, build and
 * body details, engine, kilometre benchmarks, and wholesale, retail and new prices. Every
 * JSON-bound property has a private setter that Json.NET fills because of its JsonProperty
 * attribute, so callers can only read these values. FromPricingMapping is the other way to build
 * one: it copies a key and two prices from a VehicleModelPricingMapping and leaves everything else
 * at its default. IsSelected is the only publicly settable member, and it is kept out of JSON.
 */
using Newtonsoft.Json;
using System;
using VehicleAppraisal.Share.DomainModel.Vehicle;

namespace VehicleAppraisal.Share
{
    public class RedBook
    {
        [JsonProperty("Id")]
        public int Id { get; private set; }

        [JsonProperty("ModelPricingGuideCode")]
        public string ModelPricingGuideCode { get; private set; }

        /// <summary>
        /// The JSON key "StatusCode" fills Status. Further down, "FamilyCode" fills Family, while
        /// "FamilyDescription" keeps the readable name.
        /// </summary>
        [JsonProperty("StatusCode")]
        public int Status { get; private set; }

        [JsonProperty("DmsMakeCode")]
        public int DmsMakeCode { get; private set; }

        [JsonProperty("FamilyCode")]
        public string Family { get; private set; }

        [JsonProperty("FamilyDescription")]
        public string FamilyDescription { get; private set; }

        [JsonProperty("VehicleTypeId")]
        public int VehicleTypeId { get; private set; }

        [JsonProperty("VehicleDescription")]
        public string VehicleDescription { get; private set; }

        /// <summary>
        /// These are nullable, so a record without a known start year or month keeps null rather
        /// than 0.
        /// </summary>
        [JsonProperty("ManufactureStartYear")]
        public int? ManufactureStartYear { get; private set; }

        [JsonProperty("ManufactureStartMonth")]
        public int? ManufactureStartMonth { get; private set; }

        [JsonProperty("ManufactureStartDescription")]
        public string ManufactureStartDescription { get; private set; }

        [JsonProperty("SequenceNumber")]
        public int? SequenceNumber { get; private set; }

        /// <summary>
        /// These flags arrive as strings and are kept as received, so callers compare text rather
        /// than test a bool.
        /// </summary>
        [JsonProperty("IsCurrentRelease")]
        public string IsCurrentRelease { get; private set; }

        [JsonProperty("IsImportedVehicle")]
        public string IsImportedVehicle { get; private set; }

        [JsonProperty("IsLimitedEditionVehicle")]
        public string IsLimitedEditionVehicle { get; private set; }

        [JsonProperty("Series")]
        public string Series { get; private set; }

        [JsonProperty("SeriesModelYear")]
        public string SeriesModelYear { get; private set; }

        [JsonProperty("BadgeDescription")]
        public string BadgeDescription { get; private set; }

        [JsonProperty("BadgeSecondaryDescription")]
        public string BadgeSecondaryDescription { get; private set; }

        [JsonProperty("BodyStyleDescription")]
        public string BodyStyleDescription { get; private set; }

        [JsonProperty("BodyConfigDescription")]
        public string BodyConfigDescription { get; private set; }

        [JsonProperty("WheelBaseConfig")]
        public string WheelBaseConfig { get; private set; }

        [JsonProperty("RoofLine")]
        public string RoofLine { get; private set; }

        [JsonProperty("ExtraIdentification")]
        public string ExtraIdentification { get; private set; }

        [JsonProperty("DriveTypeDescription")]
        public string DriveTypeDescription { get; private set; }

        [JsonProperty("GearTypeDescription")]
        public string GearTypeDescription { get; private set; }

        [JsonProperty("GearLocationDescription")]
        public string GearLocationDescription { get; private set; }

        [JsonProperty("NumberOfGears")]
        public int? NumberOfGears { get; private set; }

        [JsonProperty("NumberOfDoors")]
        public int? NumberOfDoors { get; private set; }

        [JsonProperty("EngineSize")]
        public string EngineSize { get; private set; }

        [JsonProperty("EngineDescription")]
        public string EngineDescription { get; private set; }

        [JsonProperty("NoOfCylinders")]
        public int? NoOfCylinders { get; private set; }

        [JsonProperty("FuelTypeDescription")]
        public string FuelTypeDescription { get; private set; }

        [JsonProperty("InductionDescription")]
        public string InductionDescription { get; private set; }

        /// <summary>
        /// The kilometre benchmarks and prices are nullable, so a missing value stays null instead
        /// of becoming 0.
        /// </summary>
        [JsonProperty("AverageKm")]
        public int? AverageKm { get; private set; }

        [JsonProperty("GoodKm")]
        public int? GoodKm { get; private set; }

        [JsonProperty("AvgWholesalePrice")]
        public double? AvgWholesalePrice { get; private set; }

        [JsonProperty("AvgRetailPrice")]
        public double? AvgRetailPrice { get; private set; }

        [JsonProperty("GoodWholesalePrice")]
        public double? GoodWholesalePrice { get; private set; }

        [JsonProperty("GoodRetailPrice")]
        public double? GoodRetailPrice { get; private set; }

        [JsonProperty("NewPrice")]
        public double? NewPrice { get; private set; }

        [JsonProperty("ManufacturerModelCode")]
        public string ManufacturerModelCode { get; private set; }

        [JsonProperty("ManufacturerModelSeries")]
        public string ManufacturerModelSeries { get; private set; }

        [JsonProperty("ManufacturerEngineCode")]
        public string ManufacturerEngineCode { get; private set; }

        [JsonProperty("ManufacturerTransmissionCode")]
        public string ManufacturerTransmissionCode { get; private set; }

        /// <summary>
        /// These timestamps are not nullable, so they read DateTime.MinValue when the JSON omits
        /// them or when the object comes from FromPricingMapping.
        /// </summary>
        [JsonProperty("CreationTimestamp")]
        public DateTime CreationTimestamp { get; private set; }

        [JsonProperty("LastUpdateTimestamp")]
        public DateTime LastUpdateTimestamp { get; private set; }

        /// <summary>
        /// Per-instance selection flag. JsonIgnore keeps it out of serialized JSON and stops
        /// incoming JSON from setting it.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }

        public static RedBook FromPricingMapping(VehicleModelPricingMapping mapping)
        {
            return new RedBook
            {
                Id = mapping.ModelPricingGuideKey,
                AvgWholesalePrice = Convert.ToDouble(mapping.BelowPrice),
                GoodWholesalePrice = Convert.ToDouble(mapping.AbovePrice)
            };
        }
    }
}
