/*
 * Wraps a single Vehicle in a BaseResponseObject subclass.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleResponseObject : BaseResponseObject
    {
        public Vehicle Vehicle { get; set; }

        public VehicleResponseObject()
        {
        }
    }
}
