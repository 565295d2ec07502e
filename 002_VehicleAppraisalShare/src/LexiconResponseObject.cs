/*
 * Response item that links an Id and a StatusId to a Lexicon and a Status. LexiconId is kept
 * alongside the nested Lexicon object read from the same JSON.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class LexiconResponseObject
    {
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("StatusId")]
        public int StatusId { get; set; }

        [JsonProperty("LexiconId")]
        public int LexiconId { get; set; }

        [JsonProperty("Lexicon")]
        public Lexicon Lexicon { get; set; }

        [JsonProperty("Status")]
        public Status Status { get; set; }

    }
}
