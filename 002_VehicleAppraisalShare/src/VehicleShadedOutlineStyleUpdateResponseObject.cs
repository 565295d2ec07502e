/*
 * Adds no members to BaseResponseObject and declares only a constructor.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleShadedOutlineStyleUpdateResponseObject : BaseResponseObject
    {
        public VehicleShadedOutlineStyleUpdateResponseObject()
        {
        }
    }
}
