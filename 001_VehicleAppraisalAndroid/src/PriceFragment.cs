/*
 * Runs the pricing step of a vehicle appraisal on Android. It shows base, adjustment, mechanical,
 * vehicle and offer values, two price-guide lookups, accepted supplier bids and a supplier
 * notification list. Values are read from and written back to the shared
 * AppraisalInstance.Instance, while requests go through PricingSB and _menuBusiness and their
 * results return, keyed by service tag, to OnResponseSuccess and OnResponseFailed. BindControls
 * must run before InitializeFragment, which reads the fields it sets and creates PricingSB.
 * OnResume attaches the input and click handlers and OnPause detaches them, so edits reach the
 * model only while the fragment is resumed.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ServiceTagConstant = VehicleAppraisal.Share.ServiceConstants;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
	/// <summary>
	/// Also acts as the toolbar's back-button click listener through View.IOnClickListener, and as
	/// a back handler that always sends the user to the image capture screen.
	/// </summary>
	public class PriceFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler
	{
		private AndroidTextField _txtBaseValue;
		private AndroidTextField _txtMechanicalCost;
		/// <summary>
		/// Read-only display of AppraisalInstance.Instance.AppraisalValue, recomputed whenever the
		/// base value changes.
		/// </summary>
		private AndroidTextField _txtVehicleValue;
		private AndroidTextField _txtOfferPrice;
		/// <summary>
		/// Read-only display of AdjustmentValue; it is filled once in InitializeFragment and not
		/// updated by any handler here.
		/// </summary>
		private AndroidTextField _txtAdjustmentValue;
		/// <summary>
		/// Horizontal list of accepted supplier offers, shown only to valuers who allow
		/// notifications.
		/// </summary>
		private AndroidRecyclerView _rvBidPrice;
		private ImageButton _btnRedbook;
		private ImageButton _btnGlassGuide;

		private ImageButton _btnTotalPrice;
		private ImageButton _btnMechanicalCostDetail;
		private AndroidTextView _lblBaseValue;
		private AndroidTextView _lblVehicleValue;
		private AndroidTextView _lblOfferPrice;
		private AndroidTextView _lblRedbookPrice;
		private AndroidTextView _lblGlassGuidePrice;
	    private NumberSelectionView _numberStar;
		private View _vGlassGuide;
		private View _vRedbook;
		private Button _btnServiceHistory;
		private Button _btnSubmit;
		private AndroidTextView _lblEmptyOffer;
		private AndroidTextView _lblBidPrice;
		private View _vBidPrice;
		private View _vBidPriceFrame;
	    private View _layoutNotification;
		private Switch _switchNotification;
		/// <summary>
		/// Supplier list with selection state kept on each User.IsSelected; its DataSource is
		/// replaced when the ServiceAllSupplierTag response arrives.
		/// </summary>
		private UserAdapter _supplierAdapter;
	    private AndroidRecyclerView _rvSuppliers;
		private AndroidTextView _lblEmptySupplier;
		private StepNavigationView _stepView;
		private BidPriceAdapter _bidPriceAdapter;
		/// <summary>
		/// The lookup or result dialog most recently opened here; response handlers test the type
		/// of its Dialog to decide whether search, load-more or dropdown data belongs to it.
		/// </summary>
		private AppDialogFragment _dialogFragment;
		/// <summary>
		/// Supplier offers as they stood when InitializeFragment ran; NotificationCheckedChange
		/// restores AppraisalInstance.Instance.Suppliers from it.
		/// </summary>
		private List<AppraisalSupplierOffer> _appraisalSuppliers;
		private TextView _lblSalePersonName;
		private TextView _lblSalePersonPhone;
		private TextView _lblRegoNumber;

		/// <summary>
		/// Null until InitializeFragment creates it with this fragment; every supplier,
		/// price-guide, service history and submit request made here goes through it.
		/// </summary>
		public PricingShareBusiness PricingSB { get; set; }

		#region Base variables
		protected override int FragmentLayoutResId
		{
			get
			{
				return Resource.Layout.price;
			}
		}
		#endregion

		#region implement base abstract methods
		/// <summary>
		/// Bind the controls.
		/// </summary>
		protected override void BindControls(View rootView)
		{
			// The same dp-based spacing is used both horizontally and vertically between bid
			// items.
			var converter = new PixelConverter(Context);
			var supplierItemMargin = converter.FromDp(16);

			_btnServiceHistory = rootView.FindViewById<Button>(Resource.Id.btnServiceHistory);
			_btnServiceHistory.Text = StringResources.ButtonServiceHistory;

			#region Price information
			//input fields
			_lblBaseValue = rootView.FindViewById<AndroidTextView>(Resource.Id.lblBaseValue);
			_lblBaseValue.Text = StringResources.LabelBaseValue;
			_txtBaseValue = rootView.FindViewById<AndroidTextField>(Resource.Id.txtBaseValue);
			// The numeric input type keeps entry to digits, which BaseValueTextChanged relies on
			// when it calls double.Parse on the text.
			_txtBaseValue.InputType = InputTypes.ClassNumber;
			AndroidTextView lblAdjustmentValue = rootView.FindViewById<AndroidTextView>(Resource.Id.lblAdjustmentValue);
			lblAdjustmentValue.Text = StringResources.LabelAdjustmentValue;
			_txtAdjustmentValue = rootView.FindViewById<AndroidTextField>(Resource.Id.txtAdjustmentValue);
			// The adjustment, mechanical cost and vehicle value fields are disabled and given a
			// transparent background so they read as labels rather than inputs.
			_txtAdjustmentValue.Enabled = false;
			_txtAdjustmentValue.InputView.SetBackgroundColor(Color.Transparent);

			AndroidTextView lblMechanicalCost = rootView.FindViewById<AndroidTextView>(Resource.Id.lblMechanicalCost);
			lblMechanicalCost.Text = StringResources.LabelMechanicalCost;
			_txtMechanicalCost = rootView.FindViewById<AndroidTextField>(Resource.Id.txtMechanicalCost);
			_txtMechanicalCost.Enabled = false;
			_txtMechanicalCost.InputView.SetBackgroundColor(Color.Transparent);
			_btnMechanicalCostDetail = rootView.FindViewById<ImageButton>(Resource.Id.btnMechanicalCostDetail);

			//_lblVehicleValue is customized to be "stock value" to fit the whole design.
			//because its original purpose is created for appraisal value
			_lblVehicleValue = rootView.FindViewById<AndroidTextView>(Resource.Id.lblVehicleValue);
			_lblVehicleValue.Text = StringResources.LabelVehicleValue;
			_txtVehicleValue = rootView.FindViewById<AndroidTextField>(Resource.Id.txtVehicleValue);
			_txtVehicleValue.Enabled = false;
			_txtVehicleValue.InputView.SetBackgroundColor(Color.Transparent);
			_btnTotalPrice = rootView.FindViewById<ImageButton>(Resource.Id.btnTotalPrice);

			_lblOfferPrice = rootView.FindViewById<AndroidTextView>(Resource.Id.lblOfferPrice);
			_lblOfferPrice.Text = StringResources.LabelVehicleOffer;
			_txtOfferPrice = rootView.FindViewById<AndroidTextField>(Resource.Id.txtOfferPrice);
			_txtOfferPrice.InputType = InputTypes.ClassNumber;
            var lblBidPrice = rootView.FindViewById<AndroidTextView>(Resource.Id.lblBidPrice);
            lblBidPrice.Text = StringResources.LabelBidPrice;
            _lblBidPrice = rootView.FindViewById<AndroidTextView>(Resource.Id.lblBidPrice);
			_vBidPrice = rootView.FindViewById<View>(Resource.Id.vBidPrice);
			_vBidPriceFrame = rootView.FindViewById<View>(Resource.Id.vBidPriceFrame);
			// Starts with an empty list; InitializeFragment fills DataSource with accepted offers
			// once the user's role is known.
			_bidPriceAdapter = new BidPriceAdapter(new List<AppraisalSupplierOffer>(),
												   Resource.Layout.item_price_bid);
			_rvBidPrice = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvBidPrice);
			_rvBidPrice.LayoutType = RecyclerViewType.ListHorizonal;
			// Example: a 16 dp margin becomes 32 px on a screen with a density factor of 2,
			// applied as both item spacings.
			_rvBidPrice.SetItemSpacing(supplierItemMargin, supplierItemMargin);
			_rvBidPrice.HasFixedSize = true;
			_rvBidPrice.SetAdapter(_bidPriceAdapter);
			_lblEmptyOffer = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyOffer);
			_lblEmptyOffer.Text = StringResources.LabelEmptySupplierOffer;
			AndroidTextView lblValuationPrice = rootView.FindViewById<AndroidTextView>(Resource.Id.lblValuationPrice);
			lblValuationPrice.Text = StringResources.LabelValuationPrice;
			AndroidTextView lblGlassGuidePricing = rootView.FindViewById<AndroidTextView>(Resource.Id.lblGlassGuidePricing);
			lblGlassGuidePricing.Text = StringResources.LabelGlassGuidePricing;
			_vGlassGuide = rootView.FindViewById<View>(Resource.Id.vGlassGuide);
			_lblGlassGuidePrice = rootView.FindViewById<AndroidTextView>(Resource.Id.lblGlassGuidePrice);
			_btnGlassGuide = rootView.FindViewById<ImageButton>(Resource.Id.btnGlassGuide);
			AndroidTextView lblRedBookPricing = rootView.FindViewById<AndroidTextView>(Resource.Id.lblRedbookPricing);
			lblRedBookPricing.Text = StringResources.LabelRedbookPricing;
			_vRedbook = rootView.FindViewById<View>(Resource.Id.vRedbook);
			_lblRedbookPrice = rootView.FindViewById<AndroidTextView>(Resource.Id.lblRedbookPrice);
			_btnRedbook = rootView.FindViewById<ImageButton>(Resource.Id.btnRedbook);

			AndroidTextView lblStar = rootView.FindViewById<AndroidTextView>(Resource.Id.lblStar);
			lblStar.Text = StringResources.LabelStar;
			_numberStar = rootView.FindViewById<NumberSelectionView>(Resource.Id.numberStar);
			// Reset here and set from NoOfStar in InitializeFragment, so a null star count shows
			// as 0.
			_numberStar.Number = 0;

			_layoutNotification = rootView.FindViewById<View>(Resource.Id.layoutNotification);
            AndroidTextView lblNotify = rootView.FindViewById<AndroidTextView>(Resource.Id.lblNotify);
			lblNotify.Text = StringResources.LabelNotification;
			_switchNotification = rootView.FindViewById<Switch>(Resource.Id.switchNotification);
            _rvSuppliers = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvSuppliers);

		    // Tablets lay the suppliers out in a two-column grid; phones use a single vertical
		    // list.
		    if (CompatibilityUtil.IsTablet(Context))
		    {
                _rvSuppliers.SpanCount = 2;
                _rvSuppliers.LayoutType = RecyclerViewType.Grid;
		    }
		    else
		    {
                _rvSuppliers.LayoutType = RecyclerViewType.ListVertical;
            }
			
			_lblEmptySupplier = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptySupplier);
			_lblEmptySupplier.Text = StringResources.LabelEmptySupplier;
			#endregion

			#region Navigation
			_stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.stepView);
			// The step count comes from _menuBusiness, while the selected step is fixed at 9 for
			// this screen.
			_stepView.StepCount = _menuBusiness.GetTotalNumberOfSteps();
			_stepView.SelectedStep = 9;

			_btnSubmit = rootView.FindViewById<Button>(Resource.Id.btnSubmit);
			_btnSubmit.Text = StringResources.ButtonSubmit;
			#endregion

			_lblSalePersonName = rootView.FindViewById<TextView>(Resource.Id.txtAppraisalSalePersonName);
			_lblSalePersonPhone = rootView.FindViewById<TextView>(Resource.Id.txtAppraisalSalePersonPhone);
			_lblRegoNumber = rootView.FindViewById<TextView>(Resource.Id.txtAppraisalRegistration);
		}

		/// <summary>
		/// Initialize the fragment:
		/// 1. Load the specifics columns from the database
		/// 2. Modify the UI
		/// 3. Load data to the UI
		/// </summary>
		protected override async void InitializeFragment()
		{
			// Run first so the base fragment's setup is in place before this screen reads storage
			// and the appraisal.
			base.InitializeFragment();

			//Get the currency symbol
			var currencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
			_txtBaseValue.Hint = currencySymbol;
			_txtAdjustmentValue.Hint = currencySymbol;
			_txtMechanicalCost.Hint = currencySymbol;
			_txtVehicleValue.Hint = currencySymbol;
			_txtOfferPrice.Hint = currencySymbol;

			_bidPriceAdapter.CurrencySymbol = currencySymbol;

            Toolbar.ReloadToolbar(ScreenType.Pricing);

            // Created here rather than in BindControls, so any handler calling PricingSB needs
            // InitializeFragment to have run.
            PricingSB = new PricingShareBusiness(this);

			// Must come before the values are filled in because it only changes Enabled and
			// Visibility, never Input.
			LockControlsBasedOnRole();

			//Assign the values from dependency service to the UI
			_txtBaseValue.Input = (AppraisalInstance.Instance.BaseValue <= 0) ? "" : AppraisalInstance.Instance.BaseValue.ToString();
			_txtMechanicalCost.Input = (AppraisalInstance.Instance.MechanicalCost <= 0) ? "" : AppraisalInstance.Instance.MechanicalCost.ToString();
			_txtOfferPrice.Input = (AppraisalInstance.Instance.OfferPrice <= 0) ? "" : AppraisalInstance.Instance.OfferPrice.ToString();


			// Recomputes AppraisalValue from the stored values before it is shown, so the vehicle
			// value field matches the current base, adjustment and mechanical figures.
			AppraisalInstance.Instance.CalculateVehicleValue();
			_txtAdjustmentValue.Input = (AppraisalInstance.Instance.AdjustmentValue == 0) ? "" : AppraisalInstance.Instance.AdjustmentValue.ToString();
			// Unlike the fields above, a zero AppraisalValue is shown as "0" here, while clearing
			// the base value later in BaseValueTextChanged shows "".
			_txtVehicleValue.Input = AppraisalInstance.Instance.AppraisalValue.ToString();

			// A null NoOfStar shows as 0 stars.
			_numberStar.Number = (AppraisalInstance.Instance.NoOfStar != null) ? (int)AppraisalInstance.Instance.NoOfStar : 0;

			// Each price-guide button and the service history button is enabled only when its
			// stored setting is true; a missing setting falls back to false.
			bool isRedbookPricingEnabled = AppStorage.GetValue("StorageKeySettingRedbookPricing", false);
			bool isGlassGuidePricingEnabled = AppStorage.GetValue("StorageKeySettingGlassGuidePricing", false);
			bool showServiceHistory = AppStorage.GetValue("StorageKeySettingDMSIntegration", false);

			// An enabled price guide gets the dotted indigo border; a disabled one gets a solid
			// opaque grey background.
			if (isRedbookPricingEnabled)
			{
				_vRedbook.SetBackgroundResource(Resource.Drawable.border_layout_dotted_transparent_indigo);
			}
			else
			{
				_vRedbook.SetBackgroundColor(Color.Argb(255, 204, 204, 204));
			}

			if (isGlassGuidePricingEnabled)
			{
				_vGlassGuide.SetBackgroundResource(Resource.Drawable.border_layout_dotted_transparent_indigo);
			}
			else
			{
				_vGlassGuide.SetBackgroundColor(Color.Argb(255, 204, 204, 204));
			}

			_btnRedbook.Enabled = isRedbookPricingEnabled;
			_btnGlassGuide.Enabled = isGlassGuidePricingEnabled;
			_btnServiceHistory.Enabled = showServiceHistory;

			// The label shows the average-to-good wholesale range. With symbol "$", average
			// 12345.6 and good 15000 it reads "$12,346 - $15,000", since N0 rounds to whole
			// numbers with culture grouping; a missing price counts as 0.
			RedBook redbookResultItem = AppraisalInstance.Instance.RedbookResultItem;
			if (redbookResultItem != null)
			{
				double average = redbookResultItem.AvgWholesalePrice.GetValueOrDefault();
				double good = redbookResultItem.GoodWholesalePrice.GetValueOrDefault();
				_lblRedbookPrice.Text = $"{currencySymbol}{average:N0} - {currencySymbol}{good:N0}";
			}
			else
			{
				// With no stored result the same format shows a zero range, for example "$0 - $0".
				_lblRedbookPrice.Text = $"{currencySymbol}{0:N0} - {currencySymbol}{0:N0}";
			}

			// Shows the below-to-above average range in the same format as the other guide;
			// missing prices count as 0.
			GlassGuide glassGuideResultItem = AppraisalInstance.Instance.GlassGuideResultItem;
			if (glassGuideResultItem != null)
			{
				double belowAverage = glassGuideResultItem.BelowAvgPrice.GetValueOrDefault();
				double aboveAverage = glassGuideResultItem.AboveAvgPrice.GetValueOrDefault();
				_lblGlassGuidePrice.Text = $"{currencySymbol}{belowAverage:N0} - {currencySymbol}{aboveAverage:N0}";
			}
			else
			{
				_lblGlassGuidePrice.Text = $"{currencySymbol}{0:N0} - {currencySymbol}{0:N0}";
			}

			// Both conditions must hold; a valuer without AllowNotification sees neither the bid
			// frame nor its label.
			if (AppInstance.CurrentUser.IsValuer && AppInstance.CurrentUser.AllowNotification)
			{
				// Only valuer can see supplier offer list
				_lblBidPrice.Visibility = ViewStates.Visible;
				_vBidPrice.Visibility = ViewStates.Visible;
				_vBidPriceFrame.Visibility = ViewStates.Visible;
				// Only offers whose Status equals SupplierOfferStatus.Accepted are listed; a null
				// Suppliers gives an empty list, which shows the empty-offer label.
				List<AppraisalSupplierOffer> selectedSuppliers = (AppraisalInstance.Instance.Suppliers != null)
					? AppraisalInstance.Instance.Suppliers.Where(offer => offer.Status == (int)SupplierOfferStatus.Accepted).ToList()
					: new List<AppraisalSupplierOffer>();
				if (selectedSuppliers.Count > 0)
				{
					_bidPriceAdapter.DataSource.Clear();
					_bidPriceAdapter.DataSource.AddRange(selectedSuppliers);
					_bidPriceAdapter.NotifyDataSetChanged();
					_rvBidPrice.Visibility = ViewStates.Visible;
					_lblEmptyOffer.Visibility = ViewStates.Gone;
				}
				else
				{
					_rvBidPrice.Visibility = ViewStates.Gone;
					_lblEmptyOffer.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				_vBidPriceFrame.Visibility = ViewStates.Gone;
				_lblBidPrice.Visibility = ViewStates.Gone;
			}

			// Users who are neither valuers nor have taken part in this appraisal get an adapter
			// built with false; OnResume attaches the click and check handlers only when this is
			// true.
			bool isValuerOrInvited = AppInstance.CurrentUser.IsValuer || AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username);
			_supplierAdapter = new UserAdapter(new List<User>(), Resource.Layout.item_available_user, isValuerOrInvited);
			_rvSuppliers.SetAdapter(_supplierAdapter);

            // This is a snapshot of the suppliers as loaded. Turning the switch off clears
            // AppraisalInstance.Instance.Suppliers, and turning it back on restores them from this
            // copy. A null Suppliers gives an empty copy.
            _appraisalSuppliers = new List<AppraisalSupplierOffer>();
		    if (AppraisalInstance.Instance.Suppliers != null)
		    {
		        _appraisalSuppliers.AddRange(AppraisalInstance.Instance.Suppliers);
		    }

            // When notifications are allowed the switch starts on in two cases. If the appraisal
            // already has suppliers, it is forced on. Otherwise the switch is assigned the user's
            // NotifySupplier setting and that value decides the branch. Either way the supplier
            // list is then requested, and the ServiceAllSupplierTag response fills the adapter.
            if (AppInstance.CurrentUser.AllowNotification)
            {
                _layoutNotification.Visibility = ViewStates.Visible;
				// Suppliers?.Count is null when Suppliers is null, and null > 0 is false, so a
				// null list falls through to the user-setting branch.
				if (AppraisalInstance.Instance.Suppliers?.Count > 0)
				{
					// Already fetched supplier list to show selected suppliers.
					_switchNotification.Checked = true;
					await PricingSB.RequestSupplierList();
				}
				else if (_switchNotification.Checked = AppInstance.CurrentUser.NotifySupplier)
				{
					// When add new appraisal, check user setting
					await PricingSB.RequestSupplierList();
				}
            }
            else
            {
                _layoutNotification.Visibility = ViewStates.Gone;
            }

			// Appraisal values
			_lblSalePersonName.Text = AppraisalInstance.Instance.SalespersonName;
			_lblSalePersonPhone.Text = AppraisalInstance.Instance.SalespersonPhone;
            // The click handler is added here rather than in OnResume and is not removed in
            // OnPause.
            _lblSalePersonPhone.Click += _lblSalePersonPhone_Click;
			var vehicle = AppraisalInstance.Instance.Vehicle;
			// A null vehicle or empty registration leaves the registration label with whatever
			// text the layout gave it.
			if (!string.IsNullOrEmpty(vehicle?.RegistrationNumber))
			{
				_lblRegoNumber.Text = StringResources.LabelRego + " # " + vehicle.RegistrationNumber;
			}

			// Runs last so the submit state reflects the appraisal as loaded, after all other
			// controls are set.
			DisableSubmitButtonIfAppraisalIsClosed();
		}
		#endregion

	    /// <summary>
	    /// Opens the dialer with the shown number filled in via a tel: URI; ActionDial does not
	    /// place the call itself. An empty label does nothing.
	    /// </summary>
	    private void _lblSalePersonPhone_Click(object sender, EventArgs e)
	    {
	        var phoneNumber = _lblSalePersonPhone.Text;
	        if (string.IsNullOrEmpty(phoneNumber))
	        {
	            return;
	        }

	        var call = new Intent(Intent.ActionDial, global::Android.Net.Uri.Parse("tel:" + phoneNumber));
	        StartActivity(call);
	    }

	    /// <summary>
	    /// IsLocked takes priority: a locked appraisal disables submit even when IsOpen is true,
	    /// and an unlocked one enables submit only when IsOpen is true.
	    /// </summary>
	    private void DisableSubmitButtonIfAppraisalIsClosed()
		{
			if (AppraisalInstance.Instance.IsLocked)
			{
				_btnSubmit.Enabled = false;
			}
			else
			{
				// if submitted, can be updated
				_btnSubmit.Enabled = AppraisalInstance.Instance.IsOpen;
			}
		}

		/// <summary>
		/// Disables editing when the appraisal is locked, or when the user is neither a valuer nor
		/// a participant. For example, an invited non-valuer can still edit an unlocked appraisal.
		/// It then hides the value fields that a non-valuer lacks permission to see.
		/// </summary>
		private void LockControlsBasedOnRole()
		{
			if (AppraisalInstance.Instance.IsLocked || !(AppInstance.CurrentUser.IsValuer || AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)))
			{
				_txtBaseValue.Enabled = false;
				_txtOfferPrice.Enabled = false;
				// Invisible rather than Gone, so the price-guide rows keep their layout space
				// without the buttons.
				_btnRedbook.Visibility = ViewStates.Invisible;
				_btnGlassGuide.Visibility = ViewStates.Invisible;
				_numberStar.Enabled = false;
				_switchNotification.Enabled = false;
				_rvSuppliers.Enabled = false;
			}

			// Dealer
            if (!AppInstance.CurrentUser.IsValuer && !AppInstance.CurrentUser.AllowViewTradeInValue)
			{
				// Non-valuers without AllowViewTradeInValue lose both the offer field and its
				// label; valuers always see them.
				_txtOfferPrice.Visibility = ViewStates.Gone;
				_lblOfferPrice.Visibility = ViewStates.Gone;
			}

            // The same rule for stock value hides the base value and the computed vehicle value
            // together.
            if (!AppInstance.CurrentUser.IsValuer && !AppInstance.CurrentUser.AllowViewStockValue)
			{
				_txtBaseValue.Visibility = ViewStates.Gone;
				_lblBaseValue.Visibility = ViewStates.Gone;
				_txtVehicleValue.Visibility = ViewStates.Gone;
				_lblVehicleValue.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Every handler attached here has a matching removal in OnPause. The supplier click and
		/// check handlers are attached only for valuers or participants, matching the flag passed
		/// to UserAdapter in InitializeFragment.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			// Routes the toolbar back button to OnClick(View) while this fragment is resumed;
			// OnPause clears it with null.
			Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
			//Navigation bar
			_stepView.StepChanged += HandleOnStepChanged;

			//Price information
			((TextView)_txtBaseValue.InputView).TextChanged += BaseValueTextChanged;
			((TextView)_txtOfferPrice.InputView).TextChanged += OfferValueTextChanged;
		    // Writes the chosen star count straight into the appraisal.
		    _numberStar.OnNumberChanged += OnStarNumberChanged;

			_btnMechanicalCostDetail.Click += BtnMechanicalCostDetailClick;
			_btnTotalPrice.Click += BtnTotalPriceClick;
			_btnRedbook.Click += BtnRedbookClick;
			_btnGlassGuide.Click += BtnGlassGuideClick;
			_btnServiceHistory.Click += BtnServiceHistoryClick;

			_btnSubmit.Click += BtnSubmitClick;
			_switchNotification.CheckedChange += NotificationCheckedChange;

            // The role check is repeated here because the user's participation may differ from
            // when InitializeFragment ran.
            bool isValuerOrInvited = AppInstance.CurrentUser.IsValuer || AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username);
		    if (isValuerOrInvited)
		    {
                _supplierAdapter.ItemClicked += SupplierItemClicked;
		        _supplierAdapter.OnCheckChanged = OnCheckChanged;
		    }
		}

		/// <summary>
		/// Detaches everything OnResume attached so a paused fragment no longer writes into the
		/// shared appraisal.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
			//Navigation bar
			_stepView.StepChanged -= HandleOnStepChanged;

			//Price information

			((TextView)_txtBaseValue.InputView).TextChanged -= BaseValueTextChanged;
			((TextView)_txtOfferPrice.InputView).TextChanged -= OfferValueTextChanged;
			_numberStar.OnNumberChanged -= OnStarNumberChanged;

			_btnMechanicalCostDetail.Click -= BtnMechanicalCostDetailClick;
			_btnTotalPrice.Click -= BtnTotalPriceClick;
			_btnRedbook.Click -= BtnRedbookClick;
			_btnGlassGuide.Click -= BtnGlassGuideClick;
			_btnServiceHistory.Click -= BtnServiceHistoryClick;

			_btnSubmit.Click -= BtnSubmitClick;
			_switchNotification.CheckedChange -= NotificationCheckedChange;

		    // Removed unconditionally; removing a handler that was never added to a C# event has
		    // no effect.
		    _supplierAdapter.ItemClicked -= SupplierItemClicked;
		}

		/// <summary>
		/// Runs on each text change, so typing "150" sets BaseValue to 1, then 15, then 150, and
		/// recalculates the vehicle value each time.
		/// </summary>
		void BaseValueTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
		{
			if (!string.IsNullOrEmpty(_txtBaseValue.Input))
			{
				AppraisalInstance.Instance.BaseValue = double.Parse(_txtBaseValue.Input);
				AppraisalInstance.Instance.CalculateVehicleValue();
				_txtVehicleValue.Input = AppraisalInstance.Instance.AppraisalValue.ToString();
			}
			else
			{
				// An empty field resets both BaseValue and AppraisalValue to 0 and blanks the
				// vehicle value field instead of recalculating.
				AppraisalInstance.Instance.BaseValue = 0;
				AppraisalInstance.Instance.AppraisalValue = 0;
				_txtVehicleValue.Input = "";
			}
		}

		/// <summary>
		/// An empty field stores null rather than 0, so the offer is recorded as unset; otherwise
		/// the digits are parsed as a double.
		/// </summary>
		void OfferValueTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
		{
			AppraisalInstance.Instance.OfferPrice = string.IsNullOrEmpty(_txtOfferPrice.Input) ? (double?)null : double.Parse(_txtOfferPrice.Input);
		}

	    /// <summary>
	    /// Called by the NumberSelectionView with the new star count.
	    /// </summary>
	    void OnStarNumberChanged(int star)
	    {
	        AppraisalInstance.Instance.NoOfStar = star;
	    }

		/// <summary>
		/// Opens the mechanical notes dialog; a touch outside it dismisses it.
		/// </summary>
		void BtnMechanicalCostDetailClick(object sender, EventArgs e)
		{
			AppDialogFragment dialogFragment = AppDialogFragment.InitDialogFragment("MechanicalNoteDialog", "");
			dialogFragment.CanceledOnTouchOutside = true;
			dialogFragment.Show(ChildFragmentManager, "MechanicalNoteDialog");
		}

		/// <summary>
		/// The total price dialog reads the currency symbol from storage on each open, so a changed
		/// setting is picked up.
		/// </summary>
		void BtnTotalPriceClick(object sender, EventArgs e)
		{
			AppDialogFragment dialogFragment = AppDialogFragment.InitDialogFragment("TotalPriceDialog", "");
			dialogFragment.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
			dialogFragment.CanceledOnTouchOutside = true;
			dialogFragment.Show(ChildFragmentManager, "TotalPriceDialog");
		}

		/// <summary>
		/// Submit is disabled right away so a second tap cannot start another submit. It is
		/// re-enabled by the ServiceAppraisalUpdateTag response or by OnResponseFailed.
		/// </summary>
		async void BtnSubmitClick(object sender, EventArgs e)
		{
			//Show the loading indicator
			ShowProgressDialog();

			//Prevent from making the second tap
			_btnSubmit.Enabled = false;

			// PrepareSaving is called before the request so the appraisal is brought into its
			// saving state first; the menu save path does the same.
			AppraisalInstance.Instance.PrepareSaving();

			await PricingSB.SubmitAppraisal();
		}

		/// <summary>
		/// Turning the switch on shows the supplier list and decides which suppliers are selected;
		/// an empty adapter requests the list instead. Turning it off hides the list, clears the
		/// appraisal's suppliers and deselects every user, while the snapshot in
		/// _appraisalSuppliers is kept for the next time the switch is turned on.
		/// </summary>
		async void NotificationCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
		    if (e.IsChecked)
		    {
		        _lblEmptySupplier.Visibility = ViewStates.Gone;
		        _rvSuppliers.Visibility = ViewStates.Visible;
                // DataSource is empty until the ServiceAllSupplierTag response has filled it.
                if (_supplierAdapter.DataSource.Count > 0)
                {
                    // This preselect path runs only for an appraisal that had no suppliers when
                    // loaded, and only when the user has NotifySupplier on and a non-empty
                    // SupplierNotifications list.
                    if (!_appraisalSuppliers.Any() && AppInstance.CurrentUser.NotifySupplier && AppInstance.CurrentUser.SupplierNotifications?.Count > 0)
                    {
						// Add new appraisal and user has setting preference
                        AppraisalInstance.Instance.Suppliers = new List<AppraisalSupplierOffer>();
						// Selects each listed user whose Username appears in the user's
						// SupplierNotifications. For example, with preferences ["a","c"] and users
						// a, b and c, users a and c are selected and get AwaitingResponse entries.
						List<User> users = _supplierAdapter.DataSource.Where(a => AppInstance.CurrentUser.SupplierNotifications.Contains(a.Username)).ToList();
                        foreach (User user in users)
                        {
                            user.IsSelected = true;
                            // Each preselected supplier is added with SupplierName set to the
                            // Username and the status AwaitingResponse.
                            AppraisalInstance.Instance.Suppliers.Add(new AppraisalSupplierOffer{SupplierName = user.Username, Status = (int?) SupplierOfferStatus.AwaitingResponse});
                        }
                    }
                    else
                    {
                        // Suppliers is rebuilt from the snapshot, and each snapshot entry marks
                        // its user selected by matching SupplierName to Username; entries with no
                        // matching user stay in Suppliers but select nothing.
                        AppraisalInstance.Instance.Suppliers = new List<AppraisalSupplierOffer>();
                        AppraisalInstance.Instance.Suppliers.AddRange(_appraisalSuppliers);
                        foreach (var appraisalSupplier in _appraisalSuppliers)
                        {
							User user = _supplierAdapter.DataSource.FirstOrDefault(a => a.Username == appraisalSupplier.SupplierName);
                            if (user != null)
                            {
                                user.IsSelected = true;
                            }
                        }
                    }

                    // A full refresh, because any number of rows may have changed selection.
                    _supplierAdapter.NotifyDataSetChanged();
                }
                else
                {
                    // The response fills the adapter, but the selection logic above does not run
                    // again for it.
                    await PricingSB.RequestSupplierList();
                }
		    }
		    else
		    {
		        // Clears the list in place, so any other reference to the same Suppliers list sees
		        // it emptied as well.
		        _rvSuppliers.Visibility = ViewStates.Gone;
                AppraisalInstance.Instance.Suppliers.Clear();
                _supplierAdapter.DataSource.ForEach(supplier => supplier.IsSelected = false);
            }
		}

        /// <summary>
        /// Row tap from the adapter; it carries both the user and its position.
        /// </summary>
        void SupplierItemClicked(object sender, ItemClickEventArgs<User> e)
        {
            UpdateSupplierNotification(e.Data, e.Position);
        }

        /// <summary>
        /// Checkbox change from the adapter, which gives only the user, so the position is looked
        /// up. IndexOf returns -1 when the user is not in DataSource, and that value is passed on
        /// as it is.
        /// </summary>
        void OnCheckChanged(User user)
        {
            int position = _supplierAdapter.DataSource.IndexOf(user);
            UpdateSupplierNotification(user, position);
        }

        /// <summary>
        /// Toggles the user's selection, then lets PricingSB update the appraisal's supplier
        /// entries from the whole list and that position, and finally redraws only that row. A null
        /// user skips the toggle but still calls PricingSB.
        /// </summary>
        private void UpdateSupplierNotification(User supplier, int position)
        {
            if (supplier != null)
            {
                supplier.IsSelected = !supplier.IsSelected;
            }
            
            PricingSB.ChangeSupplierNotificationStatus(_supplierAdapter.DataSource, position);
            _supplierAdapter.NotifyItemChanged(position);
        }

		/// <summary>
		/// Opens a fresh search form only when CheckVisibleDiaglog returns false for this tag,
		/// which replaces the earlier _dialogFragment reference.
		/// </summary>
		void BtnRedbookClick(object sender, EventArgs e)
		{
			if (!CheckVisibleDiaglog(_dialogFragment, "RedBookFormDialog"))
			{
				// Initial state, showing search form
				_dialogFragment = AppDialogFragment.InitDialogFragment("RedBookFormDialog", "");
				ShowDialogFragment(_dialogFragment, "RedBookFormDialog");
			}
		}

		/// <summary>
		/// Same pattern as BtnRedbookClick, using the GlassGuide form tag.
		/// </summary>
		void BtnGlassGuideClick(object sender, EventArgs e)
		{
			if (!CheckVisibleDiaglog(_dialogFragment, "GlassGuideFormDialog"))
			{
				_dialogFragment = AppDialogFragment.InitDialogFragment("GlassGuideFormDialog", "");
				ShowDialogFragment(_dialogFragment, "GlassGuideFormDialog");
			}
		}

		/// <summary>
		/// The result arrives as ServiceHistoryTag in OnResponseSuccess or OnResponseFailed, and
		/// both open the history dialog.
		/// </summary>
		async void BtnServiceHistoryClick(object sender, EventArgs e)
		{
			await PricingSB.RequestServiceHistory();
		}

		/// <summary>
		/// Dispatches each successful response by its tag. Search, history and supplier responses
		/// dismiss the progress dialog themselves, and the appraisal-update case does so after its
		/// saves finish. Any tag not listed goes to the base class and may also feed lookup data
		/// into an open form dialog.
		/// </summary>
		protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			switch (e.Tag)
			{
				// Marks the existing appraisal as done by another valuer and submits again, so the
				// progress dialog stays up for that second request.
				case ServiceTagConstant.ServiceAppraisalForValuerTag:
					AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;
					await PricingSB.SubmitAppraisal();
					break;
				// Results are cleared before the response is checked, so a null response leaves
				// them empty and opens no dialog. One result is applied directly; zero or several
				// open the result grid.
				case ServiceTagConstant.ServiceRedbookTag:
					DismissProgressDialog();
					RedbookResponseObject resultResponse = e.ResponseObject as RedbookResponseObject;
			        AppraisalInstance.Instance.RedbookSearchResults.Clear();
					if (resultResponse != null)
					{
						if (resultResponse.RedbookResponse != null && resultResponse.RedbookResponse.Count == 1)
						{
							// if there is only 1 result, select it
							// No need to show result dialog
							HandleSelectedRedbook(resultResponse.RedbookResponse [0]);
							return;
						}
					            
					    // A null RedbookResponse leaves the search results empty.
					    if (resultResponse.RedbookResponse != null)
					    {
					        AppraisalInstance.Instance.RedbookSearchResults.AddRange(resultResponse.RedbookResponse);
					    }

						// The grid dialog is opened even when the results list is empty, for
						// example when RedbookResponse was null.
						_dialogFragment = AppDialogFragment.InitDialogFragment("RedBookPriceGridDialog", "");
						ShowDialogFragment(_dialogFragment, "RedBookPriceGridDialog");
					}
					break;
				// Load-more data is appended only when it has items and the current dialog is the
				// result grid; otherwise it is dropped.
				case ServiceTagConstant.ServiceRedbookMoreTag:
					DismissProgressDialog();
					RedbookResponseObject moreResultResponse = e.ResponseObject as RedbookResponseObject;
					if (!(moreResultResponse?.RedbookResponse != null && moreResultResponse.RedbookResponse.Count > 0))
					{
						// only load more data when valid response
						return;
					}
					if (!(_dialogFragment?.Dialog is RedBookPriceGridDialog))
					{
						// only load more to redbook search result dialog
						return;
					}
					RedBookPriceGridDialog redbookDialog = (RedBookPriceGridDialog)_dialogFragment.Dialog;
					redbookDialog.LoadMore(moreResultResponse.RedbookResponse);
					break;
				// Mirrors the ServiceRedbookTag case: clear, apply a single result directly, or
				// show the grid with all results.
				case ServiceTagConstant.ServiceGlassGuideTag:
					DismissProgressDialog();
					GlassGuideResponseObject gResultResponse = e.ResponseObject as GlassGuideResponseObject;
					AppraisalInstance.Instance.GlassGuideSearchResults.Clear();
					if (gResultResponse != null)
					{
						if (gResultResponse.GlassGuideRepsonse != null && gResultResponse.GlassGuideRepsonse.Count == 1)
						{
							// if there is only 1 result, select it
							// No need to show result dialog
							HandleSelectedGlassGuide(gResultResponse.GlassGuideRepsonse [0]);
							return;
						}
					            
					    if (gResultResponse.GlassGuideRepsonse != null)
					    {
					        AppraisalInstance.Instance.GlassGuideSearchResults.AddRange(gResultResponse.GlassGuideRepsonse);
					    }

						_dialogFragment = AppDialogFragment.InitDialogFragment("GlassGuidePriceGridDialog", "");
						ShowDialogFragment(_dialogFragment, "GlassGuidePriceGridDialog");
					}
					break;
				// Mirrors the ServiceRedbookMoreTag case for the GlassGuide result grid.
				case ServiceTagConstant.ServiceGlassGuideMoreTag:
					DismissProgressDialog();
					GlassGuideResponseObject gMoreResultResponse = e.ResponseObject as GlassGuideResponseObject;
					if (!(gMoreResultResponse?.GlassGuideRepsonse != null && gMoreResultResponse.GlassGuideRepsonse.Count > 0))
					{
						// only load more data when valid response
						return;
					}
					if (!(_dialogFragment?.Dialog is GlassGuidePriceGridDialog))
					{
						// only load more to glass guide search result dialog
						return;
					}
					GlassGuidePriceGridDialog glassGuideDialog = (GlassGuidePriceGridDialog)_dialogFragment.Dialog;
					glassGuideDialog.LoadMore(gMoreResultResponse.GlassGuideRepsonse);
					break;
				// The history dialog is shown even when the list is empty or the response is null,
				// since the results are always cleared first.
				case ServiceTagConstant.ServiceHistoryTag:
					DismissProgressDialog();
					ServiceHistoryResponseObject svHistoryResponse = e.ResponseObject as ServiceHistoryResponseObject;
			        AppraisalInstance.Instance.ServiceHistoryResults.Clear();
					if (svHistoryResponse?.ServiceHistoryList != null && svHistoryResponse.ServiceHistoryList.Count > 0)
					{
				        AppraisalInstance.Instance.ServiceHistoryResults.AddRange(svHistoryResponse.ServiceHistoryList);
					}
					_dialogFragment = AppDialogFragment.InitDialogFragment("ServiceHistoryDialog", "");
					_dialogFragment.Show(ChildFragmentManager, "ServiceHistoryDialog");
					break;
				// A customer or vehicle update that succeeds is followed by saving the existing
				// appraisal through _menuBusiness.
				case ServiceTagConstant.ServiceCustomerUpdateTag:
					await _menuBusiness.SaveExistingAppraisal();
					break;
				case ServiceTagConstant.ServiceVehicleUpdateTag:
					await _menuBusiness.SaveExistingAppraisal();
			        break;
                // A null appraisal in the response ends the submit: the progress dialog is
                // dismissed and submit re-enabled without further changes.
                case ServiceTagConstant.ServiceAppraisalUpdateTag:
                    var response = e.ResponseObject as AppraisalUpdateResponseObject;
                    if (response?.Appraisal == null)
                    {
                        DismissProgressDialog();
                        _btnSubmit.Enabled = true;
                        break;
                    }
                    // The three update tasks start before Init and run while it reloads the shared
                    // appraisal from the response. Progress is dismissed and submit re-enabled
                    // only after all three finish. If any of them throws, the await rethrows and
                    // the steps after it are skipped.
                    var t1 = _menuBusiness.UpdateInteriorCondition(response.Appraisal);
                    var t2 = _menuBusiness.UpdateExteriorCondition(response.Appraisal);
                    var t3 = _menuBusiness.UpdateAppraisalImages(response.Appraisal);
                    AppraisalInstance.Instance.Init(response.Appraisal);
                    await Task.WhenAll(t1, t2, t3);
                    DismissProgressDialog();
                    _btnSubmit.Enabled = true;
                    DisplayAppraisalUpdateResult(response.Appraisal.WarningMessage);
                    break;
				// A null appraisal is ignored; otherwise the shared appraisal is reloaded from the
				// response.
				case ServiceTagConstant.ServiceGetUpdatedAppraisalsTag:
					DismissProgressDialog();
					var appraisalResponse = e.ResponseObject as AppraisalResponseObject;
					if (appraisalResponse?.Appraisal == null)
					{
						break;
					}
					AppraisalInstance.Instance.Init(appraisalResponse.Appraisal);
					break;
				// Merges the full supplier list with the user's SupplierNotifications through
				// PricingSB, then replaces the adapter's data. An empty response or empty merge
				// shows the empty-supplier label and leaves any earlier list in place.
				case ServiceTagConstant.ServiceAllSupplierTag:
					DismissProgressDialog();
					var allSuppplierResponse = e.ResponseObject as AllSupplierResponseObject;
					if (allSuppplierResponse?.SupplierList?.Count > 0)
					{
						List<User> supplierUsers = PricingSB.SyncSuppliersNotificationStatuses(allSuppplierResponse.SupplierList, AppInstance.CurrentUser.SupplierNotifications);
						if (supplierUsers?.Count > 0)
						{
							_supplierAdapter.DataSource.Clear();
							_supplierAdapter.DataSource.AddRange(supplierUsers);
							_supplierAdapter.NotifyDataSetChanged();
						}
						else
						{
							_lblEmptySupplier.Visibility = ViewStates.Visible;
						}
					}
					else
					{
						_lblEmptySupplier.Visibility = ViewStates.Visible;
					}
					break;
				// The base handler runs first; afterwards a dropdown response goes to the lookup
				// form dialog only when that form is currently showing.
				default:
                    base.OnResponseSuccess(sender, e);

					// Only update lookup control data when the dialog is showing
					if (_dialogFragment?.Dialog != null && _dialogFragment.Dialog.IsShowing)
					{
						// Each dropdown tag matches one loader on the form. A tag belonging to
						// neither guide, or a mismatched response type, leaves the dialog
						// unchanged.
						RedBookFormDialog redbookFormDialog = _dialogFragment.Dialog as RedBookFormDialog;
						if (redbookFormDialog != null)
						{
							string actionTag = e.Tag;

							switch (actionTag)
							{
								case ServiceTagConstant.ServiceRedbookYearsTag:
									var redbookY = e.ResponseObject as RedbookYearResponseObject;
									if (redbookY != null && redbookY.RedbookYearResponse != null)
									{
										// Years are listed newest first, for example 2019, 2021,
										// 2020 become 2021, 2020, 2019.
										redbookFormDialog.LoadYears(redbookY.RedbookYearList.OrderByDescending(y => y.Year).ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceRedbookFamiliesTag:
									var redbookFamilies = e.ResponseObject as RedbookFamiliesResponseObject;
									if (redbookFamilies != null && redbookFamilies.RedbookFamiliesResponse != null)
									{
										redbookFormDialog.LoadFamilies(redbookFamilies.RedbookFamiliesResponse.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceRedbookBadgesTag:
									var redbookBadges = e.ResponseObject as RedbookBadgesResponseObject;
									if (redbookBadges != null && redbookBadges.RedbookBadgeResponse != null)
									{
										redbookFormDialog.LoadBadges(redbookBadges.RedbookBadgeList.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceRedbookSeriesTag:
									var redbookSeries = e.ResponseObject as RedbookSeriesResponseObject;
									if (redbookSeries != null && redbookSeries.RedbookSeriesResponse != null)
									{
										redbookFormDialog.LoadSeries(redbookSeries.RedbookSeriesList.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceRedbookBodiesTag:
									var redbookBodies = e.ResponseObject as RedbookBodiesResponseObject;
									if (redbookBodies != null && redbookBodies.RedbookBodyResponse != null)
									{
										redbookFormDialog.LoadBodies(redbookBodies.RedbookBodyResponse.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceRedbookEnginesTag:
									var redbookEngines = e.ResponseObject as RedbookEngineResponseObject;
									if (redbookEngines != null && redbookEngines.RedbookEnginesResponse != null)
									{
										redbookFormDialog.LoadEngines(redbookEngines.RedbookEnginesResponse.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceRedbookTransmissionsTag:
									var redbookTransmissions = e.ResponseObject as RedbookTransmissionsResponseObject;
									if (redbookTransmissions != null && redbookTransmissions.TransmissionList != null)
									{
										redbookFormDialog.LoadTransmissions(redbookTransmissions.TransmissionList.ToList<IDropDownItem>());
									}
									break;
							}
						}

						// The same routing for the GlassGuide form, which has a variants lookup in
						// place of badges.
						GlassGuideFormDialog glassGuideFormDialog = _dialogFragment.Dialog as GlassGuideFormDialog;
						if (glassGuideFormDialog != null)
						{
							string actionTag = e.Tag;

							switch (actionTag)
							{
								case ServiceTagConstant.ServiceGlassGuideYearsTag:
									var glassGuideY = e.ResponseObject as GlassGuideYearResponseObject;
									if (glassGuideY != null && glassGuideY.GlassGuideYearResponse != null)
									{
										glassGuideFormDialog.LoadYears(glassGuideY.GlassGuideYearList.OrderByDescending(y => y.Year).ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceGlassGuideFamiliesTag:
									var glassGuideFamilies = e.ResponseObject as GlassGuideFamiliesResponseObject;
									if (glassGuideFamilies != null && glassGuideFamilies.GlassGuideFamiliesResponse != null)
									{
										glassGuideFormDialog.LoadFamilies(glassGuideFamilies.GlassGuideFamilyList.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceGlassGuideVariantsTag:
									var glassGuideVariants = e.ResponseObject as GlassGuideVariantsResponseObject;
									if (glassGuideVariants != null && glassGuideVariants.GlassGuideVariantsResponse != null)
									{
										glassGuideFormDialog.LoadVariants(glassGuideVariants.GlassGuideVariantList.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceGlassGuideSeriesTag:
									var glassGuideSeries = e.ResponseObject as GlassGuideSeriesResponseObject;
									if (glassGuideSeries != null && glassGuideSeries.GlassGuideSeriesResponse != null)
									{
										glassGuideFormDialog.LoadSeries(glassGuideSeries.GlassGuideSeriesList.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceGlassGuideBodiesTag:
									var glassGuideBodies = e.ResponseObject as GlassGuideBodiesResponseObject;
									if (glassGuideBodies != null && glassGuideBodies.GlassGuideBodiesResponse != null)
									{
										glassGuideFormDialog.LoadBodies(glassGuideBodies.GlassGuideBodiesResponse.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceGlassGuideEnginesTag:
									var glassGuideEngines = e.ResponseObject as GlassGuideEnginesResponseObject;
									if (glassGuideEngines != null && glassGuideEngines.GlassGuideEnginesResponse != null)
									{
										glassGuideFormDialog.LoadEngines(glassGuideEngines.GlassGuideEnginesResponse.ToList<IDropDownItem>());
									}
									break;
								case ServiceTagConstant.ServiceGlassGuideTransmissionsTag:
									var glassGuideTransmissions = e.ResponseObject as GlassGuideTransmissionsResponseObject;
									if (glassGuideTransmissions != null && glassGuideTransmissions.GlassGuideTransmissionsResponse != null)
									{
										glassGuideFormDialog.LoadTransmissions(glassGuideTransmissions.GlassGuideTransmissionsResponse.ToList<IDropDownItem>());
									}
									break;
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Submit is re-enabled after any failed call, so a submit that BtnSubmitClick disabled can
		/// be retried.
		/// </summary>
		protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			base.OnResponseFailed(sender, e);
			_btnSubmit.Enabled = true;

			switch (e.Tag)
			{
				// A failed supplier list fetch shows the empty-supplier label.
				case ServiceTagConstant.ServiceAllSupplierTag:
					DismissProgressDialog();
					_lblEmptySupplier.Visibility = ViewStates.Visible;
			        break;
				// A failed valuer submit shows the server's error description when one is given.
				case ServiceTagConstant.ServiceAppraisalForValuerTag:
					DismissProgressDialog();
					var submitAppraisalResponse = e.ResponseObject as ErrorResponseObject;
					if (!string.IsNullOrEmpty(submitAppraisalResponse.ErrorDescription))
					{
						ShowErrorDialog(submitAppraisalResponse.ErrorDescription);
					}
					break;
                default:
					// Incase there is error in the lookup controls in Redbook dialog
					if (_dialogFragment?.Dialog != null && _dialogFragment.Dialog.IsShowing)
					{
						// With a form dialog showing, the failed lookup's loader is called with
						// null, and a showing result grid just has its progress dismissed; no
						// error dialog is shown.
						RedBookFormDialog redbookFormDialog = _dialogFragment.Dialog as RedBookFormDialog;
						if (redbookFormDialog != null)
						{
							LoadRedBookLookupData(e.Tag, redbookFormDialog);
						}

						GlassGuideFormDialog glassGuideFormDialog = _dialogFragment.Dialog as GlassGuideFormDialog;
						if (glassGuideFormDialog != null)
						{
							LoadGlassGuideLookupData(e.Tag, glassGuideFormDialog);
						}

						if (_dialogFragment.Dialog is RedBookPriceGridDialog
							|| _dialogFragment.Dialog is GlassGuidePriceGridDialog)
						{
							DismissProgressDialog();
						}
					}
					else 
					{
						// With no dialog showing, error text mentioning "PhoneNumber" or warranty
						// sends the user to the related screen after an alert, and stops there.
						ErrorResponseObject response = e.ResponseObject as ErrorResponseObject;
						if (!string.IsNullOrEmpty(response.ErrorDescription))
						{
						    if (response.ErrorDescription.Contains("PhoneNumber"))
						    {
						        AppDialogFragment alertDialogFragment = AppDialogFragment.InitDialogFragment("AlertDialog", response.ErrorDescription);
						        alertDialogFragment.Show(this.FragmentManager, "");
                                AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
						        Navigator.Navigate(InitScreen(ScreenType.CustomerDetail), true);
						        return;
						    }
							
							if (response.ErrorDescription.Contains("Vehicle Warranty") || response.ErrorDescription.Contains("Warranty Code"))
							{
                                AppDialogFragment alertDialogFragment = AppDialogFragment.InitDialogFragment("AlertDialog", response.ErrorDescription);
								alertDialogFragment.Show(this.FragmentManager, "");
								AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
								Navigator.Navigate(InitScreen(ScreenType.PreEncountersDetail), true);
								return;
							}
						}
                        // service TradeIn service gateway need to display invalid token error
						// so move this to last
						if (ShowErrorResponse(response))
						{
							// When ShowErrorResponse reports that it handled the error, the
							// progress dialog is not dismissed here.
							return;
						}

						DismissProgressDialog();

						// Failed searches and history still open their dialogs with cleared
						// results, so the user sees an empty list rather than nothing; update and
						// reload failures show their specific messages.
						switch (e.Tag)
						{
							case ServiceTagConstant.ServiceAppraisalUpdateTag:
								ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
								break;
							case ServiceTagConstant.ServiceGetUpdatedAppraisalsTag:
								ShowErrorDialog(StringResources.ErrorLoadUpdatedAppraisal);
								break;
							case ServiceTagConstant.ServiceHistoryTag:
								AppraisalInstance.Instance.ServiceHistoryResults.Clear();
								_dialogFragment = AppDialogFragment.InitDialogFragment(
									"ServiceHistoryDialog", "");
								_dialogFragment.Show(ChildFragmentManager, "ServiceHistoryDialog");
								break;
							case ServiceTagConstant.ServiceRedbookTag:
								AppraisalInstance.Instance.RedbookSearchResults.Clear();
								_dialogFragment = AppDialogFragment.InitDialogFragment(
									"RedBookPriceGridDialog", "");
								_dialogFragment.Show(ChildFragmentManager, "RedBookPriceGridDialog");
								break;
							case ServiceTagConstant.ServiceGlassGuideTag:
								AppraisalInstance.Instance.GlassGuideSearchResults.Clear();
								_dialogFragment = AppDialogFragment.InitDialogFragment(
									"GlassGuidePriceGridDialog", "");
								_dialogFragment.Show(ChildFragmentManager, "GlassGuidePriceGridDialog");
								break;
							default:
								base.OnResponseFailed(sender, e);
								break;
						}
					}
					break;
			}
            
		}

        /// <summary>
        /// Calls the loader for the failed lookup with null; tags not listed here do nothing.
        /// </summary>
        static void LoadRedBookLookupData(string actionTag, RedBookFormDialog dialog)
        {
            switch (actionTag)
            {
                case ServiceTagConstant.ServiceRedbookYearsTag:
                    dialog.LoadYears(null);
                    break;
                case ServiceTagConstant.ServiceRedbookFamiliesTag:
                    dialog.LoadFamilies(null);
                    break;
                case ServiceTagConstant.ServiceRedbookBadgesTag:
                    dialog.LoadBadges(null);
                    break;
                case ServiceTagConstant.ServiceRedbookSeriesTag:
                    dialog.LoadSeries(null);
                    break;
                case ServiceTagConstant.ServiceRedbookBodiesTag:
                    dialog.LoadBodies(null);
                    break;
                case ServiceTagConstant.ServiceRedbookEnginesTag:
                    dialog.LoadEngines(null);
                    break;
                case ServiceTagConstant.ServiceRedbookTransmissionsTag:
                    dialog.LoadTransmissions(null);
                    break;
            }
        }

        /// <summary>
        /// The GlassGuide counterpart, including the variants lookup.
        /// </summary>
        static void LoadGlassGuideLookupData(string actionTag, GlassGuideFormDialog glassGuideDialog)
        {
            switch (actionTag)
            {
                case ServiceTagConstant.ServiceGlassGuideYearsTag:
                    glassGuideDialog.LoadYears(null);
                    break;
                case ServiceTagConstant.ServiceGlassGuideFamiliesTag:
                    glassGuideDialog.LoadFamilies(null);
                    break;
                case ServiceTagConstant.ServiceGlassGuideVariantsTag:
                    glassGuideDialog.LoadVariants(null);
                    break;
                case ServiceTagConstant.ServiceGlassGuideSeriesTag:
                    glassGuideDialog.LoadSeries(null);
                    break;
                case ServiceTagConstant.ServiceGlassGuideBodiesTag:
                    glassGuideDialog.LoadBodies(null);
                    break;
                case ServiceTagConstant.ServiceGlassGuideEnginesTag:
                    glassGuideDialog.LoadEngines(null);
                    break;
                case ServiceTagConstant.ServiceGlassGuideTransmissionsTag:
                    glassGuideDialog.LoadTransmissions(null);
                    break;
            }
        }

		/// <summary>
		/// Only the item titled StringResources.MenuSave is handled here, by preparing the
		/// appraisal and saving it through _menuBusiness; other items go to the base class.
		/// </summary>
		protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
		{
			if (subMenuItem.Title == StringResources.MenuSave)
			{
				ShowProgressDialog();

				AppraisalInstance.Instance.PrepareSaving();

				await _menuBusiness.SaveExistingAppraisal();
			}
			else
			{
				base.ToolbarSubMenuClick(subMenuItem);
			}
		}

		#region override dialog button click handler
		/// <summary>
		/// Triggered when the alert dialog button click
		/// </summary>
		/// <param name="dialog">The dilaog that triggerering the event</param>
		/// <param name="which">Which button, Accept or Cancel</param>
		public override async void OnClick(IDialogInterface dialog, int which)
		{
			base.OnClick(dialog, which);

			// Only the Accept button acts. Each form dialog starts a search from its stored search
			// model with 0 as the second argument, and each result grid applies its first item
			// with IsSelected set, if any.
			if (which == (int)DialogButtonType.Accept)
			{
				if (dialog is RedBookFormDialog)
				{
					await PricingSB.RequestRedbook(AppraisalInstance.Instance.RedbookSearchModel, 0);
				      
				}
				else if (dialog is GlassGuideFormDialog)
				{
					await PricingSB.RequestGlassGuide(AppraisalInstance.Instance.GlassGuideSearchModel, 0);
				}
				else if (dialog is RedBookPriceGridDialog)
				{
					List<RedBook> redbookSearchResults = AppraisalInstance.Instance.RedbookSearchResults;
					if (redbookSearchResults != null && redbookSearchResults.Count > 0)
					{
						// Find returns the first selected result; with none selected the current
						// result item is kept.
						RedBook selectedRedbook = redbookSearchResults.Find(redBook => redBook.IsSelected == true);

						if (selectedRedbook != null)
						{
							HandleSelectedRedbook(selectedRedbook);
						}
					}
				}
				else if (dialog is GlassGuidePriceGridDialog)
				{
					List<GlassGuide> glassGuideSearchResults = AppraisalInstance.Instance.GlassGuideSearchResults;
					if (glassGuideSearchResults != null && glassGuideSearchResults.Count > 0)
					{
						GlassGuide selectedGlassGuide = glassGuideSearchResults.Find(glassGuide => glassGuide.IsSelected == true);

						if (selectedGlassGuide != null)
						{
							HandleSelectedGlassGuide(selectedGlassGuide);
						}
					}
				}

			}
		}
		#endregion

		/// <summary>
		/// Receives the toolbar back button click registered in OnResume; other view ids are
		/// ignored.
		/// </summary>
		public void OnClick(View v)
		{
			int id = v.Id;

			if (id == Resource.Id.btn_back)
			{
				OnBackPressed();
			}
		}

		#region IFragmentBackHandler implementation

		/// <summary>
		/// Back always goes to the image capture screen, whatever screen came before.
		/// </summary>
		public void OnBackPressed()
		{
			//Redirect the previous screen
			Navigator.Navigate(InitScreen(ScreenType.ImageCapture), true);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Stores the chosen result in the appraisal and redraws its label in the same range format
		/// InitializeFragment uses, reading the currency symbol from storage again.
		/// </summary>
		void HandleSelectedRedbook(RedBook selectedRedbook)
		{
			//Update selected redbook
			AppraisalInstance.Instance.RedbookResultItem = selectedRedbook;

			//Update to UI
			string currencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
			double average = selectedRedbook.AvgWholesalePrice.GetValueOrDefault();
			double good = selectedRedbook.GoodWholesalePrice.GetValueOrDefault();
			_lblRedbookPrice.Text = $"{currencySymbol}{average:N0} - {currencySymbol}{good:N0}";
		}

		/// <summary>
		/// The GlassGuide counterpart, showing the below-to-above average range.
		/// </summary>
		void HandleSelectedGlassGuide(GlassGuide selectedGlassGuide)
		{
			//Update selected glass guide
			AppraisalInstance.Instance.GlassGuideResultItem = selectedGlassGuide;

			//Update to UI
			string currencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
			double belowAverage = selectedGlassGuide.BelowAvgPrice.GetValueOrDefault();
			double aboveAverage = selectedGlassGuide.AboveAvgPrice.GetValueOrDefault();
			_lblGlassGuidePrice.Text = $"{currencySymbol}{belowAverage:N0} - {currencySymbol}{aboveAverage:N0}";
		}
		#endregion

		/// <summary>
		/// Supplies this screen's discard-changes message string.
		/// </summary>
		protected override string ChangesDiscardingConfirmationMessage => StringResources.DialogMessageDiscardAppraisalChanges;
	}
}
