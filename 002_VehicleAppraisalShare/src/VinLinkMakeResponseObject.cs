/*
 * Carries a list of VinLinkMake values under the name MakeList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VinLinkMakeResponseObject : BaseResponseObject
    {
        public List<VinLinkMake> MakeList { get; set; }

        public VinLinkMakeResponseObject()
        {
        }
    }
}
