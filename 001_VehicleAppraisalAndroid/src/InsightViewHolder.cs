/*
 * Fills one row of the appraisal insights list from an AppraisalInsight. The constructor looks up
 * the eighteen cells once, and LoadData writes all of them each time it is called. Dates use the
 * current culture's short date format, and the status cell is derived from the insight status id
 * and the offer price.
 */
using Android.Views;
using VehicleAppraisal.Android;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share.Global
{
    /// <summary>
    /// One appraisal row of the insights results, one cell per AppraisalInsight field. Money is
    /// shown in the adapter's currency, and a missing value leaves its cell empty.
    /// </summary>
    public class InsightViewHolder : BaseViewHolder<AppraisalInsight>
    {
        /// <summary>
        /// One text cell per column of the row layout.
        /// </summary>
        private readonly AndroidTextView _lblStatus;
        private readonly AndroidTextView _lblVehicle;
        private readonly AndroidTextView _lblAppraisalDate;
        private readonly AndroidTextView _lblRego;
        private readonly AndroidTextView _lblMake;
        private readonly AndroidTextView _lblModel;
        private readonly AndroidTextView _lblFamily;
        private readonly AndroidTextView _lblBuildDate;
        private readonly AndroidTextView _lblCustomerName;
        private readonly AndroidTextView _lblCustomerMobile;
        private readonly AndroidTextView _lblSalesperson;
        private readonly AndroidTextView _lblAppraiser;
        private readonly AndroidTextView _lblValuer;
        private readonly AndroidTextView _lblOfferPrice;
        private readonly AndroidTextView _lblBaseValue;
        private readonly AndroidTextView _lblReconEstimate;
        private readonly AndroidTextView _lblStars;
        private readonly AndroidTextView _lblDuration;

        public InsightViewHolder(View itemView) : base(itemView)
        {
            // Views are found once per holder here rather than on every LoadData.
            _lblStatus = itemView.FindViewById<AndroidTextView>(Resource.Id.lblStatus);
            _lblVehicle = itemView.FindViewById<AndroidTextView>(Resource.Id.lblVehicle);
            _lblAppraisalDate = itemView.FindViewById<AndroidTextView>(Resource.Id.lblAppraisalDate);
            _lblRego = itemView.FindViewById<AndroidTextView>(Resource.Id.lblRego);
            _lblMake = itemView.FindViewById<AndroidTextView>(Resource.Id.lblMake);
            _lblModel = itemView.FindViewById<AndroidTextView>(Resource.Id.lblModel);
            _lblFamily = itemView.FindViewById<AndroidTextView>(Resource.Id.lblFamily);
            _lblBuildDate = itemView.FindViewById<AndroidTextView>(Resource.Id.lblBuildDate);
            _lblCustomerName = itemView.FindViewById<AndroidTextView>(Resource.Id.lblCustomerName);
            _lblCustomerMobile = itemView.FindViewById<AndroidTextView>(Resource.Id.lblCustomerMobile);
            _lblSalesperson = itemView.FindViewById<AndroidTextView>(Resource.Id.lblSalesperson);
            _lblAppraiser = itemView.FindViewById<AndroidTextView>(Resource.Id.lblAppraiser);
            _lblValuer = itemView.FindViewById<AndroidTextView>(Resource.Id.lblValuer);
            _lblOfferPrice = itemView.FindViewById<AndroidTextView>(Resource.Id.lblOfferPrice);
            _lblBaseValue = itemView.FindViewById<AndroidTextView>(Resource.Id.lblBaseValue);
            _lblReconEstimate = itemView.FindViewById<AndroidTextView>(Resource.Id.lblReconEstimate);
            _lblStars = itemView.FindViewById<AndroidTextView>(Resource.Id.lblStars);
            _lblDuration = itemView.FindViewById<AndroidTextView>(Resource.Id.lblDuration);
        }

        public override void LoadData(AppraisalInsight data)
        {
            _lblStatus.Text = GetStatusText(data);
            _lblVehicle.Text = data.VehicleDescription;
            // AppraisalDate is always present; the build date below may be missing.
            _lblAppraisalDate.Text = data.AppraisalDate.ToShortDateString();
            _lblRego.Text = data.Rego;
            _lblMake.Text = data.Make;
            _lblModel.Text = data.Model;
            _lblFamily.Text = data.Family;
            // A missing value is written as an empty string rather than skipped, so a reused
            // holder keeps no text from the row it showed before.
            _lblBuildDate.Text = data.BuildDate?.ToShortDateString() ?? string.Empty;
            _lblCustomerName.Text = data.CustomerName;
            _lblCustomerMobile.Text = data.Mobile;
            _lblSalesperson.Text = data.Salesperson;
            _lblAppraiser.Text = data.Appraiser;
            _lblValuer.Text = data.Valuer;
            // CurrencySymbol comes from the base holder; a null price skips ToCurrency through the
            // null-conditional and leaves the cell empty.
            _lblOfferPrice.Text = data.CustomerOfferPrice?.ToCurrency(CurrencySymbol) ?? string.Empty;
            _lblBaseValue.Text = data.BaseValue?.ToCurrency(CurrencySymbol) ?? string.Empty;
            _lblReconEstimate.Text = data.ReconditionEstimateCost?.ToCurrency(CurrencySymbol) ?? string.Empty;
            // Stars and Duration are shown in their default ToString form.
            _lblStars.Text = data.Stars?.ToString() ?? string.Empty;
            _lblDuration.Text = data.Duration?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Same split as the status charts: won and lost by status, and an open appraisal is valued
        /// once it has an offer above zero and pending before that.
        /// </summary>
        private static string GetStatusText(AppraisalInsight data)
        {
            // Cases are the InsightStatus constants; any other id leaves the status cell empty.
            switch (data.InsightStatusId)
            {
                case InsightStatus.StatusWon:
                    return StringResources.ButtonWon;
                case InsightStatus.StatusLost:
                    return StringResources.ButtonLost;
                case InsightStatus.StatusOpen:
                    // A null offer compares as false: an offer of null or 0 gives pending, and
                    // 15000 gives valued.
                    return data.CustomerOfferPrice > 0 ? StringResources.ButtonValued : StringResources.ButtonPending;
                default:
                    return string.Empty;
            }
        }
    }
}
