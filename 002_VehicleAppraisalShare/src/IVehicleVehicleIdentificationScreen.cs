/*
 * Vehicle identification screen: it loads a Vehicle into its fields and shows one error each for
 * an empty registration, make, body style, type, description or odometer, plus an invalid VIN.
 */
namespace VehicleAppraisal.Share
{
    public interface IVehicleVehicleIdentificationScreen : IScreen
    {
        void LoadVehicleData(Vehicle vehicle);
        void ShowEmptyRegistrationNumberError(string error);
        void ShowEmptyMakeError(string error);
        void ShowEmptyBodyStyleError(string error);
        void ShowEmptyVehicleTypeError(string error);
        void ShowEmptyVehicleDescriptionError(string error);
        void ShowInvalidVin(string error);
        void ShowEmptyVehicleOdometerError(string error);
    }
}
