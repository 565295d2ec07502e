/*
 * Forgot-password screen: a user id error, a sent confirmation and a parameterless dealer-id
 * error.
 */
namespace VehicleAppraisal.Share
{
    public interface IForgotPasswordScreen : IScreen
    {
        void ShowUserIdError(string error);
        void ShowPasswordSentDialog();

        void ShowEmptyDealerIdError();
    }
}
