/*
 * Shows the stored RedBook search results in a vertically scrolling dialog list where one row can
 * be marked as selected, with further rows paged in. InitializeDialog wires the adapter to the
 * shared results and makes the dialog its load-more listener. The item-click handler is attached
 * in OnStart and removed in OnStop. OnLoading requests more rows through VehicleSB, and LoadMore
 * passes a returned batch on to the adapter.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
	public class RedBookGridDialog : BaseDialog, IOnLoadMoreListener
	{
	    private AndroidRecyclerView _rvRedBook;
        private RedBookAdapter _adapter;

		protected override int DialogLayoutResId
		{
			get
			{
				return Resource.Layout.layout_dialog_redbook;
			}
		}

		public VehicleVehicleIdentificationShareBusiness VehicleSB { get; set; }

        #region Constructors
        protected RedBookGridDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public RedBookGridDialog(Context context) : base(context)
		{
		}

		public RedBookGridDialog(Context context, int theme) : base(context, theme)
		{
		}
        #endregion



        protected override void InitializeDialog(View dialogView)
        {
            // The rows come from the shared AppraisalInstance rather than from a parameter, so the
            // search must have filled them before the dialog is shown.
            var data = AppraisalInstance.Instance.RedbookSearchResults;

            // Handle UI logic
            _adapter = new RedBookAdapter(data, Resource.Layout.layout_item_redbook_float);
            _adapter.SetLoadMoreListener(this);

            _rvRedBook = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_redbook);
		    _rvRedBook.LayoutType = RecyclerViewType.ListVertical;
            _rvRedBook.HasFixedSize = true;
            _rvRedBook.SetAdapter(_adapter);
		    // Six or more rows cap the list at 300 dp, converted to pixels, so the dialog scrolls
		    // rather than stretching.
		    if (data.Count > 5)
		    {
                var layoutParams = _rvRedBook.LayoutParameters;
		        layoutParams.Height = new PixelConverter(this.Context).FromDp(300);
		        _rvRedBook.LayoutParameters = layoutParams;
		    }

			var title = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvDialogTitle);
			title.Text = StringResources.DialogTitleRedbook;
			title.Typeface = FontUtil.LoadFont(this.Context, FontType.Bold);

			_btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
			_btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
		}

		protected override void OnStart()
		{
			base.OnStart();

			// Depends on _adapter created in InitializeDialog. The matching removal in OnStop
			// keeps a restart from adding a second handler.
			_adapter.ItemClicked += RedBookItemClick;
		}

		protected override void OnStop()
		{
			base.OnStop();

			_adapter.ItemClicked -= RedBookItemClick;
		}

        private void RedBookItemClick(object sender, ItemClickEventArgs<RedBook> e)
        {
            // Selection is kept by the adapter, keyed by the clicked row's position.
            _adapter.SetRedBookSelected(e.Position);
        }
        

        // IOnLoadMoreListener
        public async void OnLoading()
        {
            // The adapter's current row count is sent with the saved search model. Being async
            // void, this call is not awaited by the adapter.
            await VehicleSB.RequestRedbook(AppraisalInstance.Instance.RedbookSearchModel, _adapter.DataSource.Count);
        }

        public void LoadMore(List<RedBook> data)
        {
            // Paging continues only for a non-null batch of 25 or more rows. For example, 30 rows
            // keep it on, while 12 rows or null stop it.
            var isLoadMore = data != null && data.Count >= 25;
            _adapter.LoadMore(data, isLoadMore);
        }
    }
}
