/*
 * Wraps a single VehicleInclusion in a BaseResponseObject subclass.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleInclusionResponseObject : BaseResponseObject
    {
        public VehicleInclusion Inclusion { get; set; }

        public VehicleInclusionResponseObject()
        {
        }
    }
}
