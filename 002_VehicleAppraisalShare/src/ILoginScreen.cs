/*
 * Login screen with one parameterless error for each empty field: username, password and dealer
 * id.
 */
namespace VehicleAppraisal.Share
{
    public interface ILoginScreen : IScreen
    {
        void ShowEmptyUsernameError();
        void ShowEmptyPasswordError();
        void ShowEmptyDealerIdError();
    }
}
