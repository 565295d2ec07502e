/*
 * Renders recent appraisal search results as RecyclerView rows. RecentAdapter passes its list and
 * row layout to the shared base adapter. RecentItemViewHolder looks up the row's views once in its
 * constructor, then LoadData fills them from one AppraisalSearchResult and picks the highlight bar
 * colour from the result's status flags.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Java.Lang;

namespace VehicleAppraisal.Android
{
  public class RecentItemViewHolder : BaseViewHolder<AppraisalSearchResult>
  {
    #region Fields

    private readonly View _viewHighlightBar;
    private readonly ImageView _ivFile;
    private readonly AndroidTextView _tvVehicleDescription;
    private readonly AndroidTextView _tvCustomerName;
    private readonly AndroidTextView _tvAppraisalCreation;

    #endregion

    #region Constructors
    /// <summary>
    /// Views are found once here, so each rebind only assigns values instead of searching the
    /// layout again.
    /// </summary>
    public RecentItemViewHolder(View view) : base(view)
    {
      _viewHighlightBar = view.FindViewById<View>(Resource.Id.row_highlight_bar);
      _ivFile = view.FindViewById<ImageView>(Resource.Id.row_img_file);
      _tvVehicleDescription = view.FindViewById<AndroidTextView>(Resource.Id.row_vehicle_details_text);
      _tvCustomerName = view.FindViewById<AndroidTextView>(Resource.Id.row_customer_name_text);
      _tvAppraisalCreation = view.FindViewById<AndroidTextView>(Resource.Id.row_appraisal_created_date_text);
    }

    #endregion

    #region Methods

    public override void LoadData(AppraisalSearchResult searchResult)
    {
      var barColor =  GetHighlightBarColor(searchResult);
      _viewHighlightBar.SetBackgroundColor(barColor);

      _tvCustomerName.Text = searchResult.CustomerName;
      _tvVehicleDescription.Text = searchResult.RegoNo;
      // A missing creation date blanks the label, so a reused row never keeps the date of the
      // result it showed before.
      _tvAppraisalCreation.Text = searchResult.AppraisalCreation?.ToString("yyyy MMMMM dd") ?? string.Empty;

      // Invisible rather than Gone keeps the icon's space reserved in the row.
      _ivFile.Visibility = searchResult.IsAppraisal ? ViewStates.Visible : ViewStates.Invisible;
    }

    /// <summary>
    /// Checks run in order and the first match wins. Won beats every progress state, so a result
    /// that is both won and in progress gets the won colour. With IsInProgress true, OfferValue 150
    /// gives the offered colour, while 0 or null gives not-offered, because a lifted null fails the
    /// &gt; 0 test. Anything else, such as a negative offer or no status flag, falls through to the
    /// lost colour or the default colour.
    /// </summary>
    private Color GetHighlightBarColor(AppraisalSearchResult appraisal)
    {
      if (appraisal.IsWon)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.WonBarColor);
      if (appraisal.IsInProgress && appraisal.OfferValue > 0)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.OfferedBarColor);
      if (appraisal.IsInProgress && (appraisal.OfferValue == null || appraisal.OfferValue == 0))
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.NotOfferedBarColor);
      if (appraisal.IsLost)
        return ColorUtil.GetColor(ItemView.Context, Resource.Color.LastBarColor);

      return ColorUtil.GetColor(ItemView.Context, Resource.Color.RecentListIconBGColor);
    }

    #endregion
  }

  #region Adapter

  public class RecentAdapter : BaseRecyclerAdapter<RecentItemViewHolder, AppraisalSearchResult>
  {

    public RecentAdapter(List<AppraisalSearchResult> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
    {
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
      base.OnBindViewHolder(holder, position);

      RecentItemViewHolder viewHolder = holder as RecentItemViewHolder;
    }

    public override void OnViewAttachedToWindow(Java.Lang.Object holder)
    {
      base.OnViewAttachedToWindow(holder);
      RecentItemViewHolder viewHolder = holder as RecentItemViewHolder;
    }

    public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
    {
      base.OnViewDetachedFromWindow(holder);

      RecentItemViewHolder viewHolder = holder as RecentItemViewHolder;
    }
  }

  #endregion
}
