/*
 * Holds one supplier's offer on a vehicle appraisal as it is exchanged in JSON. JsonProperty
 * attributes bind differently named server fields to these properties, for example
 * MarketPrice1Value to OfferPrice. StatusString and StatusByString convert between the numeric
 * AppraisalStatus code and localized status text in both directions, so both must keep the same
 * pairing of codes 1 through 10 to resources. Note has no attribute and binds under its own name.
 */
namespace VehicleAppraisal.Share
{
    public class AppraisalSupplierOffer
    {
        [Newtonsoft.Json.JsonProperty("Id")]
        public int? SupplierId { get; set; }

        [Newtonsoft.Json.JsonProperty("VehicleAppraisalId")]
        public string AppraisalId { get; set; }

        [Newtonsoft.Json.JsonProperty("SupplierUserName")]
        public string SupplierName { get; set; }

        [Newtonsoft.Json.JsonProperty("SupplierFullName")]
        public string SupplierFullName { get; set; }

        [Newtonsoft.Json.JsonProperty("MarketPrice1Value")]
        public double? OfferPrice { get; set; }

        [Newtonsoft.Json.JsonProperty("StatusId")]
        public int? Status { get; set; }

        /// <summary>
        /// StatusString turns this code into text. It is separate from Status, which is bound from
        /// StatusId.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("VehicleAppraisalStatusId")]
        public int? AppraisalStatus { get; set; }

        // Appraisal Detail 

        [Newtonsoft.Json.JsonProperty("VehicleAppraisal")]
        public Appraisal VehicleAppraisal { get; set; }
        
        /// <summary>
        /// Derived for display and excluded from JSON. It reads AppraisalStatus, not Status. A null
        /// status, or any code outside 1 to 10, falls through to an empty string; for example, 4
        /// yields the OfferStatusOfferOutbid resource text.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string StatusString 
        { 
            get 
            {
                if (this.AppraisalStatus.HasValue)
                {
                    switch (this.AppraisalStatus.Value)
                    {
                        case 1:
                            return Localization.StringResources.OfferStatusReviewedPending;
                        case 2:
                            return Localization.StringResources.OfferStatusReviewedOffer;
                        case 3:
                            return Localization.StringResources.OfferStatusReviewedPass;
                        case 4:
                            return Localization.StringResources.OfferStatusOfferOutbid;
                        case 5:
                            return Localization.StringResources.OfferStatusOfferPending;
                        case 6:
                            return Localization.StringResources.OfferStatusOfferDeclined;
                        case 7:
                            return Localization.StringResources.OfferStatusOfferUnsuccessful;
                        case 8:
                            return Localization.StringResources.OfferStatusAcceptedPending;
                        case 9:
                            return Localization.StringResources.OfferStatusAcceptedConfirmed;
                        case 10:
                            return Localization.StringResources.OfferStatusAvailableForBidding;
                        default:
                            break;
                    }
                }

                return string.Empty;
            } 
        }

        public string Note { get; set; }

        //"Reviewed - Pending","Reviewed - Offer","Reviewed - Pass","Offer - Outbid","Offer - Pending","Offer - Declined","Offer - Unsuccessful","Accepted - Pending","Accepted - Confirmed","Available for bidding"
        public static int StatusByString(string status) 
        {
            // Reverses StatusString by comparing the text exactly, case included, with each status
            // resource string. Branches are tried in order and the first equal one wins. Null,
            // empty or unrecognized text returns 0. A round trip holds: StatusString for 9 gives
            // OfferStatusAcceptedConfirmed, and passing that text back here returns 9.
            if (status == Localization.StringResources.OfferStatusReviewedPending)
            {
                return 1;
            }
            else if (status == Localization.StringResources.OfferStatusReviewedOffer)
            {
                return 2;
            }
            else if (status == Localization.StringResources.OfferStatusReviewedPass)
            {
                return 3;
            }
            else if (status == Localization.StringResources.OfferStatusOfferOutbid)
            {
                return 4;
            }
            else if (status == Localization.StringResources.OfferStatusOfferPending)
            {
                return 5;
            }
            else if (status == Localization.StringResources.OfferStatusOfferDeclined)
            {
                return 6;
            }
            else if (status == Localization.StringResources.OfferStatusOfferUnsuccessful)
            {
                return 7;
            }
            else if (status == Localization.StringResources.OfferStatusAcceptedPending)
            {
                return 8;
            }
            else if (status == Localization.StringResources.OfferStatusAcceptedConfirmed)
            {
                return 9;
            }
            else if (status == Localization.StringResources.OfferStatusAvailableForBidding)
            {
                return 10;
            }

            // StatusString has no case for 0, so 0 maps back to an empty string.
            return 0;
        }

    }

}
