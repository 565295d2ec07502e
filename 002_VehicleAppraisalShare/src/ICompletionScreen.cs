/*
 * A screen that also reports the chosen location as an int id.
 */
namespace VehicleAppraisal.Share
{
    public interface ICompletionScreen : IScreen
    {
        int GetLocationId();
    }
}
