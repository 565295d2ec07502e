/*
 * Shows one pending appraisal row: the constructor finds the highlight bar, file icon and three
 * text views once, and LoadData refills them from an AppraisalSearchResult. The bar colour comes
 * from GetHighlightBarColor, which maps the result's won, in-progress and lost flags and offer
 * value onto status colours resolved through the item view's Context.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class PendingItemViewHolder : BaseViewHolder<AppraisalSearchResult>
    {
        private readonly View _viewHighlightBar;
        private readonly ImageView _ivFile;
        private readonly AndroidTextView _tvVehicleDescription;
        private readonly AndroidTextView _tvCustomerName;
        private readonly AndroidTextView _tvAppraisalCreation;

        public PendingItemViewHolder(View view) : base(view)
        {
            _viewHighlightBar = view.FindViewById<View>(Resource.Id.viewHighlightBar);
            _ivFile = view.FindViewById<ImageView>(Resource.Id.ivFile);
            _tvVehicleDescription = view.FindViewById<AndroidTextView>(Resource.Id.tvVehicleDescription);
            _tvCustomerName = view.FindViewById<AndroidTextView>(Resource.Id.tvCustomerName);
            _tvAppraisalCreation = view.FindViewById<AndroidTextView>(Resource.Id.tvAppraisalCreation);
        }

        public override void LoadData(AppraisalSearchResult searchResult)
        {
            _viewHighlightBar.SetBackgroundColor(GetHighlightBarColor(searchResult));
            _tvCustomerName.Text = searchResult.CustomerName;
            _tvVehicleDescription.Text = searchResult.RegoNo;
            // A null creation time leaves the text empty instead of throwing on the format call.
            _tvAppraisalCreation.Text = searchResult.AppraisalCreation?.ToString("yyyy MMMMM dd") ?? string.Empty;

            // Invisible rather than Gone, so rows without the icon keep the same spacing as rows
            // with it.
            _ivFile.Visibility = searchResult.IsAppraisal ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins, so a won result is green-listed as
        /// won even if other flags are set. In progress with OfferValue 500 gives
        /// status_in_progress; in progress with a null or 0 offer gives status_offer; in progress
        /// with OfferValue -5 matches neither and falls on to the lost check, then to transparent.
        /// </summary>
        private Color GetHighlightBarColor(AppraisalSearchResult appraisal)
        {
            if (appraisal.IsWon)
            {
                return ColorUtil.GetColor(ItemView.Context, Resource.Color.status_won);
            }

            if (appraisal.IsInProgress && appraisal.OfferValue > 0)
            {
                return ColorUtil.GetColor(ItemView.Context, Resource.Color.status_in_progress);
            }

            if (appraisal.IsInProgress && (appraisal.OfferValue == null || appraisal.OfferValue == 0))
            {
                return ColorUtil.GetColor(ItemView.Context, Resource.Color.status_offer);
            }

            if (appraisal.IsLost)
            {
                return ColorUtil.GetColor(ItemView.Context, Resource.Color.status_lost);
            }

            return ColorUtil.GetColor(ItemView.Context, Resource.Color.color_transparent);
        }
    }
}
