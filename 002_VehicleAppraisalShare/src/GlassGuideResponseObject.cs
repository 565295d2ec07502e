/*
 * Wraps a list of guide entries under the property GlassGuideRepsonse, plus the success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideResponseObject : BaseResponseObject
    {
        public List<GlassGuide> GlassGuideRepsonse { get; set; }
    }
}
