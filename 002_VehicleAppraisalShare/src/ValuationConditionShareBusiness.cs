/*
 * Requests weather conditions and then vehicle conditions, one after the other. The second GET
 * starts only after the first has been awaited, and no progress dialog is shown.
 */
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class ValuationConditionShareBusiness : BaseShareBusiness<IScreen>
    {
        public ValuationConditionShareBusiness(IScreen screen) : base(screen) { }

        public async Task RequestConditions()
        {
            await Screen.Client.ExecuteGet<VehicleWeatherConditionResponseObject>("ServiceWeatherConditionTag", ServiceConstants.ServiceWeatherConditionUrl, null);
            await Screen.Client.ExecuteGet<VehicleConditionResponseObject>("ServiceVehicleConditionTag", ServiceConstants.ServiceVehicleConditionUrl, null);
        }
    }
}
