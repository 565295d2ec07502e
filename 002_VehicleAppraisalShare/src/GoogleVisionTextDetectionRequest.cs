using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Top-level body for a Cloud Vision annotate call; each item in the list is one image and its
    /// features.
    /// </summary>
    public class GoogleVisionTextDetectionRequest
    {
        /// <summary>
        /// Lower-case JSON names match the Cloud Vision REST field names and must stay as they are.
        /// </summary>
        [JsonProperty("requests")]
        public List<GoogleVisionTextDetectionItem> Requests { get; set; }
    }

    /// <summary>
    /// One image plus the detections to run on it and optional hints.
    /// </summary>
    public class GoogleVisionTextDetectionItem
    {
        [JsonProperty("image")]
        public GoogleCloudVisionImage Image { get; set; }

        [JsonProperty("features")]
        public List<GoogleCloudVisionFeature> Features { get; set; }

        [JsonProperty("imageContext")]
        public GoogleCloudVisionImageContext ImageContext { get; set; }
    }

    // Client image to perform Google Cloud Vision API tasks over.
    public class GoogleCloudVisionImage
    {
        /// <summary>
        /// Image bytes as a base64 string inside the JSON body.
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; set; }
    }


    // The type of Google Cloud Vision API detection to perform, and the maximum
    // number of results to return for that type. Multiple `Feature` objects can
    // be specified in the `features` list.
    public class GoogleCloudVisionFeature
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        public class Types
        {
            /// <summary>
            /// Feature type value that asks for text recognition on the image.
            /// </summary>
            public const string TEXT_DETECTION = "TEXT_DETECTION";
        }
    }

    // Image context and/or feature-specific parameters.
    public class GoogleCloudVisionImageContext
    {
        [JsonProperty("languageHints")]
        public List<string> LanguageHints { get; set; }
    }
}
