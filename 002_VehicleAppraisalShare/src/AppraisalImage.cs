using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Photo of an appraisal. ImageUrl comes from the server and LocalImageUrl is only on the
    /// device.
    /// </summary>
    public class AppraisalImage
    {
        /// <summary>
        /// Image identifier
        /// </summary>
        [JsonProperty("Id")]
        public string ImageId { get; set; }

        /// <summary>
        /// Apprasal identifier
        /// </summary>
        [JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        /// <summary>
        /// Shaded outline style identifier
        /// </summary>
        [JsonProperty("CustomVehicleShadedOutlineStyleId")]
        public string ShadedOutlineStyleId { get; set; }

        /// <summary>
        /// Is HeroImage?
        /// </summary>
        [JsonProperty("IsHeroImage")]
        public bool HeroImage { get; set; }

        /// <summary>
        /// Image string based 64
        /// </summary>
        [JsonProperty("Image")]
        public string ImageString { get; set; }

        /// <summary>
        /// Image description
        /// </summary>
        [JsonProperty("Description")]
        public string ImageDescription { get; set; }

        /// <summary>
        /// Image URL
        /// </summary>
        [JsonProperty("Uri")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Local Image URL
        /// </summary>
        [JsonIgnore]
        public string LocalImageUrl { get; set; }

        /// <summary>
        /// Is Edited
        /// </summary>
        [JsonIgnore]
        public bool IsEdited { get; set; }
    }
    
    /// <summary>
    /// Wrapper for a list of image file paths.
    /// </summary>
    public class AppraisalImages
    {
        /// <summary>
        /// Image Path List
        /// </summary>
        public List<string> ImagePaths { get; set; }
    }
}
