namespace VehicleAppraisal.Share
{
    public enum ScreenType
    {
        /// <summary>
        /// Implicit values from 0. Adding members anywhere but the end shifts every later value,
        /// which breaks any stored or mapped numbers.
        /// </summary>
        Splash,
        Login,
        ForgotPassword,
        ResetPassword,
        ChangePassword,
        ChangePasswordUser,
        Landing,
        VehicleIdentification,
        NewAppraisalCustomer,
        NewAppraisalVehicle,
        NewAppraisalEcumbrance,
        NewAppraisalWarranty,

        VehicleCondition,
        ExteriorCondition,
        ExteriorConditionSub,
        InteriorCondition,
        InteriorConditionSub,
        ConditionDescription,
        InclusionOption,
        Inclusions,
        Options,
        OptionList,
        OptionCategory,
        Images,
        ImageDetails,
        MechanicalCost,

        Pricing,    
        Review,     
        ReviewOverview,
        ReviewCustomerDetails,
        ReviewValuationCondition,
        ReviewCompletion,

        RetrieveSearch,
        RetrieveRecent,
        RetrievePending,

        QuickGo,
        Insights,

        ReportScheduleDetails,
        Supplier,
        SupplierAppAppraisal,
        SupplierFollowingAppraisal,
        SupplierDetails,
        SupplierConditionDescription,

        Settings,
        SettingExternalLookup,
        SettingAppraisalOptionsField,
        SettingAppraisalInclusionsField,
        SettingImages,
        SettingImageDetails,
        SettingPricing,
        SettingSupplierConfig,
        SettingSupplierConfigDetails,
        SettingUserConfig,
        SettingUserConfigDetails,
        SettingGeneralPage,
        /// <summary>
        /// Retrieve sits among the settings entries, so grouping by position is not reliable.
        /// </summary>
        Retrieve,
        DealerConfiguration,
        PdfReport,
        ReportSchedule,
        SettingNotificationSetup,
        SettingDamageCost,
        SettingLockManager
    }
}
