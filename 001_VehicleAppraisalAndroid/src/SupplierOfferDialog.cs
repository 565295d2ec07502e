/*
 * Dialog for viewing and updating one supplier offer's status and note. InitializeDialog binds the
 * price, note and status controls and the OK and close buttons. SetSupplierOffer must then be
 * called, with SupplierSB already set, to fill the controls and to enable or disable editing.
 * Pressing OK sends the chosen status and the edited note through SupplierSB. The click reaches
 * the base dialog handling only when the update reports success, and other buttons go to the base
 * handling directly.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using System.Linq;
using System.Globalization;

namespace VehicleAppraisal.Android
{
    public class SupplierOfferDialog : BaseDialog
    {
        private AndroidTextField _tfPrice;
        private DropDownField _ddStatus;
        private AndroidTextArea _txtNote;

        /// <summary>
        /// Must be set before SetSupplierOffer and before OK is pressed, since both read its status
        /// lists and the update goes through it.
        /// </summary>
        public SupplierShareBusiness SupplierSB { get; set; }
        /// <summary>
        /// Set only by SetSupplierOffer; the OK handler writes the edited note back into this same
        /// object.
        /// </summary>
        public AppraisalSupplierOffer SupplierOffer { get; private set; }

        protected override int DialogLayoutResId => Resource.Layout.dialog_supplier_offer;

        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java object.
        /// </summary>
        protected SupplierOfferDialog(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SupplierOfferDialog(Context context) : base(context)
        {
        }

        public SupplierOfferDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            var scrollView = dialogView.FindViewById<NestedScrollView>(Resource.Id.scroll_content);
            scrollView.NestedScrollingEnabled = false;

            //bind _tfPrice
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lbl_price).Text = StringResources.LabelSupplierBidPrice;
            _tfPrice = dialogView.FindViewById<AndroidTextField>(Resource.Id.tf_price);
            _tfPrice.Hint = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
            // The price is shown for reference only; it is not part of the update.
            _tfPrice.Enabled = false;

            // bind _txtNote
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lbl_note).Text = StringResources.LabelSupplierOfferNote;
            _txtNote = dialogView.FindViewById<AndroidTextArea>(Resource.Id.txt_note);
            // The note is limited to 256 characters at input.
            _txtNote.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(256) });

            //bind _ddStatus
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lbl_status).Text = StringResources.LabelSupplierStatus;
            _ddStatus = dialogView.FindViewById<DropDownField>(Resource.Id.dd_status);

            // bind _btnPositive
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnPositive.Text = StringResources.ButtonOk;

            //bind _btnClose
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }

        public void SetSupplierOffer(AppraisalSupplierOffer supplierOffer, bool enabled)
        {
            this.SupplierOffer = supplierOffer;

            //refresh controls value
            _tfPrice.Input = supplierOffer.OfferPrice?.ToString() ?? "";
            _ddStatus.SetAdapter(SupplierSB.GetOfferStatusListByUserRole().ToList<IDropDownItem>());
            // The selection is looked up in StatusList, and DialogButtonClick reads the status
            // back from StatusList at the same position. FindIndex returns -1 when no status
            // matches the offer's.
            _ddStatus.SelectedItemPosition = SupplierSB.StatusList.FindIndex(offerStatus => offerStatus.Status == supplierOffer.AppraisalStatus);
            _ddStatus.Enabled = enabled;
            _txtNote.Input = supplierOffer.Note;
            // With enabled false, both the status drop-down and OK are disabled, so the offer can
            // only be viewed.
            _btnPositive.Enabled = enabled;
        }

        protected override async void DialogButtonClick(object sender, System.EventArgs e)
        {
            var button = sender as View;

            if (_btnPositive != null && button != null && button.Id == _btnPositive.Id && _positiveButtonListener != null)
            {
                // update Offer
                // With no status picked (-1) the offer's own status is checked and sent.
                var position = _ddStatus.SelectedItemPosition;
                // If the offer has no status either, 0 is sent; a picked position of 2 sends
                // StatusList[2].Status.
                var statusCode = position >= 0 ? SupplierSB.StatusList[position].Status : SupplierOffer.AppraisalStatus ?? 0;
                // The note is written into the offer before the call, so the offer object holds
                // the new note even when the update fails.
                SupplierOffer.Note = _txtNote.Input;
                var updateOfferStatus = await SupplierSB.UpdateSupplierOffer(SupplierOffer, statusCode);

                // On failure the base click handling is skipped, so the positive listener gets
                // nothing from this press.
                if (updateOfferStatus)
                {
                    base.DialogButtonClick(sender, e);
                }
            }
            else
            {
                base.DialogButtonClick(sender, e);
            }
        }
    }
}
