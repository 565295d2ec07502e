namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Named faces passed to FontUtil.LoadFont, mapped onto the bundled font assets.
    /// </summary>
    public static class AppFont
    {
        public const int ProductSansLight = FontUtil.FontLight;
        public const int ProductSansMedium = FontUtil.FontMedium;
    }
}
