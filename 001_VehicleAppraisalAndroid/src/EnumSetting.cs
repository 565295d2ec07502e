namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Setting ids of the entries under the external lookup sources company setting, the same ids
    /// LandingShareBusiness.SaveSettings maps to the lookup storage keys.
    /// </summary>
    public enum EnumSetting
    {
        GlassGuideSource = 4,
        Redbook = 5,
        Hpi = 6,
        Vin = 7
    }
}
