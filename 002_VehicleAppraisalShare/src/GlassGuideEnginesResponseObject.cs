/*
 * Wraps the list of engine entries with the inherited success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideEnginesResponseObject : BaseResponseObject
    {
        public List<GlassGuideEngine> GlassGuideEnginesResponse { get; set; }
    }
}
