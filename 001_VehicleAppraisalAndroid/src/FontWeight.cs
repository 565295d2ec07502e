namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Font weights passed to FontUtil.LoadFont.
    /// </summary>
    public static class FontWeight
    {
        public const int Light = FontUtil.FontLight;
    }
}
