/*
 * Carries a list of VehicleWarranty values under the name WarrantyList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleWarrantyResponseObject : BaseResponseObject
    {
        public List<VehicleWarranty> WarrantyList { get; set; }

        public VehicleWarrantyResponseObject()
        {
        }
    }
}
