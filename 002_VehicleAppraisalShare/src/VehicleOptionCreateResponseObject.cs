/*
 * Wraps a single VehicleOptionType under the name VehicleOption.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleOptionCreateResponseObject : BaseResponseObject
    {
        public VehicleOptionType VehicleOption { get; set; }

        public VehicleOptionCreateResponseObject()
        {
        }
    }
}
