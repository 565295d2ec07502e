/*
 * Carries one Boolean, Result, on top of BaseResponseObject.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class VehicleValidateVinResponseObject : BaseResponseObject
    {
        public Boolean Result { set; get; }

        public VehicleValidateVinResponseObject()
        {
        }
    }
}
