/*
 * Declares a single parameterless OnLoading callback for load-more notifications.
 */
namespace VehicleAppraisal.Android
{
    public interface IOnLoadMoreListener
    {
        void OnLoading();
    }
}
