using System;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Search Result
    /// </summary>
    public class AppraisalSearchResult
    {
        /// <summary>
        /// Vehicle Appraisal Id
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public string VehicleAppraisalId { get; set; }

        /// <summary>
        /// Vehicle Id
        /// </summary>
        [JsonProperty("VehicleId")]
        public int? VehicleId { get; set; }

        /// <summary>
        /// Third Party Appraisal Id
        /// </summary>
        [JsonProperty("ThirdPartyAppraisalId")]
        public int? ThirdPartyAppraisalId { get; set; }

        /// <summary>
        /// Third Party Vehicle Id
        /// </summary>
        [JsonProperty("ThirdPartyVehicleId")]
        public int? ThirdPartyVehicleId { get; set; }

        /// <summary>
        /// Rego Number
        /// </summary>
        [JsonProperty("RegoNo")]
        public string RegoNo { get; set; }

        /// <summary>
        /// Vehicle VIN number
        /// </summary>
        [JsonProperty("Vin")]
        public string Vin { get; set; }

        /// <summary>
        /// Vehicle Description
        /// </summary>
        [JsonProperty("VehicleDescription")]
        public string VehicleDescription { get; set; }

        /// <summary>
        /// Location Id
        /// </summary>
        [JsonProperty("LocationId")]
        public int? LocationId { get; set; }

        /// <summary>
        /// Location Name
        /// </summary>
        [JsonProperty("LocationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// UserName of the user performing appraisal
        /// </summary>
        [JsonProperty("AppraisedByUserName")]
        public string AppraisedByUserName { get; set; }

        /// <summary>
        /// Owner Customer Id
        /// </summary>
        [JsonProperty("OwnerCustomerId")]
        public int? OwnerCustomerId { get; set; }

        /// <summary>
        /// Third Party Customer Id
        /// </summary>
        [JsonProperty("ThirdPartyCustomerId")]
        public int? ThirdPartyCustomerId { get; set; }

        /// <summary>
        /// Customer of this appraisal
        /// </summary>
        [JsonProperty("CustomerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// Appraisal status id 1: In progress, 2:Won, 3:Lost
        /// </summary>
        [JsonProperty("AppraisalStatusId")]
        public int? AppraisalStatusId { get; set; }

        /// <summary>
        /// Appraisal creation date time
        /// </summary>
        [JsonProperty("AppraisalCreationTimestamp")]
        public DateTime? AppraisalCreation { get; set; }

        /// <summary>
        /// Offer value for the won status
        /// </summary>
        [JsonProperty("MarketPrice1Value")]
        public decimal? OfferValue { get; set; }

        /// <summary>
        /// Determines if this appraiaal is a win appraisals
        /// </summary>
        public bool IsWon {
            get {
                return AppraisalStatusId == 2;
            }
        }

        /// <summary>
        /// Determines if this appraisal is a lost appraisals
        /// </summary>
        public bool IsLost {
            get {
                return AppraisalStatusId == 3;
            }
        }

        /// <summary>
        /// Determines if this appraisals is still in progress
        /// </summary>
        public bool IsInProgress {
            get {
                // A missing status counts as in progress, so a result with no status still shows
                // as open.
                return AppraisalStatusId == null || AppraisalStatusId == 1;
            }
        }

        /// <summary>
        /// Determines if this search result is about appraisals
        /// </summary>
        public bool IsAppraisal {
            get {
                // A null ThirdPartyAppraisalId compares false, so the result then depends on
                // VehicleAppraisalId alone.
                return !string.IsNullOrEmpty(VehicleAppraisalId) || ThirdPartyAppraisalId > 0;
            }
        }

        /// <summary>
        /// Determines if this search result is about vehicle
        /// </summary>
        public bool IsVehicle {
            get {
                // The appraisal check wins first. A result with a vehicle id that is also an
                // appraisal is not a vehicle.
                return !IsAppraisal && ((VehicleId > 0) || ThirdPartyVehicleId > 0);
            }
        }

        /// <summary>
        /// Determines if this search result about customer
        /// </summary>
        public bool IsCustomer {
            get {
                // Checked last, so each result falls into at most one of appraisal, vehicle or
                // customer.
                return !IsAppraisal && !IsVehicle && ((OwnerCustomerId > 0) || ThirdPartyCustomerId > 0);
            }
        }
    }
}
