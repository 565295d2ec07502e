namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Text styles passed to FontUtil.LoadFont; AndroidPress is the bold title face used by the
    /// grid dialogs.
    /// </summary>
    public static class FontStyle
    {
        public const int Regular = FontUtil.FontRoman;
        public const int AndroidPress = FontUtil.FontHeavy;
    }
}
