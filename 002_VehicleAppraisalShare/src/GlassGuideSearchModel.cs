/*
 * Criteria for a Glass Guide vehicle lookup, where Year is a string and MakeId is an int that
 * stays 0 when unset.
 */
namespace VehicleAppraisal.Share
{
    public class GlassGuideSearchModel
    {
        public int MakeId { get; set; }

        public string Year { get; set; }

        public string Family { get; set; }

        public string Variant { get; set; }

        public string Series { get; set; }

        public string BodyStyleCode { get; set; }

        public string Engine { get; set; }
        public string Transmission { get; set; }
    }
}
