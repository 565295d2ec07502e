/*
 * Holds setting values as plain strings in a BaseResponseObject subclass, with no conversion.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class ExpiryRetentionDaysResponseObject : BaseResponseObject
    {
        public List<String> SettingList { get; set; }

        public ExpiryRetentionDaysResponseObject()
        {
        }
    }
}
