/*
 * Renders general search results, which may be appraisals, vehicles or customers, as RecyclerView
 * rows. SearchAdapter passes its list and row layout to the shared base adapter.
 * SearchItemViewHolder finds the row's views once, and LoadData fills the text, colours the
 * highlight bar by status and sets a type icon.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using System;
using System.Collections.Generic;
using Java.Lang;

namespace VehicleAppraisal.Android
{
  public class SearchItemViewHolder : BaseViewHolder<AppraisalSearchResult>
  {
    #region Fields

    private readonly View _viewHighlightBar;
    private readonly ImageView _ivIcon;
    private readonly AndroidTextView _tvVehicleDescription;
    private readonly AndroidTextView _tvCustomerName;
    private readonly AndroidTextView _tvAppraisalCreation;

    #endregion

    #region Constructors

    public SearchItemViewHolder(View view) : base(view)
    {
      _viewHighlightBar = view.FindViewById<View>(Resource.Id.row_highlight_bar);
      _ivIcon = view.FindViewById<ImageView>(Resource.Id.row_icon_image);
      _tvVehicleDescription = view.FindViewById<AndroidTextView>(Resource.Id.row_vehicle_details_text);
      _tvCustomerName = view.FindViewById<AndroidTextView>(Resource.Id.row_customer_name_text);
      _tvAppraisalCreation = view.FindViewById<AndroidTextView>(Resource.Id.row_appraisal_created_date_text);
    }

    #endregion

    #region Methods

    public override void LoadData(AppraisalSearchResult searchResult)
    {
      var barColor = GetHighlightBarColor(searchResult);
      _viewHighlightBar.SetBackgroundColor(barColor);

      _tvCustomerName.Text = searchResult.CustomerName;
      _tvVehicleDescription.Text = searchResult.RegoNo;
      // A null creation date yields an empty label, so a reused row does not keep an older date.
      _tvAppraisalCreation.Text = searchResult.AppraisalCreation?.ToString("yyyy MMMMM dd") ?? string.Empty;

      SetIcon(searchResult);
    }

    /// <summary>
    /// Non-appraisal results are caught first and always get the neutral colour, whatever their
    /// status flags. For appraisals the first match wins, in this order: won, then in progress with
    /// OfferValue above 0 (offered), then in progress with OfferValue null or 0 (not offered), then
    /// lost. Example: an in-progress appraisal with OfferValue 0 gets the not-offered colour, while
    /// one with a negative offer that is not lost falls through to the neutral default.
    /// </summary>
    private Color GetHighlightBarColor(AppraisalSearchResult searchRecord)
    {
      if (!searchRecord.IsAppraisal)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.RecentListIconBGColor);
      if (searchRecord.IsWon)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.WonBarColor);
      if (searchRecord.IsInProgress && searchRecord.OfferValue > 0)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.OfferedBarColor);
      if (searchRecord.IsInProgress && (searchRecord.OfferValue == null || searchRecord.OfferValue == 0))
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.NotOfferedBarColor);
      if (searchRecord.IsLost)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.LastBarColor);

      return ColorUtil.GetColor(ItemView.Context, Resource.Color.RecentListIconBGColor);
    }

    /// <summary>
    /// Flags are tested in the order appraisal, vehicle, customer, so a result with several flags
    /// set shows the first one's icon. -1 marks no match, and then the ImageView keeps its current
    /// image.
    /// </summary>
    private void SetIcon(AppraisalSearchResult searchResult)
    {
      //search type
      int imgResId = -1;
      if (searchResult.IsAppraisal)
        imgResId = Resource.Drawable.icon_search_file;
      else if (searchResult.IsVehicle)
        imgResId = Resource.Drawable.icon_search_car;
      else if (searchResult.IsCustomer)
        imgResId = Resource.Drawable.icon_search_customer;

      if (imgResId > -1)
        _ivIcon.SetImageResource(imgResId);
    }

    #endregion
  }

  #region Adapter

  public class SearchAdapter : BaseRecyclerAdapter<SearchItemViewHolder, AppraisalSearchResult>
  {
    public SearchAdapter(List<AppraisalSearchResult> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
    {
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
      base.OnBindViewHolder(holder, position);

      SearchItemViewHolder viewHolder = holder as SearchItemViewHolder;
    }

    public override void OnViewAttachedToWindow(Java.Lang.Object holder)
    {
      base.OnViewAttachedToWindow(holder);
      SearchItemViewHolder viewHolder = holder as SearchItemViewHolder;
    }

    public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
    {
      base.OnViewDetachedFromWindow(holder);

      SearchItemViewHolder viewHolder = holder as SearchItemViewHolder;
    }
  }

  #endregion
}
