/*
 * Lexicon entry read from JSON with its per-language descriptions. Each LexiconDescription carries
 * its LanguageCode, its text and the LexiconId it belongs to.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class Lexicon
    {
        [JsonProperty("Id")]
        public int Id { get; private set; }

        /// <summary>
        /// This stays null when the JSON has no DmsDescriptions key.
        /// </summary>
        [JsonProperty("DmsDescriptions")]
        public List<LexiconDescription> DmsDescriptions { get; private set; }
    }

    public class LexiconDescription
    {
        [JsonProperty("LanguageCode")]
        public string LanguageCode { get; private set; }

        [JsonProperty("LexiconId")]
        public int LexiconId { get; private set; }

        [JsonProperty("Description")]
        public string Description { get; private set; }
    }
}
