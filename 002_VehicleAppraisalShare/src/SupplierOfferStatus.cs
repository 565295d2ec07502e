using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Maps a numeric supplier offer state to the localized text shown in pick lists.
    /// </summary>
    public class SupplierOfferStatus : IDropDownItem
    {
        /// <summary>
        /// Values of AppraisalSupplierOffer.Status (the record status, not the offer state above):
        /// a supplier that was notified and is awaiting a response holds the sent status, and the
        /// offers listed for bidding are the ones still in that active status.
        /// </summary>
        public const int AwaitingResponse = (int)NotificationStatus.Sent;
        public const int Accepted = (int)AppraisalSupplierOfferStatus.Active;

        public int Status { get; set; }

        public string GetDropDownTitle()
        {
            // Codes 1 to 10 each have their own text. Any other value, including 0, gives an empty
            // title rather than an exception, so an unknown state shows as a blank entry.
            switch (Status)
            {
                case 1:
                    return StringResources.OfferStatusReviewedPending;

                case 2:
                    return StringResources.OfferStatusReviewedOffer;

                case 3:
                    return StringResources.OfferStatusReviewedPass;

                case 4:
                    return StringResources.OfferStatusOfferOutbid;

                case 5:
                    return StringResources.OfferStatusOfferPending;

                case 6:
                    return StringResources.OfferStatusOfferDeclined;

                case 7:
                    return StringResources.OfferStatusOfferUnsuccessful;

                case 8:
                    return StringResources.OfferStatusAcceptedPending;

                case 9:
                    return StringResources.OfferStatusAcceptedConfirmed;

                case 10:
                    return StringResources.OfferStatusAvailableForBidding;

                default:
                    return string.Empty;
            }
        }
    }
}
