/*
 * Groups a list of vehicle option types under one category name string.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleAppraisalOption
    {
        public string OptionTypeCategory { get; set; }

        public List<VehicleOptionType> VehicleOptionTypeList { get; set; }
    }
}
