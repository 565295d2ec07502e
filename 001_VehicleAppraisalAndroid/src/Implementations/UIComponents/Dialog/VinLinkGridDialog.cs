/*
 * Dialog that lists the VIN link search results, read from AppraisalInstance.Instance, in a
 * vertical recycler view and lets the user mark one as selected. InitializeDialog builds the
 * adapter and the list once. OnStart and OnStop attach and detach the item-click handler, so
 * clicks reach the dialog only while it is started. Each click passes the clicked position to the
 * adapter, which holds the selection.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class VinLinkGridDialog : BaseDialog
    {
        private AndroidRecyclerView _rvVinLink;
        private VinLinkAdapter _adapter;

        protected override int DialogLayoutResId => Resource.Layout.dialog_vinlink_grid;

        protected VinLinkGridDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public VinLinkGridDialog(Context context) : base(context)
        {
        }

        public VinLinkGridDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            List<VinLink> vinLinks = AppraisalInstance.Instance.VinLinkSearchResults;
            _adapter = new VinLinkAdapter(vinLinks, Resource.Layout.grid_vinlink);

            _rvVinLink = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rvVinLink);
            _rvVinLink.LayoutType = RecyclerViewType.ListVertical;
            _rvVinLink.HasFixedSize = true;
            _rvVinLink.SetAdapter(_adapter);

            // Specify max height of recycler view
            if (vinLinks.Count > 5)
            {
                var layoutParams = _rvVinLink.LayoutParameters;
                layoutParams.Height = new PixelConverter(Context).FromDp(300);
                _rvVinLink.LayoutParameters = layoutParams;
            }

            AndroidTextView tvDialogTitle = dialogView.FindViewById<AndroidTextView>(Resource.Id.dialogTitle);
            tvDialogTitle.Text = StringResources.DialogTitleVinLink;
            tvDialogTitle.Typeface = FontUtil.LoadFont(Context, 4);

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnPositive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnClose);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Subscribing here and unsubscribing in OnStop adds and removes exactly one handler
            // per start and stop, so showing the dialog again never stacks duplicates.
            _adapter.ItemClicked += VinLinkItemClick;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _adapter.ItemClicked -= VinLinkItemClick;
        }

        private void VinLinkItemClick(object sender, ItemClickEventArgs<VinLink> e)
        {
            // The selection state lives in the adapter; the dialog only forwards the clicked
            // position.
            _adapter.SetVinLinkSelected(e.Position);
        }
    }
}
