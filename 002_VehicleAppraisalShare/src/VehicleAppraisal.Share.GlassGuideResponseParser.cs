/*
 * Turns raw JSON text from the GlassGuide lookups into typed response wrappers, with one method
 * per kind of lookup. Each method deserializes the whole string with Json.NET and stores the
 * result in its own concrete response object. It then sets IsSuccess and returns that object cast
 * to the caller's TResponse. No state is shared, so calls can come in any order, but the caller
 * must pick a TResponse that matches the method it calls.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public static class GlassGuideResponseParser
    {
        /// <summary>
        /// The result is built as GlassGuideResponseObject and converted with as. If TResponse is
        /// not that type or one of its bases, the caller gets null instead of an exception.
        /// Malformed JSON makes DeserializeObject throw, and this method does not catch the
        /// exception.
        /// </summary>
        public static TResponse ParseGlassGuideResponse<TResponse>(string responseString)
            where TResponse : BaseResponseObject
        {
           // IsSuccess is set before anything is checked. A JSON body of null still yields a
           // success wrapper whose list is null, so callers must test the list as well as the
           // flag.
           return new GlassGuideResponseObject()
            {
                IsSuccess = true,
                GlassGuideRepsonse = JsonConvert.DeserializeObject<List<GlassGuide>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseGlassGuideMakesResponse<TResponse>(string responseString)
           where TResponse : BaseResponseObject
        {
            return new GlassGuideMakeResponseObject()
            {
                IsSuccess = true,
                GlassGuideMakeResponse = JsonConvert.DeserializeObject<List<GlassGuideMake>>(responseString)
            } as TResponse;
        }

        /// <summary>
        /// Years arrive as a bare JSON array of numbers. For example, [2019,2020] becomes a
        /// List&lt;int&gt; with two entries.
        /// </summary>
        public static TResponse ParseGlassGuideYearsResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideYearResponseObject()
            {
                IsSuccess = true,
                GlassGuideYearResponse = JsonConvert.DeserializeObject<List<int>>(responseString)
            } as TResponse;
        }
        /// <summary>
        /// Families, variants and series come back as plain string arrays, unlike the body, engine
        /// and transmission lists below.
        /// </summary>
        public static TResponse ParseGlassGuideFamiliesResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideFamiliesResponseObject()
            {
                IsSuccess = true,
                GlassGuideFamiliesResponse = JsonConvert.DeserializeObject<List<string>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseGlassGuideVariantsResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideVariantsResponseObject()
            {
                IsSuccess = true,
                GlassGuideVariantsResponse = JsonConvert.DeserializeObject<List<string>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseGlassGuideSeriesResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideSeriesResponseObject()
            {
                IsSuccess = true,
                GlassGuideSeriesResponse = JsonConvert.DeserializeObject<List<string>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseGlassGuideBodiesResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideBodiesResponseObject()
            {
                IsSuccess = true,
                GlassGuideBodiesResponse = JsonConvert.DeserializeObject<List<GlassGuideBody>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseGlassGuideEnginesResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideEnginesResponseObject()
            {
                IsSuccess = true,
                GlassGuideEnginesResponse = JsonConvert.DeserializeObject<List<GlassGuideEngine>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseGlassGuideTransmissionsResponse<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new GlassGuideTransmissionsResponseObject()
            {
                IsSuccess = true,
                GlassGuideTransmissionsResponse = JsonConvert.DeserializeObject<List<GlassGuideTransmission>>(responseString)
            } as TResponse;
        }
    }
}
