/*
 * Wraps a single Vehicle in a BaseResponseObject subclass.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleCreateResponseObject : BaseResponseObject
    {
        public Vehicle Vehicle { get; set; }

        public VehicleCreateResponseObject()
        {
        }
    }
}
