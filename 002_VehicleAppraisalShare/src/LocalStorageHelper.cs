/*
 * Gives a screen the cached copy of a list from its local database and, when that copy is empty,
 * fires the matching service request. Requests maps each tag to a GET sent under that same tag, so
 * the reply reaches the screen's handler with the tag it expects. GetLocalData always returns what
 * the database held and never the fetched data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Reads the lists the landing screen caches in the local database. When a list is not cached
    /// yet, it is requested under the tag it is cached with, and the screen receives it through
    /// its response handler for that tag.
    /// </summary>
    public static class LocalStorageHelper
    {
        /// <summary>
        /// Same values as the ServiceConstants and AppConstants entries they copy.
        /// </summary>
        public const string OdometerUnitListTag = ServiceConstants.OdometerUnitListTag;

        public const string StorageKeySettingOdometerUnit = AppConstants.StorageKeySettingOdometerUnit;

        /// <summary>
        /// Every entry passes its own key as the request tag; two entries use string literals
        /// instead of ServiceConstants.
        /// </summary>
        static readonly Dictionary<string, Func<AppClient, Task>> Requests = new Dictionary<string, Func<AppClient, Task>>
        {
            { ServiceConstants.ServiceRedbookMakesTag, client => client.ExecuteGet<RedbookMakeResponseObject>(ServiceConstants.ServiceRedbookMakesTag, ServiceConstants.ServiceRedbookMakesUrl) },
            { ServiceConstants.ServiceGlassGuideMakesTag, client => client.ExecuteGet<GlassGuideMakeResponseObject>(ServiceConstants.ServiceGlassGuideMakesTag, ServiceConstants.ServiceGlassGuideMakesUrl) },
            { ServiceConstants.ServiceVehicleMakeTag, client => client.ExecuteGet<VehicleMakeResponseObject>(ServiceConstants.ServiceVehicleMakeTag, ServiceConstants.ServiceVehicleMakeUrl) },
            { ServiceConstants.ServiceVehicleBodyStyleTag, client => client.ExecuteGet<VehicleBodyStyleResponseObject>(ServiceConstants.ServiceVehicleBodyStyleTag, ServiceConstants.ServiceVehicleBodyStyleUrl) },
            { ServiceConstants.ServiceVehicleTypeTag, client => client.ExecuteGet<VehicleTypeResponseObject>(ServiceConstants.ServiceVehicleTypeTag, ServiceConstants.ServiceVehicleTypeUrl) },
            { ServiceConstants.ServiceVehicleWarrantyTag, client => client.ExecuteGet<VehicleWarrantyResponseObject>(ServiceConstants.ServiceVehicleWarrantyTag, ServiceConstants.ServiceVehicleWarrantyUrl) },
            { "ServiceLocationsTag", client => client.ExecuteGet<LocationsResponseObject>("ServiceLocationsTag", ServiceConstants.ServiceLocationsUrl) },
            { "ServiceCountryListTag", client => client.ExecuteGet<CountryListResponseObject>("ServiceCountryListTag", ServiceConstants.ServiceCountryUrl) },
            { OdometerUnitListTag, client => client.ExecuteGet<Service.Response.Settings.OdometerUnitResponseObject>(OdometerUnitListTag, ServiceConstants.OdometerUnitUrl) },
        };

        public static async Task<List<T>> GetLocalData<T>(IScreen screen, string tag) where T : class, new()
        {
            var list = await screen.DatabaseStorage.GetAll<T>();
            // A tag missing from Requests sends nothing, so an empty list is just returned as it
            // is.
            if ((list == null || list.Count == 0) && Requests.TryGetValue(tag, out var request))
            {
                Logger.Debug(tag, $"No cached {typeof(T).Name}; requesting it.");
                // Awaited, so GetLocalData finishes only after the request task does.
                await request(screen.Client);
            }
            // On a cache miss this is null or an empty list, so callers have to handle both.
            return list;
        }
    }
}
