using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Option ids of the landing grid and side menu, compared with ApplicationOption.OptionId. The
    /// landing tiles are the server options 1 to 5 in tile order (see
    /// LandingShareBusiness.GetLandingMenuOptionList); the help entries have no server option id
    /// and use ids after the last one the server sends.
    /// </summary>
    public static class ApplicationOptions
    {
        public const int Appraisal = ApplicationOption.OptionCreateNewAppraisal;
        public const int Registration = 2;
        public const int SetUp = 3;
        public const int Inspection = 4;
        public const int Properties = 5;
        public const int Setting = ApplicationOption.OptionSettings;
        public const int HelpSyncring = 10;
        public const int HelpAppraisal = 11;
        public const int HelpInspection = 12;
    }
}
