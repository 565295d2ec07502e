using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Lists vehicle-guide price search results. A tapped row becomes the single selection, and
    /// more rows are requested through IOnLoadMoreListener.
    /// </summary>
    public class GlassGuidePriceGridDialog : BaseDialog, IOnLoadMoreListener
    {
        private AndroidRecyclerView _rvGlassGuide;
        private GlassGuidePriceAdapter _adapter;

        protected override int DialogLayoutResId => Resource.Layout.dialog_glass_guide_price_grid;

        public PricingShareBusiness PriceSB { get; set; }

        protected GlassGuidePriceGridDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public GlassGuidePriceGridDialog(Context context) : base(context) { }
        public GlassGuidePriceGridDialog(Context context, int theme) : base(context, theme) { }

        protected override void InitializeDialog(View dialogView)
        {
            // The adapter shares the search result list held by AppraisalInstance, so the host
            // finds the selected row there.
            var data = AppraisalInstance.Instance.GlassGuideSearchResults;
            _adapter = new GlassGuidePriceAdapter(data, Resource.Layout.recycler_glass_guide_price_item);
            _adapter.SetLoadMoreListener(this);
            _rvGlassGuide = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rvRedbookPriceGrid);
            _rvGlassGuide.LayoutType = RecyclerViewType.ListVertical;
            _rvGlassGuide.HasFixedSize = true;
            _rvGlassGuide.SetAdapter(_adapter);

            // Above five rows the list is capped at 300dp and scrolls inside the dialog.
            if (data.Count > 5)
            {
                var newParams = _rvGlassGuide.LayoutParameters;
                newParams.Height = new PixelConverter(Context).FromDp(300);
                _rvGlassGuide.LayoutParameters = newParams;
            }

            HorizontalScrollView hzGlassGuide = dialogView.FindViewById<HorizontalScrollView>(Resource.Id.hzScrollViewRedbook);
            hzGlassGuide.ScrollTo(0, 0);

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnSaveRedbookPrice);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnCloseRedbookPrice);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _adapter.ItemClicked += GlassGuideItemClick;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _adapter.ItemClicked -= GlassGuideItemClick;
        }

        private void GlassGuideItemClick(object sender, ItemClickEventArgs<Share.GlassGuide> e)
        {
            _adapter.SetGlassGuideSelected(e.Position);
        }

        public async void OnLoading()
        {
            // The row count is the offset of the next page; a non-zero offset comes back under the
            // "more" tag, which the host hands to LoadMore.
            await PriceSB.RequestGlassGuide(AppraisalInstance.Instance.GlassGuideSearchModel, _adapter.DataSource.Count);
        }

        public void LoadMore(List<Share.GlassGuide> data)
        {
            // A page of 25 keeps paging on; a shorter or null page is the last.
            _adapter.LoadMore(data, data != null && data.Count >= 25);
        }
    }
}
