/*
 * Decides where the app goes at startup. ValidateUser points the service domain at the stored
 * dealer id and sends a token-validation GET, but it does not read the result.
 * HandleValidateTokenSuccess takes a parsed response and its raw JSON. If the response has a user,
 * it restores the stored tokens, caches the user and routes by role. If not, it falls back to
 * LoadUserLocally, which routes with the same role rules from the cached JSON, and goes to Login
 * only when that yields no user.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    public class SplashShareBusiness : BaseShareBusiness<IScreen>
    {
        public SplashShareBusiness(IScreen screen) : base(screen) { }

        public async Task ValidateUser()
        {
			var dealerId = Screen.AppStorage.GetValue("StorageKeyDealerId", "");
			// Runs before the GET is sent, so any domain change it makes applies to the validation
			// request.
			UpdateServiceDomain(dealerId);
			await Screen.Client.ExecuteGet<ValidateTokenResponseObject>("ServiceValidateKeyTag", ServiceConstants.ServiceValidateKeyUrl, null);
        }

        public void HandleValidateTokenSuccess(ValidateTokenResponseObject response, string jsonString)
		{
			if (response != null && response.User != null)
			{
				AuthenticationInstance.Instance.RefreshToken = Screen.AppStorage.GetValue("StorageKeyRefreshTokenKey", "");
				AuthenticationInstance.Instance.Token = Screen.AppStorage.GetValue("StorageKeyAuthenticationKey", "");
                // A missing or unparsable stored expiry leaves ExpiredTime at whatever value it
                // already held.
                if (DateTime.TryParse(Screen.AppStorage.GetValue("StorageKeyExpiredTimeKey", ""), out DateTime expiredTime))
				{
					AuthenticationInstance.Instance.ExpiredTime = expiredTime;
				}
                SaveUserLocal(response.User, jsonString);
				// Order matters: a supplier who is also an admin goes to Supplier. Admin goes to
				// Settings only without the valuer and appraiser roles, so an admin who is also a
				// valuer lands on Landing, the only route that resets the navigation root.
				if (response.User.IsSupplier)
				{
					Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.Supplier), true);
				}
				else if (response.User.IsAdmin && !response.User.IsValuer && !response.User.IsAppraiser)
				{
					Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.Settings), true);
				}
				else
				{
					Screen.Navigator.NavigateAsRoot(Screen.InitScreen(ScreenType.Landing), true);
				}
			}
			else
			{
				// A cached user does its own navigation inside LoadUserLocally, so only a null
				// result needs handling here.
				if (LoadUserLocally() == null)
				{
					Screen.Navigator.NavigateAsRoot(Screen.InitScreen(ScreenType.Login), true);
				}
			}
		}

		public User LoadUserLocally()
		{
			var userJson = Screen.AppStorage.GetValue("StorageKeyUserJson", "");
			if (!string.IsNullOrEmpty(userJson))
			{
				// Bad JSON, or JSON that deserializes to null (which then throws on IsSupplier),
				// is logged and ends in a null return, which sends the caller to Login.
				try
				{
					// Reload last state when user is not null
					var user = JsonConvert.DeserializeObject<User>(userJson);
					// Skip Login screen
					if (user.IsSupplier)
					{
						Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.Supplier), true);
					}
					else if (user.IsAdmin && !user.IsValuer && !user.IsAppraiser)
					{
						Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.Settings), true);
					}
					else
					{
						Screen.Navigator.NavigateAsRoot(Screen.InitScreen(ScreenType.Landing), true);
					}
                    Screen.AppInstance.SetCurrentUser(user);
                    return user;
				}
				catch (Exception e)
				{
					Logger.Debug(e.StackTrace);
				}
			}
			return null;
		}

		private void SaveUserLocal(User user, string jsonString)
		{
            // Stores the JSON string exactly as passed in, and LoadUserLocally later deserializes
            // that same text as a User.
            Screen.AppInstance.SetCurrentUser(user);
            Screen.AppStorage.SetValue("StorageKeyUserJson", jsonString);
		}
	}
}
