/*
 * Shows the stored GlassGuide search results as a vertical list inside a dialog, lets the user
 * mark one row as selected, and pages in more rows on demand. InitializeDialog builds the adapter
 * over the shared results and registers the dialog as its load-more listener. OnStart and OnStop
 * attach and detach the click handler. OnLoading asks VehicleSB for the next batch, and LoadMore
 * adds whatever batch it is given to the adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Android.Extensions;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
	public class GlassGuideGridDialog : BaseDialog, IOnLoadMoreListener
	{
	    private AndroidRecyclerView _rvGlassGuide;
        private GlassGuideAdapter _adapter;

		protected override int DialogLayoutResId
		{
			get
			{
				return Resource.Layout.layout_dialog_glass_guide;
			}
		}

		public VehicleVehicleIdentificationShareBusiness VehicleSB { get; set; }

        #region Constructors
        protected GlassGuideGridDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public GlassGuideGridDialog(Context context) : base(context)
		{
		}

		public GlassGuideGridDialog(Context context, int theme) : base(context, theme)
		{
		}
		#endregion



        protected override void InitializeDialog(View dialogView)
		{
            // The list comes from the shared AppraisalInstance, so whatever search ran before the
            // dialog opened decides what it shows.
            var data = AppraisalInstance.Instance.GlassGuideSearchResults;

            // Handle UI logic
            _adapter = new GlassGuideAdapter(data, Resource.Layout.layout_item_glass_guide_float);
            // Registering this dialog lets the adapter call OnLoading when the user reaches the
            // end of the list.
            _adapter.SetLoadMoreListener(this);

		    _rvGlassGuide = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_glass_guide);
		    _rvGlassGuide.LayoutType = RecyclerViewType.ListVertical;
            _rvGlassGuide.HasFixedSize = true;
		    _rvGlassGuide.SetAdapter(_adapter);
            // With more than five rows the list is fixed at 300 dp, converted to pixels, so the
            // dialog scrolls instead of growing. With five or fewer, the layout's own height is
            // kept.
            if (data.Count > 5)
            {
                var layoutParams = _rvGlassGuide.LayoutParameters;
                layoutParams.Height = new PixelConverter(this.Context).FromDp(300);
                _rvGlassGuide.LayoutParameters = layoutParams;
            }

			var title = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvDialogTitle);
			title.Text = StringResources.DialogTitleGlassGuide;
			title.Typeface = FontUtil.LoadFont(this.Context, FontType.Bold);

			_btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
			_btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
		}

		protected override void OnStart()
		{
			base.OnStart();

			// The adapter is created in InitializeDialog, so that must run before OnStart. Each
			// subscribe here is paired with the unsubscribe in OnStop, so repeated starts never
			// stack handlers.
			_adapter.ItemClicked += GlassGuideItemClick;
		}

		protected override void OnStop()
		{
			base.OnStop();

			_adapter.ItemClicked -= GlassGuideItemClick;
		}

        private void GlassGuideItemClick(object sender, ItemClickEventArgs<GlassGuide> e)
        {
            _adapter.SetGlassGuideSelected(e.Position);
        }

        /// <summary>
        /// An async void callback: the adapter does not wait for it, and any exception thrown by
        /// the request is not returned to the caller.
        /// </summary>
        public async void OnLoading()
        {
            // Passes the number of rows the adapter already holds along with the saved search
            // model.
            await VehicleSB.RequestGlassGuide(AppraisalInstance.Instance.GlassGuideSearchModel, _adapter.DataSource.Count);
        }

        public void LoadMore(List<GlassGuide> data)
        {
            // A null batch turns loading off. A batch of at least 25 rows keeps it on: 25 rows
            // gives true, while 24 or an empty list gives false.
            var isLoadMore = data != null && data.Count >= 25;
            _adapter.LoadMore(data, isLoadMore);
        }
    }
}
