/*
 * Records a named event; the extra string details are optional and default to null.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public interface IMetricsManager
    {
        void TrackEvent(string eventName, IDictionary<string, string> additionalInfo = null);
    }
}
