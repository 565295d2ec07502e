/*
 * Redbook series drop-down item whose title is the Series text.
 */
namespace VehicleAppraisal.Share
{
    public class RedbookSeries : IDropDownItem
    {
        public string Series { get; set; }

        public string GetDropDownTitle()
        {
            return this.Series;
        }
    }
}
