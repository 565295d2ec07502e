/*
 * Sends a forgot-password request for an email address, using the dealer id saved during dealer
 * configuration. The checks run in order and stop at the first failure: dealer id present, email
 * present, email format valid. Only after all three pass are the progress dialog shown and the
 * dealer id header set before the post. The email is trimmed before it is checked and sent, so a
 * null email throws at Trim.
 */
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    public class ForgotPasswordShareBusiness : BaseShareBusiness<IForgotPasswordScreen>
    {
        public ForgotPasswordShareBusiness(IForgotPasswordScreen screen) : base(screen)
        {
        }

        public async Task SendPassword(string email)
        {
            email = email.Trim();
            string dealerId = Screen.AppStorage.GetValue("StorageKeyDealerId", "");
            if (string.IsNullOrWhiteSpace(dealerId))
            {
                Screen.ShowEmptyDealerIdError();
                return;
            }

            if (string.IsNullOrEmpty(email))
            {
                Screen.ShowUserIdError(StringResources.ErrorUserIdRequired);
                return;
            }

            if (!ValidationUtil.IsEmailAddress(email))
            {
                Screen.ShowUserIdError(StringResources.ErrorEmailFormatInvalid);
                return;
            }

            Screen.ShowProgressDialog();

            ForgotPasswordRequest request = new ForgotPasswordRequest
            {
                Email = email
            };
            Screen.Client.SetDealerIdHeader(dealerId);

            await Screen.Client.ExecutePost<ForgotPasswordResponseObject>("ServiceForgotPasswordTag", ServiceConstants.ServiceForgotPasswordUrl, request);
        }
    }
}
