/*
 * Wraps one VehicleConditionSetting; the interior variant has the same shape.
 */
namespace VehicleAppraisal.Share
{
    public class VehicleExteriorConditionSettingUpdateResponseObject : BaseResponseObject
    {
        public VehicleConditionSetting ConditionSetting { get; set; }

        public VehicleExteriorConditionSettingUpdateResponseObject()
        {
        }
    }
}
