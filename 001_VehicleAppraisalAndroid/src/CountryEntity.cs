using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Country ids as the address service knows them; the value is what the state lookup is sent.
    /// </summary>
    public enum CountryEntity
    {
        Australia = Country.AustraliaCountryId
    }
}
