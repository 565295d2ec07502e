/*
 * Seat-count option read from JSON and mapped like the exterior body style: "Id" goes to
 * NoOfSeatsId and "ImagePath" goes to ImageUrl.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class VehicleInteriorNoOfSeats : IDropDownItem
    {
        /// <summary>
        /// Fixed NoOfSeatsId value named for the 4-door layout.
        /// </summary>
        public const int IdOf4DoorsNoOfSeats = 2;

        [JsonProperty("Id")]
        public int NoOfSeatsId { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("ImagePath")]
        public string ImageUrl { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
