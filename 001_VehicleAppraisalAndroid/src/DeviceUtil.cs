using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Display text for the device kinds the service records, for example against a soft lock.
    /// </summary>
    public static class DeviceUtil
    {
        /// <summary>
        /// Values the service sends that this app does not know are shown as "Other".
        /// </summary>
        public static string GetDeviceType(int deviceType)
        {
            switch ((DeviceType)deviceType)
            {
                case DeviceType.Android:
                    return "Android";
                case DeviceType.Tablet:
                    return "Android Tablet";
                case DeviceType.IPhone:
                    return "iPhone";
                case DeviceType.IPad:
                    return "iPad";
                default:
                    return "Other";
            }
        }
    }
}
