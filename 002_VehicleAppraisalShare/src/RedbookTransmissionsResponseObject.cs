/*
 * Carries a list of RedbookTransmission objects under the name TransmissionList, with no
 * conversion.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookTransmissionsResponseObject : BaseResponseObject
    {
        public List<RedbookTransmission> TransmissionList { set; get; }

        public RedbookTransmissionsResponseObject()
        {
        }
    }
}
