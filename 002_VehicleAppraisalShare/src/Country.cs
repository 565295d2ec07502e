/*
 * A country entry shown in drop-downs by its Description; CustomerAddress looks up country names
 * here by CountryId.
 */
namespace VehicleAppraisal.Share
{
    public class Country : IDropDownItem
    {
        public const int AustraliaCountryId = 1;

        public int CountryId { get; set; }

        public string Description { get; set; }

        public string GetDropDownTitle() { return Description; }
    }
}
