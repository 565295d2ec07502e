/*
 * Links one tyre category to an appraisal, together with a tyre condition choice and a status.
 * JSON names such as VehicleTyreCategoryId bind to shorter property names, while Id and
 * TyreConditionId bind under their own names.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class AppraisalTyreCondition
    {
        public Nullable<int> Id { get; set; }

        [Newtonsoft.Json.JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        [Newtonsoft.Json.JsonProperty("StatusId")]
        public int? Status { get; set; }

        [Newtonsoft.Json.JsonProperty("VehicleTyreCategoryId")]
        public int TyreCategoryId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("VehicleTyreCategoryName")]
        public string TyreCategoryName { get; set; }

        public Nullable<int> TyreConditionId { get; set; }
    }

}
