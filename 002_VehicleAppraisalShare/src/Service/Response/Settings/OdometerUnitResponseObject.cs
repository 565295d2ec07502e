/*
 * Response body carrying a list of odometer units, on top of the base response fields.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share.DomainModel.Settings;

namespace VehicleAppraisal.Share.Service.Response.Settings
{
    public class OdometerUnitResponseObject : BaseResponseObject
    {
        public List<OdometerUnit> OdometerUnitList { get; set; }
    }
}
