/*
 * Glass Guide variant drop-down item whose title is the Variant text.
 */
namespace VehicleAppraisal.Share
{
    public class GlassGuideVariant : IDropDownItem
    {
        public string Variant { get; set; }

        public string GetDropDownTitle()
        {
            return this.Variant;
        }
    }
}
