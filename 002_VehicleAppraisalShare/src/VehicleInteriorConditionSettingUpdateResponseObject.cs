/*
 * Wraps one VehicleConditionSetting; the exterior variant has the same shape.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleInteriorConditionSettingUpdateResponseObject : BaseResponseObject
    {
        public VehicleConditionSetting ConditionSetting { get; set; }

        public VehicleInteriorConditionSettingUpdateResponseObject()
        {
        }
    }
}
