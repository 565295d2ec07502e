/*
 * Carries a list of SettingItem values and a single SettingItem. The two properties are set
 * independently of each other.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class GetSettingsResponseObject : BaseResponseObject
    {
        public List<SettingItem> SettingList { get; set; }
		public SettingItem SettingItem { get; set; }

        public GetSettingsResponseObject()
        {
        }
    }
}
