/*
 * Lets a user set a new password with a password token and then signs them in with it. The email
 * arrives in the fragment arguments through InitFragment. Save sends the three fields to the
 * change-password business object, which reports field errors back through the ShowError methods.
 * A successful reset shows a dialog, and its positive button authenticates with the email and new
 * password. Replies then chain through OnResponseSuccess. The login reply sets up both image
 * loaders before login handling, the user-info reply is held while dealer access is checked, and
 * only valid access stores the user and reloads the menu.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class ResetPasswordFragment : BaseFragment, IChangePasswordScreen, ILoginScreen
    {
        /// <summary>
        /// Bundle key under which InitFragment stores the email and InitializeFragment reads it
        /// back.
        /// </summary>
        private const string KeyEmail = "KeyEmail";

        private string _email;
        /// <summary>
        /// These two fields hold the user-info reply between its arrival and the dealer-access
        /// reply; they stay null until user info comes back.
        /// </summary>
        private GetUserInfoResponseObject _userInfoResponseObject;
        private string _userInfoResponseString;
        private Button _btnSave;

        protected Button _btnCancel;
        protected Button _btnBack;
        protected AndroidImageTextField _txtCurrentPassword;
        protected AndroidImageTextField _txtNewPassword;
        protected AndroidImageTextField _txtConfirmPassword;

        protected ChangePasswordShareBusiness _changePassSB;
        protected LoginShareBusiness _loginSB;

        protected override int FragmentLayoutResId { get { return Resource.Layout.reset_password_fragment; } }

        /// <summary>
        /// The email goes through the arguments Bundle, which Android keeps when it re-creates the
        /// fragment, so the value is not lost.
        /// </summary>
        public static ResetPasswordFragment InitFragment(string email)
        {
            var bundle = new Bundle();
            bundle.PutString(KeyEmail, email);

            ResetPasswordFragment fragment = new ResetPasswordFragment() { Arguments = bundle };
            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            _btnSave = rootView.FindViewById<Button>(Resource.Id.btnSave);
            _btnCancel = rootView.FindViewById<Button>(Resource.Id.btnCancel);
            _btnBack = rootView.FindViewById<Button>(Resource.Id.btnBack);
            _txtCurrentPassword = rootView.FindViewById<AndroidImageTextField>(Resource.Id.txtCurrentPassword);
            _txtNewPassword = rootView.FindViewById<AndroidImageTextField>(Resource.Id.txtNewPassword);
            _txtConfirmPassword = rootView.FindViewById<AndroidImageTextField>(Resource.Id.txtConfirmPassword);

            var tvTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.tvTitle);
            tvTitle.Typeface = FontUtil.LoadFont(Context, FontType.Bold);
            tvTitle.Text = StringResources.TitleChangePassword;

            // Called after the buttons are bound, because the default LoadBackground makes the
            // cancel button visible.
            LoadBackground(rootView);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.Hide();

            // When the argument is absent, _email stays null, and both the reset request and the
            // later sign-in receive null.
            if (Arguments != null && Arguments.ContainsKey(KeyEmail))
            {
                _email = Arguments.GetString(KeyEmail, "");
            }

            // The first field carries the password-token hint, and its input is passed to
            // ResetPassword as the second argument.
            _txtCurrentPassword.Hint = StringResources.LabelPasswordToken;
            _txtCurrentPassword.Icon = Resource.Drawable.ic_password;
            // Combining ClassText with TextVariationPassword masks the typed characters in all
            // three fields.
            _txtCurrentPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            _txtNewPassword.Hint = StringResources.LabelNewPassword;
            _txtNewPassword.Icon = Resource.Drawable.ic_input_password;
            _txtNewPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            _txtConfirmPassword.Hint = StringResources.LabelConfirmNewPassword;
            _txtConfirmPassword.Icon = Resource.Drawable.ic_confirm_password;
            _txtConfirmPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            _btnCancel.Text = StringResources.ButtonCancel;
            _btnSave.Text = StringResources.ButtonSave;
            _btnBack.Text = StringResources.ButtonBack;

            _changePassSB = new ChangePasswordShareBusiness(this);
            _loginSB = new LoginShareBusiness(this);
        }

        protected virtual void LoadBackground(View rootView)
        {
            var background = rootView.FindViewById(Resource.Id.container);
            // Resource id 0 removes the container's background; subclasses can override this
            // method to keep one.
            background.SetBackgroundResource(0);
            _btnCancel.Visibility = ViewStates.Visible;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Click handlers are attached here and removed in OnPause, so one press triggers one
            // request.
            _btnSave.Click += BtnSaveClick;
            _btnCancel.Click += BtnCancelClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnSave.Click -= BtnSaveClick;
            _btnCancel.Click -= BtnCancelClick;
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);
            // The progress dialog is dismissed for every successful reply before the tag is
            // checked.
            DismissProgressDialog();

            switch (e.Tag)
            {
                case "ServiceResetPasswordTag":
                    //Request reset pass
                    if (e.ResponseObject.IsSuccess)
                    {
                        ShowChangePasswordSuccessDialog();
                    }
                    break;

                case "ServiceLoginTag":
                    var loginResponseObject = e.ResponseObject as LoginResponseObject;
                    if (loginResponseObject != null)
                    {
                        // Init Image Loader
                        var displayOptions = new Com.Nostra13.Universalimageloader.Core.DisplayImageOptions.Builder()
                           .CacheInMemory(true)
                           .CacheOnDisk(true)
                           .Build();
                        var dealerId = AppStorage.GetValue("StorageKeyDealerId", string.Empty);
                        var builder = new Com.Nostra13.Universalimageloader.Core.ImageLoaderConfiguration.Builder(Context);
                        builder.DefaultDisplayImageOptions(displayOptions);
                        // The downloader gets the new access token and the stored dealer id (empty
                        // if none), so image requests made after sign-in carry them.
                        builder.ImageDownloader(new AuthenticatedDownloader(Context, loginResponseObject.AccessToken, dealerId));

                        // An existing loader is destroyed first so that Init takes the new
                        // configuration, with the new token, instead of keeping the old one.
                        if (Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.IsInited)
                        {
                            Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.Destroy();
                        }

                        Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.Init(builder.Build());

                        // FFImageLoading is given the app's shared HttpClient, so its downloads
                        // use the same client as the service calls.
                        FFImageLoading.ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration
                        {
                            HttpClient = Client.HttpClient,
                        });
                        // Login handling runs only after both image loaders are configured with
                        // the new token.
                        await _loginSB.HandleLoginSuccess(loginResponseObject);
                    }
                    break;

                case "ServiceGetUserInfoTag":
                    var userInfoResponseObject = e.ResponseObject as GetUserInfoResponseObject;
                    if (userInfoResponseObject != null)
                    {
                        // As on login, the user is stored only once the dealer's access is verified.
                        _userInfoResponseObject = userInfoResponseObject;
                        // The raw response text is kept with the parsed object, because
                        // HandleGetUserInfoSuccess later needs both.
                        _userInfoResponseString = e.ResponseString;
                        // The stored dealer id is checked, or an empty string if none is stored.
                        // Its reply arrives under the dealer-access tag.
                        await _loginSB.VerifyDealerAccess(AppStorage.GetValue("StorageKeyDealerId", string.Empty));
                    }
                    break;

                case "ServiceVerifyDealerAccessTag":
                    var verifyDealerResponseObject = e.ResponseObject as VerifyDealerAccessResponseObject;
                    // Only valid access stores the saved user-info reply and reloads the menu;
                    // otherwise an error dialog appears and no user is stored.
                    if (verifyDealerResponseObject.IsValidAccess)
                    {
                        _loginSB.HandleGetUserInfoSuccess(_userInfoResponseObject, _userInfoResponseString, false);
                        ReloadMenu();
                    }
                    else
                    {
                        ShowErrorDialog(StringResources.ErrorDealerAccess);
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

            // Every failed reply, including login and user-info failures, goes to the
            // change-password business object's error handling.
            var errorResponseObject = e.ResponseObject as ErrorResponseObject;
            _changePassSB.HandleErrorResponse(errorResponseObject);
        }

        protected virtual async void BtnSaveClick(object sender, System.EventArgs e)
        {
            // Old field errors are cleared before the request, so only errors from this attempt
            // are shown.
            SoftKeyboardUtil.HideKeyboard(Context);
            _txtCurrentPassword.Error = null;
            _txtNewPassword.Error = null;
            _txtConfirmPassword.Error = null;

            // The arguments are, in order, the email, the token field, the new password and its
            // confirmation. Validation problems come back through the ShowError field methods.
            await _changePassSB.ResetPassword(_email, _txtCurrentPassword.Input, _txtNewPassword.Input, _txtConfirmPassword.Input);
        }

        private void BtnCancelClick(object sender, System.EventArgs e)
        {
            Navigator.NavigateBack();
        }

        public void ShowChangePasswordSuccessDialog()
        {
            // Its button clicks return to this fragment's OnClick.
            AppDialogFragment dialog = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.DialogMessageChangePassword);
            dialog.SetOnButtonClickListener(this);
            dialog.Show(ChildFragmentManager, "AlertDialog");
        }

        public override async void OnClick(IDialogInterface dialog, int which)
        {
            dialog.Dismiss();

            // Android uses -1 for a dialog's positive button; any other button only closes the
            // dialog.
            if (which == -1)
            {
                // Signs in with the new password, and the reply arrives under the login tag.
                await _loginSB.Authenticate(_email, _txtNewPassword.Input);
            }
        }

        public void ShowErrorCurrentPassField(string error)
        {
            _txtCurrentPassword.Error = error;
        }

        public void ShowErrorNewPassField(string error)
        {
            _txtNewPassword.Error = error;
        }

        public void ShowErrorConfirmPassField(string error)
        {
            _txtConfirmPassword.Error = error;
        }

        /// <summary>
        /// Nothing is shown, because this screen has no username field.
        /// </summary>
        public void ShowEmptyUsernameError()
        {
        }

        public void ShowEmptyPasswordError()
        {
            // An empty password is reported on the new-password field, since that is the value
            // passed to Authenticate.
            _txtNewPassword.Error = StringResources.ErrorPasswordRequired;
        }

        public void ShowEmptyDealerIdError()
        {
            // The dealer id is not entered on this screen, so its absence is reported in a dialog
            // rather than on a field.
            ShowErrorDialog(StringResources.ErrorDealerIdSetupRequired);
        }
    }
}
