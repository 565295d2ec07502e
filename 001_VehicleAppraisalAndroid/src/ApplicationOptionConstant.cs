using VehicleAppraisal.Share;

namespace VehicleAppraisal.Share.ValueConverters
{
    /// <summary>
    /// Side menu option ids (ApplicationOption.OptionId) that get an icon. Setting is the server's
    /// settings option; the others follow the menu order. Option 8 is shown without an icon.
    /// </summary>
    public static class ApplicationOptionConstant
    {
        public const int Info = 1;
        public const int History = 2;
        public const int Export = 3;
        public const int SendDr3 = 4;
        public const int UserGuide = 5;
        public const int About = 6;
        public const int Setting = ApplicationOption.OptionSettings;
    }
}
