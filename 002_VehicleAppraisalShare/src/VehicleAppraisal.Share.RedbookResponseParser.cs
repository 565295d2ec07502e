/*
 * Converts JSON strings from the Redbook lookups into typed response wrappers using one pattern:
 * deserialize with Json.NET, wrap in a concrete response object with IsSuccess set, and return
 * through an as cast to TResponse. The transmissions method alone reshapes the data, turning bare
 * strings into RedbookTransmission objects. Nothing is shared between calls.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public static class RedbookResponseParser
    {
        /// <summary>
        /// If TResponse is not RedbookResponseObject or one of its bases, the as cast returns null.
        /// Malformed JSON throws from DeserializeObject before any wrapper is returned.
        /// </summary>
        public static TResponse ParseRedBookSearchResponse<TResponse>(string responseString)
           where TResponse : BaseResponseObject
        {
            return new RedbookResponseObject()
            {
                IsSuccess = true,
                RedbookResponse = JsonConvert.DeserializeObject<List<RedBook>>(responseString)
            } as TResponse;
        }

		public static TResponse ParseRedbookMakesResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookMakeResponseObject()
			{
				IsSuccess = true,
				RedbookMakeResponse = JsonConvert.DeserializeObject<List<RedbookMake>>(responseString)
			} as TResponse;
		}

		public static TResponse ParseRedbookYearsResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookYearResponseObject()
			{
				IsSuccess = true,
				RedbookYearResponse = JsonConvert.DeserializeObject<List<int>>(responseString)
			} as TResponse;
		}

		/// <summary>
		/// Families map to RedbookFamily objects, while the badges and series below stay as plain
		/// strings.
		/// </summary>
		public static TResponse ParseRedbookFamiliesResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookFamiliesResponseObject()
			{
				IsSuccess = true,
				RedbookFamiliesResponse = JsonConvert.DeserializeObject<List<RedbookFamily>>(responseString)
			} as TResponse;
		}

		public static TResponse ParseRedbookBadgesResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookBadgesResponseObject()
			{
				IsSuccess = true,
				RedbookBadgeResponse = JsonConvert.DeserializeObject<List<string>>(responseString)
			} as TResponse;
		}

		public static TResponse ParseRedbookSeriesResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookSeriesResponseObject()
			{
				IsSuccess = true,
				RedbookSeriesResponse = JsonConvert.DeserializeObject<List<string>>(responseString)
			} as TResponse;
		}

		public static TResponse ParseRedbookBodiesResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookBodiesResponseObject()
			{
				IsSuccess = true,
				RedbookBodyResponse = JsonConvert.DeserializeObject<List<RedbookBody>>(responseString)
			} as TResponse;
		}

		public static TResponse ParseRedbookEnginesResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			return new RedbookEngineResponseObject()
			{
				IsSuccess = true,
				RedbookEnginesResponse = JsonConvert.DeserializeObject<List<RedbookEngineModel>>(responseString)
			} as TResponse;
		}

		public static TResponse ParseRedbookTransmissionsResponse<TResponse>(string responseString)
		  where TResponse : BaseResponseObject
		{
			// The wrapper is built step by step instead of with an initializer because the string
			// list must be converted before it is stored.
			var transmissionResponse = new RedbookTransmissionsResponseObject();

			transmissionResponse.IsSuccess = true;

			var transmissionList = JsonConvert.DeserializeObject<List<string>>(responseString);

			// With a JSON null or an empty array this branch is skipped. TransmissionList then
			// keeps whatever the wrapper's constructor gave it, while IsSuccess is still true.
			if (transmissionList != null && transmissionList.Count > 0)
			{
				List<RedbookTransmission> transmissions = new List<RedbookTransmission>();
				// Each string becomes one RedbookTransmission, in source order. For example,
				// ["Auto","Manual"] yields two objects whose Transmission values are Auto and
				// Manual.
				foreach (var transmission in transmissionList)
				{
					transmissions.Add(new RedbookTransmission()
					{
						Transmission = transmission
					});
				}
				transmissionResponse.TransmissionList = transmissions;
			}

			return transmissionResponse as TResponse;
		}

		/// <summary>
		/// Returns a list of RedBookVehicle entries. ParseRedBookResponse below expects a single
		/// JSON object instead, and a JSON array there would make the deserializer throw.
		/// </summary>
		public static TResponse ParseRedBookVehicleSearchResponse<TResponse>(string response)
		  where TResponse : BaseResponseObject
		{
			return new RedBookVehicleSearchResponse()
			{
				IsSuccess = true,
				Vehicles = JsonConvert.DeserializeObject<List<RedBookVehicle>>(response)
			} as TResponse;
		}

		public static TResponse ParseRedBookResponse<TResponse>(string response)
			where TResponse : BaseResponseObject
		{
			return new RedBookResponse()
			{
				IsSuccess = true,
				Vehicle = JsonConvert.DeserializeObject<RedBook>(response)
			} as TResponse;
		}
	}
}
