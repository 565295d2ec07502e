/*
 * Holds one vehicle entry from a pricing guide as bound from JSON. It carries identification
 * codes, build year and month, specifications kept mostly as raw strings, and four nullable price
 * points. All properties except IsSelected have private setters, so entries come from Json.NET
 * deserialization or from FromPricingMapping rather than from callers setting values. The nested
 * body and engine objects, and the family type defined alongside, implement IDropDownItem so they
 * can be listed for selection.
 */
using System;
using VehicleAppraisal.Share.DomainModel.Vehicle;

namespace VehicleAppraisal.Share
{
    public class GlassGuide
    {
        /// <summary>
        /// The only property with a public setter, so callers can toggle it. It has no JsonProperty
        /// attribute and binds under its own name.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// The entry key, which FromPricingMapping fills from ModelPricingGuideKey.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Id")]
        public int Id { get; private set; }

        [Newtonsoft.Json.JsonProperty("ModelPricingGuideCode")]
        public string ModelPricingGuideCode { get; private set; }

        /// <summary>
        /// The JSON key here is StatusCode, not StatusId as in the other models.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("StatusCode")]
        public int Status { get; private set; }

        [Newtonsoft.Json.JsonProperty("FranchiseId")]
        public string FranchiseId { get; private set; }

        [Newtonsoft.Json.JsonProperty("FamilyDescription")]
        public string FamilyDescription { get; private set; }

        /// <summary>
        /// ManufactureYear and ManufactureMonth are non-nullable, so a missing JSON value leaves
        /// them at 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ManufactureYear")]
        public int ManufactureYear { get; private set; }
        
        [Newtonsoft.Json.JsonProperty("ManufactureMonth")]
        public int ManufactureMonth { get; private set; }

        [Newtonsoft.Json.JsonProperty("Variant")]
        public string Variant { get; private set; }

        [Newtonsoft.Json.JsonProperty("Series")]
        public string Series { get; private set; }

        [Newtonsoft.Json.JsonProperty("EngineCapacity")]
        public string EngineCapacity { get; private set; }

        [Newtonsoft.Json.JsonProperty("EngineSize")]
        public string EngineSize { get; private set; }

        [Newtonsoft.Json.JsonProperty("CylinderCode")]
        public string CylinderCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("WheelRimSize")]
        public string WheelRimSize { get; private set; }

        [Newtonsoft.Json.JsonProperty("Nvic")]
        public string Nvic { get; private set; }

