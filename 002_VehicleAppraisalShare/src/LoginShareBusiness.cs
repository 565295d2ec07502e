/*
 * Runs the login flow for a dealer account. Authenticate checks the stored dealer id and the
 * trimmed credentials, then posts a password-grant form to the login service. HandleLoginSuccess
 * stores the returned tokens in app storage, in the HTTP client headers and in the
 * AuthenticationInstance singleton, then requests the user's info. HandleGetUserInfoSuccess saves
 * that user and picks the first screen from the user's role options. The password kept by
 * Authenticate is the only state carried between calls, and it is written to storage only when the
 * caller asks to remember the username.
 */
using System;
using System.Threading.Tasks;
using System.Linq;

namespace VehicleAppraisal.Share
{
    public class LoginShareBusiness : BaseShareBusiness<ILoginScreen>
    {
        /// <summary>
        /// Set only by Authenticate when all checks pass, and read later by SaveUserLocal; it stays
        /// null on this instance until such a call.
        /// </summary>
        string _userPassword;

        public LoginShareBusiness(ILoginScreen screen) : base(screen) { }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure (dealer id, then email, then
        /// password), so only one error is shown per attempt; nothing is sent unless all three
        /// pass.
        /// </summary>
        public async Task Authenticate(string email, string password)
        {
            // Both arguments must be non-null, since Trim on null throws before any check runs.
            email = email.Trim();
            password = password.Trim();

            // The dealer id comes only from app storage and defaults to an empty string, so an
            // empty or whitespace value always ends in the dealer id error.
            var dealerId = Screen.AppStorage.GetValue("StorageKeyDealerId", "");

            if (string.IsNullOrWhiteSpace(dealerId))
            {
                Screen.ShowEmptyDealerIdError();
            }
            else if (string.IsNullOrEmpty(email))
            {
                Screen.ShowEmptyUsernameError();
            }
            else if (string.IsNullOrEmpty(password))
            {
                Screen.ShowEmptyPasswordError();
            }
            else
            {
                Screen.ShowProgressDialog();

                // Runs before the login URL is read below, with the same dealer id that is later
                // set as a header.
                UpdateServiceDomain(dealerId);

                _userPassword = password;

                var serviceLoginUri = ServiceConstants.ServiceLoginUrl;
                // Each value is percent-escaped so characters such as '&' or '=' cannot split the
                // form; for example "a&b" becomes "a%26b".
                var content = $"grant_type=password&username={Uri.EscapeDataString(email)}&password={Uri.EscapeDataString(password)}";

                Screen.Client.SetDealerIdHeader(dealerId);
                // Only the completion of the post is awaited; no login response is returned from
                // this method.
                await Screen.Client.ExecutePost<LoginResponseObject>("ServiceLoginTag", serviceLoginUri, content);
            }
        }

        public async Task VerifyDealerAccess(string dealerId)
        {
            // The dealer id is placed in the query as given, with no escaping.
            var url = $"{ServiceConstants.ServiceVerifyDealerAccessUrl}?dealerId={dealerId}";
            await Screen.Client.ExecuteGet<VerifyDealerAccessResponseObject>("ServiceVerifyDealerAccessTag", url, null);
        }

        async Task GetUserInfo()
        {
            await Screen.Client.ExecuteGet<GetUserInfoResponseObject>("ServiceGetUserInfoTag", ServiceConstants.ServiceGetUserInfoUrl, null);
        }

        /// <summary>
        /// Order matters: the token header is added before GetUserInfo, so the user-info request
        /// carries the new token.
        /// </summary>
        public async Task HandleLoginSuccess(LoginResponseObject response)
        {
            // Both init flags are reset on every login, so a fresh session starts with them false.
            Screen.AppStorage.SetValue("StorageKeyInitSettings", false);
            Screen.AppStorage.SetValue("StorageKeyInitApplicationOption", false);

            Screen.AppStorage.SetValue("StorageKeyAuthenticationKey", response.AccessToken);
            // The expiry is stored as text via ToString, while the singleton below keeps the typed
            // value.
            Screen.AppStorage.SetValue("StorageKeyExpiredTimeKey", response.ExpiredTime.ToString());
            Screen.AppStorage.SetValue("StorageKeyRefreshTokenKey", response.RefreshToken);

            Screen.Client.AddOauthTokenHeader(response.AccessToken);
            Screen.Client.SetDealerIdHeader(Screen.AppStorage.GetValue("StorageKeyDealerId", ""));

            AuthenticationInstance.Instance.ExpiredTime = response.ExpiredTime;
            AuthenticationInstance.Instance.RefreshToken = response.RefreshToken;
            AuthenticationInstance.Instance.Token = response.AccessToken;

            await GetUserInfo();
        }

        /// <summary>
        /// The user is saved before any navigation, so the next screen can read the current user.
        /// </summary>
        public void HandleGetUserInfoSuccess(GetUserInfoResponseObject response, string jsonString, bool isRememberUsername = false)
        {
            SaveUserLocal(response.User, jsonString, isRememberUsername);

            var roleOptions = response.User.RoleOptions;
            // Distinct followed by ToList builds a new list, so the Remove below leaves
            // response.User.RoleOptions unchanged; a null list stays null.
            roleOptions = roleOptions?.Distinct().ToList();

            // && binds tighter than ||, so this reads as (one role and admin) or (two roles, admin
            // and sys admin); only then is option 6 dropped.
            if (response.User.Roles.Count == 1 && response.User.IsAdmin || response.User.Roles.Count == 2 && response.User.IsAdmin && response.User.IsSysAdmin)
            {
                roleOptions?.Remove(6);
            }
            
            // Example: options {A, A, 6} for an admin with one role become {A, 6}, then {A}, so A
            // alone picks the screen; a null list or any count other than one goes to Landing.
            if (roleOptions != null && roleOptions.Count == 1)
            {
                var roleOption = roleOptions[0];
                switch (roleOption)
                {
                    case ApplicationOption.OptionSupplierView:
                        // Supplier and Settings use Navigate, whereas every other case uses
                        // NavigateAsRoot.
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.Supplier), true);
                        break;
                    case ApplicationOption.OptionSettings:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.Settings), true);
                        break;
                    default:
                        Screen.Navigator.NavigateAsRoot(Screen.InitScreen(ScreenType.Landing), true);
                        break;
                }
            }
            else
            {
                Screen.Navigator.NavigateAsRoot(Screen.InitScreen(ScreenType.Landing), true);
            }
        }

        /// <summary>
        /// When remembering, the username and the password from the latest Authenticate are stored;
        /// otherwise both keys are removed, so a stale saved login never outlives an unchecked box.
        /// </summary>
        void SaveUserLocal(User user, string jsonString, bool isRememberUsername)
        {
            Screen.AppInstance.SetCurrentUser(user);
            Screen.AppStorage.SetValue("StorageKeyUserJson", jsonString);

            if (isRememberUsername)
            {
                Screen.AppStorage.SetValue("StorageKeyUsername", user.Username);
                Screen.AppStorage.SetValue("StorageKeyPassword", _userPassword);
            }
            else
            {
                Screen.AppStorage.Remove("StorageKeyUsername");
                Screen.AppStorage.Remove("StorageKeyPassword");
            }
        }
    }
}
