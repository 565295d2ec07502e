/*
 * Wraps a single appraisal together with the inherited success flag.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class AppraisalResponseObject : BaseResponseObject
    {
        public Appraisal Appraisal { get; set; }
    }
}
