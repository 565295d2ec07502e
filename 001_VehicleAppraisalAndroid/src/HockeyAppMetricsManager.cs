/*
 * Forwards event tracking from the shared IMetricsManager interface to the HockeyApp Android
 * metrics manager, passing the name and extra properties through.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class HockeyAppMetricsManager : IMetricsManager
    {
        public void TrackEvent(string eventName, IDictionary<string, string> additionalInfo = null)
        {
            HockeyApp.Android.Metrics.MetricsManager.TrackEvent(eventName, additionalInfo);
        }
    }
}
