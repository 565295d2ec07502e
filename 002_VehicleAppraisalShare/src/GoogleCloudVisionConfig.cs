/*
 * Maps a Google Cloud service account key JSON into settable properties, using the file's
 * snake_case field names, and adds two more fields, language_hints and api_key. The class only
 * carries these values and does no validation or loading of its own.
 */
using Newtonsoft.Json;
using System;

namespace VehicleAppraisal.Share
{
    public class GoogleCloudVisionConfig
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("project_id")]
        public string ProjectId { get; set; }

        [JsonProperty("private_key_id")]
        public string PrivateKeyId { get; set; }

        [JsonProperty("private_key")]
        public string PrivateKey { get; set; }

        [JsonProperty("client_email")]
        public string ClientEmail { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        [JsonProperty("auth_uri")]
        public string AuthUri { get; set; }

        [JsonProperty("token_uri")]
        public string TokenUri { get; set; }

        [JsonProperty("auth_provider_x509_cert_url")]
        public string AuthProviderX509CertUrl { get; set; }
        
        [JsonProperty("client_x509_cert_url")]
        public string ClientX509CertUrl { get; set; }

        /// <summary>
        /// This holds a single string value, not a list of separate hints.
        /// </summary>
        [JsonProperty("language_hints")]
        public string LanguageHints { get; set; }

        [JsonProperty("api_key")]
        public string ApiKey { get; set; }
    }
}
