namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Font weights passed to FontUtil.LoadFont. There is no italic font asset, so BoldItalic uses
    /// the bold (heavy) face.
    /// </summary>
    public static class FontType
    {
        public const int Regular = FontUtil.FontRoman;
        public const int Bold = FontUtil.FontHeavy;
        public const int BoldItalic = FontUtil.FontHeavy;
    }
}
