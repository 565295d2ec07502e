/*
 * Screen-side logic for identifying a vehicle during an appraisal. It checks form input and builds
 * query URLs for the vehicle, appraisal, customer, Redbook, Glass Guide, VinLink and address
 * services. Each request method awaits Screen.Client.ExecuteGet and returns no data. The tag sent
 * with each request is what distinguishes responses, even when two calls fetch the same response
 * type from the same URL form. The Redbook and Glass Guide methods form cascades: each level sends
 * the choices made at the levels before it. Search methods show the screen's progress dialog, and
 * HandleSearchAppraisal either follows up with more requests or closes that dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VehicleAppraisal.Share.DomainModel;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Screen comes from the base class and supplies both the error and dialog methods and the HTTP
    /// client used for every request.
    /// </summary>
    public class VehicleVehicleIdentificationShareBusiness : BaseShareBusiness<IVehicleVehicleIdentificationScreen>, IGlassGuideShareBusiness, IRedbookShareBusiness, IAddressShareBusiness
    {
        public VehicleVehicleIdentificationShareBusiness(IVehicleVehicleIdentificationScreen screen) : base(screen)
        {

        }

        /// <summary>
        /// Checks every required field with no early return, so all missing-field errors show at
        /// once. It returns nothing, so callers must rely on what the screen displays. Ids of 0 or
        /// below mean no choice was made, and text made only of spaces passes.
        /// </summary>
        public void ValidateVehicle(string regoNumber, int makeId, int vehicleTypeId, int bodyStyleId, string vehicleDescription, string odometer)
        {
            if (string.IsNullOrEmpty(regoNumber))
            {
                this.Screen.ShowEmptyRegistrationNumberError(StringResources.ErrorRegoNumberRequired);
            }

            if (string.IsNullOrEmpty(vehicleDescription))
            {
                this.Screen.ShowEmptyVehicleDescriptionError(StringResources.ErrorVehicleDescriptionRequired);
            }

            if (makeId <= 0)
            {
                this.Screen.ShowEmptyMakeError(StringResources.ErrorVehicleMakeRequired);
            }

            if (vehicleTypeId <= 0)
            {
                this.Screen.ShowEmptyVehicleTypeError(StringResources.ErrorVehicleTypeRequired);
            }

            if (bodyStyleId <= 0)
            {
                this.Screen.ShowEmptyBodyStyleError(StringResources.ErrorBodyStyleRequired);
            }

            if (string.IsNullOrEmpty(odometer))
            {
                this.Screen.ShowEmptyVehicleOdometerError(StringResources.ErrorOdometerRequired);
            }
        }

        /// <summary>
        /// Runs both format checks and returns true only if neither fails. A registration of 11
        /// characters shows the length message through the same registration error slot used for
        /// empty input. regoNumber must not be null, because its Length is read directly.
        /// </summary>
        public bool ValidateFormatFieldVehicle(string regoNumber, bool isExistingVin)
        {
            var isValid = true;

            if(regoNumber.Length > 10)
            {
                this.Screen.ShowEmptyRegistrationNumberError(StringResources.ErrorRegoNumberLength);
                isValid = false;
            }

            if (isExistingVin)
            {
                this.Screen.ShowInvalidVin(StringResources.ErrorVinExisting);
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Asks the service whether the VIN is already on an appraisal in progress. The answer
        /// comes back under the validate-in-progress tag.
        /// </summary>
        public async Task ValidateVehicleInProgressAppraisal(string vin)
        {
            var url = string.Format("{0}?vin={1}", ServiceConstants.ServiceAppraisalValidateInProgressUrl, vin);
            await this.Screen.Client.ExecuteGet<VehicleValidateVinResponseObject>(ServiceConstants.ServiceAppraisalValidateInProgressTag, url);
        }

        /// <summary>
        /// Reads the cached makes saved under the same tag that RequestVehicleData uses to fetch
        /// them, then returns them as drop-down items.
        /// </summary>
        public async Task<List<IDropDownItem>> GetRedbookMakeList()
        {
            return (await LocalStorageHelper.GetLocalData<RedbookMake>(this.Screen, ServiceConstants.ServiceRedbookMakesTag)).ToList<IDropDownItem>();
        }

        /// <summary>
        /// Same as GetRedbookMakeList, but for the Glass Guide makes cached under their own tag.
        /// </summary>
        public async Task<List<IDropDownItem>> GetGlassGuideMakeList()
        {
            return (await LocalStorageHelper.GetLocalData<GlassGuideMake>(this.Screen, ServiceConstants.ServiceGlassGuideMakesTag)).ToList<IDropDownItem>();
        }

        /// <summary>
        /// Loads the current appraisal's vehicle into the form first, then fetches seven lookup
        /// lists one after another. Each request finishes before the next starts, so a slow service
        /// holds up the ones after it.
        /// </summary>
        public async Task RequestVehicleData()
        {
            this.Screen.LoadVehicleData(AppraisalInstance.Instance.Vehicle);
            await this.Screen.Client.ExecuteGet<RedbookMakeResponseObject>(ServiceConstants.ServiceRedbookMakesTag, ServiceConstants.ServiceRedbookMakesUrl);
            await this.Screen.Client.ExecuteGet<GlassGuideMakeResponseObject>(ServiceConstants.ServiceGlassGuideMakesTag, ServiceConstants.ServiceGlassGuideMakesUrl);
            await this.Screen.Client.ExecuteGet<VehicleMakeResponseObject>(ServiceConstants.ServiceVehicleMakeTag, ServiceConstants.ServiceVehicleMakeUrl);
            await this.Screen.Client.ExecuteGet<VehicleBodyStyleResponseObject>(ServiceConstants.ServiceVehicleBodyStyleTag, ServiceConstants.ServiceVehicleBodyStyleUrl);
            await this.Screen.Client.ExecuteGet<VehicleTypeResponseObject>(ServiceConstants.ServiceVehicleTypeTag, ServiceConstants.ServiceVehicleTypeUrl);
            await this.Screen.Client.ExecuteGet<VinLinkMakeResponseObject>(ServiceConstants.ServiceVinLinkMakeTag, ServiceConstants.ServiceVinLinkMakeUrl);
            await this.Screen.Client.ExecuteGet<VehicleWarrantyResponseObject>(ServiceConstants.ServiceVehicleWarrantyTag, ServiceConstants.ServiceVehicleWarrantyUrl);
        }

        /// <summary>
        /// Both rego and VIN always go into the query. Only the tag depends on which one was given.
        /// For example, rego "" with VIN "ABC" uses the VIN-search tag, while any non-empty rego
        /// uses the plain vehicles tag. By default it fetches up to 99 results from offset 0.
        /// </summary>
        public async Task RequestVehicleList(string regoNumber, string vin, CancellationTokenSource cancellationTokenSource = null, int start = 0, int limit = 99)
        {
            var url = string.Format("{0}?rego={1}&vin={2}&start={3}&limit={4}", ServiceConstants.ServiceVehiclesUrl, regoNumber, vin, start, limit);
            var tag = !string.IsNullOrEmpty(regoNumber) ? ServiceConstants.ServiceVehiclesTag : ServiceConstants.ServiceSearchVehiclesByVinTag;
            await this.Screen.Client.ExecuteGet<VehicleListResponseObject>(tag, url, cancellationTokenSource);
        }

        /// <summary>
        /// Searches Redbook by registration and state through the vehicles service's redbook
        /// subpath.
        /// </summary>
        public async Task RequestRedBookVehicles(string regoNumber, string state)
        {
            var url = string.Format("{0}/redbook?rego={1}&state={2}", ServiceConstants.ServiceVehiclesUrl, regoNumber, state);
            await this.Screen.Client.ExecuteGet<RedBookVehicleSearchResponse>(ServiceConstants.ServiceRedBookDirectSearchTag, url);
        }

        /// <summary>
        /// Same as the Redbook search, but through the motorweb subpath with its own response type
        /// and tag.
        /// </summary>
        public async Task RequestMotorWebVehicles(string regoNumber, string state)
        {
            var url = string.Format("{0}/motorweb?rego={1}&state={2}", ServiceConstants.ServiceVehiclesUrl, regoNumber, state);
            await this.Screen.Client.ExecuteGet<MotorVehicleSearchResponse>(ServiceConstants.ServiceMotorWebSearchTag, url);
        }

        /// <summary>
        /// Fetches one Redbook entry by code, which goes into the URL path rather than the query.
        /// </summary>
        public async Task RequestRedBookModel(string code)
        {
            var url = string.Format("{0}/Codes/{1}",ServiceConstants.ServiceRedbookUrl, code);
            await this.Screen.Client.ExecuteGet<RedBookResponse>(ServiceConstants.ServiceRedbookByCodeTag, url);
        }

        /// <summary>
        /// A VIN, when given, takes priority over the registration. The fixed query limits results
        /// to the current user's appraisals that are neither won nor lost, with the first 99
        /// results matched on VIN or rego. The progress dialog shown here stays up after the await,
        /// since nothing here closes it.
        /// </summary>
        public async Task SearchAppraisal(string regoNumber, string vin)
        {
            this.Screen.ShowProgressDialog();
            var searchStr = string.IsNullOrEmpty(vin) ? regoNumber : vin;
            var url = string.Format("{0}?includeCustomerName=false&includeVin=true&includeRegoNumber=true&includeWon=false&searchString={1}&includeLost=false&currentUserOnly=true&start=0&limit=99", ServiceConstants.ServiceAppraisalsUrl, searchStr);
            await this.Screen.Client.ExecuteGet<AppraisalSearchResponseObject>(ServiceConstants.ServiceAppraisalSearchTag, url);
        }

        /// <summary>
        /// Fetches an app appraisal by its string id. The response type matches
        /// RequestDMSAppraisal, and only the tag tells them apart.
        /// </summary>
        public async Task RequestAppraisal(string id)
        {
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceAppraisalsUrl, id);
            await this.Screen.Client.ExecuteGet<AppraisalResponseObject>(ServiceConstants.ServiceGetAppraisalsTag, url);
        }

        /// <summary>
        /// Same URL form as RequestAppraisal but takes an int id. The DMS tag lets the screen
        /// handle the response as a third-party appraisal.
        /// </summary>
        public async Task RequestDMSAppraisal(int id)
        {
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceAppraisalsUrl, id);
            await this.Screen.Client.ExecuteGet<AppraisalResponseObject>(ServiceConstants.ServiceDMSAppraisalSearchTag, url);
        }

        /// <summary>
        /// Same customers URL as RequestCustomer, but under the DMS customer tag.
        /// </summary>
        public async Task RequestDMSCustomer(int id)
        {
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceCustomersUrl, id);
            await this.Screen.Client.ExecuteGet<CustomerResponseObject>(ServiceConstants.ServiceDMSCustomerSearchTag, url);
        }

        /// <summary>
        /// Fetches a customer by id under the ordinary customer search tag.
        /// </summary>
        public async Task RequestCustomer(int id)
        {
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceCustomersUrl, id);
            await this.Screen.Client.ExecuteGet<CustomerResponseObject>(ServiceConstants.ServiceSearchCustomerTag, url);
        }

        /// <summary>
        /// Fetches a vehicle by id from the vehicles service under the DMS vehicle tag.
        /// </summary>
        public async Task RequestDMSVehicle(int id)
        {
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceVehiclesUrl, id);
            await this.Screen.Client.ExecuteGet<VehicleResponseObject>(ServiceConstants.ServiceDMSVehicleSearchTag, url);
        }

        #region Redbook Implementation

        /// <summary>
        /// Pages are fixed at 25 and start is the row offset. Offset 0 uses the first-search tag,
        /// and any other offset uses the "More" tag so later pages can be handled apart from a new
        /// search. For example, start=25 asks for the second page under the More tag. All model
        /// fields are sent, including empty ones.
        /// </summary>
        public async Task RequestRedbook(RedbookSearchModel model, int start = default(int))
        {
            this.Screen.ShowProgressDialog();
            var url = string.Format("{0}?make={1}&year={2}&family={3}&badge={4}&series={5}&bodyStyle={6}&bodyConfig={7}&engine={8}&transmission={9}&start={10}&limit={11}", 
                ServiceConstants.ServiceRedbookUrl, model.MakeId, model.Year, model.Family, model.Badge, model.Series, model.BodyStyle, model.BodyConfig, model.EngineDescription, model.Transmission, start, 25);
            if (start == 0)
            {
                await this.Screen.Client.ExecuteGet<RedbookResponseObject>(ServiceConstants.ServiceRedbookTag, url);
            }
            else
            {
                await this.Screen.Client.ExecuteGet<RedbookResponseObject>(ServiceConstants.ServiceRedbookMoreTag, url);
            }
        }

        /// <summary>
        /// First level of the Redbook cascade: the years for a make.
        /// </summary>
        public async Task RequestRedbookYears(int makeId)
        {
            var url = string.Format("{0}?make={1}", ServiceConstants.ServiceRedbookYearsUrl, makeId);
            await this.Screen.Client.ExecuteGet<RedbookYearResponseObject>(ServiceConstants.ServiceRedbookYearsTag, url);
        }

        /// <summary>
        /// Families for the chosen make and year.
        /// </summary>
        public async Task RequestRedbookFamilies(int makeId, string year)
        {
            var url = string.Format("{0}?make={1}&year={2}", ServiceConstants.ServiceRedbookFamiliesUrl, makeId, year);
            await this.Screen.Client.ExecuteGet<RedbookFamiliesResponseObject>(ServiceConstants.ServiceRedbookFamiliesTag, url);
        }

        /// <summary>
        /// Badges for the chosen make, year and family.
        /// </summary>
        public async Task RequestRedbookBadges(int makeId, string year, string family)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}", ServiceConstants.ServiceRedbookBadgesUrl, makeId, year, family);
            await this.Screen.Client.ExecuteGet<RedbookBadgesResponseObject>(ServiceConstants.ServiceRedbookBadgesTag, url);
        }

        /// <summary>
        /// Series for the make, year, family and badge chosen so far.
        /// </summary>
        public async Task RequestRedbookSeries(int makeId, string year, string family, string badge)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&badge={4}", ServiceConstants.ServiceRedbookSeriesUrl, makeId, year, family, badge);
            await this.Screen.Client.ExecuteGet<RedbookSeriesResponseObject>(ServiceConstants.ServiceRedbookSeriesTag, url);
        }

        /// <summary>
        /// Bodies for the choices so far, up to and including the series.
        /// </summary>
        public async Task RequestRedbookBodies(int makeId, string year, string family, string badge, string series)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&badge={4}&series={5}", ServiceConstants.ServiceRedbookBodiesUrl, makeId, year, family, badge, series);
            await this.Screen.Client.ExecuteGet<RedbookBodiesResponseObject>(ServiceConstants.ServiceRedbookBodiesTag, url);
        }

        /// <summary>
        /// Engines for the choices so far, including both body style and body configuration.
        /// </summary>
        public async Task RequestRedbookEngines(int makeId, string year, string family, string badge, string series, string bodyStyle, string bodyConfig)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&badge={4}&series={5}&bodyStyle={6}&bodyConfig={7}", ServiceConstants.ServiceRedbookEnginesUrl, makeId, year, family, badge, series, bodyStyle, bodyConfig);
            await this.Screen.Client.ExecuteGet<RedbookEngineResponseObject>(ServiceConstants.ServiceRedbookEnginesTag, url);
        }

        /// <summary>
        /// Last level of the cascade: transmissions for every earlier choice, including the engine.
        /// </summary>
        public async Task RequestRedbookTransmissions(int makeId, string year, string family, string badge, string series, string bodyStyle, string bodyConfig, string engine)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&badge={4}&series={5}&bodyStyle={6}&bodyConfig={7}&engine={8}", ServiceConstants.ServiceRedbookTransmissionsUrl, makeId, year, family, badge, series, bodyStyle, bodyConfig, engine);
            await this.Screen.Client.ExecuteGet<RedbookTransmissionsResponseObject>(ServiceConstants.ServiceRedbookTransmissionsTag, url);
        }

        #endregion 

        #region glassGuide

        /// <summary>
        /// Uses the same paging rule as RequestRedbook: 25 per page, with the More tag for any
        /// offset other than 0. The fuelType and vehicleType parameters are always sent empty.
        /// </summary>
        public async Task RequestGlassGuide(GlassGuideSearchModel model, int start = default(int))
        {
            this.Screen.ShowProgressDialog();
            var url = string.Format("{0}?make={1}&family={2}&year={3}&fuelType={4}&vehicleType={5}&variant={6}&series={7}&bodyStyle={8}&engine={9}&transmission={10}&start={11}&limit={12}",
                ServiceConstants.ServiceGlassGuideUrl, model.MakeId, model.Family, model.Year, "", "", model.Variant, model.Series, model.BodyStyleCode, model.Engine, model.Transmission, start, 25);
            if (start == 0)
            {
                await this.Screen.Client.ExecuteGet<GlassGuideResponseObject>(ServiceConstants.ServiceGlassGuideTag, url);
            }
            else
            {
                await this.Screen.Client.ExecuteGet<GlassGuideResponseObject>(ServiceConstants.ServiceGlassGuideMoreTag, url);
            }
        }

        /// <summary>
        /// First level of the Glass Guide cascade: the years for a make.
        /// </summary>
        public async Task RequestGlassGuideYears(int makeId)
        {
            var url = string.Format("{0}?make={1}", ServiceConstants.ServiceGlassGuideYearsUrl, makeId);
            await this.Screen.Client.ExecuteGet<GlassGuideYearResponseObject>(ServiceConstants.ServiceGlassGuideYearsTag, url);
        }

        /// <summary>
        /// Families for the chosen make and year.
        /// </summary>
        public async Task RequestGlassGuideFamilies(int makeId, string year)
        {
            var url = string.Format("{0}?make={1}&year={2}", ServiceConstants.ServiceGlassGuideFamiliesUrl, makeId, year);
            await this.Screen.Client.ExecuteGet<GlassGuideFamiliesResponseObject>(ServiceConstants.ServiceGlassGuideFamiliesTag, url);
        }

        /// <summary>
        /// Variants for the chosen make, year and family.
        /// </summary>
        public async Task RequestGlassGuideVariants(int makeId, string year, string family)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}", ServiceConstants.ServiceGlassGuideVariantsUrl, makeId, year, family);
            await this.Screen.Client.ExecuteGet<GlassGuideVariantsResponseObject>(ServiceConstants.ServiceGlassGuideVariantsTag, url);
        }

        /// <summary>
        /// The badge argument is sent as the variant query parameter.
        /// </summary>
        public async Task RequestGlassGuideSeries(int makeId, string year, string family, string badge)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&variant={4}", ServiceConstants.ServiceGlassGuideSeriesUrl, makeId, year, family, badge);
            await this.Screen.Client.ExecuteGet<GlassGuideSeriesResponseObject>(ServiceConstants.ServiceGlassGuideSeriesTag, url);
        }

        /// <summary>
        /// Bodies for the choices so far. The badge argument again goes out as the variant.
        /// </summary>
        public async Task RequestGlassGuideBodies(int makeId, string year, string family, string badge, string series)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&variant={4}&series={5}", ServiceConstants.ServiceGlassGuideBodiesUrl, makeId, year, family, badge, series);
            await this.Screen.Client.ExecuteGet<GlassGuideBodiesResponseObject>(ServiceConstants.ServiceGlassGuideBodiesTag, url);
        }

        /// <summary>
        /// Engines for the choices so far, filtered by the body style code.
        /// </summary>
        public async Task RequestGlassGuideEngines(int makeId, string year, string family, string badge, string series, string bodyStyleCode)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&variant={4}&series={5}&bodyStyleCode={6}", ServiceConstants.ServiceGlassGuideEnginesUrl, makeId, year, family, badge, series, bodyStyleCode);
            await this.Screen.Client.ExecuteGet<GlassGuideEnginesResponseObject>(ServiceConstants.ServiceGlassGuideEnginesTag, url);
        }

        /// <summary>
        /// Last level of the cascade: transmissions for every earlier choice, including the engine.
        /// </summary>
        public async Task RequestGlassGuideTransmissions(int makeId, string year, string family, string badge, string series, string bodyStyleCode, string engine)
        {
            var url = string.Format("{0}?make={1}&year={2}&family={3}&variant={4}&series={5}&bodyStyleCode={6}&engine={7}", ServiceConstants.ServiceGlassGuideTransmissionsUrl, makeId, year, family, badge, series, bodyStyleCode, engine);
            await this.Screen.Client.ExecuteGet<GlassGuideTransmissionsResponseObject>(ServiceConstants.ServiceGlassGuideTransmissionsTag, url);
        }

        #endregion

        #region VinLink

        /// <summary>
        /// Always asks for the first 25 matches by make, VIN and rego, with no way to page further.
        /// </summary>
        public async Task RequestVinLink(int makeId, string vin, string rego)
        {
            this.Screen.ShowProgressDialog();
            var url = string.Format("{0}?make={1}&vin={2}&rego={3}&start=0&limit={4}",
                ServiceConstants.ServiceVinLinkSearchUrl, makeId, vin, rego, 25);
            await this.Screen.Client.ExecuteGet<VinLinkSearchResponseObject>(ServiceConstants.ServiceVinLinkSearchTag, url);
        }

        #endregion

        #region Handle

        /// <summary>
        /// An app appraisal id takes priority. Otherwise a positive third-party appraisal id leads
        /// to the DMS lookups. If neither applies, no request is sent, so the progress dialog is
        /// closed here instead of being left open.
        /// </summary>
        public async Task HandleSearchAppraisal(AppraisalSearchResult resultItem)
        {
            if (!string.IsNullOrEmpty(resultItem.VehicleAppraisalId))
            {
                await this.RequestAppraisal(resultItem.VehicleAppraisalId);
            }
            else
            {
                // The customer and vehicle requests are sent only for positive ids. They finish
                // before the appraisal request starts, so that response arrives last.
                if (resultItem.ThirdPartyAppraisalId.HasValue && resultItem.ThirdPartyAppraisalId.Value > 0)
                {
                    if (resultItem.ThirdPartyCustomerId.HasValue && resultItem.ThirdPartyCustomerId.Value > 0)
                    {
                        await this.RequestDMSCustomer(resultItem.ThirdPartyCustomerId.Value);
                    }
                    if (resultItem.ThirdPartyVehicleId.HasValue && resultItem.ThirdPartyVehicleId.Value > 0)
                    {
                        await this.RequestDMSVehicle(resultItem.ThirdPartyVehicleId.Value);
                    }
                    await this.RequestDMSAppraisal(resultItem.ThirdPartyAppraisalId.Value);
                }
                else
                {
                    this.Screen.DismissProgressDialog();
                }
            }
        }

        #endregion

        /// <summary>
        /// Fetches the default country under the country tag.
        /// </summary>
        public async Task GetDefaultCountry()
        {
            await this.Screen.Client.ExecuteGet<CountryResponseObject>(ServiceConstants.ServiceCountryTag, ServiceConstants.ServiceDefaultCountryUrl);
        }

        /// <summary>
        /// The country id goes into the URL path. The states come back under the state list tag.
        /// </summary>
        public async Task GetStateByCountry(int countryId)
        {
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceStateListUrl, countryId);
            await this.Screen.Client.ExecuteGet<StateListResponseObject>(ServiceConstants.ServiceStateListTag, url);
        }
    }
}
