/*
 * Redbook badge drop-down item whose title is the Badge text.
 */
namespace VehicleAppraisal.Share
{
    public class RedbookBadge : IDropDownItem
    {
        public string Badge { get; set; }

        public string GetDropDownTitle()
        {
            return this.Badge;
        }
    }
}
