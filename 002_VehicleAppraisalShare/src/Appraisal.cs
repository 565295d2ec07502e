using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Model
    /// </summary>
    public class Appraisal
    {
        /// <summary>
        /// Appraisal Id
        /// </summary>
        [JsonProperty("Id")]
        public string AppraisalId { get; set; }

        /// <summary>
        /// Name of the user who is create the appraisal
        /// </summary>
        public string CreationUserName { get; set; }

        /// <summary>
        /// Vehicle Id
        /// </summary>
        public int VehicleId { get; set; }

        /// <summary>
        /// Vehicle model
        /// </summary>
        public Vehicle Vehicle { get; set; }

        /// <summary>
        /// Owner Customer ID
        /// </summary>
        public int OwnerCustomerId { get; set; }

        /// <summary>
        /// Owner Customer model
        /// </summary>
        public Customer OwnerCustomer { get; set; }

        /// <summary>
        /// Driver Customer Id
        /// </summary>
        public int? DriverCustomerId { get; set; }

        /// <summary>
        /// Location Id
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// Salesperson
        /// </summary>
        public string Salesperson { get; set; }

        /// <summary>
        /// Salesperson's Name
        /// </summary>
        public string SalespersonName { get; set; }

        /// <summary>
        /// Salesperson's Phone
        /// </summary>
        public string SalespersonPhone { get; set; }

        /// <summary>
        /// User Name of the user who is perform this appraisal
        /// </summary>
        public string AppraisedByUserName { get; set; }

        /// <summary>
        /// User Name of the user who valued this appraisal
        /// </summary>
        public string ValuedByUserName { get; set; }

        /// <summary>
        /// Appraisal Status: 1 = In Progress, 2 = Won, 3 = Lost
        /// </summary>
        [JsonProperty("AppraisalStatusId")]
        public int? Status { get; set; }

        /// <summary>
        /// No Of Star
        /// </summary>
        public int? NoOfStar { get; set; }

        /// <summary>
        /// Appraisal Value (Mapped to AppraisalValue in class <see cref="VehicleAppraisal.Share.Appraisal"/>)
        /// </summary>
        [JsonProperty("AppraisalValue")]
        public double? AppraisalPrice { get; set; }

        /// <summary>
        /// Offer Price (Mapped to MarketPrice1Value in class <see cref="VehicleAppraisal.Share.Appraisal"/>)
        /// </summary>
        [JsonProperty("MarketPrice1Value")]
        public double? OfferPrice { get; set; }

        /// <summary>
        /// Is Car Present 
        /// </summary>
        public bool? IsCarPresent { get; set; }

        /// <summary>
        /// Vehicle Weather Condition Id
        /// </summary>
        [JsonProperty("VehicleWeatherConditionId")]
        public int? WeatherCondition { get; set; }

        /// <summary>
        /// Vehicle Condition Id
        /// </summary>
        [JsonProperty("VehicleConditionId")]
        public int? Condition { get; set; }

        /// <summary>
        /// Vehicle Upholstery Type Id
        /// </summary>
        [JsonProperty("VehicleUpholsteryTypeId")]
        public int? UpholsteryType { get; set; }

        /// <summary>
        /// Vehicle Overall Condition 
        /// </summary>
        [JsonProperty("VehicleOverallConditionId")]
        public int? OverallCondition { get; set; }

        /// <summary>
        /// Vehicle Floormat Condition Id
        /// </summary>
        [JsonProperty("VehicleFloormatConditionId")]
        public int? FloormatCondition { get; set; }

        /// <summary>
        /// Vehicle Parcel Shelf Condition Id
        /// </summary>
        [JsonProperty("VehicleParcelShelfConditionId")]
        public int? ParcelShelfCondition { get; set; }

        /// <summary>
        /// Interior No Of Seat Id field
        /// </summary>
        [JsonProperty("VehicleInteriorNoOfSeatId")]
        public int? InteriorNoOfSeatId { get; set; }

        /// <summary>
        /// Exterior Body Style Id field
        /// </summary>
        [JsonProperty("VehicleExteriorBodyStyleId")]
        public int? ExteriorBodyStyleId { get; set; }

        /// <summary>
        /// Is Test Drive
        /// </summary>
        public bool? IsTestDrive { get; set; }

        /// <summary>
        /// Test drive note
        /// </summary>
        public string TestDriveNote { get; set; }

        /// <summary>
        /// Appraisal Note (Mapped to Note in Appraisal entity class)
        /// </summary>
        [JsonProperty("Note")]
        public string AppraisalNote { get; set; }

        /// <summary>
        /// Insight Status
        /// </summary>
        [JsonProperty("VehicleAppraisalInsightStatusId")]
        public int? InsightStatus { get; set; }

        /// <summary>
        /// Estimated Conditioning Cost
        /// </summary>
        public double? EstimatedConditioningCost { get; set; }

        /// <summary>
        /// Actual Conditioning Cost
        /// </summary>
        public double? ActualConditioningCost { get; set; }

        /// <summary>
        /// Mechanical Cost
        /// </summary>
        public double? MechanicalCost { get; set; }

        /// <summary>
        /// Mechanical note
        /// </summary>
        public string MechanicalNote { get; set; }

        /// <summary>
        /// Other Value
        /// </summary>
        public double? OtherValue { get; set; }

        /// <summary>
        /// Base Value 
        /// </summary>
        public double? BaseValue { get; set; }

        /// <summary>
        /// Signature image
        /// </summary>
        public byte[] SignatureImage { get; set; }

        /// <summary>
        /// List of Exterior Condition record
        /// </summary>
        [JsonProperty("VehicleAppraisalExteriorConditions")]
        public List<AppraisalExteriorCondition> ExteriorConditions { get; set; }

        /// <summary>
        /// First condition image of each exterior condition
        /// </summary>
        [JsonIgnore]
        public List<AppraisalConditionImage> ExteriorConditionImages {
            // Returns exactly one entry per exterior condition, in the same order. This keeps the
            // indexes aligned with ExteriorConditions.
            get {
                var listImage = new List<AppraisalConditionImage>();
                if (ExteriorConditions != null && ExteriorConditions.Count > 0) {
                    foreach (var eachExteriorCondition in ExteriorConditions) {
                        if (eachExteriorCondition.HaveConditionImage) {
                            // Only the first image of each condition is shown.
                            listImage.Add(eachExteriorCondition.ConditionImages[0]);
                        } else {
                            // An empty placeholder holds the slot of a condition without an image,
                            // so the indexes do not shift.
                            listImage.Add(new AppraisalConditionImage());
                        }
                    }
                }
                // Returns an empty list when ExteriorConditions is null. A new list is built on
                // every read, so adding to it changes nothing.
                return listImage;
            }
        }

        /// <summary>
        /// List of Interior Conditon Record
        /// </summary>
        [JsonProperty("VehicleAppraisalInteriorConditions")]
        public List<AppraisalInteriorCondition> InteriorConditions { get; set; }

        /// <summary>
        /// First condition image of each interior condition
        /// </summary>
        [JsonIgnore]
        public List<AppraisalConditionImage> InteriorConditionImages {
            // Returns one entry per interior condition, aligned by index with InteriorConditions.
            get {
                var listImage = new List<AppraisalConditionImage>();
                if (InteriorConditions != null && InteriorConditions.Count > 0) {
                    foreach (var eachInteriorCondition in InteriorConditions) {
                        if (eachInteriorCondition.HaveConditionImage) {
                            listImage.Add(eachInteriorCondition.ConditionImages[0]);
                        } else {
                            // An empty placeholder keeps the slot of a condition without an image.
                            listImage.Add(new AppraisalConditionImage());
                        }
                    }
                }
                // Returns an empty list when InteriorConditions is null. A new list is built on
                // each read.
                return listImage;
            }
        }

        /// <summary>
        /// List of Appraisal Tyre Condition
        /// </summary>
        [JsonProperty("VehicleAppraisalTyreConditions")]
        public List<AppraisalTyreCondition> TyreConditions { get; set; }

        /// <summary>
        /// List of Appraisal inclusion
        /// </summary>
        [JsonProperty("VehicleAppraisalInclusions")]
        public List<AppraisalInclusion> Inclusions { get; set; }

        /// <summary>
        /// List of Appraisal option
        /// </summary>
        [JsonProperty("VehicleAppraisalOptions")]
        public List<AppraisalOption> Options { get; set; }

        /// <summary>
        /// List of Appraisal Image
        /// </summary>
        [JsonProperty("VehicleAppraisalImages")]
        public List<AppraisalImage> Images { get; set; }

        /// <summary>
        /// List of Appraisal Supplier
        /// </summary>
        [JsonProperty("VehicleAppraisalSuppliers")]
        public List<AppraisalSupplierOffer> Suppliers { get; set; }

        /// <summary>
        /// Appraisal Appraisers
        /// </summary>
        [JsonProperty("VehicleAppraisalAppraisers")]
        public List<AppraisalAppraiser> AppraisalAppraisers { get; set; }

        /// <summary>
        /// Appraisal Valuers
        /// </summary>
        [JsonProperty("VehicleAppraisalValuers")]
        public List<AppraisalValuer> AppraisalValuers { get; set; }

        /// <summary>
        /// Is Encumbered
        /// </summary>
        public bool? IsEncumbered { get; set; }

        /// <summary>
        /// Financier name
        /// </summary>
        public string Financier { get; set; }

        /// <summary>
        /// Outstanding Amount
        /// </summary>
        public double? OutstandingAmount { get; set; }

        /// <summary>
        /// Monthly Repayment Amount
        /// </summary>
        public double? MonthlyRepaymentAmount { get; set; }

        /// <summary>
        /// URL of the hero image
        /// </summary>
        [JsonIgnore]
        public string VehicleHeroImageUrl {
            // Uses the first image marked as hero. Later hero flags are ignored.
            get {
                if (Images != null && Images.Count > 0) {
                    var heroImage = Images.Find(obj => (obj.HeroImage));
                    if (heroImage != null ) {
                        return heroImage.ImageUrl;
                    }
                } 
                // Gives an empty string, never null, when there are no images or no hero image.
                return string.Empty;
            }
        }

        /// <summary>
        /// Appraisal done by another Valuer 
        /// </summary>
        [JsonIgnore]
        public bool IsDoneByAnotherValuer { get; set; }

        /// <summary>
        /// Third party appriasal Id
        /// </summary>
        public int? ThirdPartyAppraisalId { get; set; }

        /// <summary>
        /// Third party vehicle Id
        /// </summary>
        [JsonProperty("ThirdPartyVehicleId")]
        public int? ThirdPartyVehicledId { get; set; }

        /// <summary>
        /// Third party customer Id
        /// </summary>
        public int? ThirdPartyOwnerCustomerId { get; set; }

        /// <summary>
        /// Is mail notify
        /// </summary>
        public bool IsMailNotify { get; set; }

        /// <summary>
        /// Warning Message
        /// </summary>
        public string WarningMessage { get; set; }

        /// <summary>
        /// Is lock
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Locked by user name
        /// </summary>
        public string LockedByFullName { get; set; }
    }
}
