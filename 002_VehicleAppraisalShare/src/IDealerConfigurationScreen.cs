/*
 * A screen that can show an error message against the dealer id.
 */
namespace VehicleAppraisal.Share
{
    public interface IDealerConfigurationScreen:IScreen
    {
        void ShowDealerIdError(string error);
    }
}
