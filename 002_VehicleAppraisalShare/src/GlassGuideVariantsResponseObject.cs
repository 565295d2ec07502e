/*
 * Receives variants as bare strings and wraps each one in a variant object on read, for callers
 * that need typed items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class GlassGuideVariantsResponseObject : BaseResponseObject
    {
        public List<String> GlassGuideVariantsResponse { get; set; }

        public List<GlassGuideVariant> GlassGuideVariantList 
        { 
            get 
            {
                // Never returns null: a null or empty source gives an empty list, and a new list
                // is built on every read.
                List<GlassGuideVariant> glassGuideVariantList = new List<GlassGuideVariant>();
                if (GlassGuideVariantsResponse!=null && GlassGuideVariantsResponse.Count >0)
                {
                    foreach(var item in GlassGuideVariantsResponse)
                    {
                        GlassGuideVariant v = new GlassGuideVariant();
                        v.Variant = item;
                        glassGuideVariantList.Add(v);
                    }
                }
                return glassGuideVariantList;
            }
        }
    }
}
