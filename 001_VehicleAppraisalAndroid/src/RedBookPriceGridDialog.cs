/*
 * A dialog that lists Redbook search results from AppraisalInstance in a vertical RecyclerView;
 * tapping a row marks it as selected. It acts as the adapter's load-more listener. OnLoading asks
 * PriceSB for further rows, using the current row count as the offset, and LoadMore appends rows
 * it is given. The item-click handler is attached in OnStart and detached in OnStop, so the
 * adapter holds it only between those calls.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class RedBookPriceGridDialog : BaseDialog, IOnLoadMoreListener
    {
        private AndroidRecyclerView _rvRedBook;
        private RedBookPriceAdapter _adapter;

        protected override int DialogLayoutResId => Resource.Layout.custom_redbook_price_grid;

        /// <summary>
        /// Must be set before the adapter requests more rows, because OnLoading calls it.
        /// </summary>
        public PricingShareBusiness PriceSB { get; set; }

        protected RedBookPriceGridDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public RedBookPriceGridDialog(Context context) : base(context) { }
        public RedBookPriceGridDialog(Context context, int theme) : base(context, theme) { }

        protected override void InitializeDialog(View dialogView)
        {
            // The adapter receives the shared search-result list itself, so a null list fails at
            // the count check below.
            var data = AppraisalInstance.Instance.RedbookSearchResults;
            _adapter = new RedBookPriceAdapter(data, Resource.Layout.list_item_redbook_price);
            _adapter.SetLoadMoreListener(this);
            _rvRedBook = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rvRedbookPriceGrid);
            _rvRedBook.LayoutType = RecyclerViewType.ListVertical;
            _rvRedBook.HasFixedSize = true;
            _rvRedBook.SetAdapter(_adapter);

            // More than five results set the list height to 300 dp; five or fewer keep the height
            // from the layout.
            if (data.Count > 5)
            {
                var newParams = _rvRedBook.LayoutParameters;
                newParams.Height = new PixelConverter(Context).FromDp(300);
                _rvRedBook.LayoutParameters = newParams;
            }

            HorizontalScrollView hzRedBook = dialogView.FindViewById<HorizontalScrollView>(Resource.Id.hzScrollViewRedbook);
            // Starts the horizontal scroll at the left edge.
            hzRedBook.ScrollTo(0, 0);

            // Passes the save and close buttons to BaseDialog through its fields.
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnSaveRedbookPrice);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnCloseRedbookPrice);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _adapter.ItemClicked += RedBookItemClick;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _adapter.ItemClicked -= RedBookItemClick;
        }

        private void RedBookItemClick(object sender, ItemClickEventArgs<Share.RedBook> e)
        {
            _adapter.SetRedBookSelected(e.Position);
        }

        public async void OnLoading()
        {
            // The offset is the number of rows already loaded; for example, it is 25 after a first
            // page of 25 rows.
            await PriceSB.RequestRedbook(AppraisalInstance.Instance.RedbookSearchModel, _adapter.DataSource.Count);
        }

        public void LoadMore(List<Share.RedBook> data)
        {
            // Passes true to the adapter when the page has 25 or more rows, and false otherwise;
            // for example, 25 rows give true, while 10 rows or null give false.
            if (data != null && data.Count >= 25)
            {
                _adapter.LoadMore(data, true);
            }
            else
            {
                _adapter.LoadMore(data, false);
            }
        }
    }
}
