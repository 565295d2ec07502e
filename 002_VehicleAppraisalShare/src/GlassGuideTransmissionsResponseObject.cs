/*
 * Wraps the list of transmission entries with the inherited success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideTransmissionsResponseObject : BaseResponseObject
    {
        public List<GlassGuideTransmission> GlassGuideTransmissionsResponse { get; set; }
    }
}
