using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Supplier model
    /// </summary>
    public class AppraisalSupplier
    {
        /// <summary>
        /// Supplier Name
        /// </summary>
        [JsonProperty("SupplierUserName")]
        public string SupplierName { get; set; }


        /// <summary>
        /// Appraisal Status Id
        /// </summary>
        [JsonProperty("VehicleAppraisalStatusId")]
        public int VehicleAppraisalStatusId { get; set; }
    }
}
