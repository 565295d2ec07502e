using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Maps a numeric supplier offer state to the localized text shown in pick lists.
    /// </summary>
    public class SupplierOfferStatus : IDropDownItem
    {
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
