/*
 * Redbook engine drop-down item whose title is the Engine text.
 */
namespace VehicleAppraisal.Share
{
    public class RedbookEngine : IDropDownItem
    {
        public string Engine { get; set; }

        public string GetDropDownTitle()
        {
            return this.Engine;
        }
    }
}
