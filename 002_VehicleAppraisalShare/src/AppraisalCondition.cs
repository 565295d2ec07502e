/*
 * Holds one marked condition on an appraisal (its position as left and top margin percentages,
 * value, description and status) and the images attached to it. Only the first entry of
 * ConditionImages is read or written by these members: the URL getters read it, HaveConditionImage
 * tests it, AddConditionImage updates or creates it, and RemoveConditionImage clears the list.
 * ConditionTypeId is virtual so subclasses can map it onto their own nullable id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Appraisal Item
    /// </summary>
    public class AppraisalCondition
    {
        /// <summary>
        /// Condition Object Identifier
        /// </summary>
        [JsonIgnore]
        public string ConditionObjectId { get; set; }

        /// <summary>
        /// Condition Identifier
        /// </summary>
        [JsonProperty("Id")]
        public int ConditionId { get; set; }

        /// <summary>
        /// Appraisal Identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        /// <summary>
        /// Condition Type Identifier
        /// </summary>
        [JsonIgnore]
        public virtual int ConditionTypeId { get; set; }

        /// <summary>
        /// Margin Left Percentage
        /// </summary>
        [JsonProperty("MarginLeftPercentage")]
        public double MarginLeftPercentage { get; set; }

        /// <summary>
        /// Margin Top Percentage
        /// </summary>
        [JsonProperty("MarginTopPercentage")]
        public double MarginTopPercentage { get; set; }

        /// <summary>
        /// Condition status
        /// </summary>
        [JsonProperty("StatusId")]
        public int? Status { get; set; }

        /// <summary>
        /// Condition value
        /// </summary>
        [JsonProperty("ConditionValue")]
        public double ConditionValue { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [JsonProperty("Description")]
        public string ConditionDescription { get; set; }

        /// <summary>
        /// Condition Images List
        /// </summary>
        [JsonIgnore]
        public virtual List<AppraisalConditionImage> ConditionImages { get; set; }

        /// <summary>
        /// Returns the first image's remote URL, or an empty string when there are no images or
        /// that URL is null or empty, so callers never get null.
        /// </summary>
        [JsonIgnore]
        public string ConditionImageUrl {
            get {
                if (ConditionImages != null && ConditionImages.Count > 0 && !string.IsNullOrEmpty(ConditionImages[0].ImageUrl)) {
                    return ConditionImages[0].ImageUrl;
                }
                return "";
            }
        }

        /// <summary>
        /// Works like ConditionImageUrl but reads the first image's local path, which is not
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public string ConditionImageLocalUrl {
            get {
                if (ConditionImages != null && ConditionImages.Count > 0 && !string.IsNullOrEmpty(ConditionImages[0].ImageLocalUri)) {
                    return ConditionImages[0].ImageLocalUri;
                }
                return "";
            }
        }

        /// <summary>
        /// True only when a first image exists and carries a remote URL or a local path; an entry
        /// with neither counts as no image, and Appraisal then adds a blank placeholder instead.
        /// </summary>
        [JsonIgnore]
        public bool HaveConditionImage {
            get {
                return (ConditionImages != null
                        && ConditionImages.Count > 0
                        && (!string.IsNullOrEmpty(ConditionImageUrl) || !string.IsNullOrEmpty(ConditionImageLocalUrl)));
            }
        }

        /// <summary>
        /// Currency Symbol
        /// </summary>
        [JsonIgnore]
        public string CurrencySymbol { get; set; }

        /// <summary>
        /// Set when a user take new picture
        /// </summary>
        /// <param name="imageUrl"></param>
        public void AddConditionImage(string imageUrl, double price, string description) {
            // Price and description are stored even when imageUrl is null or empty, so a call can
            // update the values without touching the images.
            ConditionValue = price;
            ConditionDescription = description;
            if (ConditionImages == null) {
                ConditionImages = new List<AppraisalConditionImage>();
            }
            
            if (ConditionImages.Count > 0) {
                var conditionImage = ConditionImages[0];
                if (!string.IsNullOrEmpty(imageUrl) && isLocalPath(imageUrl)) {
                    conditionImage.ImageLocalUri = imageUrl;
                }
            } else if (!string.IsNullOrEmpty(imageUrl)) {
                // A new entry is added for a remote URL too, but neither of its URL fields is set,
                // so HaveConditionImage still reports false for it.
                var conditionImage = new AppraisalConditionImage();
                if (isLocalPath(imageUrl)) {
                    conditionImage.ImageLocalUri = imageUrl;
                }
                ConditionImages.Add(conditionImage);
            }
        }

        /// <summary>
        /// Remove condition image
        /// </summary>
        public void RemoveConditionImage() {
            // The first image's URL is blanked before the list is cleared, so any other holder of
            // that same object sees it with no remote URL.
            if (ConditionImages != null && ConditionImages.Count > 0) {
                ConditionImages[0].ImageUrl = string.Empty;
                ConditionImages.Clear();
            }
        }

        private bool isLocalPath(string p) {
            if (p.StartsWith("http://") || p.StartsWith("https://")) {
                return false;
            } else {
                return true;
            }
        }
    }
}
