/*
 * Plain holder pairing a colour value with a progress percentage.
 */
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class ProgressItem
    {
        public int Color;
        public float ProgressItemPercentage;
    }
}
