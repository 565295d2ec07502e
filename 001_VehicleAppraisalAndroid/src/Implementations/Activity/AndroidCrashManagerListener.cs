/*
 * Crash listener whose override always returns true, opting into automatic crash uploads.
 */
using HockeyApp.Android;

namespace VehicleAppraisal.Android.Implementations.Activity
{
    public class AndroidCrashManagerListener : CrashManagerListener
    {
        public override bool ShouldAutoUploadCrashes()
        {
            return true;
        }
    }
}
