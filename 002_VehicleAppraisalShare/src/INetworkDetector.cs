/*
 * Exposes a read-only flag that tells whether Wi-Fi is connected.
 */
namespace VehicleAppraisal.Share
{
    public interface INetworkDetector
    {
        public bool IsWifiConnected { get; }
    }
}
