/*
 * Carries a list of VehicleWeatherCondition values in a BaseResponseObject subclass, with no
 * conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleWeatherConditionResponseObject : BaseResponseObject
    {
        public List<VehicleWeatherCondition> VehicleWeatherConditionList { get; set; }

        public VehicleWeatherConditionResponseObject()
        {
        }
    }
}
