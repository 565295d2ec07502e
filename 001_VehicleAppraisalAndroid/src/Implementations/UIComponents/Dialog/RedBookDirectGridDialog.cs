/*
 * Shows the Red Book direct-search results stored in AppraisalInstance as a vertical list and
 * passes each clicked position to the adapter's SetRedBookSelected. The results are read once in
 * InitializeDialog, so a later search does not reach a dialog that is already built.
 * SetDialogTitle and GetDialogTitle use the title view found in InitializeDialog and need it to
 * have run. Item clicks are subscribed in OnStart and removed in OnStop.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Android.Implementations.UIComponents.Widget;
using Android.Content.Res;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class RedBookDirectGridDialog : BaseDialog
    {
        private AndroidRecyclerView _rvRedBook;
        private RedBookDirectAdapter _adapter;
        private AndroidTextView _tvTitle;
        public VehicleVehicleIdentificationShareBusiness VehicleSB { get; set; }

        protected override int DialogLayoutResId => Resource.Layout.guiRedBookDirectGridDialog;

        public RedBookDirectGridDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            // Expects a non-null list, because its Count is read below to size the view.
            List<RedBookVehicle> redBookVehicles = AppraisalInstance.Instance.RedbookDirectSearchResults;

            _adapter = new RedBookDirectAdapter(redBookVehicles, Resource.Layout.guiclaim_item_red_book);
            _rvRedBook = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_red_book);
            _rvRedBook.LayoutType = RecyclerViewType.ListVertical;
            _rvRedBook.HasFixedSize = true;
            _rvRedBook.SetAdapter(_adapter);

            // More than five results fix the list height at 300 dp, converted to pixels.
            if(redBookVehicles.Count > 5)
            {
                ViewGroup.LayoutParams layoutParams = _rvRedBook.LayoutParameters;
                layoutParams.Height = new PixelConverter(Context).FromDp(300);

                _rvRedBook.LayoutParameters = layoutParams;
            }

            _tvTitle = dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_title);
            _tvTitle.Text = StringResources.DialogTitleRedbook;
            // The title uses the AndroidPress font loaded through FontUtil.
            _tvTitle.Typeface = FontUtil.LoadFont(Context, FontStyle.AndroidPress);

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_ok);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.iv_close);

        }

        public void SetDialogTitle(string title)
        {
            _tvTitle.Text = title;
        }

        public string GetDialogTitle()
        {
            return _tvTitle.Text;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Subscribing here and unsubscribing in OnStop keeps one click handler while the
            // dialog is visible.
            _adapter.ItemClicked += RedBookItemClick;
        }

        protected override void OnStop()
        {
            base.OnStop();

            _adapter.ItemClicked -= RedBookItemClick;
        }

        private void RedBookItemClick(object sender, ItemClickEventArgs<RedBookVehicle> e)
        {

            // The position from the click arguments is handed to the adapter, which marks rows by
            // index in its own list.
            _adapter.SetRedBookSelected(e.Position);
        }
    }
}
