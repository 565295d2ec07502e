/*
 * Receives families as bare strings and wraps each one in a family object on read, for callers
 * that need typed items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideFamiliesResponseObject : BaseResponseObject
    {
        public List<String> GlassGuideFamiliesResponse { get; set; }

        public List<GlassGuideFamily> GlassGuideFamilyList
        {
            get
            {
                // Unlike the country and customer lists, this never returns null: a null or empty
                // source gives an empty list, rebuilt on every read.
                List<GlassGuideFamily> glassGuideFamilyList = new List<GlassGuideFamily>();
                if (GlassGuideFamiliesResponse != null && GlassGuideFamiliesResponse.Count > 0)
                {
                    foreach (var item in GlassGuideFamiliesResponse)
                    {
                        GlassGuideFamily ggf = new GlassGuideFamily();
                        ggf.Family = item;
                        glassGuideFamilyList.Add(ggf);
                    }
                }
                return glassGuideFamilyList;
            }
        }
    }
}
