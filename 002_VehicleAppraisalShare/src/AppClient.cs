/*
 * Turns the text bodies returned by the appraisal web service into typed response objects, and
 * manages the bearer token sent with each request. AppClient extends BaseServiceClient and keeps
 * one lazily created shared instance, next to a constructor that takes a caller's HttpClient.
 * ParseResponse and ParseErrorResponse override base members that receive a tag naming the request
 * and the raw body string. ParseResponse picks the result type for the tag, fills it by
 * deserializing the body with Json.NET or by calling the Redbook, Glass Guide or vehicle parser
 * classes, and marks it successful. Tags with no case here go to the base class's ParseResponse,
 * so a new endpoint needs a case added to get its own response type.
 */
using VehicleAppraisal.Share.Service.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using VehicleAppraisal.Share.DomainModel;
using System.Net;
using VehicleAppraisal.Share.Service.Response.Settings;
using VehicleAppraisal.Share.DomainModel.Vehicle;
using ServiceTags = VehicleAppraisal.Share.ServiceConstants;


namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Fixes the base client's response root to BaseResponseObject; every value built below is cast
    /// to the caller's TResponse with "as", which gives null instead of throwing when the caller
    /// asks for a type the case does not build.
    /// </summary>
    public class AppClient : BaseServiceClient<BaseResponseObject>
    {

        /// <summary>
        /// The shared Instance is built with this constructor; it leaves client setup to the
        /// parameterless base constructor and only turns on the inherited IsDebugLog flag.
        /// </summary>
        public AppClient() : base()
        {
            IsDebugLog = true;
        }


        /// <summary>
        /// Lets a caller supply its own HttpClient, for example one with a custom handler. Objects
        /// made this way are separate from Instance, so a token header added on one does not appear
        /// on the other.
        /// </summary>
        public AppClient(HttpClient httpClient) : base(httpClient)
        {
            IsDebugLog = true;
        }

        /// <summary>
        /// Stays null until Instance is first read, then holds the one object that Instance hands
        /// out from then on.
        /// </summary>
        static AppClient _instance;
        /// <summary>
        /// Creates the client on first access with the parameterless constructor and returns that
        /// same object on every later access, so headers set through it are shared by all code that
        /// uses Instance.
        /// </summary>
        public static AppClient Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppClient();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Sets the Authorization header for every later request sent through this HttpClient. For
        /// a token "abc" the header value becomes "Bearer abc". When HttpClient is null the
        /// null-conditional call skips the Add and the method does nothing.
        /// </summary>
        public void AddOauthTokenHeader(String token)
        {
            // Removing first is needed because DefaultRequestHeaders.Add appends another value to
            // an existing header instead of replacing it, so two logins in a row would otherwise
            // send both tokens.
            RemoveOauthTokenHeader();

            HttpClient?.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);

        }

        /// <summary>
        /// Clears the bearer header, for example on logout. It does nothing when there is no
        /// HttpClient or no Authorization header is present, so calling it repeatedly is harmless.
        /// </summary>
        public void RemoveOauthTokenHeader()
        {
            if (HttpClient != null && HttpClient.DefaultRequestHeaders.Contains("Authorization"))
            {
                HttpClient.DefaultRequestHeaders.Remove("Authorization");
            }
        }

        /// <summary>
        /// Builds the failure result for an error body. A JSON body fills an ErrorResponseObject.
        /// Any exception falls back to an object whose ErrorDescription is the raw text. In both
        /// cases IsSuccess ends up false.
        /// </summary>
        protected override TResponse ParseErrorResponse<TResponse>(string tag, string responseString)
        {
            try
            {
                // Ignoring null values keeps JSON nulls from overwriting the defaults the new
                // ErrorResponseObject already holds. An empty or "null" body makes Json.NET return
                // null, so the next line throws, and the catch below turns that into the fallback
                // with an empty description.
                var obj = JsonConvert.DeserializeObject<ErrorResponseObject>(responseString, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // Forced to false whatever the body says, because this path only handles errors.
                obj.IsSuccess = false;
                // Returns null when the caller's TResponse is not ErrorResponseObject or one of
                // its base types.
                return obj as TResponse;
            }
            catch (System.Exception)
            {

                // Reached for non-JSON text such as an HTML error page. The whole raw body is kept
                // as the description so the caller still has something to show.
                return new ErrorResponseObject() { IsSuccess = false, ErrorDescription = responseString } as TResponse;
            }
        }


        /// <summary>
        /// Maps a success body to the response type for its tag. Deserialization exceptions are not
        /// caught here, except in the soft-lock delete case, so a body whose shape does not match
        /// the target type throws to this method's caller.
        /// </summary>
        protected override TResponse ParseResponse<TResponse>(string tag, string responseString)
        {

            // Several tags often share one case because their endpoints return the same payload
            // shape. Adding a tag to an existing group is enough when the body matches that
            // group's type.
            switch (tag)
            {
                // The body is a single User object, which is wrapped together with the success
                // flag.
                case ServiceTags.ServiceGetUserInfoTag:
                    return new GetUserInfoResponseObject()
                    {
                        IsSuccess = true,
                        User = JsonConvert.DeserializeObject<User>(responseString)
                    } as TResponse;
                // Validating a key returns the same User payload as the user-info call, so both
                // fill a User property, on different response types.
                case ServiceTags.ServiceValidateKeyTag:
                    return new ValidateTokenResponseObject()
                    {
                        IsSuccess = true,
                        User = JsonConvert.DeserializeObject<User>(responseString)
                    } as TResponse;
                // The password endpoints only signal success, so their bodies are never read.
                // Forgot, change and reset each get their own type.
                case ServiceTags.ServiceForgotPasswordTag:
                    return new ForgotPasswordResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;
                case ServiceTags.ServiceChangePasswordTag:
                    return new ChangePasswordResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;
                case ServiceTags.ServiceResetPasswordTag:
                    return new ResetPasswordResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;
                // The body must be a JSON array of companies. A lone object would make the
                // deserializer throw.
                case ServiceTags.ServiceCompaniesTag:
                    return new CompanyListResponseObject()
                    {
                        IsSuccess = true,
                        CompanyList = JsonConvert.DeserializeObject<List<Company>>(responseString)
                    } as TResponse;

                // Customer and organization lists share one array shape, so both produce
                // CustomerListResponseObject.
                case ServiceTags.ServiceCustomerListTag:
                case ServiceTags.ServiceOrganizationListTag:
                    return new CustomerListResponseObject()
                    {
                        IsSuccess = true,
                        CustomerList = JsonConvert.DeserializeObject<List<Customer>>(responseString)
                    } as TResponse;
                // Search, recent and both DMS lookups each expect one Customer object, not an
                // array.
                case ServiceTags.ServiceCustomerTag:
                case ServiceTags.ServiceSearchCustomerTag:
                case ServiceTags.ServiceRecentCustomerTag:
                case ServiceTags.ServiceDMSCustomerSearchTag:
                case ServiceTags.ServiceDMSCustomerRecentTag:
                    return new CustomerResponseObject()
                    {
                        IsSuccess = true,
                        Customer = JsonConvert.DeserializeObject<Customer>(responseString)
                    } as TResponse;
                // Create and update both answer with the saved Customer. They share a type that is
                // separate from the lookup result above.
                case ServiceTags.ServiceCustomerCreateTag:
                case ServiceTags.ServiceCustomerUpdateTag:
                    return new CustomerCreateResponseObject()
                    {
                        IsSuccess = true,
                        Customer = JsonConvert.DeserializeObject<Customer>(responseString)
                    } as TResponse;
                // Organization creation also returns a Customer payload, wrapped in its own
                // response type.
                case ServiceTags.ServiceOrganizationCreateTag:
                    return new OrganizationCreateResponseObject()
                    {
                        IsSuccess = true,
                        Customer = JsonConvert.DeserializeObject<Customer>(responseString)
                    } as TResponse;
                // Application options arrive as lexicon entries, the same element type used for
                // fuel types and the country list further down.
                case ServiceTags.ServiceApplicationOptionTag:
                    return new ApplicationOptionResponseObject()
                    {
                        IsSuccess = true,
                        LexiconList = JsonConvert.DeserializeObject<List<LexiconResponseObject>>(responseString)
                    } as TResponse;

                // Redbook bodies go to RedbookResponseParser, and TResponse is passed through so
                // the parser picks the concrete type. The "More" tag reuses the search parser, so
                // follow-up pages share the first page's shape.
                case ServiceTags.ServiceRedbookTag:
                case ServiceTags.ServiceRedbookMoreTag:
                    return RedbookResponseParser.ParseRedBookSearchResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookMakesTag:
                    return RedbookResponseParser.ParseRedbookMakesResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookYearsTag:
                // Appraisal-search year lookups use the Redbook years parser, so their bodies must
                // match the Redbook years shape.
                case ServiceTags.ServiceSearchAppraisalYearsTag:
                    return RedbookResponseParser.ParseRedbookYearsResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookFamiliesTag:
                // Likewise, appraisal-search family lookups reuse the Redbook families parser.
                case ServiceTags.ServiceSearchAppraisalFamiliesTag:
                    return RedbookResponseParser.ParseRedbookFamiliesResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookBadgesTag:
                    return RedbookResponseParser.ParseRedbookBadgesResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookSeriesTag:
                    return RedbookResponseParser.ParseRedbookSeriesResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookBodiesTag:
                    return RedbookResponseParser.ParseRedbookBodiesResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookEnginesTag:
                    return RedbookResponseParser.ParseRedbookEnginesResponse<TResponse>(responseString);
                case ServiceTags.ServiceRedbookTransmissionsTag:
                    return RedbookResponseParser.ParseRedbookTransmissionsResponse<TResponse>(responseString);
                // Direct search has its own vehicle-search parser, separate from the general
                // Redbook search above.
                case ServiceTags.ServiceRedBookDirectSearchTag:
                    return RedbookResponseParser.ParseRedBookVehicleSearchResponse<TResponse>(responseString);
                // MotorWeb results are deserialized here as an array of MotorVehicleSearch and do
                // not go through a parser class.
                case ServiceTags.ServiceMotorWebSearchTag:
                    return new MotorVehicleSearchResponse()
                    {
                        IsSuccess = true,
                        Vehicles = JsonConvert.DeserializeObject<List<MotorVehicleSearch>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceRedbookByCodeTag:
                    return RedbookResponseParser.ParseRedBookResponse<TResponse>(responseString);
                // Glass Guide follows the Redbook pattern. The initial and "More" tags share one
                // parser, and each lookup level (makes, years, families, variants, series, bodies,
                // engines, transmissions) has its own method.
                case ServiceTags.ServiceGlassGuideTag:
                case ServiceTags.ServiceGlassGuideMoreTag:
                    return GlassGuideResponseParser.ParseGlassGuideResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideMakesTag:
                    return GlassGuideResponseParser.ParseGlassGuideMakesResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideYearsTag:
                    return GlassGuideResponseParser.ParseGlassGuideYearsResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideFamiliesTag:
                    return GlassGuideResponseParser.ParseGlassGuideFamiliesResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideVariantsTag:
                    return GlassGuideResponseParser.ParseGlassGuideVariantsResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideSeriesTag:
                    return GlassGuideResponseParser.ParseGlassGuideSeriesResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideBodiesTag:
                    return GlassGuideResponseParser.ParseGlassGuideBodiesResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideEnginesTag:
                    return GlassGuideResponseParser.ParseGlassGuideEnginesResponse<TResponse>(responseString);
                case ServiceTags.ServiceGlassGuideTransmissionsTag:
                    return GlassGuideResponseParser.ParseGlassGuideTransmissionsResponse<TResponse>(responseString);

                // Both the general vehicle list and the VIN search return lists handled by
                // VehicleResponseParser.ParseVehicleList.
                case ServiceTags.ServiceVehiclesTag:
                case ServiceTags.ServiceSearchVehiclesByVinTag:
                    return VehicleResponseParser.ParseVehicleList<TResponse>(responseString);

                // The body is plain text. Convert.ToBoolean accepts "true" or "false" in any
                // letter case and throws FormatException for anything else, which is not caught
                // here, unlike the soft-lock delete case below.
                case ServiceTags.ServiceAppraisalValidateInProgressTag:
                    return new VehicleValidateVinResponseObject()
                    {
                        IsSuccess = true,
                        Result = Convert.ToBoolean(responseString)
                    } as TResponse;

                // Vehicle search, recent and both DMS variants all give one vehicle, parsed by
                // ParseVehicle.
                case ServiceTags.ServiceSearchVehicleTag:
                case ServiceTags.ServiceRecentVehicleTag:
                case ServiceTags.ServiceDMSVehicleSearchTag:
                case ServiceTags.ServiceDMSVehicleRecentTag:
                    return VehicleResponseParser.ParseVehicle<TResponse>(responseString);

                // Create and update share ParseVehicleCreate, which builds a different result from
                // the read cases above.
                case ServiceTags.ServiceVehicleCreateTag:
                case ServiceTags.ServiceVehicleUpdateTag:
                    return VehicleResponseParser.ParseVehicleCreate<TResponse>(responseString);

                // Body-style, make, condition, seat-count and shaded-outline lookups each call
                // their own VehicleResponseParser method, one per tag.
                case ServiceTags.ServiceVehicleBodyStyleTag:
                    return VehicleResponseParser.ParseVehicleBodyStyleList<TResponse>(responseString);

                case ServiceTags.ServiceVehicleMakeTag:
                    return VehicleResponseParser.ParseVehicleMakeList<TResponse>(responseString);

                case ServiceTags.ServiceVehicleExteriorConditionTag:
                    return VehicleResponseParser.ParseVehicleExteriorConditionList<TResponse>(responseString);

                case ServiceTags.ServiceVehicleExteriorBodyStyleTag:
                    return VehicleResponseParser.ParseVehicleExteriorBodyStyleList<TResponse>(responseString);

                case ServiceTags.ServiceVehicleInteriorConditionTag:
                    return VehicleResponseParser.ParseVehicleInteriorConditionList<TResponse>(responseString);

                case ServiceTags.ServiceVehicleInteriorNoOfSeatsTag:
                    return VehicleResponseParser.ParseVehicleInteriorNoOfSeats<TResponse>(responseString);

                case ServiceTags.ServiceVehicleShadedOutlineStyleTag:
                    return VehicleResponseParser.ParseVehicleShadedOutlineStyle<TResponse>(responseString);

                // Saving the shaded outline style only reports success, so the body is not read.
                case ServiceTags.ServiceVehicleShadedOutlineStyleUpdateTag:

                    return new VehicleShadedOutlineStyleUpdateResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;

                // Tyre categories go through the vehicle parser, while tyre conditions below are
                // deserialized inline as an array.
                case ServiceTags.ServiceVehicleTyreCategoryTag:
                    return VehicleResponseParser.ParseVehicleTyreCategoryStyle<TResponse>(responseString);
                case ServiceTags.ServiceGetTyreConditionsTag:
                    return new TyreConditionResponseObject()
                    {
                        IsSuccess = true,
                        TyreConditions = JsonConvert.DeserializeObject<List<TyreCondition>>(responseString)
                    } as TResponse;

                // The inclusion list goes through ParseVehicleInclusionList. Add and update return
                // a single inclusion through ParseVehicleInclusion.
                case ServiceTags.ServiceVehicleInclusionTag:
                    return VehicleResponseParser.ParseVehicleInclusionList<TResponse>(responseString);

                case ServiceTags.ServiceVehicleInclusionAddTag:
                case ServiceTags.ServiceVehicleInclusionUpdateTag:
                    return VehicleResponseParser.ParseVehicleInclusion<TResponse>(responseString);

                // The option-type category and option-type lookups use their own parser methods.
                // Create and update below deserialize the saved VehicleOptionType inline.
                case ServiceTags.ServiceVehicleOptionTypeCatetoryTag:
                    return VehicleResponseParser.ParseVehicleOptionTypeCategory<TResponse>(responseString);

                case ServiceTags.ServiceVehicleOptionTypeTag:
                    return VehicleResponseParser.ParseVehicleOptionType<TResponse>(responseString);

                case ServiceTags.ServiceVehicleOptionTypeCreateTag:
                case ServiceTags.ServiceVehicleOptionTypeUpdateTag:
                    return new VehicleOptionCreateResponseObject()
                    {
                        IsSuccess = true,
                        VehicleOption = JsonConvert.DeserializeObject<VehicleOptionType>(responseString)
                    } as TResponse;

                // Each condition lookup from here on, such as parcel shelf, upholstery, overall,
                // weather and floormat, expects a JSON array of its own domain type, wrapped in a
                // matching response object.
                case ServiceTags.ServiceParcelShelfTag:
                    return new VehicleParcelShelfResponseObject()
                    {
                        IsSuccess = true,
                        VehicleParcelShelfConditionList = JsonConvert.DeserializeObject<List<VehicleParcelShelfCondition>>(responseString)
                    } as TResponse;

                // Fuel types come back as lexicon entries, not as a dedicated domain type.
                case ServiceTags.ServiceFuelTypeTag:
                    return new VehicleFuelTypeResponseObject()
                    {
                        IsSuccess = true,
                        LexiconList = JsonConvert.DeserializeObject<List<LexiconResponseObject>>(responseString)
                    } as TResponse;

                case ServiceTags.ServiceUpholsteryTypeTag:
                    return new VehicleUpholsteryTypeResponseObject()
                    {
                        IsSuccess = true,
                        VehicleUpholsteryTypeList = JsonConvert.DeserializeObject<List<VehicleUpholsteryType>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceOverallConditionTag:
                    return new VehicleOverallConditionResponseObject()
                    {
                        IsSuccess = true,
                        VehicleOverallConditionList = JsonConvert.DeserializeObject<List<VehicleOverallCondition>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceWeatherConditionTag:
                    return new VehicleWeatherConditionResponseObject()
                    {
                        IsSuccess = true,
                        VehicleWeatherConditionList = JsonConvert.DeserializeObject<List<VehicleWeatherCondition>>(responseString)
                    } as TResponse;
                // Vehicle types and vehicle conditions use the same list pattern as the lookups
                // above.
                case ServiceTags.ServiceVehicleTypeTag:
                    return new VehicleTypeResponseObject()
                    {
                        IsSuccess = true,
                        VehicleTypeList = JsonConvert.DeserializeObject<List<VehicleType>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceVehicleConditionTag:
                    return new VehicleConditionResponseObject()
                    {
                        IsSuccess = true,
                        VehicleConditionList = JsonConvert.DeserializeObject<List<VehicleCondition>>(responseString)
                    } as TResponse;

                case ServiceTags.ServiceFloormatConditionTag:
                    return new VehicleFloormatConditionResponseObject()
                    {
                        IsSuccess = true,
                        VehicleFloormatConditionList = JsonConvert.DeserializeObject<List<VehicleFloormatCondition>>(responseString)
                    } as TResponse;

                // Locations and service history are arrays, deserialized straight into lists of
                // their domain types.
                case ServiceTags.ServiceLocationsTag:
                    return new LocationsResponseObject()
                    {
                        IsSuccess = true,
                        LocationList = JsonConvert.DeserializeObject<List<Location>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceHistoryTag:
                    return new ServiceHistoryResponseObject()
                    {
                        IsSuccess = true,
                        ServiceHistoryList = JsonConvert.DeserializeObject<List<ServiceHistory>>(responseString)
                    } as TResponse;
                // Create and update both return the saved Appraisal but produce different response
                // types, so callers must request the one that matches their tag.
                case ServiceTags.ServiceAppraisalCreateTag:
                    return new AppraisalCreateResponseObject()
                    {
                        IsSuccess = true,
                        Appraisal = JsonConvert.DeserializeObject<Appraisal>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceAppraisalUpdateTag:
                    return new AppraisalUpdateResponseObject()
                    {
                        IsSuccess = true,
                        Appraisal = JsonConvert.DeserializeObject<Appraisal>(responseString)
                    } as TResponse;

                // An image upload returns the one AppraisalImage that was stored.
                case ServiceTags.ServiceAppraisalImagesCreateTag:
                    return new AppraisalImageCreateResponseObject()
                    {
                        IsSuccess = true,
                        Image = JsonConvert.DeserializeObject<AppraisalImage>(responseString)
                    } as TResponse;
                // These five search and history tags share the AppraisalSearchResult array shape.
                case ServiceTags.ServiceAppraisalSearchTag:
                case ServiceTags.ServiceAppraisalSearchRecentTag:
                case ServiceTags.ServiceAppraisalSearchPendingTag:
                case ServiceTags.ServiceAppraisalHistoryTag:
                case ServiceTags.ServiceSearchAppraisalByMakeFamilyTag:
                    return new AppraisalSearchResponseObject()
                    {
                        IsSuccess = true,
                        AppraisalResultList = JsonConvert.DeserializeObject<List<AppraisalSearchResult>>(responseString)
                    } as TResponse;
                // Valuer validation only reports success. The body is not read.
                case ServiceTags.ServiceAppraisalForValuerTag:
                    return new AppraisalValidateValuerResponseObject()
                    {
                        IsSuccess = true,
                    } as TResponse;

                // Every tag in this group is deserialized as one Appraisal object, including those
                // for recent, pending and search lookups. A JSON array body here would throw.
                case ServiceTags.ServiceGetAppraisalsTag:
                case ServiceTags.ServiceGetScannedAppraisalsTag:
                case ServiceTags.ServiceGetUpdatedAppraisalsTag:
                case ServiceTags.ServiceGetRecentAppraisalsTag:
                case ServiceTags.ServiceGetPendingAppraisalsTag:
                case ServiceTags.ServiceGetSearchAppraisalsTag:
                case ServiceTags.ServiceDMSAppraisalSearchTag:
                case ServiceTags.ServiceDMSAppraisalRecentTag:
                case ServiceTags.ServiceGetAppraisalInInsightsTag:
                    return new AppraisalResponseObject()
                    {
                        IsSuccess = true,
                        Appraisal = JsonConvert.DeserializeObject<Appraisal>(responseString)
                    } as TResponse;

                // Soft locks arrive as an array of AppraisalSoftLock.
                case ServiceTags.ServiceGetSoftLockTag:
                    return new AppraisalSoftLockListResponseObject()
                    {
                        IsSuccess = true,
                        AppraisalSoftLockList = JsonConvert.DeserializeObject<List<AppraisalSoftLock>>(responseString)
                    } as TResponse;

                // This case alone catches parse failures. A body that is not "true" or "false"
                // leaves hasDeleted at the value the new object starts with, and IsSuccess stays
                // true.
                case ServiceTags.ServiceSoftLockValidateDeleteTag:
                    var temp = new SoftLockValidateDeleteResponseObject();

                    temp.IsSuccess = true;
                    try
                    {
                        temp.hasDeleted = Convert.ToBoolean(responseString);
                    }
                    catch
                    {

                    }
                    return temp as TResponse;

                // The country list uses lexicon entries, and a single country below is one lexicon
                // entry. States use their own State type.
                case ServiceTags.ServiceCountryListTag:
                    return new CountryListResponseObject()
                    {
                        IsSuccess = true,
                        LexiconList = JsonConvert.DeserializeObject<List<LexiconResponseObject>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceCountryTag:
                    return new CountryResponseObject()
                    {
                        IsSuccess = true,
                        Lexicon = JsonConvert.DeserializeObject<LexiconResponseObject>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceStateListTag:
                    return new StateListResponseObject()
                    {
                        IsSuccess = true,
                        States = JsonConvert.DeserializeObject<List<State>>(responseString)
                    } as TResponse;

                // Suppliers are deserialized as User objects, so a supplier has the same fields as
                // any user.
                case ServiceTags.ServiceAllSupplierTag:
                    return new AllSupplierResponseObject()
                    {
                        IsSuccess = true,
                        SupplierList = JsonConvert.DeserializeObject<List<User>>(responseString)
                    } as TResponse;

                // The offer list and the followed offers share one array shape. Submit and update
                // below only report success.
                case ServiceTags.ServiceSupplierOfferListTag:
                case ServiceTags.ServiceSupplierOfferFollowingTag:
                    return new SupplierOfferListResponseObject()
                    {
                        IsSuccess = true,
                        SupplierOfferList = JsonConvert.DeserializeObject<List<AppraisalSupplierOffer>>(responseString)
                    } as TResponse;

                case ServiceTags.ServiceSupplierOfferSubmitTag:
                case ServiceTags.ServiceSupplierOfferUpdateTag:
                    return new SupplierOfferResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;

                // The insight lookups for reports, types, statuses, date options and schedules
                // each expect an array of their own type.
                case ServiceTags.ServiceInsightsReportListTag:
                    return new InsightsReportListResponseObject()
                    {
                        IsSuccess = true,
                        ReportList = JsonConvert.DeserializeObject<List<InsightReport>>(responseString)
                    } as TResponse;

                case ServiceTags.ServiceInsightsTypeListTag:
                    return new InsightTypeListResponseObject()
                    {
                        IsSuccess = true,
                        TypeList = JsonConvert.DeserializeObject<List<InsightType>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceInsightsStatusListTag:
                    return new InsightStatusListResponseObject()
                    {
                        IsSuccess = true,
                        StatusList = JsonConvert.DeserializeObject<List<InsightStatus>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceInsightsDateOptionsTag:
                    return new InsightDateOptionsResponseObject()
                    {
                        IsSuccess = true,
                        DateOptionList = JsonConvert.DeserializeObject<List<InsightDateOption>>(responseString)
                    } as TResponse;

                case ServiceTags.ServiceReportSchedulesTag:
                    return new ReportSchedulesResponseObject()
                    {
                        IsSuccess = true,
                        ReportSchedules = JsonConvert.DeserializeObject<List<ReportSchedule>>(responseString)
                    } as TResponse;

                // Insights results are an array of AppraisalInsight. Sending insights only reports
                // success.
                case ServiceTags.ServiceInsightsTag:
                    return new RetrieveInsightsResponseObject()
                    {
                        IsSuccess = true,
                        Insights = JsonConvert.DeserializeObject<List<AppraisalInsight>>(responseString)
                    } as TResponse;
                case ServiceTags.ServiceSendInsightsTag:
                    return new SendInsightsResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;


                // Report content is an array of InsightReportContent rows.
                case ServiceTags.ServiceInsightsReportContentTag:
                    return new GetInsightReportResponseObject()
                    {
                        IsSuccess = true,
                        ReportContentList = JsonConvert.DeserializeObject<List<InsightReportContent>>(responseString)
                    } as TResponse;

                // VinLink makes and search results are separate array types, each wrapped in its
                // own response.
                case ServiceTags.ServiceVinLinkMakeTag:
                    return new VinLinkMakeResponseObject()
                    {
                        IsSuccess = true,
                        MakeList = JsonConvert.DeserializeObject<List<VinLinkMake>>(responseString)
                    } as TResponse;

                case ServiceTags.ServiceVinLinkSearchTag:
                    return new VinLinkSearchResponseObject()
                    {
                        IsSuccess = true,
                        VinLinkList = JsonConvert.DeserializeObject<List<VinLink>>(responseString)
                    } as TResponse;

                // Warranties arrive as an array of VehicleWarranty.
                case ServiceTags.ServiceVehicleWarrantyTag:
                    return new VehicleWarrantyResponseObject()
                    {
                        IsSuccess = true,
                        WarrantyList = JsonConvert.DeserializeObject<List<VehicleWarranty>>(responseString)
                    } as TResponse;


                // These settings tags return an array, which fills SettingList. The tags in the
                // next group fill SettingItem on the same response type, so callers must read the
                // property that matches the tag they sent.
                case ServiceTags.ServiceSettingsGetExternalLookupTag:
                case ServiceTags.ServiceSettingsGetPricingGuideSourceTag:
                case ServiceTags.ServiceSettingsGetGeneralSettingsTag:
                case ServiceTags.ServiceSettingsGetCountryAndStateTag:
                    return new GetSettingsResponseObject()
                    {
                        IsSuccess = true,
                        SettingList = JsonConvert.DeserializeObject<List<SettingItem>>(responseString)
                    } as TResponse;

                // Single-value settings tags, each returning one SettingItem object.
                case ServiceTags.ServiceSettingsGetDMSIntegrationTag:
                case ServiceTags.ServiceSettingsGetCacheDurationTag:
                case ServiceTags.ServiceSettingsGetStarPriceTag:
                case ServiceTags.ServiceSettingsGetOdometerUnitTag:
                case ServiceTags.ServiceSettingsGetCurrencySymbolTag:
                case ServiceTags.ServiceSettingsGetPPSRIntegrationTag:
                case ServiceTags.ServiceSettingsGetPPSRUserNameTag:
                case ServiceTags.ServiceSettingsGetPPSRPasswordTag:
                case ServiceTags.ServiceSettingsGetStarValueEffectsTradeValueTag:
                case ServiceTags.ServiceSettingsGetQuickGoOcrEnabledTag:
                    return new GetSettingsResponseObject()
                    {
                        IsSuccess = true,
                        SettingItem = JsonConvert.DeserializeObject<SettingItem>(responseString)
                    } as TResponse;

                // Retention days arrive as an array of strings, not as SettingItem objects.
                case ServiceTags.ServiceSettingsGetExpiryRetentionDaysTag:
                    return new ExpiryRetentionDaysResponseObject()
                    {
                        IsSuccess = true,
                        SettingList = JsonConvert.DeserializeObject<List<String>>(responseString)
                    } as TResponse;

                // All single-setting saves, including the notification and condition-setting
                // updates, only report success through one shared type.
                case ServiceTags.ServiceSettingsSaveExternalLookupTag:
                case ServiceTags.ServiceSettingsSavePricingGuideSourceTag:
                case ServiceTags.ServiceSettingsSaveStarPriceTag:
                case ServiceTags.ServiceSettingsSaveDMSIntegrationTag:
                case ServiceTags.ServiceSettingsSaveCacheDurationTag:
                case ServiceTags.ServiceSettingsSaveOdometerUnitTag:
                case ServiceTags.ServiceSettingsSaveCurrencySymbolTag:
                case ServiceTags.ServiceSettingsSavePPSRIntegrationTag:
                case ServiceTags.ServiceSettingsSavePPSRUserNameTag:
                case ServiceTags.ServiceSettingsSavePPSRPasswordTag:
                case ServiceTags.ServiceSettingsSaveStarValueEffectsTradeValueTag:
                case ServiceTags.ServiceSettingsSaveGeneralSettingsTag:
                case ServiceTags.ServiceSettingsSaveAppraiserNotificationTag:
                case ServiceTags.ServiceSettingsSaveValuerNotificationTag:
                case ServiceTags.ServiceSettingsSaveSupplierNotificationTag:
                case ServiceTags.ServiceSettingsSaveUserNotificationTag:
                case ServiceTags.ServiceVehicleExteriorConditionSettingUpdateTag:
                case ServiceTags.ServiceVehicleInteriorConditionSettingUpdateTag:
                    return new SaveSettingsResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;

                // Bulk saves report success through a separate type from single saves, though
                // neither reads the body.
                case ServiceTags.ServiceSettingsSaveAllExternalLookupTag:
                case ServiceTags.ServiceSettingsSaveAllPricingGuideSourceTag:
                    return new SaveAllSettingsResponseObject()
                    {
                        IsSuccess = true
                    } as TResponse;
                // Salespeople, appraisers, valuers and the general user list share the User array
                // shape.
                case ServiceTags.ServiceAllSalespeopleTag:
                case ServiceTags.ServiceAllAppraisersTag:
                case ServiceTags.ServiceAllValuersTag:
                case ServiceTags.ServiceUserListTag:
                    return new UserListResponseObject()
                    {
                        IsSuccess = true,
                        UserList = JsonConvert.DeserializeObject<List<User>>(responseString)
                    } as TResponse;

                // User and supplier create and update each return the saved User object.
                case ServiceTags.ServiceUserCreateTag:
                case ServiceTags.ServiceUserUpdateTag:
                case ServiceTags.ServiceSupplierCreateTag:
                case ServiceTags.ServiceSupplierUpdateTag:
                    return new UserResponseObject()
                    {
                        IsSuccess = true,
                        User = JsonConvert.DeserializeObject<User>(responseString)
                    } as TResponse;

                // Built by the base helper GetSimpleResponse without passing the body, so nothing
                // from the body is read.
                case ServiceTags.ServiceDealerConfigurationVerifyTag:
                    return GetSimpleResponse<VerifyDealerIdResponse>() as TResponse;

                // Fully qualified names keep these settings types apart from same-named types in
                // the imported namespaces.
                case ServiceTags.OdometerUnitListTag:
                    return new VehicleAppraisal.Share.Service.Response.Settings.OdometerUnitResponseObject()
                    {
                        IsSuccess = true,
                        OdometerUnitList = JsonConvert.DeserializeObject<List<VehicleAppraisal.Share.DomainModel.Settings.OdometerUnit>>(responseString)
                    } as TResponse;

                // Sending an appraisal PDF and sending a car history report share the simple
                // SendPdfResponseObject result.
                case ServiceTags.ServiceAppraisalSendPdfTag:
                case ServiceTags.ServiceSendCarHistoryReportTag:
                    return GetSimpleResponse<SendPdfResponseObject>() as TResponse;

                // bool.Parse accepts "true" or "false" in any letter case, throws FormatException
                // for other text and throws ArgumentNullException for null. Both are uncaught
                // here.
                case ServiceTags.ServiceVerifyDealerAccessTag:
                    return new VerifyDealerAccessResponseObject()
                    {
                        IsSuccess = true,
                        IsValidAccess = bool.Parse(responseString)
                    } as TResponse;

                // Filter options for insights arrive as an array of InsightFilterOption.
                case ServiceTags.ServiceGetFilterInsightsTag:
                    return new FilterDataResponseObject()
                    {
                        IsSuccess = true,
                        FilterOptionList = JsonConvert.DeserializeObject<List<InsightFilterOption>>(responseString)
                    } as TResponse;

                // The body is a JSON string literal, not an object. Deserializing to string strips
                // the quotes, so a body of "\"value\"" gives value, which is stored as the
                // SettingValue of a new SettingItem.
                case ServiceTags.ServiceGetGoogleVisionConfigTag:
                    return new GetSettingsResponseObject()
                    {
                        IsSuccess = true,
                        SettingItem = new SettingItem
                        {
                            SettingValue = JsonConvert.DeserializeObject<string>(responseString),
                        }
                    } as TResponse;

                // The body maps straight onto the response type. The ?? fallback covers an empty
                // or "null" body, for which Json.NET returns null, so the caller still gets a
                // successful, empty result.
                case ServiceTags.ServiceGetGoogleVisionTextDetectionTag:
                    var deserializeResult = JsonConvert.DeserializeObject<GoogleVisionTextDetectionResponseObject>(responseString) ?? new GoogleVisionTextDetectionResponseObject();
                    deserializeResult.IsSuccess = true;

                    return deserializeResult as TResponse;

                // Unlisted tags are left to the base implementation, whose behaviour decides the
                // result for them.
                default:
                    return base.ParseResponse<TResponse>(tag, responseString);
            }

        }


    }
}
