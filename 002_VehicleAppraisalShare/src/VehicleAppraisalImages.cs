/*
 * Titled appraisal image record mapped from JSON, where Image is a plain string field alongside
 * Id, Title and Description.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleAppraisalImages
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("Image")]
        public string Image { get; set; }
    }
}
