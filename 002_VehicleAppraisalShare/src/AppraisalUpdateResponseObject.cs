/*
 * Reuses the create response shape unchanged, so an update reply also carries one appraisal and
 * the success flag.
 */
using Newtonsoft.Json;


namespace VehicleAppraisal.Share
{
    public class AppraisalUpdateResponseObject  :  AppraisalCreateResponseObject
    {
    }
}
