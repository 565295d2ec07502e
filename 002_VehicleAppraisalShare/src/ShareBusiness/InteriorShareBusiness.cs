/*
 * Interior counterpart of the exterior logic. It requests seat counts and drop-down reference data
 * through the screen's client, records the chosen seat count on AppraisalInstance.Instance, and
 * filters or adds interior conditions there. The seat count must be set before AddCondition,
 * because each new condition takes its NoOfSeatId from it.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share.ShareBusiness
{
    public class InteriorShareBusiness : BaseShareBusiness<IScreen>
    {
        public InteriorShareBusiness(IScreen screen) : base(screen)
        {
        }

        public async System.Threading.Tasks.Task RequestNoOfSeats()
        {
            await Screen.Client.ExecuteGet<VehicleInteriorConditionResponseObject>("ServiceInteriorConditionTag", ServiceConstants.ServiceVehicleInteriorConditionUrl);

            await Screen.Client.ExecuteGet<VehicleInteriorNoOfSeatsResponseObject>("ServiceVehicleInteriorNoOfSeatsTag", ServiceConstants.ServiceVehicleInteriorNoOfSeatsUrl);
        }

        /// <summary>
        /// The four requests run one after another in this order, each awaited before the next.
        /// </summary>
        public async System.Threading.Tasks.Task RequestDropDownData()
        {
            await Screen.Client.ExecuteGet<VehicleUpholsteryTypeResponseObject>("ServiceUpholsteryTypeTag", ServiceConstants.ServiceUpholsteryTypeUrl);
            await Screen.Client.ExecuteGet<VehicleOverallConditionResponseObject>("ServiceOverallConditionTag", ServiceConstants.ServiceOverallConditionUrl);
            await Screen.Client.ExecuteGet<VehicleFloormatConditionResponseObject>("ServiceFloormatConditionTag", ServiceConstants.ServiceFloormatConditionUrl);
            await Screen.Client.ExecuteGet<VehicleParcelShelfResponseObject>("ServiceParcelShelfTag", ServiceConstants.ServiceParcelShelfUrl);
        }

        /// <summary>
        /// Stores the five-seat enum value, not an entry from the list; the list only gates the
        /// default. A null or empty list, or an existing choice, leaves the id unchanged.
        /// </summary>
        public void SetDefaultNoOfSeats(List<VehicleInteriorNoOfSeats> noOfSeats)
        {
            if (AppraisalInstance.Instance.InteriorNoOfSeatsId == null && noOfSeats != null && noOfSeats.Count > 0)
            {
                AppraisalInstance.Instance.InteriorNoOfSeatsId = (int)NoOfSeats.FiveSeats;
            }
        }

        public double GetTotalCost()
        {
            return AppraisalInstance.Instance.UpdateTotalInteriorConditionCost();
        }

        public void HandleNoOfSeatsSelected(VehicleInteriorNoOfSeats noOfSeats)
        {
            AppraisalInstance.Instance.InteriorNoOfSeatsId = noOfSeats.NoOfSeatsId;
        }

        /// <summary>
        /// Conditions with a null Status count as inactive. With no conditions it returns the
        /// stored list itself, null or empty, rather than a new one.
        /// </summary>
        public List<AppraisalInteriorCondition> GetActiveConditions()
        {
            var conditionList = AppraisalInstance.Instance.InteriorConditionList;
            if (conditionList != null && conditionList.Count > 0)
            {
                return conditionList.FindAll(obj => obj.Status != null && obj.Status.Value == (int)InteriorConditionStatus.Active);
            }
            return conditionList;
        }

        /// <summary>
        /// A null argument is ignored. InteriorNoOfSeatsId must hold a value, set by
        /// SetDefaultNoOfSeats or HandleNoOfSeatsSelected, or reading Value throws
        /// InvalidOperationException.
        /// </summary>
        public void AddCondition(AppraisalInteriorCondition interiorCondition)
        {
            if (interiorCondition != null)
            {
                interiorCondition.Status = (int)InteriorConditionStatus.Active;
                interiorCondition.NoOfSeatId = AppraisalInstance.Instance.InteriorNoOfSeatsId.Value;
                AppraisalInstance.Instance.InteriorConditionList.Add(interiorCondition);
            }
        }
    }
}
