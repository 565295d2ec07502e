/*
 * Glass Guide year drop-down item whose title is the year as digits, such as 2015.
 */
namespace VehicleAppraisal.Share
{
    public class GlassGuideYear : IDropDownItem
    {
        public int Year { get; set; }

        public string GetDropDownTitle()
        {
            return this.Year.ToString();
        }
    }
}