        [Newtonsoft.Json.JsonProperty("BodyStyleCode")]
        public string BodyStyleCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("TitanBodyStyleId")]
        public int TitanBodyStyleId { get; private set; }

        [Newtonsoft.Json.JsonProperty("EngineCode")]
        public string EngineCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("TransmissionCode")]
        public string TransmissionCode { get; private set; }

        /// <summary>
        /// The four prices are nullable, so a price absent from the JSON stays null rather than
        /// becoming 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("AboveAvgPrice")]
        public double? AboveAvgPrice { get; private set; }

        [Newtonsoft.Json.JsonProperty("BelowAvgPrice")]
        public double? BelowAvgPrice { get; private set; }

        [Newtonsoft.Json.JsonProperty("AveragePrice")]
        public double? AveragePrice { get; private set; }

        [Newtonsoft.Json.JsonProperty("NewPrice")]
        public double? NewPrice { get; private set; }

        /// <summary>
        /// A plain int code that stays 0 when the JSON omits it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("VehicleType")]
        public int VehicleType { get; private set; }

        [Newtonsoft.Json.JsonProperty("VehicleDescription")]
        public string VehicleDescription { get; private set; }

        [Newtonsoft.Json.JsonProperty("ManufacturerModelCode")]
        public string ManufacturerModelCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("ManufacturerEngineCode")]
        public string ManufacturerEngineCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("ManufacturerTranmissionCode")]
        public string ManufacturerTranmissionCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("ManufacturerModelSeries")]
        public string ManufacturerModelSeries { get; private set; }

        /// <summary>
        /// Nullable, unlike the other integer codes here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("DataProviderFeatureKey")]
        public int? DataProviderFeatureKey { get; private set; }

        [Newtonsoft.Json.JsonProperty("Segment")]
        public string Segment { get; private set; }

        [Newtonsoft.Json.JsonProperty("OriginalCountry")]
        public string OriginalCountry { get; private set; }

        /// <summary>
        /// Dates arrive as strings and are not parsed in this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("DateReleased")]
        public string DateReleased { get; private set; }

        [Newtonsoft.Json.JsonProperty("DateDisk")]
        public string DateDisk { get; private set; }

        [Newtonsoft.Json.JsonProperty("ValveGear")]
        public string ValveGear { get; private set; }

        [Newtonsoft.Json.JsonProperty("NoOfValves")]
        public string NoOfValves { get; private set; }

        [Newtonsoft.Json.JsonProperty("CompressionRatio")]
        public string CompressionRatio { get; private set; }

        [Newtonsoft.Json.JsonProperty("BoreStroke")]
        public string BoreStroke { get; private set; }

        /// <summary>
        /// Power, torque, masses and similar specifications are kept as strings as received, so
        /// numeric use requires parsing by the caller.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Kilowatts")]
        public string Kilowatts { get; private set; }

        [Newtonsoft.Json.JsonProperty("Torque")]
        public string Torque { get; private set; }

        [Newtonsoft.Json.JsonProperty("DriveType")]
        public string DriveType { get; private set; }

        [Newtonsoft.Json.JsonProperty("GrossCombinationMass")]
        public string GrossCombinationMass { get; private set; }

        [Newtonsoft.Json.JsonProperty("GrossVehicleMass")]
        public string GrossVehicleMass { get; private set; }

        [Newtonsoft.Json.JsonProperty("Height")]
        public string Height { get; private set; }

        [Newtonsoft.Json.JsonProperty("GroundClearance")]
        public string GroundClearance { get; private set; }

        [Newtonsoft.Json.JsonProperty("WheelBase")]
        public string WheelBase { get; private set; }

        [Newtonsoft.Json.JsonProperty("KerbWeight")]
        public string KerbWeight { get; private set; }

        [Newtonsoft.Json.JsonProperty("TurningCircle")]
        public string TurningCircle { get; private set; }

        [Newtonsoft.Json.JsonProperty("FrontTrackWidth")]
        public string FrontTrackWidth { get; private set; }

        [Newtonsoft.Json.JsonProperty("ReadTrackWidth")]
        public string ReadTrackWidth { get; private set; }

        [Newtonsoft.Json.JsonProperty("TowingCapacity")]
        public string TowingCapacity { get; private set; }

        [Newtonsoft.Json.JsonProperty("Payload")]
        public string Payload { get; private set; }

        [Newtonsoft.Json.JsonProperty("NoOfSeat")]
        public string NoOfSeat { get; private set; }

        [Newtonsoft.Json.JsonProperty("StearingType")]
        public string StearingType { get; private set; }

        [Newtonsoft.Json.JsonProperty("TyreSize")]
        public string TyreSize { get; private set; }

        [Newtonsoft.Json.JsonProperty("FuelType")]
        public string FuelType { get; private set; }

        [Newtonsoft.Json.JsonProperty("FuelCapacity")]
        public string FuelCapacity { get; private set; }

        [Newtonsoft.Json.JsonProperty("FuelEconomyHighway")]
        public string FuelEconomyHighway { get; private set; }

        [Newtonsoft.Json.JsonProperty("FuelEconomyCity")]
        public string FuelEconomyCity { get; private set; }

        [Newtonsoft.Json.JsonProperty("VinNumber")]
        public string VinNumber { get; private set; }

        [Newtonsoft.Json.JsonProperty("FrontBrakeType")]
        public string FrontBrakeType { get; private set; }

        [Newtonsoft.Json.JsonProperty("ReadBrakeType")]
        public string ReadBrakeType { get; private set; }

        [Newtonsoft.Json.JsonProperty("WarrantyKms")]
        public string WarrantyKms { get; private set; }

        [Newtonsoft.Json.JsonProperty("WarrantyMonths")]
        public string WarrantyMonths { get; private set; }

        [Newtonsoft.Json.JsonProperty("Width")]
        public string Width { get; private set; }

        [Newtonsoft.Json.JsonProperty("WheelRimSizeDesc")]
        public string WheelRimSizeDesc { get; private set; }

        /// <summary>
        /// Despite the Code suffix, these three keys hold nested objects, and Json.NET builds each
        /// from the object under its key. A null or absent key leaves the property null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("GlassEngineCode")]
        public GlassGuideEngine GlassGuideEngine { get; private set; }

        [Newtonsoft.Json.JsonProperty("GlassBodyTypeCode")]
        public GlassGuideBody GlassGuideBodyType { get; private set; }

        [Newtonsoft.Json.JsonProperty("GlassTransmissionCode")]
        public GlassGuideTransmission GlassGuideTransmission { get; private set; }

        /// <summary>
        /// Builds a partial entry from a pricing mapping, setting only Id and the below- and
        /// above-average prices; the private setters can be reached because this runs inside the
        /// class. AveragePrice and NewPrice stay null and every other field keeps its default, so
        /// descriptive fields of the result are empty.
        /// </summary>
        public static GlassGuide FromPricingMapping(VehicleModelPricingMapping mapping)
        {
            return new GlassGuide 
            { 
                Id = mapping.ModelPricingGuideKey, 
                BelowAvgPrice = Convert.ToDouble(mapping.BelowPrice), 
                AboveAvgPrice = Convert.ToDouble(mapping.AbovePrice), 
            };
        }
    }

    /// <summary>
    /// A body type option, whose code is bound from the JSON key Code; the drop-down shows only
    /// Description.
    /// </summary>
    public class GlassGuideBody : IDropDownItem
    {
        [Newtonsoft.Json.JsonProperty("Code")]
        public string BodyCode { get; set; }

        [Newtonsoft.Json.JsonProperty("Description")]
        public string Description { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
    
    public class GlassGuideEngine: IDropDownItem
    {
        [Newtonsoft.Json.JsonProperty("Code")]
        public string EngineCode { get; set; }

        [Newtonsoft.Json.JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Shows "code - description" only when both are non-empty; for example, EngineCode "E1"
        /// with Description "D" gives "E1 - D". Otherwise it returns Description alone, which may
        /// be null or empty even when EngineCode is set.
        /// </summary>
        public string GetDropDownTitle()
        {
            if(!string.IsNullOrEmpty(EngineCode) && !string.IsNullOrEmpty(Description))
            {
                return $"{EngineCode} - {Description}";
            }

            return Description;
        }
    }

    /// <summary>
    /// Wraps a family name for drop-downs; Family binds under its own name and is returned
    /// unchanged as the title.
    /// </summary>
    public class GlassGuideFamily: IDropDownItem {
        public string Family { get; set; }

        public string GetDropDownTitle() { return Family; }
    }
}
