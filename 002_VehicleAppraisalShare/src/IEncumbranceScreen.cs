/*
 * A screen that reports a missing salesperson using the message passed in.
 */
namespace VehicleAppraisal.Share
{
    public interface IEncumbranceScreen : IScreen
    {
        void ShowEmptySalespersonError(string message);
    }
}
