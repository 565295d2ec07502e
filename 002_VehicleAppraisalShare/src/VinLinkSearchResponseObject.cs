/*
 * Carries a list of VinLink values under the name VinLinkList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VinLinkSearchResponseObject : BaseResponseObject
    {
        public List<VinLink> VinLinkList { get; set; }

        public VinLinkSearchResponseObject()
        {
        }
    }
}
