/*
 * Carries a list of TyreCondition values in a BaseResponseObject subclass.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class TyreConditionResponseObject : BaseResponseObject
    {
        public List<TyreCondition> TyreConditions { get; set; }

        public TyreConditionResponseObject()
        {
        }
    }
}
