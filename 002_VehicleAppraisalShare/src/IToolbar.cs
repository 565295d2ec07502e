/*
 * A toolbar that can only be shown or hidden.
 */
namespace VehicleAppraisal.Share
{
    public interface IToolbar
    {
        void Show();
        void Hide();
    }
}
