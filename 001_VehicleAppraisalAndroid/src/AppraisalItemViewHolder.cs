/*
 * Binds one AppraisalSearchResult to a list row made of three text views and a coloured highlight
 * bar. LoadData fills the texts and picks the bar colour through GetHighlightBarColor, which tests
 * the record's flags in a fixed priority order.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using static Android.Widget.AdapterView;


namespace VehicleAppraisal.Android
{
	public class AppraisalItemViewHolder : BaseViewHolder<AppraisalSearchResult>
	{
		private readonly View _viewHighlightBar;
		private readonly AndroidTextView _tvVehicleDescription;
		private readonly AndroidTextView _tvCustomerName;
		private readonly AndroidTextView _tvAppraisalCreation;

		public AppraisalItemViewHolder(View view) : base(view)
		{
			_viewHighlightBar = view.FindViewById<View>(Resource.Id.viewHighlightBar);
			_tvVehicleDescription = view.FindViewById<AndroidTextView>(Resource.Id.tvVehicleDescription);
			_tvCustomerName = view.FindViewById<AndroidTextView>(Resource.Id.tvCustomerName);
			_tvAppraisalCreation = view.FindViewById<AndroidTextView>(Resource.Id.tvAppraisalCreation);
		}

		public override void LoadData(AppraisalSearchResult searchResult)
		{
			var highlightBarColor = GetHighlightBarColor(searchResult);
			_viewHighlightBar.SetBackgroundColor(highlightBarColor);

			_tvCustomerName.Text = searchResult.CustomerName;
			// The vehicle description view is filled from RegoNo.
			_tvVehicleDescription.Text = searchResult.RegoNo;
			// A null creation time gives empty text; otherwise the year, the full month name and
			// the two-digit day are written.
			_tvAppraisalCreation.Text = searchResult.AppraisalCreation?.ToString("yyyy MMMMM dd") ?? string.Empty;

		}
		/// <summary>
		/// Order decides ties: a non-appraisal record beats all flags, and IsWon is tested before
		/// IsInProgress and IsLost, so a record both won and lost gets the won colour. In progress
		/// splits on OfferValue: above zero gives inProgressButNABuyColor, null or zero gives
		/// inProgressAppraisalColor, and a negative offer falls through to the lost test and then
		/// the default.
		/// </summary>
		private Color GetHighlightBarColor(AppraisalSearchResult searchRecord)
		{
			if (!searchRecord.IsAppraisal) //No appraisal
			{
				return ColorUtil.GetColor(ItemView.Context, Resource.Color.rego_no_appraisal);
			}
			if (searchRecord.IsWon) // Appraisal are won
			{
				return ColorUtil.GetColor(ItemView.Context, Resource.Color.wonAppraisalColor);
			}

			if(searchRecord.IsInProgress && searchRecord.OfferValue > 0) //N/A Buy
			{
				return ColorUtil.GetColor(ItemView.Context, Resource.Color.inProgressButNABuyColor);
			}
			if (searchRecord.IsInProgress && (searchRecord.OfferValue == null || searchRecord.OfferValue == 0))
			{
				return ColorUtil.GetColor(ItemView.Context, Resource.Color.inProgressAppraisalColor);
			}
			if (searchRecord.IsLost) // Appraisals are lost
			{
				return ColorUtil.GetColor(ItemView.Context, Resource.Color.lostAppraisalColor);
			}

			// The fallback reuses the no-appraisal colour.
			return ColorUtil.GetColor(ItemView.Context, Resource.Color.rego_no_appraisal);
		}
	}
}
