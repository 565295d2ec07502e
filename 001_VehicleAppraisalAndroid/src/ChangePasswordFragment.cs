using Android.Content;
using Android.OS;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Change-password screen for a signed-in user. It shares the reset screen's controls and field
    /// handling, but asks for the current password instead of a reset token, keeps the background,
    /// and offers Back instead of Cancel. Afterwards it returns to the screen it was opened for.
    /// </summary>
    public class ChangePasswordFragment : ResetPasswordFragment
    {
        private const string KeyReturnScreen = "KeyReturnScreen";

        private ScreenType? _returnScreen;

        protected override int FragmentLayoutResId { get { return Resource.Layout.fragment_change_password; } }

        /// <summary>
        /// The return screen goes into the arguments bundle, so it survives the fragment being
        /// recreated.
        /// </summary>
        public static ChangePasswordFragment InitFragment(ScreenType returnScreen)
        {
            var bundle = new Bundle();
            bundle.PutInt(KeyReturnScreen, (int)returnScreen);

            return new ChangePasswordFragment() { Arguments = bundle };
        }

        /// <summary>
        /// The background stays and Cancel is hidden; Back leaves the screen.
        /// </summary>
        protected override void LoadBackground(View rootView)
        {
            _btnCancel.Visibility = ViewStates.Gone;
            _btnBack.Visibility = ViewStates.Visible;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            if (Arguments != null && Arguments.ContainsKey(KeyReturnScreen))
            {
                _returnScreen = (ScreenType)Arguments.GetInt(KeyReturnScreen);
            }

            _txtCurrentPassword.Hint = StringResources.LabelPassword;
        }

        public override void OnResume()
        {
            base.OnResume();
            _btnBack.Click += BtnBackClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnBack.Click -= BtnBackClick;
        }

        protected override async void BtnSaveClick(object sender, System.EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context);
            _txtCurrentPassword.Error = null;
            _txtNewPassword.Error = null;
            _txtConfirmPassword.Error = null;

            await _changePassSB.ChangePassword(_txtCurrentPassword.Input, _txtNewPassword.Input, _txtConfirmPassword.Input);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // The base dismisses the progress dialog for every tag.
            base.OnResponseSuccess(sender, e);

            if (e.Tag == ServiceConstants.ServiceChangePasswordTag && e.ResponseObject.IsSuccess)
            {
                // A remembered password is replaced, so the next sign-in form is filled with the
                // new one.
                if (AppStorage.Contains("StorageKeyPassword"))
                {
                    AppStorage.SetValue("StorageKeyPassword", _txtNewPassword.Input);
                }

                ShowChangePasswordSuccessDialog();
            }
        }

        /// <summary>
        /// Closing the success dialog leaves the screen; unlike a reset, there is no new sign-in.
        /// </summary>
        public override void OnClick(IDialogInterface dialog, int which)
        {
            dialog.Dismiss();
            ReturnToPreviousScreen();
        }

        private void BtnBackClick(object sender, System.EventArgs e)
        {
            ReturnToPreviousScreen();
        }

        /// <summary>
        /// Opens the return screen as the new root. A screen type this app builds no screen for
        /// goes back one screen instead.
        /// </summary>
        private void ReturnToPreviousScreen()
        {
            var screen = _returnScreen.HasValue ? InitScreen(_returnScreen.Value) : null;
            if (screen != null)
            {
                Navigator.NavigateAsRoot(screen);
            }
            else
            {
                Navigator.NavigateBack();
            }
        }
    }
}
