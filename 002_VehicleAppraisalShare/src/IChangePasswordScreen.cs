/*
 * Screen contract for changing a password: a success dialog plus an error for each of the current,
 * new and confirm fields.
 */
namespace VehicleAppraisal.Share
{
    public interface IChangePasswordScreen : IScreen
    {
        void ShowChangePasswordSuccessDialog();
        void ShowErrorCurrentPassField(string error);
        void ShowErrorNewPassField(string error);
        void ShowErrorConfirmPassField(string error);
    }
}
