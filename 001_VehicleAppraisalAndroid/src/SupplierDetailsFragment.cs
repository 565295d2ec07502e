/*
 * Shows one appraisal's details and, depending on the current user's role, either lists the
 * suppliers' offers (valuer) or lets the user enter an offer price and status and submit it
 * (supplier). InitFragment puts the appraisal id into the fragment arguments. BindControls finds
 * the views and builds the list adapters. InitializeFragment loads lookup tables from the local
 * database and then requests the appraisal through SupplierShareBusiness. The reply reaches
 * OnResponseSuccess, which fills every section through LoadSupplierOffer. After a submit or
 * update, the dialog's button click in OnClick either returns to the supplier jobs screen or
 * reloads the offers, chosen by two one-shot flags.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using ServiceConstant = VehicleAppraisal.Share.ServiceConstants;
using StorageKeys = VehicleAppraisal.Share.AppConstants;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Implements View.IOnClickListener for the toolbar back button and IFragmentBackHandler for
    /// the hardware back button, and both lead to OnBackPressed, so the two always end on the same
    /// screen.
    /// </summary>
    public class SupplierDetailsFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler, IAdapterFragment
    {
        /// <summary>
        /// Bundle key that InitFragment writes the appraisal id under and InitializeFragment reads
        /// it back from, so both sides must use this one constant.
        /// </summary>
        private const string KeyAppraisalId = "KeyAppraisalId";

        /// <summary>
        /// LoadSupplierOffer binds the pager and its page indicator together. Positions in
        /// _ddStatus are used as indexes into _shareBusiness.StatusList by the text watcher and the
        /// submit handler.
        /// </summary>
        ViewPager _vpHeroImages;
        IPageIndicator _indicator;
        DropDownField _ddStatus;

        /// <summary>
        /// Swapped by role in LoadSupplierOffer: valuers get the bid price view and suppliers get
        /// the offer price view.
        /// </summary>
        View _vOfferPrice;
        View _vBidPrice;

        /// <summary>
        /// Each collapsible section has four views: the header that receives clicks, the content
        /// that is shown or hidden, the title label and the arrow icon. The Toggle methods restyle
        /// the header, label and icon and switch the content's visibility.
        /// </summary>
        View _vSectionVehicle;
        View _vContentVehicle;
        AndroidTextView _lblSectionVehicle;
        ImageView _ivSectionVehicle;
        View _vSectionCustomer;
        View _vContentCustomer;
        AndroidTextView _lblSectionCustomer;
        ImageView _ivSectionCustomer;
        View _vSectionGallery;
        View _vContentGallery;
        AndroidTextView _lblSectionGallery;
        ImageView _ivSectionGallery;
        View _vSectionInclusion;
        View _vContentInclusion;
        AndroidTextView _lblSectionInclusion;
        ImageView _ivSectionInclusion;
        View _vSectionOption;
        View _vContentOption;
        AndroidTextView _lblSectionOption;
        ImageView _ivSectionOption;
        View _vSectionCondition;
        View _vContentCondition;
        AndroidTextView _lblSectionCondition;
        ImageView _ivSectionCondition;
        /// <summary>
        /// Placeholder labels, shown when the matching list has nothing to bind and hidden once
        /// rows are bound.
        /// </summary>
        AndroidTextView _lblEmptyOffer;

        AndroidTextView _lblEmptyInterior;
        AndroidTextView _lblEmptyExterior;
        AndroidTextView _lblEmptyInclusion;
        AndroidTextView _lblEmptyOption;
        AndroidTextView _lblEmptyCondition;

        AndroidTextView _txtVehicleRego;
        AndroidTextView _txtVehicleVin;
        AndroidTextView _txtVehicleDescription;

        AndroidTextView _txtCustomerOrganisation;
        AndroidTextView _txtCustomerFirstName;
        AndroidTextView _txtCustomerSurname;
        AndroidTextView _txtCustomerMobile;
        AndroidTextView _txtCustomerEmail;

        /// <summary>
        /// Offer price entry. OfferPrice_TextChanged watches its text and BtnSubmitClick parses it.
        /// </summary>
        AndroidTextField _txtOfferPrice;
        Button _btnSubmit;

        AndroidRecyclerView _rvSupplierOffer;
        AndroidRecyclerView _rvInteriorImage;
        AndroidRecyclerView _rvExteriorImage;
        AndroidRecyclerView _rvInclusions;
        AndroidRecyclerView _rvOptions;
        AndroidRecyclerView _rvConditions;

        /// <summary>
        /// Adapters keep one instance for the fragment's life. Refreshing clears DataSource, adds
        /// the new rows and calls NotifyDataSetChanged instead of replacing the adapter.
        /// </summary>
        SupplierOfferAdapter _supplierOfferAdapter;
        SupplierImageAdapter _interiorImageAdapter;
        SupplierImageAdapter _exteriorImageAdapter;
        SupplierInclusionAdapter _inclusionAdapter;
        SupplierOptionAdapter _optionAdapter;
        SupplierConditionAdapter _conditionAdapter;

        /// <summary>
        /// Lookup tables loaded from the local database in InitializeFragment. LoadSupplierOffer
        /// resolves the ids stored on the appraisal against them to get display descriptions, so
        /// they must be loaded before the appraisal reply is handled.
        /// </summary>
        List<VehicleInclusion> _inclusionList;
        List<VehicleOptionType> _optionList;
        List<VehicleTyreCategory> _tyreCategoryList;
        List<VehicleUpholsteryType> _upholsteryType;
        List<VehicleOverallCondition> _overallCondition;
        List<VehicleFloormatCondition> _floormatCondition;
        List<VehicleParcelShelfCondition> _parcelShelfCondition;
        List<TyreCondition> _tyreConditions;

        /// <summary>
        /// Created in InitializeFragment with this fragment passed in. It sends the appraisal and
        /// offer requests and holds the status list that the dropdown positions index into.
        /// </summary>
        SupplierShareBusiness _shareBusiness;

        protected override int FragmentLayoutResId =>
            Resource.Layout.screen_supplier_details;

        public SupplierShareBusiness SupplierSB => _shareBusiness;

        /// <summary>
        /// One-shot flags set by a success reply and cleared by the next dialog button click in
        /// OnClick. The first one sends the user back to the supplier jobs list after a submit, and
        /// the second one reloads the offers after an update.
        /// </summary>
        bool _willNavigateBack;
        bool _reloadOffers;

        /// <summary>
        /// Read from the arguments. If it is empty or missing, InitializeFragment stops before
        /// loading anything.
        /// </summary>
        string _appraisalId;

        /// <summary>
        /// Passes the id through the Arguments bundle rather than a constructor parameter, because
        /// Android restores a fragment's Arguments when the system recreates the fragment with its
        /// parameterless constructor.
        /// </summary>
        public static SupplierDetailsFragment InitFragment(string appraisalId)
        {
            var args = new Bundle();
            args.PutString(KeyAppraisalId, appraisalId);

            var frag = new SupplierDetailsFragment
            {
                Arguments = args
            };

            return frag;
        }

        protected override void BindControls(View rootView)
        {
            var pc = new PixelConverter(Context);


            // Spacing used between items of the horizontal strips below, converted once by the
            // PixelConverter for this context.
            var padding = pc.FromDp(16);

            _vpHeroImages = rootView.FindViewById<ViewPager>(Resource.Id.vpHeroImages);
            _indicator = rootView.FindViewById<CirclePageIndicator>(Resource.Id.indicator);
            _ddStatus = rootView.FindViewById<DropDownField>(Resource.Id.ddStatus);

            _vOfferPrice = rootView.FindViewById(Resource.Id.vOfferPrice);
            _vBidPrice = rootView.FindViewById(Resource.Id.vBidPrice);

            _vSectionVehicle = rootView.FindViewById(Resource.Id.vgSectionVehicle);
            _vContentVehicle = rootView.FindViewById(Resource.Id.vgContentVehicle);
            _lblSectionVehicle = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSectionVehicle);
            _ivSectionVehicle = rootView.FindViewById<ImageView>(Resource.Id.ivSectionVehicle);

            _vSectionCustomer = rootView.FindViewById(Resource.Id.vgSectionCustomer);
            _vContentCustomer = rootView.FindViewById(Resource.Id.vgContentCustomer);
            _lblSectionCustomer = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSectionCustomer);
            _ivSectionCustomer = rootView.FindViewById<ImageView>(Resource.Id.ivSectionCustomer);

            _vSectionGallery = rootView.FindViewById(Resource.Id.vgSectionGallery);
            _vContentGallery = rootView.FindViewById(Resource.Id.vgContentGallery);
            _lblSectionGallery = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSectionGallery);
            _ivSectionGallery = rootView.FindViewById<ImageView>(Resource.Id.ivSectionGallery);

            _vSectionInclusion = rootView.FindViewById(Resource.Id.vgSectionInclusion);
            _vContentInclusion = rootView.FindViewById(Resource.Id.vgContentInclusion);
            _lblSectionInclusion = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSectionInclusion);
            _ivSectionInclusion = rootView.FindViewById<ImageView>(Resource.Id.ivSectionInclusion);

            _vSectionOption = rootView.FindViewById(Resource.Id.vgSectionOption);
            _vContentOption = rootView.FindViewById(Resource.Id.vgContentOption);
            _lblSectionOption = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSectionOption);
            _ivSectionOption = rootView.FindViewById<ImageView>(Resource.Id.ivSectionOption);

            _vSectionCondition = rootView.FindViewById(Resource.Id.vgSectionCondition);
            _vContentCondition = rootView.FindViewById(Resource.Id.vgContentCondition);
            _lblSectionCondition = rootView.FindViewById<AndroidTextView>(Resource.Id.lblSectionCondition);
            _ivSectionCondition = rootView.FindViewById<ImageView>(Resource.Id.ivSectionCondition);

            _lblEmptyOffer = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyOffer);
            _lblEmptyInterior = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyInterior);
            _lblEmptyExterior = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyExterior);
            _lblEmptyInclusion = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyInclusion);
            _lblEmptyOption = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyOption);
            _lblEmptyCondition = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyCondition);

            _txtVehicleRego = rootView.FindViewById<AndroidTextView>(Resource.Id.txtVehicleRego);
            _txtVehicleVin = rootView.FindViewById<AndroidTextView>(Resource.Id.txtVehicleVin);
            _txtVehicleDescription = rootView.FindViewById<AndroidTextView>(Resource.Id.txtVehicleDescription);

            _txtCustomerOrganisation = rootView.FindViewById<AndroidTextView>(Resource.Id.txtCustomerOrganisation);
            _txtCustomerFirstName = rootView.FindViewById<AndroidTextView>(Resource.Id.txtCustomerFirstName);
            _txtCustomerSurname = rootView.FindViewById<AndroidTextView>(Resource.Id.txtCustomerSurname);
            _txtCustomerMobile = rootView.FindViewById<AndroidTextView>(Resource.Id.txtCustomerMobile);
            _txtCustomerEmail = rootView.FindViewById<AndroidTextView>(Resource.Id.txtCustomerEmail);

            _txtOfferPrice = rootView.FindViewById<AndroidTextField>(Resource.Id.txtOfferPrice);
            // Number input class for the price field. BtnSubmitClick still parses the text and
            // treats anything that does not parse as 0.
            _txtOfferPrice.InputType = InputTypes.ClassNumber;

            _btnSubmit = rootView.FindViewById<Button>(Resource.Id.btnSubmit);
            _btnSubmit.Text = StringResources.ButtonSubmit;

            // The offer strip and both image strips are horizontal lists with the same spacing,
            // and each gets an empty adapter that is filled later from the appraisal or the offer
            // list reply.
            _supplierOfferAdapter = new SupplierOfferAdapter(new List<AppraisalSupplierOffer>(), Resource.Layout.row_appraisal_supplier_offer);
            _rvSupplierOffer = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvSupplierOffer);
            _rvSupplierOffer.LayoutType = RecyclerViewType.ListHorizonal;
            _rvSupplierOffer.SetItemSpacing(padding, padding);
            _rvSupplierOffer.HasFixedSize = true;
            _rvSupplierOffer.SetAdapter(_supplierOfferAdapter);

            _exteriorImageAdapter = new SupplierImageAdapter(new List<AppraisalCondition>(), Resource.Layout.row_supplier_image);
            _rvExteriorImage = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvExteriorImage);
            _rvExteriorImage.LayoutType = RecyclerViewType.ListHorizonal;
            _rvExteriorImage.SetItemSpacing(padding, padding);
            _rvExteriorImage.HasFixedSize = true;
            _rvExteriorImage.SetAdapter(_exteriorImageAdapter);

            _interiorImageAdapter = new SupplierImageAdapter(new List<AppraisalCondition>(), Resource.Layout.row_supplier_image);
            _rvInteriorImage = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvInteriorImage);
            _rvInteriorImage.LayoutType = RecyclerViewType.ListHorizonal;
            _rvInteriorImage.SetItemSpacing(padding, padding);
            _rvInteriorImage.HasFixedSize = true;
            _rvInteriorImage.SetAdapter(_interiorImageAdapter);

            // Inclusions and options get no adapter here, because their adapters need lookup
            // tables that load asynchronously in InitializeFragment, which attaches them.
            // Scrolling starts off and LoadSupplierOffer turns it on only when more than two rows
            // are bound.
            _rvInclusions = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvInclusions);
            _rvInclusions.LayoutType = RecyclerViewType.ListVertical;
            _rvInclusions.HasFixedSize = true;
            _rvInclusions.Scrollable = false;

            _rvOptions = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvOptions);
            _rvOptions.LayoutType = RecyclerViewType.ListVertical;
            _rvOptions.HasFixedSize = true;
            _rvOptions.Scrollable = false;

            // The condition adapter can be built now because LoadSupplierOffer assembles the
            // display rows itself rather than passing lookup tables to the adapter.
            _conditionAdapter = new SupplierConditionAdapter(new List<SupplierConditionDisplay>(), Resource.Layout.row_supplier_condition);
            _rvConditions = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvConditions);
            _rvConditions.LayoutType = RecyclerViewType.ListVertical;
            _rvConditions.HasFixedSize = true;
            _rvConditions.Scrollable = false;
            _rvConditions.SetAdapter(_conditionAdapter);

            //放placeholder文字
            _lblEmptyOffer.Text = StringResources.LabelEmptyRecord;
            _lblEmptyInterior.Text = StringResources.LabelEmptyRecord;
            _lblEmptyExterior.Text = StringResources.LabelEmptyRecord;
            _lblEmptyInclusion.Text = StringResources.LabelEmptyRecord;
            _lblEmptyOption.Text = StringResources.LabelEmptyRecord;
            _lblEmptyCondition.Text = StringResources.LabelEmptyRecord;
            _lblSectionVehicle.Text = StringResources.SectionTitleVehicleId;
            _lblSectionCustomer.Text = StringResources.SectionTitleCustomerInfo;
            _lblSectionGallery.Text = StringResources.SectionTitleGallery;
            _lblSectionInclusion.Text = StringResources.SectionTitleInclusion;
            _lblSectionOption.Text = StringResources.SectionTitleOption;
            _lblSectionCondition.Text = StringResources.SectionTitleCondition;

            // Field labels get a trailing colon, while the price, status, bid and image labels
            // further down are used as the resources give them.
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblRego).Text = StringResources.LabelRego + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblVin).Text = StringResources.LabelVin + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblVehicleDescription).Text = StringResources.LabelVehicleDescription + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblOrganisation).Text = StringResources.LabelOrganisation + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblFirstName).Text = StringResources.LabelFirstName + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblSurname).Text = StringResources.LabelSurname + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblMobile).Text = StringResources.LabelPhoneNumber + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmail).Text = StringResources.LabelEmail + ":";
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblOfferPrice).Text = StringResources.LabelSupplierOfferPrice;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblOfferStatus).Text = StringResources.LabelSupplierOfferStatus;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblBidPrice).Text = StringResources.LabelBidPrice;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblInteriorImages).Text = StringResources.LabelInteriorImages;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblExteriorImages).Text = StringResources.LabelExteriorImages;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            // The currency symbol from app storage, or empty if none is stored, becomes the price
            // hint, so an empty price field still shows the currency.
            _txtOfferPrice.Hint = AppStorage.GetValue(StorageKeys.StorageKeySettingCurrencySymbol, "");

            Toolbar.ReloadToolbar(ScreenType.SupplierOfferDetail, false);

            // Created before the id check below, so the status and submit handlers attached in
            // OnResume have an object to call even when no appraisal id was given.
            _shareBusiness = new SupplierShareBusiness(this);

            if (Arguments != null && Arguments.ContainsKey(KeyAppraisalId))
            {
                _appraisalId = Arguments.GetString(KeyAppraisalId, string.Empty);
            }

            // Without an id nothing is loaded. The lookup lists and the inclusion and option
            // adapters stay null, and the screen keeps its empty views.
            if (string.IsNullOrEmpty(_appraisalId)) { return; }

            // Init Static Data
            _inclusionList = await DatabaseStorage.GetAll<VehicleInclusion>();
            _optionList = await DatabaseStorage.GetAll<VehicleOptionType>();
            _tyreCategoryList = await DatabaseStorage.GetAll<VehicleTyreCategory>();
            _upholsteryType = await DatabaseStorage.GetAll<VehicleUpholsteryType>();
            _overallCondition = await DatabaseStorage.GetAll<VehicleOverallCondition>();
            _floormatCondition = await DatabaseStorage.GetAll<VehicleFloormatCondition>();
            _parcelShelfCondition = await DatabaseStorage.GetAll<VehicleParcelShelfCondition>();
            _tyreConditions = await DatabaseStorage.GetAll<TyreCondition>();

            // Built only now because these adapters take the inclusion and option lookup lists,
            // which are loaded just above.
            _inclusionAdapter = new SupplierInclusionAdapter(new List<AppraisalInclusion>(), _inclusionList, Resource.Layout.row_supplier_inclusion);
            _rvInclusions.SetAdapter(_inclusionAdapter);

            _optionAdapter = new SupplierOptionAdapter(new List<AppraisalOption>(), _optionList, Resource.Layout.row_supplier_option);
            _rvOptions.SetAdapter(_optionAdapter);

            // Initial status choices. The supplier path of LoadSupplierOffer later replaces them
            // with the list for the user's role.
            _ddStatus.SetAdapter(_shareBusiness.StatusList.ToList<IDropDownItem>());

            // Requested last so the lookup tables and adapters above are ready before the reply
            // can reach LoadSupplierOffer through OnResponseSuccess.
            await _shareBusiness.RequestAppraisal(_appraisalId);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Every handler added here is removed in OnPause, so each is attached exactly once per
            // resume. A new handler must be added to both methods or it will pile up on every
            // resume.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);

            _vSectionVehicle.Click += OnSectionClicked;
            _vSectionCustomer.Click += OnSectionClicked;

            _vSectionGallery.Click += OnSectionClicked;

            _vSectionInclusion.Click += OnSectionClicked;
            _vSectionOption.Click += OnSectionClicked;

            _vSectionCondition.Click += OnSectionClicked;

            _interiorImageAdapter.ItemClicked += InteriorImageItemClicked;
            _exteriorImageAdapter.ItemClicked += ExteriorImageItemClicked;

            _txtOfferPrice.InputView.TextChanged += OfferPrice_TextChanged;

            _supplierOfferAdapter.ItemClicked += SupplierOfferItemClicked;
            _btnSubmit.Click += BtnSubmitClick;
        }

        /// <summary>
        /// Keeps the status in step with the price. For example, with "available for bidding"
        /// selected, typing 500 switches the dropdown to "reviewed offer", and clearing the field
        /// while "reviewed offer" is selected switches it back. Other statuses are left alone.
        /// </summary>
        private void OfferPrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The lifted comparison is false both when _ddStatus is null and when nothing is
            // selected (position -1), so the list is never indexed with a negative position.
            if (_ddStatus?.SelectedItemPosition >= 0)
            {
                var selectedStatus = _shareBusiness.StatusList[_ddStatus.SelectedItemPosition].Status;
                // Both status values come from AppraisalSupplierOffer.StatusByString applied to
                // the localized status labels.
                var reviewedStatus = AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusReviewedOffer);
                var availableStatus = AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAvailableForBidding);

                // Both checks compare against selectedStatus, which is read before either
                // assignment, so at most one change happens per text change.
                if (selectedStatus == availableStatus && !string.IsNullOrEmpty(_txtOfferPrice.Input))
                {
                    _ddStatus.SelectedItemPosition = _shareBusiness.StatusList.FindIndex(s => s.Status == reviewedStatus);
                }

                if (selectedStatus == reviewedStatus && string.IsNullOrEmpty(_txtOfferPrice.Input))
                {
                    _ddStatus.SelectedItemPosition = _shareBusiness.StatusList.FindIndex(s => s.Status == availableStatus);
                }
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Detaches the toolbar listener so a paused fragment no longer receives back clicks.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);

            _vSectionVehicle.Click -= OnSectionClicked;
            _vSectionCustomer.Click -= OnSectionClicked;

            _vSectionGallery.Click -= OnSectionClicked;

            _vSectionInclusion.Click -= OnSectionClicked;
            _vSectionOption.Click -= OnSectionClicked;

            _vSectionCondition.Click -= OnSectionClicked;

            _interiorImageAdapter.ItemClicked -= InteriorImageItemClicked;
            _exteriorImageAdapter.ItemClicked -= ExteriorImageItemClicked;

            _txtOfferPrice.InputView.TextChanged -= OfferPrice_TextChanged;

            _supplierOfferAdapter.ItemClicked -= SupplierOfferItemClicked;
            _btnSubmit.Click -= BtnSubmitClick;
        }

        /// <summary>
        /// Fills every section from one appraisal and sets role-specific visibility and enablement.
        /// OnResponseSuccess calls it after copying the condition images. A null appraisal leaves
        /// the views as they are.
        /// </summary>
        private void LoadSupplierOffer(Appraisal appraisal)
        {
            if (appraisal == null) { return; }

            if (appraisal.Images != null && appraisal.Images.Count > 0)
            {
                // Sorted descending on HeroImage so the pager opens on those images. If the
                // appraisal has no images, the pager keeps whatever adapter it already had.
                var images = appraisal.Images.OrderByDescending(img => img.HeroImage).ToList();
                _vpHeroImages.Adapter = new ImagesPagerAdapter(this, Context, images, Resource.Layout.content_hero_image);
            }

            // The indicator is bound even when no images arrived, so it always follows the pager's
            // current adapter.
            _vpHeroImages.DrawingCacheEnabled = true;
            _vpHeroImages.SetWillNotCacheDrawing(false);
            _indicator.SetViewPager(_vpHeroImages);

            if (appraisal.Vehicle != null)
            {
                var vehicle = appraisal.Vehicle;
                _txtVehicleRego.Text = vehicle.RegistrationNumber;
                _txtVehicleVin.Text = vehicle.VIN;
                _txtVehicleDescription.Text = vehicle.Description;
            }

            // Customer details appear only for valuers. For any other user the whole customer
            // section is hidden.
            var user = AppInstance.CurrentUser;
            if(user.IsValuer)
            {
                if (appraisal.OwnerCustomer != null)
                {
                    var customer = appraisal.OwnerCustomer;
                    // When the customer has a Contact, the names, email and phone come from the
                    // contact and the organisation shows CustomerName. Otherwise they come from
                    // the customer itself and the organisation is blank.
                    if (customer.Contact != null)
                    {
                        _txtCustomerOrganisation.Text = customer.CustomerName;
                        _txtCustomerFirstName.Text = customer.Contact.GivenName;
                        _txtCustomerSurname.Text = customer.Contact.Surname;
                        _txtCustomerEmail.Text = customer.Contact.Email;
                        _txtCustomerMobile.Text = customer.Contact.PhoneNumber;
                    }
                    else
                    {
                        _txtCustomerOrganisation.Text = string.Empty;
                        _txtCustomerFirstName.Text = customer.GivenName;
                        _txtCustomerSurname.Text = customer.Surname;
                        _txtCustomerEmail.Text = customer.Email;
                        _txtCustomerMobile.Text = customer.PhoneNumber;
                    }
                }
            }
            else
            {
                _vSectionCustomer.Visibility = ViewStates.Gone; 
            }

            // Interior and exterior conditions fill their own image strips. A null or empty list
            // shows the matching placeholder instead.
            if (appraisal.InteriorConditions != null && appraisal.InteriorConditions.Count > 0)
            {
                _interiorImageAdapter.DataSource.Clear();
                _interiorImageAdapter.DataSource.AddRange(appraisal.InteriorConditions);
                _interiorImageAdapter.NotifyDataSetChanged();
                _lblEmptyInterior.Visibility = ViewStates.Gone;
            }
            else
            {
                _lblEmptyInterior.Visibility = ViewStates.Visible;
            }

            if (appraisal.ExteriorConditions != null && appraisal.ExteriorConditions.Count > 0)
            {
                _exteriorImageAdapter.DataSource.Clear();
                _exteriorImageAdapter.DataSource.AddRange(appraisal.ExteriorConditions);
                _exteriorImageAdapter.NotifyDataSetChanged();
                _lblEmptyExterior.Visibility = ViewStates.Gone;
            }
            else
            {
                _lblEmptyExterior.Visibility = ViewStates.Visible;
            }

            // Only inclusions with Status equal to 1 are bound, and if none match, the placeholder
            // shows. Scrolling turns on only above two rows: two rows stay fixed, and three become
            // scrollable.
            if (appraisal.Inclusions != null && appraisal.Inclusions.Exists(inclusion => inclusion.Status == 1))
            {
                _inclusionAdapter.DataSource.Clear();
                _inclusionAdapter.DataSource.AddRange(appraisal.Inclusions.FindAll(inclusion => inclusion.Status == 1));
                _inclusionAdapter.NotifyDataSetChanged();
                _rvInclusions.Scrollable = _inclusionAdapter.DataSource.Count > 2;
                _lblEmptyInclusion.Visibility = ViewStates.Gone;
            }
            else
            {
                _rvInclusions.Scrollable = false;
                _lblEmptyInclusion.Visibility = ViewStates.Visible;
            }

            // Options follow the same rule as inclusions: only those with Status equal to 1,
            // scrollable only when more than two.
            if (appraisal.Options != null && appraisal.Options.Exists(option => option.Status == 1))
            {
                _optionAdapter.DataSource.Clear();
                _optionAdapter.DataSource.AddRange(appraisal.Options.FindAll(option => option.Status == 1));
                _optionAdapter.NotifyDataSetChanged();
                _rvOptions.Scrollable = _optionAdapter.DataSource.Count > 2;
                _lblEmptyOption.Visibility = ViewStates.Gone;
            }
            else
            {
                _rvOptions.Scrollable = false;
                _lblEmptyOption.Visibility = ViewStates.Visible;
            }

            // Condition rows are shown in the order added: one row per tyre entry first, then
            // upholstery, overall, floor mats and parcel shelf, each added only when its value on
            // the appraisal is not null.
            var conditions = new List<SupplierConditionDisplay>();

            if (appraisal.TyreConditions != null && appraisal.TyreConditions.Count > 0)
            {
                foreach (var condition in appraisal.TyreConditions)
                {
                    // The tyre condition description is looked up by TyreConditionId and becomes
                    // an empty string when no entry matches. The row name is the description of
                    // the category with the same TyreCategoryId.
                    var match = _tyreConditions.Find(tc => tc.Id == condition.TyreConditionId)?.Description;
                    var tyreCondition = new SupplierConditionDisplay
                    {
                        ConditionId = condition.TyreCategoryId,
                        ConditionValue = match ?? "",
                        ConditionName = _tyreCategoryList.Find(tyreCategory => tyreCategory.CategoryId == condition.TyreCategoryId).Description
                    };

                    conditions.Add(tyreCondition);
                }
            }

            if (appraisal.UpholsteryType != null)
            {
                // The upholstery, overall, floor mat and parcel shelf rows each show the
                // description of the lookup entry whose Id equals the appraisal's value, under a
                // fixed localized row name.
                var upholsteryType = _upholsteryType.Find(obj => obj.Id == appraisal.UpholsteryType);
                var upholsteryTypeCondition = new SupplierConditionDisplay
                {
                    ConditionId = upholsteryType.Id,
                    ConditionValue = upholsteryType.Description,
                    ConditionName = StringResources.LabelUpholsteryType
                };

                conditions.Add(upholsteryTypeCondition);
            }

            if (appraisal.OverallCondition != null)
            {
                var overall = _overallCondition.Find(obj => obj.Id == appraisal.OverallCondition);
                var overallCondition = new SupplierConditionDisplay
                {
                    ConditionId = overall.Id,
                    ConditionValue = overall.Description,
                    ConditionName = StringResources.LabelOverallCondition
                };

                conditions.Add(overallCondition);
            }

            if (appraisal.FloormatCondition != null)
            {
                var floormat = _floormatCondition.Find(obj => obj.Id == appraisal.FloormatCondition);
                var floormatCondition = new SupplierConditionDisplay
                {
                    ConditionId = floormat.Id,
                    ConditionValue = floormat.Description,
                    ConditionName = StringResources.LabelFloorMats
                };

                conditions.Add(floormatCondition);
            }

            if (appraisal.ParcelShelfCondition != null)
            {
                var parcelShelf = _parcelShelfCondition.Find(obj => obj.Id == appraisal.ParcelShelfCondition);
                var parcelShelfCondition = new SupplierConditionDisplay
                {
                    ConditionId = parcelShelf.Id,
                    ConditionValue = parcelShelf.Description,
                    ConditionName = StringResources.LabelParcelShelf
                };

                conditions.Add(parcelShelfCondition);
            }

            // The same bind-or-placeholder pattern as inclusions, with scrolling enabled only for
            // three or more condition rows.
            if (conditions.Count > 0)
            {
                _conditionAdapter.DataSource.Clear();
                _conditionAdapter.DataSource.AddRange(conditions);
                _conditionAdapter.NotifyDataSetChanged();
                _rvConditions.Scrollable = conditions.Count > 2;
                _lblEmptyCondition.Visibility = ViewStates.Gone;
            }
            else
            {
                _rvConditions.Scrollable = false;
                _lblEmptyCondition.Visibility = ViewStates.Visible;
            }

	        // Valuers see the active offers list and the bid price view. Suppliers see their own
	        // offer's price and status. A user who is neither keeps both views as laid out.
	        if (user.IsValuer)
	        {
	            BindActiveSupplierOffers(appraisal?.Suppliers);
	            _vBidPrice.Visibility = ViewStates.Visible;
	            _vOfferPrice.Visibility = ViewStates.Gone;
	        }
	        else if (user.IsSupplier)
	        {
	            _vBidPrice.Visibility = ViewStates.Gone;
	            _vOfferPrice.Visibility = ViewStates.Visible;

	            // The share business picks this user's offer from the appraisal. When it returns
	            // null, the method stops here and leaves the price, status and inputs unchanged
	            // and enabled.
	            var supplierOffer = _shareBusiness.GetUserSupplierOffer(appraisal);
	            if (supplierOffer == null)
	            {
	                return;
	            }

	            // A price of 0 or less shows an empty field so the currency hint appears. For
	            // example, 0 gives "" and 2500 gives "2500".
	            _txtOfferPrice.Input = supplierOffer.OfferPrice > 0 ? supplierOffer.OfferPrice.ToString() : "";
	            // The dropdown list is replaced with the role-specific list before a position is
	            // selected in it.
	            _ddStatus.SetAdapter(SupplierSB.GetOfferStatusListByUserRole().ToList<IDropDownItem>());
	            _ddStatus.SelectedItemPosition = _shareBusiness.StatusList.FindIndex(status => status.Status == supplierOffer.AppraisalStatus);

	            // Offers that are accepted and confirmed, declined or unsuccessful lock the price,
	            // status and submit button, so the final state cannot be resubmitted from this
	            // screen.
	            var acceptedConfirmStatus = AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusAcceptedConfirmed);
	            var offerDeclinedStatus = AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferDeclined);
	            var offerUnsuccessfulStatus = AppraisalSupplierOffer.StatusByString(StringResources.OfferStatusOfferUnsuccessful);
	            if (supplierOffer.AppraisalStatus == acceptedConfirmStatus ||
	                supplierOffer.AppraisalStatus == offerDeclinedStatus ||
	                supplierOffer.AppraisalStatus == offerUnsuccessfulStatus)
	            {
	                _txtOfferPrice.Enabled = false;
	                _ddStatus.Enabled = false;
	                _btnSubmit.Enabled = false;
	            }
	        }
        }

        /// <summary>
        /// Shows only offers with Status equal to 1 in the horizontal offer strip. It is used by
        /// the valuer path of LoadSupplierOffer and by the offer list reply. A null list is treated
        /// as empty and shows the placeholder.
        /// </summary>
        private void BindActiveSupplierOffers(List<AppraisalSupplierOffer> supplierOffers)
        {
            var filtered = supplierOffers?.Where(offer => offer.Status == 1).ToList() ?? new List<AppraisalSupplierOffer>();
            if (filtered.Count > 0)
            {
                // The currency symbol is read again on each bind, so the adapter uses the stored
                // value at that moment.
                _supplierOfferAdapter.CurrencySymbol = AppStorage.GetValue(StorageKeys.StorageKeySettingCurrencySymbol, "");
                _supplierOfferAdapter.DataSource.Clear();
                _supplierOfferAdapter.DataSource.AddRange(filtered);
                _supplierOfferAdapter.NotifyDataSetChanged();
                _lblEmptyOffer.Visibility = ViewStates.Gone;
            }
            else
            {
                _lblEmptyOffer.Visibility = ViewStates.Visible;
            }
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // The progress dialog is dismissed first, for every tag, including replies passed on
            // to the base class.
            DismissProgressDialog();

            switch (e.Tag)
            {
                case ServiceConstant.ServiceGetAppraisalsTag:

                    var res = e.ResponseObject as AppraisalResponseObject;
                    var responseObject = res?.Appraisal;
                    if (responseObject != null)
                    {
                        // Exterior and interior conditions carry their images in separate
                        // properties. Copying each into ConditionImages lets both image strips and
                        // the condition detail screen read one property.
                        if (res.Appraisal.ExteriorConditions != null &&
                            res.Appraisal.ExteriorConditions.Count > 0)
                        {
                            foreach (var condition in res.Appraisal.ExteriorConditions)
                            {
                                condition.ConditionImages = condition.ExteriorConditionImages;
                            }
                        }

                        if (res.Appraisal.InteriorConditions != null &&
                            res.Appraisal.InteriorConditions.Count > 0)
                        {
                            foreach (var condition in res.Appraisal.InteriorConditions)
                            {
                                condition.ConditionImages = condition.InteriorConditionImages;
                            }
                        }
                        LoadSupplierOffer(res.Appraisal);
                    }
                    else
                    {
                        // A reply without an appraisal gets the same error dialog as a failed
                        // request.
                        ShowErrorDialog(StringResources.ErrorLoadAppraisal);
                    }
                    break;
                case ServiceConstant.ServiceSupplierOfferSubmitTag:
                    // Re-enabled and the flag set so that the success dialog's button sends the
                    // user back to the jobs list through OnClick.
                    _btnSubmit.Enabled = true;
                    var dlgBidding = AppDialogFragment.InitDialogFragment("AlertDialog",
                        StringResources.DialogMessageBiddingSuccess);
                    dlgBidding.SetOnButtonClickListener(this);
                    dlgBidding.Show(ChildFragmentManager, null);
                    _willNavigateBack = true;
                    break;
	            // After an update the user stays on this screen. Setting _reloadOffers makes the
	            // dialog's button request the offers again, and that reply is rebound in the offer
	            // list case below.
	            case ServiceConstant.ServiceSupplierOfferUpdateTag:
			        var dlgUpdateBidding = AppDialogFragment.InitDialogFragment("ErrorDialog",
						StringResources.DialogMessageBiddingSuccess);
					dlgUpdateBidding.SetOnButtonClickListener(this);
			        dlgUpdateBidding.Show(ChildFragmentManager, "ErrorDialog");
			        _reloadOffers = true;
			        break;
                case ServiceConstant.ServiceSupplierOfferListTag:
                    // A reply of the wrong type becomes null, which BindActiveSupplierOffers
                    // treats as an empty list.
                    var offers = (e.ResponseObject as SupplierOfferListResponseObject)?.SupplierOfferList;
                    BindActiveSupplierOffers(offers);
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // The submit button is re-enabled on every failure, before any branch returns.
            _btnSubmit.Enabled = true;
            var responseObject = e.ResponseObject as ErrorResponseObject;


            if (responseObject != null)
            {
                // Phone number errors take precedence: the first message is shown, the
                // invalid-phone flag is set on the shared appraisal instance and the user is taken
                // to customer creation. The return skips the tag switch below.
                if (responseObject.ErrorModel?.PhoneNumberInvalidError != null &&
                    responseObject.ErrorModel.PhoneNumberInvalidError.Length > 0)
                {
                    DismissProgressDialog();
                    AppDialogFragment phoneNumberError =
                        AppDialogFragment.InitDialogFragment("AlertDialog",
                            responseObject.ErrorModel.PhoneNumberInvalidError[0]);
                    phoneNumberError.Show(FragmentManager, "");
                    AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                    Navigator.Navigate(InitScreen(ScreenType.CreateCustomer), true);
                    return;
                }


                // Any other error description is shown as is. String.Contains is case-sensitive,
                // so only an exact "PhoneNumber" match also triggers the flag and the navigation
                // to customer creation.
                if (!string.IsNullOrEmpty(responseObject.ErrorDescription))
                {
                    DismissProgressDialog();
                    AppDialogFragment somethingError =
                        AppDialogFragment.InitDialogFragment("AlertDialog",
                            responseObject.ErrorDescription);
                    somethingError.Show(FragmentManager, "");

                    if (responseObject.ErrorDescription.Contains("PhoneNumber"))
                    {
                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        Navigator.Navigate(InitScreen(ScreenType.CreateCustomer), true);
                    }
                    return;
                }
            }

            // Reached when the reply has no error object or one with neither phone errors nor a
            // description, so the message depends only on which request failed.
            switch (e.Tag)
            {
                case ServiceConstant.ServiceGetAppraisalsTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorLoadAppraisal);
                    break;
                // Submit and update failures share one message.
                case ServiceConstant.ServiceSupplierOfferSubmitTag:
					case ServiceConstant.ServiceSupplierOfferUpdateTag:
					    DismissProgressDialog();
                    ShowErrorDialog(StringResources.DialogMessageBiddingFailed);
                    break;
                case ServiceConstant.ServiceSupplierOfferListTag:
                    DismissProgressDialog();
                    // A failed offer list leaves the current rows in place and shows the empty
                    // label above them.
                    _lblEmptyOffer.Visibility = ViewStates.Visible;
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Interior and exterior image taps both open the condition detail screen for the tapped
        /// condition, and this works because their images were copied into ConditionImages on load.
        /// </summary>
        private void InteriorImageItemClicked(object sender, ItemClickEventArgs<AppraisalCondition> e)
        {
            Navigator.Navigate(SupplierConditionDescriptionFragment.InitFragment(e.Data), true);
        }

        private void ExteriorImageItemClicked(object sender, ItemClickEventArgs<AppraisalCondition> e)
        {
            Navigator.Navigate(SupplierConditionDescriptionFragment.InitFragment(e.Data), true);
        }

        private void SupplierOfferItemClicked(object sender, ItemClickEventArgs<AppraisalSupplierOffer> e)
        {
            // The share business decides from the whole offer list and the tapped offer whether
            // the dialog shows the status change options.
            bool showOptions = _shareBusiness.AllowAppraiserChangeStatus(_supplierOfferAdapter.DataSource, e.Data);
            AppDialogFragment frag = AppDialogFragment.InitSupplierOfferFragment(e.Data, showOptions);
            frag.CurrencySymbol = AppStorage.GetValue(StorageKeys.StorageKeySettingCurrencySymbol, "");
            ShowDialogFragment(frag, "SupplierOfferDialog");
        }

        /// <summary>
        /// Reads the price and the selected status, then awaits the share business's submit. The
        /// button is disabled during the await, so repeated taps cannot send a second request.
        /// </summary>
        private async void BtnSubmitClick(object sender, EventArgs e)
        {
            // The keyboard is hidden before submitting so the result dialog is not covered by it.
            SoftKeyboardUtil.HideKeyboard(Context, _txtOfferPrice.InputView);

            _btnSubmit.Enabled = false;

            double offerPrice = 0;

            // An empty or unparsable price is sent as 0. For example, "1500" gives 1500 and "12a"
            // gives 0, because TryParse fails and the value is reset.
            if (string.IsNullOrEmpty(_txtOfferPrice.Input) || !double.TryParse(_txtOfferPrice.Input, out offerPrice))
            {
                offerPrice = 0;
            }

            // The dropdown position indexes StatusList directly, so the dropdown and StatusList
            // must be in the same order.
            var statusClicked = _shareBusiness.StatusList[_ddStatus.SelectedItemPosition].Status;

            await _shareBusiness.SubmitOffer(_appraisalId, offerPrice, statusClicked);
            // Enabled again also when the price or status was refused and nothing was sent.
            _btnSubmit.Enabled = true;
        }

        /// <summary>
        /// Handles the button click of dialogs shown by this fragment. The supplier offer dialog is
        /// checked first so it never consumes the navigate or reload flags. Otherwise a set flag is
        /// cleared and acted on once, and any other click goes to the base class.
        /// </summary>
        public override async void OnClick(IDialogInterface dialog, int which)
        {
            if (dialog is SupplierOfferDialog)
            {
                base.OnClick(dialog, which);
            }
            else if (_willNavigateBack)
            {
                // The flag is cleared before navigating so a later dialog click does not navigate
                // again.
                _willNavigateBack = false;
                Navigator.Navigate(InitScreen(ScreenType.SupplierJobs), true);
            }
			else if (_reloadOffers)
			{
				// Cleared before the await so a second click during the request does not start
				// another reload.
				_reloadOffers = false;
				await _shareBusiness.RequestAppraisalOffers(_appraisalId);
			}
			else
            {
                base.OnClick(dialog, which);
            }
        }

        /// <summary>
        /// Receives the toolbar back button click registered in OnResume, and ignores every other
        /// view.
        /// </summary>
        public void OnClick(View v)
        {
            int id = v.Id;

            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        /// <summary>
        /// Both the hardware back and the toolbar back always go to the supplier jobs screen, not
        /// to the previous screen in the stack.
        /// </summary>
        public void OnBackPressed()
        {
            Navigator.Navigate(InitScreen(ScreenType.SupplierJobs), true);
        }

        /// <summary>
        /// Reads whether the clicked header's content is currently visible and asks its Toggle
        /// method for the opposite state, so each tap expands a collapsed section or collapses an
        /// open one.
        /// </summary>
        private void OnSectionClicked(object sender, EventArgs e)
        {
            var clicked = sender as View;
            bool visible = false;
            switch (clicked.Id)
            {
                case Resource.Id.vgSectionVehicle:
                    visible = _vContentVehicle.Visibility == ViewStates.Visible;
                    ToggleSectionVehicle(!visible);
                    break;

                case Resource.Id.vgSectionCustomer:
                    visible = _vContentCustomer.Visibility == ViewStates.Visible;
                    ToggleSectionCustomer(!visible);
                    break;

                case Resource.Id.vgSectionGallery:
                    visible = _vContentGallery.Visibility == ViewStates.Visible;
                    ToggleSectionGallery(!visible);
                    break;

                case Resource.Id.vgSectionInclusion:
                    visible = _vContentInclusion.Visibility == ViewStates.Visible;
                    ToggleSectionInclusion(!visible);
                    break;

                case Resource.Id.vgSectionOption:
                    visible = _vContentOption.Visibility == ViewStates.Visible;
                    ToggleSectionOption(!visible);
                    break;

                case Resource.Id.vgSectionCondition:
                    visible = _vContentCondition.Visibility == ViewStates.Visible;
                    ToggleSectionCondition(!visible);
                    break;
            }
        }

        /// <summary>
        /// The expanded style uses a colorPrimaryDark background, colorPrimary text and an up
        /// arrow, and shows the content. The collapsed style uses a colorSectionHeader background,
        /// colorPrimaryDark text and a down arrow, and hides the content. The other five Toggle
        /// methods apply the same two styles to their own section.
        /// </summary>
        private void ToggleSectionVehicle(bool visible)
        {
            if (visible)
            {
                _vSectionVehicle.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _lblSectionVehicle.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary)));
                _ivSectionVehicle.SetImageResource(Resource.Mipmap.ic_arrow_up_black);
                _vContentVehicle.Visibility = ViewStates.Visible;
            }
            else
            {
                _vSectionVehicle.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorSectionHeader)));
                _lblSectionVehicle.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _ivSectionVehicle.SetImageResource(Resource.Mipmap.ic_arrow_down_black);
                _vContentVehicle.Visibility = ViewStates.Gone;
            }
        }

        private void ToggleSectionCustomer(bool visible)
        {
            if (visible)
            {
                _vSectionCustomer.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _lblSectionCustomer.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary)));
                _ivSectionCustomer.SetImageResource(Resource.Mipmap.ic_arrow_up_black);
                _vContentCustomer.Visibility = ViewStates.Visible;
            }
            else
            {
                _vSectionCustomer.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorSectionHeader)));
                _lblSectionCustomer.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _ivSectionCustomer.SetImageResource(Resource.Mipmap.ic_arrow_down_black);
                _vContentCustomer.Visibility = ViewStates.Gone;
            }
        }

        private void ToggleSectionGallery(bool visible)
        {
            if (visible)
            {
                _vSectionGallery.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _lblSectionGallery.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary)));
                _ivSectionGallery.SetImageResource(Resource.Mipmap.ic_arrow_up_black);
                _vContentGallery.Visibility = ViewStates.Visible;
            }
            else
            {
                _vSectionGallery.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorSectionHeader)));
                _lblSectionGallery.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _ivSectionGallery.SetImageResource(Resource.Mipmap.ic_arrow_down_black);
                _vContentGallery.Visibility = ViewStates.Gone;
            }
        }

        private void ToggleSectionInclusion(bool visible)
        {
            if (visible)
            {
                _vSectionInclusion.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _lblSectionInclusion.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary)));
                _ivSectionInclusion.SetImageResource(Resource.Mipmap.ic_arrow_up_black);
                _vContentInclusion.Visibility = ViewStates.Visible;
            }
            else
            {
                _vSectionInclusion.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorSectionHeader)));
                _lblSectionInclusion.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _ivSectionInclusion.SetImageResource(Resource.Mipmap.ic_arrow_down_black);
                _vContentInclusion.Visibility = ViewStates.Gone;
            }
        }

        private void ToggleSectionOption(bool visible)
        {
            if (visible)
            {
                _vSectionOption.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _lblSectionOption.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary)));
                _ivSectionOption.SetImageResource(Resource.Mipmap.ic_arrow_up_black);
                _vContentOption.Visibility = ViewStates.Visible;
            }
            else
            {
                _vSectionOption.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorSectionHeader)));
                _lblSectionOption.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _ivSectionOption.SetImageResource(Resource.Mipmap.ic_arrow_down_black);
                _vContentOption.Visibility = ViewStates.Gone;
            }
        }

        private void ToggleSectionCondition(bool visible)
        {
            if (visible)
            {
                _vSectionCondition.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _lblSectionCondition.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary)));
                _ivSectionCondition.SetImageResource(Resource.Mipmap.ic_arrow_up_black);
                _vContentCondition.Visibility = ViewStates.Visible;
            }
            else
            {
                _vSectionCondition.SetBackgroundColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorSectionHeader)));
                _lblSectionCondition.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimaryDark)));
                _ivSectionCondition.SetImageResource(Resource.Mipmap.ic_arrow_down_black);
                _vContentCondition.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Always reports no pending changes, even after the price or status has been edited.
        /// </summary>
        protected override bool HasChanges()
        {
            return false;
        }

        /// <summary>
        /// Public entry point that opens the given bitmap in a PhotoViewerFragment hosted by this
        /// fragment's child fragment manager.
        /// </summary>
        public void ShowDialog(global::Android.Graphics.Bitmap bitmap)
        {
            var dialogFragment = PhotoViewerFragment.newInstance(bitmap);
            dialogFragment.Show(ChildFragmentManager, null);
        }
    }
}
