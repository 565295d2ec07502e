/*
 * Loads reference lookups and company settings when the landing screen starts, then builds the
 * menu the current user may open. InitializeData reads a boolean flag in app storage for each
 * lookup and queues a GET only where the flag is unset, plus one request sent on every call, and
 * awaits them all behind a progress dialog. HandleInitDataSuccess takes one response at a time and
 * routes it by its tag. Lookup lists go to the database and set their flag, while settings values
 * go to app storage through SaveSettings or SaveGeneralSettings. The settings flag depends on
 * _settingsResponseCount, which InitializeData resets and checks and HandleInitDataSuccess raises,
 * so both must run on the same instance. Finally, stored application options are filtered by the
 * user's role options to form the menu.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Startup logic for the landing screen; it reaches storage, the HTTP client, the progress
    /// dialog and the current user only through Screen, which the base class holds.
    /// </summary>
    public class LandingShareBusiness : BaseShareBusiness<ILandingScreen>
    {
        /// <summary>
        /// The settings responses received since InitializeData queued its four settings requests.
        /// </summary>
        int _settingsResponseCount;

        public LandingShareBusiness(ILandingScreen screen) : base(screen)
        {
        }

        /// <summary>
        /// The tag given to each ExecuteGet is the value HandleInitDataSuccess switches on, so a
        /// tag here and its case label there must match character for character. Storage keys must
        /// likewise match the keys the success handlers set. Otherwise a lookup is never marked
        /// loaded and is requested again on every call.
        /// </summary>
        public async Task InitializeData()
        {
            // Every request is started before any is awaited, so they run concurrently and are
            // awaited together once below.
            List<Task> taskList = new List<Task>();
            // GetValue is given false as its fallback, so on a first start with no flags written
            // every lookup below is queued.
            if (!Screen.AppStorage.GetValue("StorageKeyInitCompanyList", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<CompanyListResponseObject>("ServiceCompaniesTag", ServiceConstants.ServiceCompaniesUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitRedBookMake", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<RedbookMakeResponseObject>("ServiceRedbookMakesTag", ServiceConstants.ServiceRedbookMakesUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitGlassGuideMake", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<GlassGuideMakeResponseObject>("ServiceGlassGuideMakesTag", ServiceConstants.ServiceGlassGuideMakesUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitVehicleMake", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleMakeResponseObject>("ServiceVehicleMakeTag", ServiceConstants.ServiceVehicleMakeUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitVehicleBodyStyle", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleBodyStyleResponseObject>("ServiceVehicleBodyStyleTag", ServiceConstants.ServiceVehicleBodyStyleUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitVehicleType", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleTypeResponseObject>("ServiceVehicleTypeTag", ServiceConstants.ServiceVehicleTypeUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitVehicleCondition", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleConditionResponseObject>("ServiceVehicleConditionTag", ServiceConstants.ServiceVehicleConditionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitWeatherCondition", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleWeatherConditionResponseObject>("ServiceWeatherConditionTag", ServiceConstants.ServiceWeatherConditionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitUpholsteryType", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleUpholsteryTypeResponseObject>("ServiceUpholsteryTypeTag", ServiceConstants.ServiceUpholsteryTypeUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitOverallCondition", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleOverallConditionResponseObject>("ServiceOverallConditionTag", ServiceConstants.ServiceOverallConditionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitFloormatCondition", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleFloormatConditionResponseObject>("ServiceFloormatConditionTag", ServiceConstants.ServiceFloormatConditionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitParcelShelf", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleParcelShelfResponseObject>("ServiceParcelShelfTag", ServiceConstants.ServiceParcelShelfUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitExteriorCondition", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleExteriorConditionResponseObject>("ServiceExteriorConditionTag", ServiceConstants.ServiceVehicleExteriorConditionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitExteriorBodyStyle", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleExteriorBodyStyleResponseObject>("ServiceExteriorBodyStyleTag", ServiceConstants.ServiceVehicleExteriorBodyStyleUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitInteriorCondition", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleInteriorConditionResponseObject>("ServiceInteriorConditionTag", ServiceConstants.ServiceVehicleInteriorConditionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitInteriorNoOfSeats", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleInteriorNoOfSeatsResponseObject>("ServiceVehicleInteriorNoOfSeatsTag", ServiceConstants.ServiceVehicleInteriorNoOfSeatsUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitLocations", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<LocationsResponseObject>("ServiceLocationsTag", ServiceConstants.ServiceLocationsUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitShadedOutlineStyle", false))
            {
                // The query is built by interpolation: companyId and locationId are sent empty,
                // and start=0&limit=99 asks for a single page; nothing here requests further
                // pages.
                var url = $"{ServiceConstants.ServiceVehicleShadedOutlineStyleUrl}?companyId=&locationId=&start=0&limit=99";
                taskList.Add(Screen.Client.ExecuteGet<VehicleShadedOutlineStyleResponseObject>("ServiceVehicleShadedOutlineStyleTag", url, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitTyreCategory", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleTyreCategoryResponseObject>("ServiceVehicleTyreCategoryTag", ServiceConstants.ServiceVehicleTyreCategoryUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitInclusions", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VehicleInclusionListResponseObject>("ServiceVehicleInclusionTag", ServiceConstants.ServiceVehicleInclusionUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitOptionTypeCategory", false))
            {
                // The tag text, spelling included, has to equal the case label in
                // HandleInitDataSuccess or its response is ignored.
                taskList.Add(Screen.Client.ExecuteGet<VehicleOptionTypeCategoryResponseObject>("ServiceOptionTypeCatetoryListTag", ServiceConstants.ServiceOptionTypeCategoryListUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitOptionType", false))
            {
                // All three filter values, companyId, locationId and categoryId, are sent empty.
                var url = $"{ServiceConstants.ServiceOptionTypeListUrl}?companyId=&locationId=&categoryId=";
                taskList.Add(Screen.Client.ExecuteGet<VehicleOptionTypeResponseObject>("ServiceOptionTypeListTag", url, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitCountry", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<CountryListResponseObject>("ServiceCountryListTag", ServiceConstants.ServiceCountryUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitVinLinkMake", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<VinLinkMakeResponseObject>("ServiceVinLinkMakeTag", ServiceConstants.ServiceVinLinkMakeUrl, null));
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitSettings", false))
            {
                // Reset before the four requests are queued so that responses counted in an
                // earlier call do not count toward this call's four.
                _settingsResponseCount = 0;
                // All four settings requests pass companyId=0 and locationId=0 in the query
                // string.
                var url = $"{ServiceConstants.ServiceSettingsGetExternalLookupUrl}?companyId=0&locationId=0";
                taskList.Add(Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetExternalLookupTag", url, null));

                url = $"{ServiceConstants.ServiceSettingsGetPricingGuideSourceUrl}?companyId=0&locationId=0";
                taskList.Add(Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetPricingGuideSourceTag", url, null));

                url = $"{ServiceConstants.ServiceSettingsGetStarPriceUrl}?companyId=0&locationId=0";
                taskList.Add(Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetStarPriceTag", url, null));

                url = $"{ServiceConstants.ServiceSettingsGetGeneralSettingsUrl}?companyId=0&locationId=0";
                // This response goes to SaveGeneralSettings, which keys on CompanySettingId, while
                // the three responses above go to SaveSettings.
                taskList.Add(Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceSettingsGetGeneralSettingsTag", url, null));

                // The settings flag is set only once all four settings requests have succeeded, so
                // a failed settings request is retried on a later start. Every other lookup flag
                // is set only by its success handler.
            }

            if (!Screen.AppStorage.GetValue("StorageKeyInitApplicationOption", false))
            {
                taskList.Add(Screen.Client.ExecuteGet<ApplicationOptionResponseObject>("ServiceApplicationOptionTag", ServiceConstants.ServiceApplicationOptionUrl, null));
            }

            // Asked on every start: QuickGo opens text recognition while the company has it on.
            taskList.Add(Screen.Client.ExecuteGet<GetSettingsResponseObject>(ServiceConstants.ServiceSettingsGetQuickGoOcrEnabledTag, $"{ServiceConstants.ServiceSettingsGetQuickGoOcrEnabledUrl}?companyId=0&locationId=0", null));

            // The QuickGo request is added unconditionally, so the list holds at least one task
            // and this block, with its progress dialog, runs on every call.
            if (taskList.Count > 0)
            {
                try
                {
                    // The dialog is shown inside the try so that the finally block dismisses it on
                    // both success and failure.
                    Screen.ShowProgressDialog();
                    // WhenAll completes only after every request has finished; if any of them
                    // faulted, the await throws, the counter check below is skipped and the
                    // settings flag stays unset. Handlers for the requests that did succeed may
                    // already have stored their data.
                    await Task.WhenAll(taskList);
                    // The value 4 is the number of settings requests queued above. A missing or
                    // unrecognised settings response leaves the count short, so the flag stays
                    // unset and all four settings requests are queued again on the next call.
                    if (_settingsResponseCount == 4)
                    {
                        Screen.AppStorage.SetValue("StorageKeyInitSettings", true);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Runs whether the requests succeeded or threw.
                    Screen.DismissProgressDialog();
                }
            }

            // Options are read back from the database rather than from a response, so rows saved
            // on an earlier start are used when this call skipped the application option request.
            var optionList = await Screen.DatabaseStorage.GetAll<ApplicationOption>();
            Screen.ShowUserOptions(GetLandingMenuOptionList(optionList));
        }

        /// <summary>
        /// Each case casts with as, so a response object of an unexpected type becomes null. The
        /// handlers accept null and then store nothing, leaving the flag unset so the lookup is
        /// fetched again later. A tag with no case falls through the switch and is ignored.
        /// </summary>
        public void HandleInitDataSuccess(ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch(e.Tag)
            {
                case "ServiceCompaniesTag":
                    var companyListResponse = e.ResponseObject as CompanyListResponseObject;
                    HandleCompanyListSuccess(companyListResponse);
                    break;
                case "ServiceRedbookMakesTag":
                    var redbookMakeResponse = e.ResponseObject as RedbookMakeResponseObject;
                    HandleRedbookMakeSuccess(redbookMakeResponse);
                    break;
                case "ServiceGlassGuideMakesTag":
                    var glassGuideMakeResponse = e.ResponseObject as GlassGuideMakeResponseObject;
                    HandleGlassGuideMakeSuccess(glassGuideMakeResponse);
                    break;
                case "ServiceVehicleMakeTag":
                    var vehicleMakeResponse = e.ResponseObject as VehicleMakeResponseObject;
                    HandleVehicleMakeSuccess(vehicleMakeResponse);
                    break;
                case "ServiceVehicleBodyStyleTag":
                    var vehicleBodyStyleResponse = e.ResponseObject as VehicleBodyStyleResponseObject;
                    HandleVehicleBodyStyleSuccess(vehicleBodyStyleResponse);
                    break;
                case "ServiceVehicleTypeTag":
                    var vehicleTypeResponse = e.ResponseObject as VehicleTypeResponseObject;
                    HandleVehicleTypeSuccess(vehicleTypeResponse);
                    break;
                case "ServiceVehicleConditionTag":
                    var vehicleConditionResponse = e.ResponseObject as VehicleConditionResponseObject;
                    HandleVehicleConditionSuccess(vehicleConditionResponse);
                    break;
                case "ServiceUpholsteryTypeTag":
                    var vehicleUpholsteryTypeResponse = e.ResponseObject as VehicleUpholsteryTypeResponseObject;
                    HandleVehicleUpholsteryTypeSuccess(vehicleUpholsteryTypeResponse);
                    break;
                case "ServiceOverallConditionTag":
                    var vehicleOverallConditionResponse = e.ResponseObject as VehicleOverallConditionResponseObject;
                    HandleVehicleOverallConditionSuccess(vehicleOverallConditionResponse);
                    break;
                case "ServiceFloormatConditionTag":
                    var vehicleFloormatConditionResponse = e.ResponseObject as VehicleFloormatConditionResponseObject;
                    HandleVehicleFloormatConditionSuccess(vehicleFloormatConditionResponse);
                    break;
                case "ServiceParcelShelfTag":
                    var vehicleParcelShelfResponse = e.ResponseObject as VehicleParcelShelfResponseObject;
                    HandleVehicleParcelShelfSuccess(vehicleParcelShelfResponse);
                    break;
                case "ServiceExteriorConditionTag":
                    var vehicleExteriorConditionResponse = e.ResponseObject as VehicleExteriorConditionResponseObject;
                    HandleVehicleExteriorConditionSuccess(vehicleExteriorConditionResponse);
                    break;
                case "ServiceExteriorBodyStyleTag":
                    var vehicleExteriorBodyStyleResponse = e.ResponseObject as VehicleExteriorBodyStyleResponseObject;
                    HandleVehicleExteriorBodyStyleSuccess(vehicleExteriorBodyStyleResponse);
                    break;
                case "ServiceInteriorConditionTag":
                    var vehicleInteriorConditionResponse = e.ResponseObject as VehicleInteriorConditionResponseObject;
                    HandleVehicleInteriorConditionSuccess(vehicleInteriorConditionResponse);
                    break;
                case "ServiceVehicleInteriorNoOfSeatsTag":
                    var vehicleInteriorNoOfSeatsResponse = e.ResponseObject as VehicleInteriorNoOfSeatsResponseObject;
                    HandleVehicleInteriorNoOfSeatsSuccess(vehicleInteriorNoOfSeatsResponse);
                    break;
                case "ServiceLocationsTag":
                    var locationsResponse = e.ResponseObject as LocationsResponseObject;
                    HandleLocationsSuccess(locationsResponse);
                    break;
                case "ServiceVehicleShadedOutlineStyleTag":
                    var shadedOutlineStyleResponse = e.ResponseObject as VehicleShadedOutlineStyleResponseObject;
                    HandleShadedOutlineStyleSuccess(shadedOutlineStyleResponse);
                    break;
                case "ServiceVehicleTyreCategoryTag":
                    var tyreCategoryResponse = e.ResponseObject as VehicleTyreCategoryResponseObject;
                    HandleTyreCategorySuccess(tyreCategoryResponse);
                    break;
                case "ServiceVehicleInclusionTag":
                    var vehicleInclusionResponseObject = e.ResponseObject as VehicleInclusionListResponseObject;
                    HandleVehicleInclusionSuccess(vehicleInclusionResponseObject);
                    break;
                case "ServiceOptionTypeCatetoryListTag":
                    var vehicleOptionTypeCategoryResponseObject = e.ResponseObject as VehicleOptionTypeCategoryResponseObject;
                    HandleOptionTypeCategorySuccess(vehicleOptionTypeCategoryResponseObject);
                    break;
                case "ServiceOptionTypeListTag":
                    var vehicleOptionTypeResponseObject = e.ResponseObject as VehicleOptionTypeResponseObject;
                    HandleOptionTypeSuccess(vehicleOptionTypeResponseObject);
                    break;
                case "ServiceWeatherConditionTag":
                    var vehicleWeatherConditionResponseObject = e.ResponseObject as VehicleWeatherConditionResponseObject;
                    HandleWeatherConditionSuccess(vehicleWeatherConditionResponseObject);
                    break;
                case "ServiceCountryListTag":
                    var countryResponseObject = e.ResponseObject as CountryListResponseObject;
                    HandleCountrySuccess(countryResponseObject);
                    break;
                case "ServiceVinLinkMakeTag":
                    var vinLinkMakeResponseObject = e.ResponseObject as VinLinkMakeResponseObject;
                    HandleVinLinkMakeSuccess(vinLinkMakeResponseObject);
                    break;
                case ServiceConstants.ServiceSettingsGetQuickGoOcrEnabledTag:
                    // The chain of ?. and as bool? yields null when the response, its SettingItem
                    // or its value is missing or is not a bool. QuickGoOcrEnabled is then
                    // overwritten with null rather than keeping its previous value.
                    ServiceConstants.QuickGoOcrEnabled = (e.ResponseObject as GetSettingsResponseObject)?.SettingItem?.SettingValue as bool?;
                    break;
                // Seven tags share this branch, of which InitializeData requests three. The
                // counter rises for every response with any of these tags, even one whose body is
                // null, so it counts responses received rather than values saved.
                case "ServiceGetExternalLookupTag":
                case "ServiceGetDMSIntegrationTag":
                case "ServiceGetPricingGuideSourceTag":
                case "ServiceGetStarPriceTag":
                case "ServiceGetOdometerUnitTag":
                case "ServiceGetCurrencySymbolTag":
                case "ServiceSettingsGetPPSRIntegrationTag":
                    _settingsResponseCount++;
                    var getSettingResponseObject = e.ResponseObject as GetSettingsResponseObject;
                    if (getSettingResponseObject != null)
                    {
                        // A response may carry a single SettingItem, a SettingList, or both; every
                        // part that is present is saved, the single item first.
                        if (getSettingResponseObject.SettingItem != null)
                        {
                            SaveSettings(getSettingResponseObject.SettingItem);
                        }
                        
                        if (getSettingResponseObject.SettingList != null && getSettingResponseObject.SettingList.Count > 0)
                        {
                            foreach (var item in getSettingResponseObject.SettingList)
                            {
                                SaveSettings(item);
                            }
                        }
                        
                    }
                    
                    break;
                case "ServiceSettingsGetGeneralSettingsTag":
                    // Counted before the body is checked, so an empty general settings response
                    // still counts toward the four.
                    _settingsResponseCount++;
                    var settingResponseObject = e.ResponseObject as GetSettingsResponseObject;
                    // Each list item goes to SaveGeneralSettings; a null body, null list or empty
                    // list saves nothing.
                    if (settingResponseObject != null && settingResponseObject.SettingList != null && settingResponseObject.SettingList.Count > 0)
                    {
                        foreach (var item in settingResponseObject.SettingList)
                        {
                            SaveGeneralSettings(item);
                        }
                    }

                    break;
                case "ServiceApplicationOptionTag":
                    var appOptionResponse = e.ResponseObject as ApplicationOptionResponseObject;
                    HandleApplicationOptionSuccess(appOptionResponse);
                    break;
            }
        }

        /// <summary>
        /// Routes one setting to a storage key in two stages: first by CompanySettingId for the two
        /// direct-lookup settings, then, only when that found no match, by Id. Each cast unboxes
        /// SettingValue, so the value must be boxed as exactly that type; for example, the string
        /// "true" for a bool setting throws InvalidCastException to the caller. Ids with no case
        /// are ignored.
        /// </summary>
        private void SaveSettings(SettingItem setting)
        {
            var isSaveByCompanySettingId = true;
            switch (setting.CompanySettingId)
            {
                case (int)Enumerations.CompanySetting.RedBookDirect:
                    // A setting that matches here never reaches the Id switch, whatever its Id is.
                    Screen.AppStorage.SetValue("StorageKeySettingRedBookDirectLookup", (bool)setting.SettingValue);
                    break;
                case (int)Enumerations.CompanySetting.MotorWeb:
                    Screen.AppStorage.SetValue("StorageKeySettingMotorWebLookup", (bool)setting.SettingValue);
                    break;
                default:
                    isSaveByCompanySettingId = false;
                    break;
            }

            // Return if saved by company setting id
            if (isSaveByCompanySettingId)
            {
                return;
            }

            // Save by shared id
            switch (setting.Id)
            {
                case 0:
                    Screen.AppStorage.SetValue("StorageKeySettingDMSIntegration", (bool)setting.SettingValue);
                    break;
                case 4:
                    Screen.AppStorage.SetValue("StorageKeySettingGlassGuideLookup", (bool)setting.SettingValue);
                    break;
                case 5:
                    Screen.AppStorage.SetValue("StorageKeySettingRedbookLookup", (bool)setting.SettingValue);
                    break;
                case 6:
                    Screen.AppStorage.SetValue("StorageKeySettingHPILookup", (bool)setting.SettingValue);
                    break;
                case 7:
                    Screen.AppStorage.SetValue("StorageKeySettingVinLinkLookup", (bool)setting.SettingValue);
                    break;
                case 2:
                    Screen.AppStorage.SetValue("StorageKeySettingRedbookPricing", (bool)setting.SettingValue);
                    break;
                case 3:
                    Screen.AppStorage.SetValue("StorageKeySettingGlassGuidePricing", (bool)setting.SettingValue);
                    break;
                case 8:
                    // Unboxing to double needs a boxed double: 1.0 works, but 1 boxed as an int
                    // throws InvalidCastException.
                    Screen.AppStorage.SetValue("StorageKeySettingStarValue", (double)setting.SettingValue);
                    break;
                case 10:
                    // The value's text is parsed, so a boxed int 2, a boxed long 2 and the string
                    // "2" all store 2. Text that is not an integer leaves the previously stored
                    // unit unchanged.
                    if (setting != null && int.TryParse(setting.SettingValue.ToString(), out int odomterUnit))
                    {
                        Screen.AppStorage.SetValue("StorageKeySettingOdometerUnit", odomterUnit);
                    }

                    break;
                case 11:
                    Screen.AppStorage.SetValue("StorageKeySettingCurrencySymbol", (string)setting.SettingValue);
                    break;
                case 12:
                    Screen.AppStorage.SetValue("StorageKeySettingPPSRIntegration", (bool)setting.SettingValue);
                    // The same value is written both to storage and to
                    // AppInstance.PPSRIntegration, and code that reads AppInstance during this run
                    // sees the in-memory copy.
                    Screen.AppInstance.PPSRIntegration = (bool)setting.SettingValue;
                    break;
            }
        }

        /// <summary>
        /// Maps general settings by CompanySettingId alone, and its numbers differ from
        /// SaveSettings' Id numbers for the same keys: odometer unit is 6 here but Id 10 there, and
        /// DMS integration is 1 here but Id 0 there. Both methods write the DMS integration,
        /// odometer unit, currency symbol and PPSR integration keys, so whichever response is
        /// handled last decides the stored value.
        /// </summary>
        private void SaveGeneralSettings(SettingItem setting)
        {
            switch (setting.CompanySettingId)
            {
                case 1:
                    Screen.AppStorage.SetValue("StorageKeySettingDMSIntegration", (bool)setting.SettingValue);
                    break;
                case 16:
                    // Parsed from text as with the odometer unit, so "13" and a boxed 13 both
                    // store 13; text that is not an integer leaves the stored country as it was.
                    if (setting != null && int.TryParse(setting.SettingValue.ToString(), out int country))
                    {
                        Screen.AppStorage.SetValue("StorageKeySettingCountry", country);
                    }

                    break;
                case 17:
                    // A plain cast, so SettingValue must be a string or null; any other type
                    // throws InvalidCastException.
                    Screen.AppStorage.SetValue("StorageKeySettingState", (string)setting.SettingValue);
                    break;
                case 6:
                    if (setting != null && int.TryParse(setting.SettingValue.ToString(), out int odometerUnit))
                    {
                        Screen.AppStorage.SetValue("StorageKeySettingOdometerUnit", odometerUnit);
                    }

                    break;
                case 7:
                    Screen.AppStorage.SetValue("StorageKeySettingCurrencySymbol", (string)setting.SettingValue);
                    break;
                case 8:
                    Screen.AppStorage.SetValue("StorageKeySettingPPSRIntegration", (bool)setting.SettingValue);
                    // Mirrors the PPSR case in SaveSettings: the value goes to storage and to the
                    // in-memory AppInstance flag.
                    Screen.AppInstance.PPSRIntegration = (bool)setting.SettingValue;
                    break;
                case 9:
                    Screen.AppStorage.SetValue("StorageKeySettingPPSRUserName", (string)setting.SettingValue);
                    break;
                case 10:
                    Screen.AppStorage.SetValue("StorageKeySettingPPSRPassword", (string)setting.SettingValue);
                    break;
                case 11:
                    // Like every bool case here, this unboxes directly, so the value must be a
                    // boxed bool.
                    Screen.AppStorage.SetValue("StorageKeySettingStarValueEffectsTradeValue", (bool)setting.SettingValue);
                    break;
                case 12:
                    Screen.AppStorage.SetValue("StorageKeySettingAllowCreateCustomer", (bool)setting.SettingValue);
                    break;
            }
        }
        /// <summary>
        /// Like the other lookups, this handler sets its flag only when the list is not empty.
        /// </summary>
        private void HandleApplicationOptionSuccess(ApplicationOptionResponseObject responseObject)
        {
            // A null response, a null list and an empty list all make this test false, because the
            // lifted comparison of a null count with 0 is false.
            if (responseObject?.ApplicationOptionList?.Count > 0)
            {
                Screen.AppStorage.SetValue("StorageKeyInitApplicationOption", true);
                // These rows are what InitializeData reads back from the database to build the
                // landing menu.
                Screen.DatabaseStorage.Populate<ApplicationOption>(responseObject.ApplicationOptionList);
            }
        }

        /// <summary>
        /// Like every lookup handler below, this one passes its list to SaveLookupDataToCache under
        /// the same storage key that InitializeData checks before queuing the request. If the
        /// response is null, ?. passes a null list, and nothing is stored.
        /// </summary>
        private void HandleVehicleMakeSuccess(VehicleMakeResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitVehicleMake", responseObject?.MakeList);
        }

        private void HandleVehicleBodyStyleSuccess(VehicleBodyStyleResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitVehicleBodyStyle", responseObject?.VehicleBodyStyleList);
        }

        private void HandleVehicleTypeSuccess(VehicleTypeResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitVehicleType", responseObject?.VehicleTypeList);
        }

        private void HandleVehicleConditionSuccess(VehicleConditionResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitVehicleCondition", responseObject?.VehicleConditionList);
        }

        private void HandleCompanyListSuccess(CompanyListResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitCompanyList", responseObject?.CompanyList);
        }

        private void HandleRedbookMakeSuccess(RedbookMakeResponseObject responseObject)
        {
            // The RedbookMakeResponse property is the list itself, not a nested response.
            SaveLookupDataToCache("StorageKeyInitRedBookMake", responseObject?.RedbookMakeResponse);
        }

        private void HandleGlassGuideMakeSuccess(GlassGuideMakeResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitGlassGuideMake", responseObject?.GlassGuideMakeResponse);
        }

        private void HandleVehicleUpholsteryTypeSuccess(VehicleUpholsteryTypeResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitUpholsteryType", responseObject?.VehicleUpholsteryTypeList);
        }

        private void HandleVehicleOverallConditionSuccess(VehicleOverallConditionResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitOverallCondition", responseObject?.VehicleOverallConditionList);
        }

        private void HandleVehicleFloormatConditionSuccess(VehicleFloormatConditionResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitFloormatCondition", responseObject?.VehicleFloormatConditionList);
        }

        private void HandleVehicleParcelShelfSuccess(VehicleParcelShelfResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitParcelShelf", responseObject?.VehicleParcelShelfConditionList);
        }

        private void HandleVehicleExteriorConditionSuccess(VehicleExteriorConditionResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitExteriorCondition", responseObject?.ExteriorConditions);
        }

        private void HandleVehicleExteriorBodyStyleSuccess(VehicleExteriorBodyStyleResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitExteriorBodyStyle", responseObject?.BodyStyleList);
        }

        private void HandleVehicleInteriorConditionSuccess(VehicleInteriorConditionResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitInteriorCondition", responseObject?.InteriorConditions);
        }

        private void HandleVehicleInteriorNoOfSeatsSuccess(VehicleInteriorNoOfSeatsResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitInteriorNoOfSeats", responseObject?.NoOfSeatsList);
        }

        private void HandleLocationsSuccess(LocationsResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitLocations", responseObject?.LocationList);
        }

        private void HandleShadedOutlineStyleSuccess(VehicleShadedOutlineStyleResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitShadedOutlineStyle", responseObject?.ShadedOutlineStyleList);
        }

        private void HandleTyreCategorySuccess(VehicleTyreCategoryResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitTyreCategory", responseObject?.VehicleTyreCategoryList);
        }

        private void HandleVehicleInclusionSuccess(VehicleInclusionListResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitInclusions", responseObject?.InclusionList);
        }
        private void HandleOptionTypeCategorySuccess(VehicleOptionTypeCategoryResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitOptionTypeCategory", responseObject?.VehicleOptionTypeCategoryList);
        }

        private void HandleOptionTypeSuccess(VehicleOptionTypeResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitOptionType", responseObject?.VehicleOptionTypeList);
        }

        private void HandleWeatherConditionSuccess(VehicleWeatherConditionResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitWeatherCondition", responseObject?.VehicleWeatherConditionList);
        }

        private void HandleCountrySuccess(CountryListResponseObject responseObject)
        {
            SaveLookupDataToCache("StorageKeyInitCountry", responseObject?.CountryList);
        }

        private void HandleVinLinkMakeSuccess(VinLinkMakeResponseObject responseObject)
        {
            // MakeList here belongs to the VinLink response type, so the rows go to a different
            // table, and under a different key, than the vehicle make handler's MakeList.
            SaveLookupDataToCache("StorageKeyInitVinLinkMake", responseObject?.MakeList);
        }

        /// <summary>
        /// A non-empty list sets the loaded flag, so later InitializeData calls skip this request,
        /// and then every item is passed to Populate with TOptionType as its type. Example: a list
        /// of 12 makes sets the flag and passes all 12; a null list or a 0-item list does neither,
        /// so the request is queued again on the next call.
        /// </summary>
        private void SaveLookupDataToCache<TOptionType>(string optionTypeLoadedKey, List<TOptionType> data) where TOptionType : new()
        {
            if (data?.Count > 0)
            {
                Screen.AppStorage.SetValue(optionTypeLoadedKey, true);
                Screen.DatabaseStorage.Populate<TOptionType>(data);
            }
        }

        /// <summary>
        /// Builds the menu in the order of the user's RoleOptions, not the order of optionList, and
        /// keeps only ids 1 to 5 that have a matching option. Example: RoleOptions [3, 7, 1, 3]
        /// with options 1 to 5 present gives [option 3, option 1], because 7 has no case and the
        /// second 3 is already in the result. A null user, or a null or empty optionList, returns
        /// an empty list, never null.
        /// </summary>
        public List<ApplicationOption> GetLandingMenuOptionList(List<ApplicationOption> optionList)
        {
            var result = new List<ApplicationOption>();

            var currentUser = Screen.AppInstance.CurrentUser;
            if (currentUser != null && optionList?.Count > 0)
            {
                // Role option ids are taken as they come; repeated ids are handled by the Contains
                // check below.
                foreach (var optionId in currentUser.RoleOptions)
                {
                    switch (optionId)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            // Find returns the first option with this id, so when optionList holds
                            // several with the same OptionId only the first can reach the menu.
                            var option = optionList.Find(opt => opt.OptionId == optionId);
                            // Contains compares with ApplicationOption's Equals, which stops an id
                            // that appears twice in RoleOptions from adding its option twice.
                            if (option != null && !result.Contains(option))
                            {
                                result.Add(option);
                            }
                            break;
                    }
                }
            }

            return result;
        }
    }
}
