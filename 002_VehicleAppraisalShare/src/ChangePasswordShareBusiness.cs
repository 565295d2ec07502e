/*
 * Validates password-change and password-reset input and shows a field error for the first rule
 * broken. Only when every check passes does it show a progress dialog and post the request. Server
 * errors come back through HandleErrorResponse, which maps each error array onto the matching
 * field or a dialog.
 */
using System;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
	public class ChangePasswordShareBusiness : BaseShareBusiness<IChangePasswordScreen>
	{
		public ChangePasswordShareBusiness(IChangePasswordScreen screen)
			: base(screen)
		{
		}

		public async Task ChangePassword(string oldPass, string newPass, string confirmPass)
		{
			if (ValidateInputs(oldPass, newPass, confirmPass))
			{
				// The progress dialog is shown only after validation passes, and it is not hidden
				// anywhere in this class.
				Screen.ShowProgressDialog();

				var request = new ChangePasswordRequest {
					OldPassword = oldPass,
					NewPassword = newPass,
					ConfirmNewPassword = confirmPass,
				};

				await Screen.Client.ExecutePost<ChangePasswordResponseObject>("ServiceChangePasswordTag", ServiceConstants.ServiceChangePasswordUrl, request);
			}
		}

		public async Task ResetPassword(string email, string code, string newPass, string confirmPass)
		{
			if (ValidateInputs(email, code, newPass, confirmPass))
			{
				Screen.ShowProgressDialog();

				var request = new ResetPasswordRequest {
					Email = email,
					Code = code,
					NewPassword = newPass,
					ConfirmNewPassword = confirmPass,
				};

				await Screen.Client.ExecutePost<ResetPasswordResponseObject>("ServiceResetPasswordTag", ServiceConstants.ServiceResetPasswordUrl, request);
			}
		}

        /// <summary>
        /// Reset-form checks run in order, so only the first failure is reported. An empty code
        /// shows the current-password-required message on the current-password field. Then come an
        /// empty new password and a confirmation mismatch, the mismatch flagged on both the new and
        /// confirm fields. The email argument is not checked.
        /// </summary>
        private bool ValidateInputs(string email, string code, string newPass, string confirmPass)
		{
			if (string.IsNullOrEmpty(code))
			{
				Screen.ShowErrorCurrentPassField(StringResources.ErrorCurrentPasswordRequired);
				return false;
			}

			if (string.IsNullOrEmpty(newPass))
			{
				Screen.ShowErrorNewPassField(StringResources.ErrorNewPasswordRequired);
				return false;
			}

			if (newPass != confirmPass)
			{
				var error = StringResources.ErrorConfirmPasswordNotMatch;
				Screen.ShowErrorNewPassField(error);
				Screen.ShowErrorConfirmPassField(error);
				return false;
			}

			return true;
		}

        /// <summary>
        /// Change-form checks run in order and the first failure stops them. Example: oldPass "abc"
        /// with newPass "abc" passes the empty checks but fails the equality check. That marks both
        /// the current and new fields with the different-password message.
        /// </summary>
        private bool ValidateInputs(string oldPass, string newPass, string confirmPass)
		{
			if (string.IsNullOrEmpty(oldPass))
			{
				Screen.ShowErrorCurrentPassField(StringResources.ErrorCurrentPasswordRequired);
				return false;
			}

			if (string.IsNullOrEmpty(newPass))
			{
				Screen.ShowErrorNewPassField(StringResources.ErrorNewPasswordRequired);
				return false;
			}
            
			if (oldPass == newPass)
			{
				var error = StringResources.ErrorNewPasswordDifferent;
                Screen.ShowErrorCurrentPassField(error);
                Screen.ShowErrorNewPassField(error);
                return false;
			}

			if (newPass != confirmPass)
			{
				var error = StringResources.ErrorConfirmPasswordNotMatch;
				Screen.ShowErrorNewPassField(error);
				Screen.ShowErrorConfirmPassField(error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Each non-empty error array shows its first message, so one response can flag several
		/// fields and also a dialog. The ErrorDescription dialog is used only when ErrorModel is
		/// null, and a null response does nothing.
		/// </summary>
		public void HandleErrorResponse(ErrorResponseObject errorResponse)
		{
			if (errorResponse == null)
			{
				return;
			}

			ErrorModel error = errorResponse.ErrorModel;
			if (error != null)
			{
				if (error?.ResetPasswordCode?.Length > 0)
				{
					Screen.ShowErrorCurrentPassField(error.ResetPasswordCode[0]);
				}

				if (error.NewPasswordError != null && error.NewPasswordError.Length > 0)
				{
					Screen.ShowErrorNewPassField(error.NewPasswordError[0]);
				}

				if (error.ConfirmPasswordError != null && error.ConfirmPasswordError.Length > 0)
				{
					Screen.ShowErrorConfirmPassField(error.ConfirmPasswordError[0]);
				}

				if (error.ChangePasswordError != null && error.ChangePasswordError.Length > 0)
				{
					Screen.ShowErrorDialog(error.ChangePasswordError[0]);
				}
			}
			else if (!string.IsNullOrEmpty(errorResponse.ErrorDescription))
			{
				Screen.ShowErrorDialog(errorResponse.ErrorDescription);
			}
		}
	}
}
