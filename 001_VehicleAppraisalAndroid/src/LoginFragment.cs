/*
 * Runs the login screen. It fills the user id and password fields, restoring them from stored
 * values when a username was remembered, and hands button taps to LoginShareBusiness. Service
 * replies come back through OnResponseSuccess, one case per tag. A login reply reconfigures both
 * image loaders with the new access token before the business object continues. The user-info
 * reply is held in two fields until the dealer-access reply arrives, and only a valid access
 * passes it on and reloads the menu. Failures dismiss the progress dialog, re-enable the login
 * button and show an error description when one exists.
 */
using Android.Text;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;
using VehicleAppraisal.Share.Localization;
using View = Android.Views.View;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// The fragment is passed to LoginShareBusiness as its ILoginScreen in InitializeFragment, so
    /// the public Show…Error methods are the screen members that object can reach.
    /// </summary>
    [RootScreen]
    public class LoginFragment : BaseFragment, ILoginScreen
    {
        #region Constructors    

        #endregion Constructors

        #region Properties
        protected override int FragmentLayoutResId
        {
            get => Resource.Layout.fragment_login;
        }
        #endregion Properties

        #region Public Methods

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Every later step reads these fields: InitializeFragment, the click handlers and the
        /// response callbacks. A layout without one of these ids leaves that field null.
        /// </summary>
        protected override void BindControls(View rootView)
        {
            _btnLogin = rootView.FindViewById<Button>(Resource.Id.btn_login);
            _tvForgotPassword = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_forgot_password);
            _txtUserId = rootView.FindViewById<AndroidImageTextField>(Resource.Id.edt_user_id);
            _txtPassword = rootView.FindViewById<AndroidImageTextField>(Resource.Id.edt_password);
            _chkRememberUsername = rootView.FindViewById<CheckBox>(Resource.Id.chk_remember_username);
            _chkRememberUsername.Typeface = FontUtil.LoadFont(Context, 1);

            var txtTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.txt_title);
            txtTitle.Typeface = FontUtil.LoadFont(Context, 4);
            txtTitle.Text = StringResources.TitleLogin;

            _btnDealerSetting = rootView.FindViewById<ImageButton>(Resource.Id.ib_dealer_setting);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            (Activity as MainActivity).SetDrawersEnabled(false);
            Toolbar.Hide();

            // The business object is built once per initialisation, and every reply for this
            // screen goes through the response callbacks below.
            _loginSB = new LoginShareBusiness(this);

            _txtUserId.Hint = StringResources.LabelUserId;
            _txtUserId.Icon = Resource.Drawable.ic_user_id;
            // The email-address variation gives the user id field an email-style keyboard.
            _txtUserId.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;

            // Writes any stored username and password into both inputs.
            SetRememberUsername();

            _txtPassword.Hint = StringResources.LabelPassword;
            _txtPassword.Icon = Resource.Drawable.ic_password;
            // TextVariationPassword masks the typed characters.
            _txtPassword.InputType = InputTypes.TextVariationPassword | InputTypes.ClassText;

            _btnLogin.Text = StringResources.ButtonLogin;
            _tvForgotPassword.Text = StringResources.LabelForgotPassword;

            _chkRememberUsername.Text = StringResources.LabelRememberUsername;

            // Drops any user-info reply held from an earlier attempt, so a new login starts with
            // nothing held.
            _userInfoResponseObject = null;
            _userInfoResponseString = string.Empty;
        }

        /// <summary>
        /// Only a non-empty stored username counts as remembered. In that case both stored values
        /// are written in and the box is checked. With an empty username the fields stay as they
        /// are and the box is unchecked, even if a password was stored.
        /// </summary>
        private void SetRememberUsername()
        {
            var username = AppStorage.GetValue("StorageKeyUsername", string.Empty);
            var password = AppStorage.GetValue("StorageKeyPassword", string.Empty);

            if (!string.IsNullOrEmpty(username))
            {
                _txtUserId.InputView.Text = username;
                _txtPassword.InputView.Text = password;
                _chkRememberUsername.Checked = true;
            }
            else
            {
                _chkRememberUsername.Checked = false;
            }
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause in matching pairs, so each tap calls
        /// its handler once, even after the fragment resumes again.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            _btnLogin.Click += BtnLogin_Click;
            _tvForgotPassword.Click += BtnForgotPassword_Click;
            _btnDealerSetting.Click += BtnDealerSetting_Click;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnLogin.Click -= BtnLogin_Click;
            _tvForgotPassword.Click -= BtnForgotPassword_Click;
            _btnDealerSetting.Click -= BtnDealerSetting_Click;
        }

        /// <summary>
        /// The outcome of Authenticate is not read here. Its replies reach OnResponseSuccess or
        /// OnResponseFailed by tag.
        /// </summary>
        private async void BtnLogin_Click(object sender, System.EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context);
            await _loginSB.Authenticate(_txtUserId.Input, _txtPassword.Input);
        }

        /// <summary>
        /// Clears both inputs and their error marks before leaving, so the form is empty when the
        /// user comes back.
        /// </summary>
        private void BtnForgotPassword_Click(object sender, System.EventArgs e)
        {
            _txtUserId.Input = string.Empty;
            _txtPassword.Input = string.Empty;
            _txtUserId.Error = null;
            _txtPassword.Error = null;

            SoftKeyboardUtil.HideKeyboard(Context);

            Navigator.Navigate(new ForgotPasswordFragment(), true);
        }

        /// <summary>
        /// Only the password is cleared before opening dealer settings; the user id is kept.
        /// </summary>
        private void BtnDealerSetting_Click(object sender, System.EventArgs e)
        {
            _txtPassword.Input = string.Empty;

            Navigator.Navigate(new DealerConfigurationFragment(), true);
        }

        /// <summary>
        /// The three tags form a chain. The user-info case starts the dealer-access check, and the
        /// dealer-access case uses the reply that the user-info case stored in the fields.
        /// </summary>
        protected async override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                case "ServiceLoginTag":
                    var responseObject = e.ResponseObject as LoginResponseObject;
                    if (responseObject != null)
                    {

                        // Images shown through this loader are cached neither in memory nor on
                        // disk.
                        var displayOptions = new DisplayImageOptions.Builder()
                                .CacheInMemory(false)
                                .CacheOnDisk(false)
                                .Build();

                        // Falls back to an empty string when no dealer id has been stored.
                        var dealerCode = AppStorage.GetValue("StorageKeyDealerId", string.Empty);

                        // The downloader receives the fresh access token and the dealer code, so
                        // image requests made after this point carry them.
                        var loaderConfig = new ImageLoaderConfiguration
                                .Builder(Context)
                                .DefaultDisplayImageOptions(displayOptions)
                                .ImageDownloader(new AuthenticatedDownloader(Context, responseObject.AccessToken, dealerCode))
                                .Build();

                        // Universal Image Loader will not take a new configuration while it is
                        // already initialised, so the old instance is destroyed first and the new
                        // token can replace the old one.
                        if (ImageLoader.Instance.IsInited)
                        {
                            ImageLoader.Instance.Destroy();
                        }

                        ImageLoader.Instance.Init(loaderConfig);
                        // FFImageLoading reuses Client.HttpClient, with read and header timeouts
                        // both set to 120.
                        FFImageLoading.ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration
                        {
                            HttpClient = Client.HttpClient,
                            HttpReadTimeout = 120,
                            HttpHeadersTimeout = 120,
                            ClearMemoryCacheOnOutOfMemory = true
                        });

                        // Runs only after both loaders have the new token.
                        await _loginSB.HandleLoginSuccess(responseObject);
                    }
                    break;
                
                case "ServiceGetUserInfoTag":
                    DismissProgressDialog();
                    var responseUserInfo = e.ResponseObject as GetUserInfoResponseObject;
                    if (responseUserInfo != null)
                    {
                        // Both the object and the raw string are kept, because
                        // HandleGetUserInfoSuccess needs them once dealer access is confirmed.
                        _userInfoResponseObject = responseUserInfo;
                        _userInfoResponseString = e.ResponseString;                        

                        var dealerId = AppStorage.GetValue("StorageKeyDealerId", string.Empty);
                        await _loginSB.VerifyDealerAccess(dealerId);
                    }
                    break;

                // On valid access, the held user info is passed on together with the current
                // remember choice and the menu is reloaded. Otherwise the dealer-access error
                // dialog is shown and the screen stays on login.
                case "ServiceVerifyDealerAccessTag":
                    var responseVerifyDealer = e.ResponseObject as VerifyDealerAccessResponseObject;
                    if(responseVerifyDealer.IsValidAccess)
                    {
                        // The check box is read at this point, so a change made while the requests
                        // were running still counts.
                        _loginSB.HandleGetUserInfoSuccess(_userInfoResponseObject, _userInfoResponseString, _chkRememberUsername.Checked);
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

        /// <summary>
        /// Base is not called here. A wrong user id or password is recognised as HTTP 400 carrying
        /// an ErrorResponseObject, and with a description it gets a plain alert dialog. Any other
        /// failure with a description goes to ShowErrorDialog. For example, a 500 with a
        /// description shows the error dialog, while a 400 with an empty description shows nothing
        /// beyond re-enabling the button.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            DismissProgressDialog();
            var responseObject = e.ResponseObject as ErrorResponseObject;
            var isWrongUserIdOrPassword = responseObject != null && e.ResponseMessage != null && (int)e.ResponseMessage.StatusCode == 400;

            // Re-enabled on every failure path, whether or not a dialog follows.
            _btnLogin.Enabled = true;

            if (isWrongUserIdOrPassword
                && !string.IsNullOrEmpty(responseObject.ErrorDescription))
            {
                DismissProgressDialog();
                var dialog = AppDialogFragment.InitDialogFragment("AlertDialog", responseObject.ErrorDescription);
                dialog.Show(FragmentManager, string.Empty);
            }
            else
            {
                if (!string.IsNullOrEmpty(responseObject?.ErrorDescription))
                {
                    ShowErrorDialog(responseObject.ErrorDescription);
                }
            }
        }

        /// <summary>
        /// Any network failure ends the progress dialog and shows the generic network message.
        /// </summary>
        protected override void OnNetworkConnectionFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnNetworkConnectionFailed(sender, e);

            DismissProgressDialog();
            ShowErrorDialog(StringResources.ErrorNetwork);
        }

        /// <summary>
        /// User id and password errors appear inline on their fields. The dealer-id error below
        /// uses a dialog because the dealer id is entered on the separate dealer settings screen.
        /// </summary>
        public void ShowEmptyUsernameError()
        {
            _txtUserId.Error = StringResources.ErrorUserIdRequired;
        }

        public void ShowEmptyPasswordError()
        {
            _txtPassword.Error = StringResources.ErrorPasswordRequired;
        }

        public void ShowEmptyDealerIdError()
        {
            ShowErrorDialog(StringResources.ErrorDealerIdSetupRequired);
        }
        #endregion Private Methods

        #region Fields
        private Button _btnLogin;
        private AndroidImageTextField _txtUserId;
        private AndroidImageTextField _txtPassword;
        private AndroidTextView _tvForgotPassword;
        private CheckBox _chkRememberUsername;
        private ImageButton _btnDealerSetting;

        /// <summary>
        /// Created in InitializeFragment; the click handlers and response callbacks rely on it.
        /// </summary>
        private LoginShareBusiness _loginSB;

        /// <summary>
        /// Holds the user-info reply between the user-info and dealer-access replies; reset in
        /// InitializeFragment.
        /// </summary>
        private GetUserInfoResponseObject _userInfoResponseObject;
        private string _userInfoResponseString;
        #endregion Fields
    }
}
