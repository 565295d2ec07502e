/*
 * Maps JSON response strings for vehicles and their reference lists into typed response wrappers.
 * Every method deserializes the full string with Json.NET and stores it in its own concrete
 * response object. It then sets IsSuccess and returns that object through an as cast to the
 * caller's TResponse. The single-object methods (vehicle, created vehicle and one inclusion)
 * expect a JSON object, and the rest expect a JSON array. The methods share no state and have no
 * required call order.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public static class VehicleResponseParser
    {
        /// <summary>
        /// If TResponse is not VehicleResponseObject or one of its bases, the as cast yields null.
        /// A caller that passes the wrong wrapper type gets null back instead of an exception.
        /// </summary>
        public static TResponse ParseVehicle<TResponse>(string responseString)
           where TResponse : BaseResponseObject
        {
            // IsSuccess is true even when the body is the JSON literal null, which leaves Vehicle
            // null. A malformed body throws from DeserializeObject instead.
            return new VehicleResponseObject()
            {
                IsSuccess = true,
                Vehicle = JsonConvert.DeserializeObject<Vehicle>(responseString)
            } as TResponse;
        }


        /// <summary>
        /// Expects a JSON array. Passing it the single-object body that ParseVehicle reads makes
        /// the deserializer throw.
        /// </summary>
        public static TResponse ParseVehicleList<TResponse>(string responseString)
           where TResponse : BaseResponseObject
        {
            return new VehicleListResponseObject()
            {
                IsSuccess = true,
                VehicleList = JsonConvert.DeserializeObject<List<Vehicle>>(responseString)
            } as TResponse;
        }

        /// <summary>
        /// Reads the same Vehicle shape as ParseVehicle but wraps it in
        /// VehicleCreateResponseObject, so each method needs its own TResponse.
        /// </summary>
        public static TResponse ParseVehicleCreate<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleCreateResponseObject()
            {
                IsSuccess = true,
                Vehicle = JsonConvert.DeserializeObject<Vehicle>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleMakeList<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleMakeResponseObject()
            {
                IsSuccess = true,
                MakeList = JsonConvert.DeserializeObject<List<VehicleMake>>(responseString)
            } as TResponse;
        }

        /// <summary>
        /// VehicleBodyStyle and the VehicleExteriorBodyStyle list parsed further down are separate
        /// element types, stored in different wrappers and properties.
        /// </summary>
        public static TResponse ParseVehicleBodyStyleList<TResponse>(string responseString)
         where TResponse : BaseResponseObject
        {
            return new VehicleBodyStyleResponseObject()
            {
                IsSuccess = true,
                VehicleBodyStyleList = JsonConvert.DeserializeObject<List<VehicleBodyStyle>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleExteriorConditionList<TResponse>(string responseString)
         where TResponse : BaseResponseObject
        {
            return new VehicleExteriorConditionResponseObject()
            {
                IsSuccess = true,
                ExteriorConditions = JsonConvert.DeserializeObject<List<VehicleExteriorCondition>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleExteriorBodyStyleList<TResponse>(string responseString)
         where TResponse : BaseResponseObject
        {
            return new VehicleExteriorBodyStyleResponseObject()
            {
                IsSuccess = true,
                BodyStyleList = JsonConvert.DeserializeObject<List<VehicleExteriorBodyStyle>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleInteriorConditionList<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleInteriorConditionResponseObject()
            {
                IsSuccess = true,
                InteriorConditions = JsonConvert.DeserializeObject<List<VehicleInteriorCondition>>(responseString)
            } as TResponse;
        }

        /// <summary>
        /// Seat counts come back as VehicleInteriorNoOfSeats objects rather than bare integers,
        /// unlike the year lists in the other parsers.
        /// </summary>
        public static TResponse ParseVehicleInteriorNoOfSeats<TResponse>(string responseString)
         where TResponse : BaseResponseObject
        {
            return new VehicleInteriorNoOfSeatsResponseObject()
            {
                IsSuccess = true,
                NoOfSeatsList = JsonConvert.DeserializeObject<List<VehicleInteriorNoOfSeats>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleShadedOutlineStyle<TResponse>(string responseString)
         where TResponse : BaseResponseObject
        {
            return new VehicleShadedOutlineStyleResponseObject()
            {
                IsSuccess = true,
                ShadedOutlineStyleList = JsonConvert.DeserializeObject<List<VehicleShadedOutlineStyle>>(responseString)
            } as TResponse;
        }

        /// <summary>
        /// Produces a list of VehicleTyreCategory items inside VehicleTyreCategoryResponseObject,
        /// so TResponse must be that wrapper or one of its bases.
        /// </summary>
        public static TResponse ParseVehicleTyreCategoryStyle<TResponse>(string responseString)
         where TResponse : BaseResponseObject
        {
            return new VehicleTyreCategoryResponseObject()
            {
                IsSuccess = true,
                VehicleTyreCategoryList = JsonConvert.DeserializeObject<List<VehicleTyreCategory>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleInclusionList<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleInclusionListResponseObject()
            {
                IsSuccess = true,
                InclusionList = JsonConvert.DeserializeObject<List<VehicleInclusion>>(responseString)
            } as TResponse;
        }

        /// <summary>
        /// This is the single-item counterpart of ParseVehicleInclusionList. It expects one JSON
        /// object, and an array here makes the deserializer throw.
        /// </summary>
        public static TResponse ParseVehicleInclusion<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleInclusionResponseObject()
            {
                IsSuccess = true,
                Inclusion = JsonConvert.DeserializeObject<VehicleInclusion>(responseString)
            } as TResponse;
        }


        /// <summary>
        /// The category list and the option type list below are parsed the same way into separate
        /// wrappers. Nothing here links an option type to its category.
        /// </summary>
        public static TResponse ParseVehicleOptionTypeCategory<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleOptionTypeCategoryResponseObject()
            {
                IsSuccess = true,
                VehicleOptionTypeCategoryList = JsonConvert.DeserializeObject<List<VehicleOptionTypeCategory>>(responseString)
            } as TResponse;
        }

        public static TResponse ParseVehicleOptionType<TResponse>(string responseString)
          where TResponse : BaseResponseObject
        {
            return new VehicleOptionTypeResponseObject()
            {
                IsSuccess = true,
                VehicleOptionTypeList = JsonConvert.DeserializeObject<List<VehicleOptionType>>(responseString)
            } as TResponse;
        }
    }
}
