/*
 * Three notification flags read from JSON fields of the same names; a field missing from the JSON
 * leaves its flag false, the bool default.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share.DomainModel.Settings
{
    public class AllowUserNotification
    {
        [JsonProperty(PropertyName = "NotifyAppraiser")]
        public bool NotifyAppraiser { get; set; }

        [JsonProperty(PropertyName = "NotifyValuer")]
        public bool NotifyValuer { get; set; }

        [JsonProperty(PropertyName = "NotifySupplier")]
        public bool NotifySupplier { get; set; }
    }
}
