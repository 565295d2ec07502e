/*
 * Wraps the list of body entries with the inherited success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideBodiesResponseObject : BaseResponseObject
    {
        public List<GlassGuideBody> GlassGuideBodiesResponse { get; set; }
    }
}
