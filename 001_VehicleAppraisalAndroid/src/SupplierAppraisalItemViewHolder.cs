/*
 * Binds a supplier offer to a grid card whose text depends on the signed-in user's role. Valuers
 * see the customer name and the registration; suppliers see the registration and the offer status.
 */
using VehicleAppraisal.Share;

using Android.Widget;

namespace VehicleAppraisal.Android
{
    public class SupplierAppraisalItemViewHolder : BaseViewHolder<AppraisalSupplierOffer>
    {
        private FFImageLoadingView _ivHeroImage;
        private AndroidTextView _lblTextBold;
        private AndroidTextView _lblText;

        public SupplierAppraisalItemViewHolder(global::Android.Views.View itemView)
            : base(itemView)
        {
            _ivHeroImage = itemView.FindViewById<FFImageLoadingView>(Resource.Id.ivHeroImage);
            _lblTextBold = itemView.FindViewById<AndroidTextView>(Resource.Id.lblTextBold);
            _lblText = itemView.FindViewById<AndroidTextView>(Resource.Id.lblText);
        }

        public override void LoadData(AppraisalSupplierOffer data)
        {
            // Every view is reset first, so a recycled card does not keep values from its previous
            // offer when fields are missing.
            _lblTextBold.Text = string.Empty;
            _lblText.Text = string.Empty;
            _ivHeroImage.LoadImageUri(null);

            if (data != null && data.VehicleAppraisal != null)
            {
                // The valuer check comes first, so a user flagged as both gets the valuer text. A
                // user with neither flag gets only the image. CurrentUser must not be null here.
                if (AndroidApp.Instance.CurrentUser.IsValuer)
                {
                    if (data.VehicleAppraisal.OwnerCustomer != null)
                    {
                        _lblTextBold.Text = data.VehicleAppraisal.OwnerCustomer.CustomerName;
                    }

                    if (data.VehicleAppraisal.Vehicle != null)
                    {
                        _lblText.Text = data.VehicleAppraisal.Vehicle.RegistrationNumber;
                    }
                }
                else if (AndroidApp.Instance.CurrentUser.IsSupplier)
                {
                    _lblText.Text = data.StatusString;

                    if (data.VehicleAppraisal.Vehicle != null)
                    {
                        _lblTextBold.Text = data.VehicleAppraisal.Vehicle.RegistrationNumber;
                    }
                }               

                // The hero image is loaded for any role whenever VehicleAppraisal is present.
                _ivHeroImage.LoadImageUri(data.VehicleAppraisal.VehicleHeroImageUrl);
            }
        }
    }
}
