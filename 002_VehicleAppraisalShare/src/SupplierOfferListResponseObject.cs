/*
 * Carries a list of AppraisalSupplierOffer objects under the name SupplierOfferList.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class SupplierOfferListResponseObject : BaseResponseObject
    {
        public List<AppraisalSupplierOffer> SupplierOfferList { get; set; }

        public SupplierOfferListResponseObject()
        {
        }
    }
}
