/*
 * Customer details screen showing a separate message for each empty field: given name, surname,
 * phone and email.
 */
namespace VehicleAppraisal.Share
{
    public interface ICustomerVehicleIdentificationScreen:IScreen
    {
        void ShowEmptyGivenNameError(string error);
        void ShowEmptySurnameError(string error);
        void ShowEmptyPhoneNumberError(string error);
        void ShowEmptyEmailError(string error);
    }
}
