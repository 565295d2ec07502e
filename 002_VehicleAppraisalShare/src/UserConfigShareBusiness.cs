/*
 * Handles user administration. It requests the user list, reads locations from the local database,
 * and sends create and update requests built from a User. The request methods show the progress
 * dialog and then fire a tagged call without reading the response or hiding the dialog, so that is
 * left to whatever handles the tag. Unlike the supplier versions, both requests carry DmsUserId,
 * the PPSR search flag and the pricing-guide flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class UserConfigShareBusiness : BaseShareBusiness<IScreen>
    {
        public UserConfigShareBusiness(IScreen screen) : base(screen) { }

        public async Task RequestUserList(bool includeInactive = false)
        {
            Screen.ShowProgressDialog();
            // e.g. the default gives "?includeInactive=False", since a bool interpolates in title
            // case.
            var url = $"{ServiceConstants.ServiceUserConfigUrl}?includeInactive={includeInactive}";
            await Screen.Client.ExecuteGet<UserListResponseObject>("ServiceUserListTag", url, null);
        }

        public async Task<List<Location>> GetLocationList()
        {
            // Read from local storage rather than the network, so no progress dialog is shown.
            var locationList = await Screen.DatabaseStorage.GetAll<Location>();
            return locationList;
        }

        public async Task AddUser(User user, string password, string confirmPassword)
        {
            Screen.ShowProgressDialog();
            var request = new UserCreateRequest
            {
                Email = user.Email,
                Password = password,
                ConfirmPassword = confirmPassword,
                PhoneNumber = user.PhoneNumber,
                FullName = user.FullName,
                DmsUserId = user.DmsUserId,
                Roles = user.Roles,
                AllowNotification = user.AllowNotification,
                CommenceDate = user.CommenceDate,
                TerminationDate = user.TerminationDate,
                DefaultLocationId = user.DefaultLocationId,
                AllowPpsrSearch = user.AllowPpsrSearch,
                AllowViewPricingGuidesValue = user.AllowViewTradeInValue
            };
            await Screen.Client.ExecutePost<UserResponseObject>("ServiceUserCreateTag", ServiceConstants.ServiceUserConfigUrl, request);
        }

        public async Task EditUser(User user, string password, string confirmPassword)
        {
            Screen.ShowProgressDialog();
            // No Email is sent on update, so it cannot be changed through this path.
            var request = new UserUpdateRequest
            {
                Password = password,
                ConfirmPassword = confirmPassword,
                PhoneNumber = user.PhoneNumber,
                FullName = user.FullName,
                DmsUserId = user.DmsUserId,
                Roles = user.Roles,
                AllowNotification = user.AllowNotification,
                CommenceDate = user.CommenceDate,
                TerminationDate = user.TerminationDate,
                DefaultLocationId = user.DefaultLocationId,
                AllowPpsrSearch = user.AllowPpsrSearch,
                AllowViewPricingGuidesValue = user.AllowViewTradeInValue
            };
            // The user is identified by UserId in the path, e.g. base URL plus "/42" for UserId
            // 42.
            var url = $"{ServiceConstants.ServiceUserConfigUrl}/{user.UserId}";
            await Screen.Client.ExecutePut<UserResponseObject>("ServiceUserUpdateTag", url, request);
        }
    }
}
