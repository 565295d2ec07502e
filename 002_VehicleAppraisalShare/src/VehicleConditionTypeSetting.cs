/*
 * Drop-down entry that groups condition settings under one condition type and is labelled by its
 * Description.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleConditionTypeSetting : IDropDownItem
    {
        public VehicleConditionType ConditionType { get; set; }
        public string Description { get; set; }
        public List<VehicleConditionSetting> ConditionSettings { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
