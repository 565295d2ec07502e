/*
 * Wraps the list of make entries with the inherited success flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideMakeResponseObject : BaseResponseObject
    {
        public List<GlassGuideMake> GlassGuideMakeResponse { get; set; }
    }
}
