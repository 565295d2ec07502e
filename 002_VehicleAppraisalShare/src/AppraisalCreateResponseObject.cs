/*
 * Carries the appraisal returned after a create call, plus the inherited success flag.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class AppraisalCreateResponseObject : BaseResponseObject
    {
        public Appraisal Appraisal { get; set; }
    }
}
