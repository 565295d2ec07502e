/*
 * Screen where the user enters an email to request a password reset. The send button hands the
 * entered text to ForgotPasswordShareBusiness, which reports back through the
 * IForgotPasswordScreen methods and the response handlers inherited from BaseFragment. A
 * successful forgot-password reply shows a confirmation dialog whose button leads to
 * ResetPasswordFragment with the trimmed email. Failures and network errors close the progress
 * dialog and show an error dialog instead.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Asks the service to email a password reset token. Once the user confirms the sent message,
    /// the reset screen opens for the same email, where the token and a new password are entered.
    /// </summary>
    public class ForgotPasswordFragment : BaseFragment, IForgotPasswordScreen
    {
        #region Properties
        protected override int FragmentLayoutResId
        {
            get => Resource.Layout.fragment_forgot_password;
        }
        #endregion Properties

        #region Private Methods
        protected override void BindControls(View rootView)
        {
            // The control fields are assigned only here, so they stay null until this runs.
            _txtUserId = rootView.FindViewById<AndroidImageTextField>(Resource.Id.txtUserId);
            _btnSendPassword = rootView.FindViewById<Button>(Resource.Id.btnSendPassword);
            _btnBack = rootView.FindViewById<Button>(Resource.Id.btnBack);

            var tvTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.tvTitle);
            tvTitle.Typeface = FontUtil.LoadFont(Context, FontUtil.FontHeavy);
            tvTitle.Text = StringResources.LabelForgotPassword;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            // The screen is shown without the toolbar and uses its own title and back button.
            Toolbar.Hide();

            // The business object is given this screen so it can call back through
            // IForgotPasswordScreen.
            _forgotPasswordSB = new ForgotPasswordShareBusiness(this);

            _txtUserId.Hint = StringResources.HintEmailAddress;
            _txtUserId.Icon = Resource.Drawable.ic_user_id;
            // Asks the keyboard for email-style input.
            _txtUserId.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;

            _btnSendPassword.Text = StringResources.ButtonSubmit;
            _btnBack.Text = StringResources.ButtonBack;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Handlers are attached on resume and removed on pause, so each click is handled once
            // and none arrive while the fragment is paused.
            _btnSendPassword.Click += BtnSendPassword_Click;
            _btnBack.Click += BtnBack_Click;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnSendPassword.Click -= BtnSendPassword_Click;
            _btnBack.Click -= BtnBack_Click;
        }

        private async void BtnSendPassword_Click(object sender, System.EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context);
            // Clears any error left on the field by an earlier attempt before sending again.
            _txtUserId.Error = null;

            // Passes the raw, untrimmed input; the outcome comes back through the response
            // handlers below.
            await _forgotPasswordSB.SendPassword(_txtUserId.Input);
        }

        private void BtnBack_Click(object sender, System.EventArgs e)
        {
            Navigator.NavigateBack();
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // The base handler runs first for every tag.
            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                // Only the forgot-password reply is handled here; replies with other tags fall
                // through unchanged.
                case ServiceConstants.ServiceForgotPasswordTag:
                    DismissProgressDialog();
                    // A reply that arrives but isn't a success only closes the progress dialog.
                    if (e.ResponseObject.IsSuccess)
                    {
                        ShowPasswordSentDialog();
                    }
                    break;

                default:
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);
            DismissProgressDialog();

            // Field errors and the error description are shown in one dialog; an unknown email is
            // reported by the service this way.
            ShowErrorResponse(e.ResponseObject as ErrorResponseObject);
        }

        protected override void OnNetworkConnectionFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnNetworkConnectionFailed(sender, e);

            DismissProgressDialog();
            // Network failures get a fixed message instead of the service's error text.
            ShowErrorDialog(StringResources.ErrorNetwork);
        }

        /// <summary>
        /// Any button of the sent dialog moves on to the reset screen for the email entered.
        /// </summary>
        public override void OnClick(IDialogInterface dialog, int which)
        {
            dialog.Dismiss();
            // The email is read from the field again and trimmed here, so surrounding spaces don't
            // reach the reset screen.
            Navigator.Navigate(ResetPasswordFragment.InitFragment(_txtUserId.Input.Trim()), true);
        }
        #endregion Private Methods

        #region IForgotPasswordScreen implementation
        public void ShowUserIdError(string error)
        {
            // Shows the message on the field itself; BtnSendPassword_Click clears it on the next
            // attempt.
            _txtUserId.Error = error;
        }

        public void ShowPasswordSentDialog()
        {
            var dialog = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.DialogMessagePasswordSent);
            // This fragment receives the dialog's button clicks in OnClick.
            dialog.SetOnButtonClickListener(this);
            // A touch outside doesn't dismiss the dialog, so the user moves on through its button.
            dialog.CanceledOnTouchOutside = false;
            // The dialog is added to this fragment's child fragment manager under the same tag it
            // was created with.
            dialog.Show(ChildFragmentManager, "AlertDialog");
        }

        public void ShowEmptyDealerIdError()
        {
            ShowErrorDialog(StringResources.ErrorDealerIdSetupRequired);
        }
        #endregion IForgotPasswordScreen implementation

        #region Fields
        private AndroidImageTextField _txtUserId;
        private Button _btnSendPassword;
        private Button _btnBack;

        /// <summary>
        /// Created in InitializeFragment with this screen as its callback target.
        /// </summary>
        private ForgotPasswordShareBusiness _forgotPasswordSB;
        #endregion Fields
    }
}
