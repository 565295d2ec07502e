/*
 * Receives years as plain integers and wraps each one in a year object on read, for callers that
 * need typed items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideYearResponseObject : BaseResponseObject
    {
        public List<int> GlassGuideYearResponse { get; set; }

        public List<GlassGuideYear> GlassGuideYearList
        {
            get
            {
                // Never returns null: a null or empty source gives an empty list, rebuilt on every
                // read.
                List<GlassGuideYear> glassGuideYearList = new List<GlassGuideYear>();
                if (GlassGuideYearResponse != null && GlassGuideYearResponse.Count > 0)
                {
                    foreach (var item in GlassGuideYearResponse)
                    {
                        GlassGuideYear v = new GlassGuideYear();
                        v.Year = item;
                        glassGuideYearList.Add(v);
                    }
                }
                return glassGuideYearList;
            }
        }
    }
}
