using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Device type ids sent with a soft lock (AppraisalSoftLock.DeviceType), as in DeviceType.
    /// </summary>
    public static class DeviceOSType
    {
        public const int Android = (int)DeviceType.Android;
        public const int AndroidTablet = (int)DeviceType.Tablet;
    }
}
