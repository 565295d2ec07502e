/*
 * Sends supplier-management requests. Each method shows the progress dialog and then fires a
 * tagged request. Nothing here hides the dialog or reads the response, so both are left to
 * whatever handles that tag. Add and edit copy a User onto the create and update request shapes
 * and use the same user-config endpoint that general user configuration uses.
 */
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class SupplierConfigShareBusiness : BaseShareBusiness<IScreen>
    {
        public SupplierConfigShareBusiness(IScreen screen) : base(screen) { }

        public async Task RequestSupplierList()
        {
            Screen.ShowProgressDialog();
            // The flags ask for inactive suppliers and for suppliers that do not allow
            // notification, so the list is not narrowed by either.
            var url = $"{ServiceConstants.ServiceAllSupplierUrl}?includeInactive=true&includeNotAllowNotification=true";
            await Screen.Client.ExecuteGet<AllSupplierResponseObject>("ServiceAllSupplierTag", url, null);
        }

        public async Task AddSupplier(User supplier, string password, string confirmPassword)
        {
            Screen.ShowProgressDialog();
            // The password and confirmation are passed through without being compared here. Unlike
            // the user-config create, no DmsUserId is sent.
            var request = new UserCreateRequest
            {
                Email = supplier.Email,
                Password = password,
                ConfirmPassword = confirmPassword,
                PhoneNumber = supplier.PhoneNumber,
                FullName = supplier.FullName,
                Roles = supplier.Roles,
                AllowNotification = supplier.AllowNotification,
                CommenceDate = supplier.CommenceDate,
                TerminationDate = supplier.TerminationDate,
                DefaultLocationId = supplier.DefaultLocationId
            };
            await Screen.Client.ExecutePost<UserResponseObject>("ServiceSupplierCreateTag", ServiceConstants.ServiceUserConfigUrl, request);
        }

        public async Task EditSupplier(User supplier, string password, string confirmPassword)
        {
            Screen.ShowProgressDialog();
            // The update shape has no Email, so editing cannot change a supplier's email.
            // DmsUserId is sent here even though create omits it.
            var request = new UserUpdateRequest
            {
                Password = password,
                ConfirmPassword = confirmPassword,
                PhoneNumber = supplier.PhoneNumber,
                FullName = supplier.FullName,
                DmsUserId = supplier.DmsUserId,
                Roles = supplier.Roles,
                AllowNotification = supplier.AllowNotification,
                CommenceDate = supplier.CommenceDate,
                TerminationDate = supplier.TerminationDate,
                DefaultLocationId = supplier.DefaultLocationId
            };
            // The supplier is identified by UserId in the path, e.g. base URL plus "/42" for
            // UserId 42.
            var url = $"{ServiceConstants.ServiceUserConfigUrl}/{supplier.UserId}";
            await Screen.Client.ExecutePut<UserResponseObject>("ServiceSupplierUpdateTag", url, request);
        }
    }
}
