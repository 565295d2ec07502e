/*
 * Receives series as bare strings and wraps each one in a series object on read, for callers that
 * need typed items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideSeriesResponseObject : BaseResponseObject
    {
        public List<String> GlassGuideSeriesResponse { get; set; }

        public List<GlassGuideSeries> GlassGuideSeriesList
        {
            get
            {
                // Never returns null: a null or empty source gives an empty list, and a new list
                // is built on every read.
                List<GlassGuideSeries> glassGuideSeriesList = new List<GlassGuideSeries>();
                if (GlassGuideSeriesResponse != null && GlassGuideSeriesResponse.Count > 0)
                {
                    foreach (var item in GlassGuideSeriesResponse)
                    {
                        GlassGuideSeries ggs = new GlassGuideSeries();
                        ggs.Series = item;
                        glassGuideSeriesList.Add(ggs);
                    }
                }
                return glassGuideSeriesList;
            }
        }
    }
}
