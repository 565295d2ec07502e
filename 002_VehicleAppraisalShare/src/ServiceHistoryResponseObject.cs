/*
 * Carries a list of ServiceHistory entries in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class ServiceHistoryResponseObject : BaseResponseObject
    {
        public List<ServiceHistory> ServiceHistoryList { get; set; }

        public ServiceHistoryResponseObject()
        {
        }
    }
}
