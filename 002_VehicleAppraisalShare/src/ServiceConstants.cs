/*
 * Holds every web-service endpoint the app calls, plus the string tags that go with each request.
 * Each URL member is a computed property that rebuilds its string from the mutable ServiceDomain
 * field every time it is read. It goes through ServiceBaseUrl (domain plus /api) or a nested base
 * such as ServiceVehiclesUrl, ServiceAppraisalsUrl or ServiceSettingsBaseUrl, so assigning a new
 * ServiceDomain at runtime moves every endpoint at once. Tags are compile-time constants and are
 * linked to URLs only by naming. The Google Vision members derive language hints, an API key and a
 * request URL from a JSON string stored at runtime, so that string must be assigned before they
 * are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// A static class that is never instantiated. Its only runtime state is three settable statics
    /// (ServiceDomain, GoogleVisionCloudJsonConfig and QuickGoOcrEnabled), which every caller in
    /// the process shares.
    /// </summary>
    public static class ServiceConstants
    {
        /// <summary>
        /// These host roots have no trailing slash. That is the form ServiceDomain must keep,
        /// because every builder below appends a path that already starts with a slash; a trailing
        /// slash here would produce a double slash in every URL.
        /// </summary>
        public const string LocalServerDomain = "http://192.168.3.41/AppraisalApp"; // Local Server on 41

        public const string HCMServerDomain = "http://192.168.3.222/AppraisalAppDev"; // Local Server on 222 (DEV)

        /// <summary>
        /// Holds the same string that ServiceDomain is initialised with at the end of the class.
        /// </summary>
        public const string GaiaServerDomain = "http://appraisal.example/DealerAppraisal";

        /// <summary>
        /// Being const, these two numbers and all the Tag strings are copied into calling
        /// assemblies at compile time, so changing one needs those callers rebuilt before the new
        /// value takes effect.
        /// </summary>
        public const int PagingLimit = 25;
        public const int PagingLimitInPage = 99;

        #region Login

        /// <summary>
        /// Private root for almost every endpoint. If ServiceDomain is "D", this yields "D/api",
        /// and ServiceCompaniesUrl below becomes "D/api/Companies". It is a property, not a field,
        /// so it sees the current ServiceDomain on each read.
        /// </summary>
        private static string ServiceBaseUrl => $"{ServiceDomain}/api";

        /// <summary>
        /// The token endpoint sits directly under the domain, outside /api, so it does not go
        /// through ServiceBaseUrl.
        /// </summary>
        public static string ServiceLoginUrl => $"{ServiceDomain}/token";

        /// <summary>
        /// Reports use the bare domain, with no /api segment or path added.
        /// </summary>
        public static string ServiceReportUrl => ServiceDomain;

        /// <summary>
        /// Tags are plain constant strings, usually equal to their own member name, though several
        /// differ (see the exterior and interior condition tags). Code that matches on a tag must
        /// use the constant, not a string typed from the member name.
        /// </summary>
        public const string ServiceLoginTag = "ServiceLoginTag";
        public const string ServiceServiceRefreshTokenTag = "ServiceServiceRefreshTokenTag";

        /// <summary>
        /// Resolves to the same address as ServiceGetUserInfoUrl below, so only the tag separates a
        /// key-validation call from a user-info call.
        /// </summary>
        public static string ServiceValidateKeyUrl => $"{ServiceBaseUrl}/Account/UserInfo";

        public const string ServiceValidateKeyTag = "ServiceValidateKeyTag";

        /// <summary>
        /// Same path as ServiceValidateKeyUrl; the two are paired with different tags.
        /// </summary>
        public static string ServiceGetUserInfoUrl => $"{ServiceBaseUrl}/Account/UserInfo";

        public const string ServiceGetUserInfoTag = "ServiceGetUserInfoTag";

        public static string ServiceApplicationOptionUrl => $"{ServiceBaseUrl}/ApplicationOption";

        public const string ServiceApplicationOptionTag = "ServiceApplicationOptionTag";

        /// <summary>
        /// The three password endpoints all share the /api/Account prefix, which is written out in
        /// each rather than built from a shared base.
        /// </summary>
        public static string ServiceForgotPasswordUrl => $"{ServiceBaseUrl}/Account/ForgotPassword";

        public const string ServiceForgotPasswordTag = "ServiceForgotPasswordTag";

        public static string ServiceResetPasswordUrl => $"{ServiceBaseUrl}/Account/ResetPassword";

        public const string ServiceResetPasswordTag = "ServiceResetPasswordTag";

        public static string ServiceChangePasswordUrl => $"{ServiceBaseUrl}/Account/ChangePassword";
        public const string ServiceChangePasswordTag = "ServiceChangePasswordTag";

        #endregion




        /// <summary>
        /// Collection root for companies. The company, organisation and customer tags that follow
        /// have no URL of their own here.
        /// </summary>
        public static string ServiceCompaniesUrl => $"{ServiceBaseUrl}/Companies";

        public static string ServiceCustomersUrl => $"{ServiceBaseUrl}/Customers";

        /// <summary>
        /// Vehicles collection root. ServiceVehicleWarrantyUrl and the dealer-report URLs nest
        /// under it, so renaming this path moves them too.
        /// </summary>
        public static string ServiceVehiclesUrl => $"{ServiceBaseUrl}/Vehicles";





        /// <summary>
        /// This block of tags has no URLs beside it in this class; the Companies, Customers and
        /// Vehicles roots above are the only endpoints defined for these areas.
        /// </summary>
        public const string ServiceCompaniesTag = "ServiceCompaniesTag";

        public const string ServiceOrganizationListTag = "ServiceOrganizationListTag";

        public const string ServiceCustomerListTag = "ServiceCustomerListTag";

        public const string ServiceCustomerTag = "ServiceCustomerTag";
        public const string ServiceCustomerCreateTag = "ServiceCustomerCreateTag";
        public const string ServiceCustomerUpdateTag = "ServiceCustomerUpdateTag";
        public const string ServiceOrganizationCreateTag = "ServiceOrganizationCreateTag";

        public const string ServiceSearchCustomerTag = "ServiceSearchCustomerTag";

        public const string ServiceRecentCustomerTag = "ServiceRecentCustomerTag";

        /// <summary>
        /// The vehicle list, create and update tags sit under the one ServiceVehiclesUrl root.
        /// </summary>
        public const string ServiceVehiclesTag = "ServiceVehiclesTag";
        public const string ServiceVehicleCreateTag = "ServiceVehicleCreateTag";
        public const string ServiceVehicleUpdateTag = "ServiceVehicleUpdateTag";

        /// <summary>
        /// Make, body style and type lookups are separate resources directly under /api, not under
        /// Vehicles.
        /// </summary>
        public static string ServiceVehicleMakeUrl => $"{ServiceBaseUrl}/Make";
        public const string ServiceVehicleMakeTag = "ServiceVehicleMakeTag";

        /// <summary>
        /// Nested under ServiceVehiclesUrl: for domain "D" this gives "D/api/Vehicles/warrantcode".
        /// </summary>
        public static string ServiceVehicleWarrantyUrl => $"{ServiceVehiclesUrl}/warrantcode";
        public const string ServiceVehicleWarrantyTag = "ServiceVehicleWarrantyTag";

        public static string ServiceVehicleBodyStyleUrl => $"{ServiceBaseUrl}/VehicleBodyStyle";
        public const string ServiceVehicleBodyStyleTag = "ServiceVehicleBodyStyleTag";

        public static string ServiceVehicleTypeUrl => $"{ServiceBaseUrl}/VehicleType";
        public const string ServiceVehicleTypeTag = "ServiceVehicleTypeTag";

        public static string ServiceVehicleExteriorConditionUrl => $"{ServiceBaseUrl}/VehicleExteriorCondition";
        /// <summary>
        /// The stored value is "ServiceExteriorConditionTag", not the member's own name.
        /// </summary>
        public const string ServiceVehicleExteriorConditionTag = "ServiceExteriorConditionTag";


        /// <summary>
        /// The default-setting endpoint is spelled out from ServiceBaseUrl rather than built on
        /// ServiceVehicleExteriorConditionUrl, so a change to the condition path must be made in
        /// both.
        /// </summary>
        public static string ServiceVehicleExteriorConditionDefaultSettingUrl => $"{ServiceBaseUrl}/VehicleExteriorCondition/DefaultSetting";
        /// <summary>
        /// Paired with the default-setting URL; the value again drops the "Vehicle" word found in
        /// the member name.
        /// </summary>
        public const string ServiceVehicleExteriorConditionSettingUpdateTag = "ServiceExteriorConditionSettingUpdateTag";

        /// <summary>
        /// The resource name is plural (VehicleExteriorBodyStyles), unlike the singular
        /// VehicleBodyStyle lookup above.
        /// </summary>
        public static string ServiceVehicleExteriorBodyStyleUrl => $"{ServiceBaseUrl}/VehicleExteriorBodyStyles";
        public const string ServiceVehicleExteriorBodyStyleTag = "ServiceExteriorBodyStyleTag";

        public static string ServiceVehicleInteriorConditionUrl => $"{ServiceBaseUrl}/VehicleInteriorCondition";
        /// <summary>
        /// Like the exterior tag, the value is "ServiceInteriorConditionTag", without "Vehicle".
        /// </summary>
        public const string ServiceVehicleInteriorConditionTag = "ServiceInteriorConditionTag";


        /// <summary>
        /// Built from ServiceBaseUrl with the full path repeated, not from
        /// ServiceVehicleInteriorConditionUrl.
        /// </summary>
        public static string ServiceVehicleInteriorConditionDefaultSettingUrl => $"{ServiceBaseUrl}/VehicleInteriorCondition/DefaultSetting";
        public const string ServiceVehicleInteriorConditionSettingUpdateTag = "ServiceInteriorConditionSettingUpdateTag";


        /// <summary>
        /// Seat-count lookup, also a flat resource under /api.
        /// </summary>
        public static string ServiceVehicleInteriorNoOfSeatsUrl => $"{ServiceBaseUrl}/VehicleInteriorNoOfSeats";
        public const string ServiceVehicleInteriorNoOfSeatsTag = "ServiceVehicleInteriorNoOfSeatsTag";


        /// <summary>
        /// One inclusion URL serves three tags (list, add, update); the tag is what separates the
        /// operations.
        /// </summary>
        public static string ServiceVehicleInclusionUrl => $"{ServiceBaseUrl}/VehicleInclusions";
        public const string ServiceVehicleInclusionTag = "ServiceVehicleInclusionTag";

        public const string ServiceVehicleInclusionAddTag = "ServiceVehicleInclusionAddTag";

        public const string ServiceVehicleInclusionUpdateTag = "ServiceVehicleInclusionUpdateTag";

        /// <summary>
        /// The shaded-outline style has one URL shared by a read tag and an update tag.
        /// </summary>
        public static string ServiceVehicleShadedOutlineStyleUrl => $"{ServiceBaseUrl}/VehicleShadedOutlineStyle";
        public const string ServiceVehicleShadedOutlineStyleTag = "ServiceVehicleShadedOutlineStyleTag";

        public const string ServiceVehicleShadedOutlineStyleUpdateTag = "ServiceVehicleShadedOutlineStyleUpdateTag";

        /// <summary>
        /// The tyre category and tyre condition resources are siblings under /api; the condition
        /// URL does not carry the Vehicle prefix.
        /// </summary>
        public static string ServiceVehicleTyreCategoryUrl => $"{ServiceBaseUrl}/VehicleTyreCategory";

        public const string ServiceVehicleTyreCategoryTag = "ServiceVehicleTyreCategoryTag";

        /// <summary>
        /// Here the tag name adds "Get", while the URL name does not.
        /// </summary>
        public static string ServiceTyreConditionsUrl => $"{ServiceBaseUrl}/TyreConditions";
        public const string ServiceGetTyreConditionsTag = "ServiceGetTyreConditionsTag";










        /// <summary>
        /// The vehicle search tags, including search by VIN, have no URLs defined beside them.
        /// </summary>
        public const string ServiceSearchVehicleTag = "ServiceSearchVehicleTag";
        public const string ServiceSearchVehiclesByVinTag = "ServiceSearchVehiclesByVinTag";

        public const string ServiceRecentVehicleTag = "ServiceRecentVehicleTag";




        #region PrintCarReport

        /// <summary>
        /// The local and standard dealer report URLs differ only in the final segment, and both sit
        /// under ServiceVehiclesUrl, e.g. "D/api/Vehicles/DealerAutoReport".
        /// </summary>
        public static string ServiceGetLocalDealerAutoReportUrl => $"{ServiceVehiclesUrl}/LocalDealerAutoReport";

        public static string ServiceGetDealerAutoReportUrl => $"{ServiceVehiclesUrl}/DealerAutoReport";

        /// <summary>
        /// Also nested under Vehicles. Its tag is declared just below the two report tags.
        /// </summary>
        public static string ServiceSendCarHistoryReportUrl => $"{ServiceVehiclesUrl}/SendCarHistoryReport";

        public const string ServiceGetLocalDealerAutoReportTag = "ServiceGetLocalDealerAutoReportTag";
        public const string ServiceGetDealerAutoReportTag = "ServiceGetDealerAutoReportTag";

        public const string ServiceSendCarHistoryReportTag = "ServiceSendCarHistoryReportTag";

        #endregion


        /// <summary>
        /// The Redbook pricing-guide root. Five tags (plain, More, DirectSearch, ByCode and the
        /// MotorWeb search) all sit beside this single URL.
        /// </summary>
        public static string ServiceRedbookUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook";
        public const string ServiceRedbookTag = "ServiceRedbookTag";
        public const string ServiceRedbookMoreTag = "ServiceRedbookMoreTag";
        public const string ServiceRedBookDirectSearchTag = "ServiceRedBookDirectSearchTag";
        public const string ServiceRedbookByCodeTag = "ServiceRedbookByCodeTag";
        /// <summary>
        /// The member name spells "MotorWeb", but the stored value spells "Motorweb" with a
        /// lowercase w.
        /// </summary>
        public const string ServiceMotorWebSearchTag = "ServiceMotorwebSearchTag";

        /// <summary>
        /// The Redbook drill-down lookups (makes, years, families, badges, series, bodies, engines,
        /// transmissions) each repeat the full literal path instead of building on
        /// ServiceRedbookUrl. Moving the Redbook root means editing every one of them.
        /// </summary>
        public static string ServiceRedbookMakesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Makes";
        public const string ServiceRedbookMakesTag = "ServiceRedbookMakesTag";

        /// <summary>
        /// Sits between the Redbook URLs but is named as an appraisal search; no URL of its own is
        /// defined with it.
        /// </summary>
        public const string ServiceSearchAppraisalYearsTag = "ServiceSearchAppraisalYearsTag";

        public static string ServiceRedbookYearsUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Years";
        public const string ServiceRedbookYearsTag = "ServiceRedbookYearsTag";

        /// <summary>
        /// Another appraisal-search tag placed among the Redbook drill-down members, with no URL
        /// paired to it.
        /// </summary>
        public const string ServiceSearchAppraisalFamiliesTag = "ServiceSearchAppraisalFamiliesTag";

        public static string ServiceRedbookFamiliesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Families";
        public const string ServiceRedbookFamiliesTag = "ServiceRedbookFamiliesTag";

        public static string ServiceRedbookBadgesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Badges";
        public const string ServiceRedbookBadgesTag = "ServiceRedbookBadgesTag";

        public static string ServiceRedbookSeriesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Series";
        public const string ServiceRedbookSeriesTag = "ServiceRedbookSeriesTag";

        public static string ServiceRedbookBodiesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Bodies";
        public const string ServiceRedbookBodiesTag = "ServiceRedbookBodiesTag";

        public static string ServiceRedbookEnginesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Engines";
        public const string ServiceRedbookEnginesTag = "ServiceRedbookEnginesTag";

        public static string ServiceRedbookTransmissionsUrl => $"{ServiceBaseUrl}/ModelPricingGuides/Redbook/Transmissions";
        public const string ServiceRedbookTransmissionsTag = "ServiceRedbookTransmissionsTag";

        /// <summary>
        /// GlassGuide mirrors the Redbook set, with a "More" tag on the root and the same
        /// drill-down pattern. It uses Variants where Redbook uses Badges.
        /// </summary>
        public static string ServiceGlassGuideUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide";
        public const string ServiceGlassGuideTag = "ServiceGlassGuideTag";
        /// <summary>
        /// Shares ServiceGlassGuideUrl with the plain GlassGuide tag.
        /// </summary>
        public const string ServiceGlassGuideMoreTag = "ServiceGlassGuideMoreTag";

        public static string ServiceGlassGuideMakesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Makes";
        public const string ServiceGlassGuideMakesTag = "ServiceGlassGuideMakesTag";

        public static string ServiceGlassGuideYearsUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Years";
        public const string ServiceGlassGuideYearsTag = "ServiceGlassGuideYearsTag";

        public static string ServiceGlassGuideFamiliesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Families";
        public const string ServiceGlassGuideFamiliesTag = "ServiceGlassGuideFamiliesTag";

        /// <summary>
        /// Variants exists only for GlassGuide; the Redbook set uses Badges at this level instead.
        /// </summary>
        public static string ServiceGlassGuideVariantsUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Variants";
        public const string ServiceGlassGuideVariantsTag = "ServiceGlassGuideVariantsTag";

        public static string ServiceGlassGuideSeriesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Series";
        public const string ServiceGlassGuideSeriesTag = "ServiceGlassGuideSeriesTag";

        public static string ServiceGlassGuideBodiesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Bodies";
        public const string ServiceGlassGuideBodiesTag = "ServiceGlassGuideBodiesTag";

        public static string ServiceGlassGuideEnginesUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Engines";
        public const string ServiceGlassGuideEnginesTag = "ServiceGlassGuideEnginesTag";

        public static string ServiceGlassGuideTransmissionsUrl => $"{ServiceBaseUrl}/ModelPricingGuides/GlassGuide/Transmissions";
        public const string ServiceGlassGuideTransmissionsTag = "ServiceGlassGuideTransmissionsTag";

        /// <summary>
        /// The VinLink makes list is nested under the VinLinkModels search root, but is written out
        /// in full rather than built on ServiceVinLinkSearchUrl.
        /// </summary>
        public static string ServiceVinLinkMakeUrl => $"{ServiceBaseUrl}/VinLinkModels/Makes";
        public const string ServiceVinLinkMakeTag = "ServiceVinLinkMakeTag";

        public static string ServiceVinLinkSearchUrl => $"{ServiceBaseUrl}/VinLinkModels";
        public const string ServiceVinLinkSearchTag = "ServiceVinLinkSearchTag";



        /// <summary>
        /// Condition and type lookups from here to the floormat entry each pair one flat /api
        /// resource with one tag.
        /// </summary>
        public static string ServiceParcelShelfUrl => $"{ServiceBaseUrl}/VehicleParcelShelfCondition";
        public const string ServiceParcelShelfTag = "ServiceParcelShelfTag";

        /// <summary>
        /// The fuel type tag has no URL alongside it.
        /// </summary>
        public const string ServiceFuelTypeTag = "ServiceFuelTypeTag";

        public static string ServiceUpholsteryTypeUrl => $"{ServiceBaseUrl}/VehicleUpholsteryType";
        public const string ServiceUpholsteryTypeTag = "ServiceUpholsteryTypeTag";

        public static string ServiceOverallConditionUrl => $"{ServiceBaseUrl}/VehicleOverallCondition";
        public const string ServiceOverallConditionTag = "ServiceOverallConditionTag";

        public static string ServiceWeatherConditionUrl => $"{ServiceBaseUrl}/VehicleWeatherCondition";
        public const string ServiceWeatherConditionTag = "ServiceWeatherConditionTag";

        public static string ServiceVehicleConditionUrl => $"{ServiceBaseUrl}/VehicleCondition";
        public const string ServiceVehicleConditionTag = "ServiceVehicleConditionTag";

        public static string ServiceFloormatConditionUrl => $"{ServiceBaseUrl}/VehicleFloormatCondition";
        public const string ServiceFloormatConditionTag = "ServiceFloormatConditionTag";

        /// <summary>
        /// The option type URL is shared by the list, create and update tags. The list tag's value
        /// is "ServiceOptionTypeListTag", which does not match the member name.
        /// </summary>
        public static string ServiceOptionTypeListUrl => $"{ServiceBaseUrl}/VehicleOptionType";
        public const string ServiceVehicleOptionTypeTag = "ServiceOptionTypeListTag";


        public const string ServiceVehicleOptionTypeCreateTag = "ServiceVehicleOptionTypeCreateTag";

        public const string ServiceVehicleOptionTypeUpdateTag = "ServiceVehicleOptionTypeUpdateTag";

        public static string ServiceOptionTypeCategoryListUrl => $"{ServiceBaseUrl}/VehicleOptionTypeCategory";
        /// <summary>
        /// The member name and its value both use the spelling "Catetory" as it stands. The value
        /// is "ServiceOptionTypeCatetoryListTag", not the member name.
        /// </summary>
        public const string ServiceVehicleOptionTypeCatetoryTag = "ServiceOptionTypeCatetoryListTag";

        /// <summary>
        /// Service history is a flat collection under /api.
        /// </summary>
        public static string ServiceHistoryUrl => $"{ServiceBaseUrl}/ServiceHistories";
        public const string ServiceHistoryTag = "ServiceHistoryTag";

        public static string ServiceLocationsUrl => $"{ServiceBaseUrl}/Locations";
        public const string ServiceLocationsTag = "ServiceLocationsTag";

        /// <summary>
        /// The country list tag and the country tag both relate to ServiceCountryUrl.
        /// </summary>
        public const string ServiceCountryListTag = "ServiceCountryListTag";
        public static string ServiceCountryUrl => $"{ServiceBaseUrl}/Country";
        /// <summary>
        /// Nested on ServiceCountryUrl, so for domain "D" it is "D/api/Country/GetDefaultCountry".
        /// </summary>
        public static string ServiceDefaultCountryUrl => $"{ServiceCountryUrl}/GetDefaultCountry";
        public const string ServiceCountryTag = "ServiceCountryTag";

        /// <summary>
        /// SuburbPostCode is used here only as the parent of the state lookup.
        /// </summary>
        public static string ServiceSuburbPostCodeUrl => $"{ServiceBaseUrl}/SuburbPostCode";
        public const string ServiceStateListTag = "ServiceStateListTag";

        /// <summary>
        /// The state list is fetched through the suburb/postcode resource, not the country
        /// resource: "D/api/SuburbPostCode/GetStateByCountry".
        /// </summary>
        public static string ServiceStateListUrl => $"{ServiceSuburbPostCodeUrl}/GetStateByCountry";


        /// <summary>
        /// Appraisals root. The four action URLs below nest under it, so renaming this segment
        /// moves all of them.
        /// </summary>
        public static string ServiceAppraisalsUrl => $"{ServiceBaseUrl}/Appraisals";

        /// <summary>
        /// An appraisal-level validation action, paired with ServiceAppraisalForValuerTag further
        /// down.
        /// </summary>
        public static string ServiceAppraisalForValuerUrl => $"{ServiceAppraisalsUrl}/ValidateAppraisalValuer";

        /// <summary>
        /// Paired with ServiceAppraisalValidateInProgressTag, which is declared below among the
        /// appraisal tags.
        /// </summary>
        public static string ServiceAppraisalValidateInProgressUrl => $"{ServiceAppraisalsUrl}/ValidateVehicleInProgress";

        public static string ServiceAppraisalGetByRegoOrVinUrl => $"{ServiceAppraisalsUrl}/GetByRegoOrVin";

        /// <summary>
        /// This is the only appraisal search URL in the class that names its criteria in the path;
        /// its tag follows directly.
        /// </summary>
        public static string ServiceAppraisalGetByMakeFamilyUrl => $"{ServiceAppraisalsUrl}/GetByMakeFamily";

        public const string ServiceSearchAppraisalByMakeFamilyTag = "ServiceSearchAppraisalByMakeFamilyTag";

        public const string ServiceAppraisalHistoryTag = "ServiceAppraisalHistoryTag";

        /// <summary>
        /// The appraisal list tags (all, scanned, updated, search, recent, pending) have no
        /// separate URLs here.
        /// </summary>
        public const string ServiceGetAppraisalsTag = "ServiceGetAppraisalsTag";
        public const string ServiceGetScannedAppraisalsTag = "ServiceGetScannedAppraisalsTag";
        public const string ServiceGetUpdatedAppraisalsTag = "ServiceGetUpdatedAppraisalsTag";

        public const string ServiceGetSearchAppraisalsTag = "ServiceGetSearchAppraisalsTag";

        public const string ServiceGetRecentAppraisalsTag = "ServiceGetRecentAppraisalsTag";

        public const string ServiceGetPendingAppraisalsTag = "ServiceGetPendingAppraisalsTag";

        /// <summary>
        /// Creating and updating appraisals, and creating their images, are told apart only by tag
        /// in this class.
        /// </summary>
        public const string ServiceAppraisalCreateTag = "ServiceAppraisalCreateTag";
        public const string ServiceAppraisalUpdateTag = "ServiceAppraisalUpdateTag";

        public const string ServiceAppraisalImagesCreateTag = "ServiceAppraisalImagesCreateTag";

        public const string ServiceAppraisalSearchTag = "ServiceAppraisalSearchTag";
        public const string ServiceAppraisalSearchRecentTag = "ServiceAppraisalSearchRecentTag";

        /// <summary>
        /// The print and send PDF tags have no URLs of their own here.
        /// </summary>
        public const string ServiceAppraisalPrintPdfTag = "ServiceAppraisalPrintPdfTag";

        public const string ServiceAppraisalSendPdfTag = "ServiceAppraisalSendPdfTag";


        public const string ServiceAppraisalValidateInProgressTag = "ServiceAppraisalValidateInProgressTag";

        public const string ServiceAppraisalForValuerTag = "ServiceAppraisalForValuerTag";

        public const string ServiceAppraisalSearchPendingTag = "ServiceAppraisalSearchPendingTag";

        /// <summary>
        /// SoftLocks root. Only the validate-delete action nests under it. The get, create and
        /// delete tags have no URLs of their own here.
        /// </summary>
        public static string ServiceSoftLocksUrl => $"{ServiceBaseUrl}/SoftLocks";

        /// <summary>
        /// Resolves to "D/api/SoftLocks/ValidateDeleteSoftLock" for domain "D".
        /// </summary>
        public static string ServiceSoftLockValidateDeleteUrl => $"{ServiceSoftLocksUrl}/ValidateDeleteSoftLock";

        public const string ServiceSoftLockTag = "ServiceSoftLockTag";

        public const string ServiceGetSoftLockTag = "ServiceGetSoftLockTag";

        public const string ServiceSoftLockCreateTag = "ServiceSoftLockCreateTag";

        public const string ServiceDeleteSoftLockTag = "ServiceDeleteSoftLockTag";

        public const string ServiceSoftLockValidateDeleteTag = "ServiceSoftLockValidateDeleteTag";

        /// <summary>
        /// The DMS search and recent tags for appraisals, vehicles and customers have no URLs here.
        /// </summary>
        public const string ServiceDMSAppraisalSearchTag = "ServiceDMSAppraisalSearchTag";
        public const string ServiceDMSAppraisalRecentTag = "ServiceDMSAppraisalRecentTag";

        public const string ServiceDMSVehicleSearchTag = "ServiceDMSVehicleSearchTag";
        public const string ServiceDMSVehicleRecentTag = "ServiceDMSVehicleRecentTag";


        public const string ServiceDMSCustomerSearchTag = "ServiceDMSCustomerSearchTag";
        public const string ServiceDMSCustomerRecentTag = "ServiceDMSCustomerRecentTag";


        /// <summary>
        /// The four role lists share the /api/Users prefix with ServiceUserConfigUrl, and differ
        /// only in the last segment.
        /// </summary>
        public static string ServiceAllSalespeopleUrl => $"{ServiceBaseUrl}/Users/Salespeople";
        public static string ServiceAllAppraisersUrl => $"{ServiceBaseUrl}/Users/Appraisers";
        public static string ServiceAllValuersUrl => $"{ServiceBaseUrl}/Users/Valuers";
        /// <summary>
        /// The member name is singular, while the path segment is Suppliers.
        /// </summary>
        public static string ServiceAllSupplierUrl => $"{ServiceBaseUrl}/Users/Suppliers";

        public const string ServiceAllSalespeopleTag = "ServiceAllSalespeopleTag";

        public const string ServiceAllAppraisersTag = "ServiceAllAppraisersTag";
        
        public const string ServiceAllValuersTag = "ServiceAllValuersTag";
        
        public const string ServiceAllSupplierTag = "ServiceAllSupplierTag";

        /// <summary>
        /// One supplier-offer URL sits beside the list, following, submit and update tags.
        /// </summary>
        public static string ServiceSupplierOfferListUrl => $"{ServiceBaseUrl}/SupplierOffers";

        public const string ServiceSupplierOfferListTag = "ServiceSupplierOfferListTag";

        public const string ServiceSupplierOfferFollowingTag = "ServiceSupplierOfferFollowingTag";

        public const string ServiceSupplierOfferSubmitTag = "ServiceSupplierOfferSubmitTag";

        public const string ServiceSupplierOfferUpdateTag = "ServiceSupplierOfferUpdateTag";

        /// <summary>
        /// All insight endpoints are written out with the full VehicleAppraisalInsight prefix
        /// rather than a shared base, so a change to that segment must be repeated in each.
        /// </summary>
        public static string ServiceInsightsReportListUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/AppraisalReports";

        public static string ServiceReportSchedulesUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/Schedules";

        public static string ServiceInsightsTypeListUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/Types";

        public static string ServiceInsightsStatusListUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/Statuses";

        public static string ServiceInsightsDateOptionsUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/DateOptions";

        /// <summary>
        /// This one returns content for a single report; its tag is ServiceInsightsReportContentTag
        /// below.
        /// </summary>
        public static string ServiceInsightsReportContentUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/GetReportContent";

        public static string ServiceInsightsUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/Insights";

        public static string ServiceSendInsightsUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/SendInsights";

        /// <summary>
        /// The filter-data endpoint; it is paired with ServiceGetFilterInsightsTag.
        /// </summary>
        public static string ServiceGetFilterInsightsUrl => $"{ServiceBaseUrl}/VehicleAppraisalInsight/GetFilterData";

        public const string ServiceInsightsReportListTag = "ServiceInsightsReportListTag";

        public const string ServiceReportSchedulesTag = "ServiceReportSchedulesTag";

        public const string ServiceInsightsTypeListTag = "ServiceInsightsTypeListTag";

        public const string ServiceInsightsStatusListTag = "ServiceInsightsStatusListTag";

        public const string ServiceInsightsDateOptionsTag = "ServiceInsightsDateOptionsTag";

        public const string ServiceInsightsReportContentTag = "ServiceInsightsReportContentTag";

        public const string ServiceInsightsTag = "ServiceInsightsTag";

        public const string ServiceSendInsightsTag = "ServiceSendInsightsTag";

        public const string ServiceGetFilterInsightsTag = "ServiceGetFilterInsightsTag";

        /// <summary>
        /// An insights-related tag with no URL defined beside it.
        /// </summary>
        public const string ServiceGetAppraisalInInsightsTag = "ServiceGetAppraisalInInsightsTag";

        #region Settings
        /// <summary>
        /// Private base for company settings ("D/api/CompanySettings"). Most settings come as a
        /// Get/Save URL pair named after the action appended to this base.
        /// </summary>
        private static string ServiceSettingsBaseUrl => $"{ServiceBaseUrl}/CompanySettings";
        public static string ServiceSettingsGetExternalLookupUrl => $"{ServiceSettingsBaseUrl}/GetExternalLookup";

        /// <summary>
        /// The stored value drops the "Settings" word that is in the member name; several settings
        /// tags below do the same.
        /// </summary>
        public const string ServiceSettingsGetExternalLookupTag = "ServiceGetExternalLookupTag";

        public static string ServiceSettingsSaveAllExternalLookupUrl => $"{ServiceSettingsBaseUrl}/SaveAllExternalLookup";

        /// <summary>
        /// There is a single-save tag and a save-all tag, but the only save URL is
        /// SaveAllExternalLookup.
        /// </summary>
        public const string ServiceSettingsSaveExternalLookupTag = "ServiceSaveExternalLookupTag";
        public const string ServiceSettingsSaveAllExternalLookupTag = "ServiceSaveAllExternalLookupTag";

        public static string ServiceSettingsGetPricingGuideSourceUrl => $"{ServiceSettingsBaseUrl}/GetPricingGuideSource";

        public const string ServiceSettingsGetPricingGuideSourceTag = "ServiceGetPricingGuideSourceTag";

        public static string ServiceSettingsSaveAllPricingGuideSourceUrl => $"{ServiceSettingsBaseUrl}/SaveAllPricingGuideSource";

        /// <summary>
        /// As with external lookups, the single and save-all tags sit beside the one SaveAll URL.
        /// </summary>
        public const string ServiceSettingsSavePricingGuideSourceTag = "ServiceSavePricingGuideSourceTag";

        public const string ServiceSettingsSaveAllPricingGuideSourceTag = "ServiceSaveAllPricingGuideSourceTag";

        /// <summary>
        /// The tag is declared before its URL, and its value drops "Settings".
        /// </summary>
        public const string ServiceSettingsGetStarPriceTag = "ServiceGetStarPriceTag";

        public static string ServiceSettingsGetStarPriceUrl => $"{ServiceSettingsBaseUrl}/GetStarPrice";
        public static string ServiceSettingsSaveStarPriceUrl => $"{ServiceSettingsBaseUrl}/SaveStarPrice";

        public const string ServiceSettingsSaveStarPriceTag = "ServiceSaveStarPriceTag";

        /// <summary>
        /// Get/Save pair for the cache duration setting, paired with the two tags just below.
        /// </summary>
        public static string ServiceSettingsGetCacheDurationUrl => $"{ServiceSettingsBaseUrl}/GetCacheDuration";
        public static string ServiceSettingsSaveCacheDurationUrl => $"{ServiceSettingsBaseUrl}/SaveCacheDuration";

        public const string ServiceSettingsGetCacheDurationTag = "ServiceGetCacheDurationTag";

        public const string ServiceSettingsSaveCacheDurationTag = "ServiceSaveCacheDurationTag";







        /// <summary>
        /// Get/Save pair for the DMS integration setting.
        /// </summary>
        public static string ServiceSettingsGetDMSIntegrationUrl => $"{ServiceSettingsBaseUrl}/GetDMSIntegration";
        public static string ServiceSettingsSaveDMSIntegrationUrl => $"{ServiceSettingsBaseUrl}/SaveDMSIntegration";


        public const string ServiceSettingsGetDMSIntegrationTag = "ServiceGetDMSIntegrationTag";

        public const string ServiceSettingsSaveDMSIntegrationTag = "ServiceSaveDMSIntegrationTag";

        /// <summary>
        /// The C# names use "PPSR", while the server paths use "Ppsr"; the path text is what gets
        /// sent.
        /// </summary>
        public static string ServiceSettingsGetPPSRIntegrationUrl => $"{ServiceSettingsBaseUrl}/GetPpsrIntegration";
        public static string ServiceSettingsSavePPSRIntegrationUrl => $"{ServiceSettingsBaseUrl}/SavePpsrIntegration";

        public const string ServiceSettingsGetPPSRIntegrationTag = "ServiceSettingsGetPPSRIntegrationTag";

        public const string ServiceSettingsSavePPSRIntegrationTag = "ServiceSettingsSavePPSRIntegrationTag";

        /// <summary>
        /// The PPSR user name and password each have their own Get/Save endpoints.
        /// </summary>
        public static string ServiceSettingsGetPPSRUserNameUrl => $"{ServiceSettingsBaseUrl}/GetPPSRUserName";
        public static string ServiceSettingsSavePPSRUserNameUrl => $"{ServiceSettingsBaseUrl}/SavePPSRUserName";

        public const string ServiceSettingsGetPPSRUserNameTag = "ServiceSettingsGetPPSRUserNameTag";

        public const string ServiceSettingsSavePPSRUserNameTag = "ServiceSettingsSavePPSRUserNameTag";

        public static string ServiceSettingsGetPPSRPasswordUrl => $"{ServiceSettingsBaseUrl}/GetPPSRPassword";
        /// <summary>
        /// The member name ends in "PasswordnUrl" as it stands; callers must use that spelling.
        /// </summary>
        public static string ServiceSettingsSavePPSRPasswordnUrl => $"{ServiceSettingsBaseUrl}/SavePPSRPassword";

        public const string ServiceSettingsGetPPSRPasswordTag = "ServiceSettingsGetPPSRPasswordTag";

        public const string ServiceSettingsSavePPSRPasswordTag = "ServiceSettingsSavePPSRPasswordTag";

        /// <summary>
        /// Get/Save pair for the star value effects trade value setting.
        /// </summary>
        public static string ServiceSettingsGetStarValueEffectsTradeValueUrl => $"{ServiceSettingsBaseUrl}/GetStarValueEffectsTradeValue";
        public static string ServiceSettingsSaveStarValueEffectsTradeValueUrl => $"{ServiceSettingsBaseUrl}/SaveStarValueEffectsTradeValue";

        public const string ServiceSettingsGetStarValueEffectsTradeValueTag = "ServiceSettingsGetStarValueEffectsTradeValueTag";

        public const string ServiceSettingsSaveStarValueEffectsTradeValueTag = "ServiceSettingsSaveStarValueEffectsTradeValueTag";


        /// <summary>
        /// A read-only setting here; there is no matching Save URL. The flag is stored separately
        /// in QuickGoOcrEnabled below.
        /// </summary>
        public static string ServiceSettingsGetQuickGoOcrEnabledUrl => $"{ServiceSettingsBaseUrl}/GetQuickGoOcrEnabled";

        public const string ServiceSettingsGetQuickGoOcrEnabledTag = "ServiceSettingsGetQuickGoOcrEnabledTag";


        /// <summary>
        /// Get/Save pair for the general settings group.
        /// </summary>
        public static string ServiceSettingsGetGeneralSettingsUrl => $"{ServiceSettingsBaseUrl}/GetGeneralSettings";
        public static string ServiceSettingsSaveGeneralSettingsUrl => $"{ServiceSettingsBaseUrl}/SaveGeneralSettings";

        public const string ServiceSettingsGetGeneralSettingsTag = "ServiceSettingsGetGeneralSettingsTag";

        public const string ServiceSettingsSaveGeneralSettingsTag = "ServiceSettingsSaveGeneralSettingsTag";
        /// <summary>
        /// Resolves to the same "/api/Users" prefix that the role-list URLs extend. The user and
        /// supplier create/update tags that follow share it.
        /// </summary>
        public static string ServiceUserConfigUrl => $"{ServiceBaseUrl}/Users";

        public const string ServiceUserListTag = "ServiceUserListTag";

        public const string ServiceUserCreateTag = "ServiceUserCreateTag";

        public const string ServiceUserUpdateTag = "ServiceUserUpdateTag";

        public const string ServiceSupplierCreateTag = "ServiceSupplierCreateTag";

        public const string ServiceSupplierUpdateTag = "ServiceSupplierUpdateTag";
        /// <summary>
        /// The dealer configuration root; its verify tag follows.
        /// </summary>
        public static string ServiceDealerConfigurationUrl => $"{ServiceBaseUrl}/DealerConfiguration";

        public const string ServiceDealerConfigurationVerifyTag = "ServiceDealerConfigurationVerifyTag";

        /// <summary>
        /// This combined country-and-state read lives under company settings, not under the Country
        /// or SuburbPostCode resources.
        /// </summary>
        public static string ServiceSettingsGetCountryAndStateUrl => $"{ServiceSettingsBaseUrl}/GetCountryAndState";

        public const string ServiceSettingsGetCountryAndStateTag = "ServiceGetCountryAndStateTag";

        public const string OdometerUnitListTag = "OdometerUnitListTag";

        /// <summary>
        /// Spelled out from ServiceBaseUrl, yet it resolves to the same prefix as
        /// ServiceSettingsBaseUrl: "D/api/CompanySettings/OdometerUnitList".
        /// </summary>
        public static string OdometerUnitUrl => $"{ServiceBaseUrl}/CompanySettings/OdometerUnitList";

        /// <summary>
        /// Get/Save pair for the odometer unit, separate from the OdometerUnitList URL above.
        /// </summary>
        public static string ServiceSettingsGetOdometerUnitUrl => $"{ServiceSettingsBaseUrl}/GetOdometerUnit";
        public static string ServiceSettingsSaveOdometerUnitUrl => $"{ServiceSettingsBaseUrl}/SaveOdometerUnit";

        public const string ServiceSettingsGetOdometerUnitTag = "ServiceGetOdometerUnitTag";

        public const string ServiceSettingsSaveOdometerUnitTag = "ServiceSaveOdometerUnitTag";
        /// <summary>
        /// Get/Save pair for the currency symbol, with its two tags directly below.
        /// </summary>
        public static string ServiceSettingsGetCurrencySymbolUrl => $"{ServiceSettingsBaseUrl}/GetCurrencySymbol";
        public static string ServiceSettingsSaveCurrencySymbolUrl => $"{ServiceSettingsBaseUrl}/SaveCurrencySymbol";
        public const string ServiceSettingsGetCurrencySymbolTag = "ServiceGetCurrencySymbolTag";
        public const string ServiceSettingsSaveCurrencySymbolTag = "ServiceSaveCurrencySymbolTag";


        /// <summary>
        /// Read-only: only a Get URL is defined for expiry retention days.
        /// </summary>
        public static string ServiceSettingsGetExpiryRetentionDaysUrl => $"{ServiceSettingsBaseUrl}/GetExpiryRetentionDays";

        public const string ServiceSettingsGetExpiryRetentionDaysTag = "ServiceSettingsGetExpiryRetentionDaysTag";


        /// <summary>
        /// The appraiser, valuer, supplier and user notification settings are save-only here; no
        /// matching Get URLs are defined.
        /// </summary>
        public static string ServiceSettingsSaveAppraiserNotificationUrl => $"{ServiceSettingsBaseUrl}/SaveAppraiserNotification";

        public const string ServiceSettingsSaveAppraiserNotificationTag = "ServiceSettingsSaveAppraiserNotificationTag";


        public static string ServiceSettingsSaveValuerNotificationUrl => $"{ServiceSettingsBaseUrl}/SaveValuerNotification";

        public const string ServiceSettingsSaveValuerNotificationTag = "ServiceSettingsSaveValuerNotificationTag";


        public static string ServiceSettingsSaveSupplierNotificationUrl => $"{ServiceSettingsBaseUrl}/SaveSupplierNotification";

        public const string ServiceSettingsSaveSupplierNotificationTag = "ServiceSettingsSaveSupplierNotificationTag";


        /// <summary>
        /// The path segment is SaveAllowUserNotification, which is longer than the member name
        /// suggests.
        /// </summary>
        public static string ServiceSettingsSaveUserNotificationUrl => $"{ServiceSettingsBaseUrl}/SaveAllowUserNotification";

        public const string ServiceSettingsSaveUserNotificationTag = "ServiceSettingsSaveUserNotificationTag";

        public static string ServiceDealerApplicationConfigurationUrl => $"{ServiceBaseUrl}/DealerApplicationConfiguration";

        /// <summary>
        /// Nested under ServiceDealerApplicationConfigurationUrl:
        /// "D/api/DealerApplicationConfiguration/VerifyDealerAccess".
        /// </summary>
        public static string ServiceVerifyDealerAccessUrl => $"{ServiceDealerApplicationConfigurationUrl}/VerifyDealerAccess";

        public const string ServiceVerifyDealerAccessTag = "ServiceVerifyDealerAccessTag";




        /// <summary>
        /// The server endpoint that returns the Vision settings. The JSON it yields is what
        /// GoogleVisionCloudJsonConfig is meant to hold, though nothing in this class assigns it.
        /// </summary>
        public static string ServiceGetGoogleVisionConfigUrl => $"{ServiceSettingsBaseUrl}/GetGoogleVisionConfig";
        public const string ServiceGetGoogleVisionConfigTag = "ServiceGetGoogleVisionConfigTag";
        /// <summary>
        /// A raw JSON string set at runtime. The language hints, the API key and the text-detection
        /// URL all re-parse it on every read, so assigning it changes them all immediately.
        /// </summary>
        public static string GoogleVisionCloudJsonConfig { get; set; }

        /// <summary>
        /// Always returns a non-empty list, falling back to a fresh ["en"] list. A new list is
        /// built on every read, so changes a caller makes to it are not kept.
        /// </summary>
        public static List<string> GoogleVisionCloudLanguageHints
        {
            get
            {
                var defaultHints = new List<string>()
                {
                    "en"
                };
                // With no config stored, the method skips deserialising and returns the default.
                if (string.IsNullOrEmpty(GoogleVisionCloudJsonConfig))
                {
                    return defaultHints;
                }

                // Deserialised anew on every access; nothing parsed is cached between reads.
                GoogleCloudVisionConfig cloudVisionConfig = JsonConvert.DeserializeObject<GoogleCloudVisionConfig>(GoogleVisionCloudJsonConfig);
                // LanguageHints is a single string. A config whose hints are absent or empty gives
                // the same result as having no config.
                if (string.IsNullOrEmpty(cloudVisionConfig?.LanguageHints))
                {
                    return defaultHints;
                }

                // The hints are split on commas with no trimming or filtering. "en,ja" gives
                // ["en","ja"], while "en, ja" gives ["en"," ja"], with a leading space kept in the
                // second entry.
                var results = cloudVisionConfig?.LanguageHints.Split(',').ToList();
                if (results?.Count > 0)
                {
                    return results;
                }

                return defaultHints;
            }
        }

        /// <summary>
        /// Parses the stored JSON on every read and returns its ApiKey, or null when
        /// deserialisation yields no object. Unlike the hints, it has no empty-string check before
        /// calling JsonConvert.
        /// </summary>
        public static string GoogleVisionCloudApiKey
        {
            get
            {
                var results = JsonConvert.DeserializeObject<GoogleCloudVisionConfig>(GoogleVisionCloudJsonConfig)?.ApiKey;

                return results;
            }
        }

        /// <summary>
        /// Three states: null until something assigns it, then true or false.
        /// </summary>
        public static bool? QuickGoOcrEnabled { get; set; }

        #endregion


        /// <summary>
        /// The server log endpoint: "D/api/Log/WriteLog".
        /// </summary>
        public static string LogWriteLogUrl => $"{ServiceBaseUrl}/Log/WriteLog";

        public const string LogWriteLogTag = "LogWriteLogTag";

        /// <summary>
        /// This is the only URL not built on ServiceDomain; it targets the public Google Vision
        /// annotate API. It reads GoogleVisionCloudApiKey on each access, so the key goes into the
        /// query string and the config JSON must be set before this is read.
        /// </summary>
        public static string ServiceGetGoogleVisionTextDetectionUrl => $"https://vision.googleapis.com/v1/images:annotate?key={GoogleVisionCloudApiKey}";
        public const string ServiceGetGoogleVisionTextDetectionTag = "ServiceGetGoogleVisionTextDetectionTag";

        /// <summary>
        /// A mutable public field, and the single root that every /api URL is rebuilt from. It is
        /// declared last, yet nothing reads it during static initialisation, because all the
        /// builders above are properties evaluated on access. Turning them into static readonly
        /// fields would capture it at type load instead, so later changes to it would be ignored.
        /// </summary>
        public static string ServiceDomain = "http://appraisal.example/DealerAppraisal";
    }
}
