/*
 * Drives the final page of a vehicle appraisal, where the user reviews cost totals, sets won or
 * lost status, picks a location, chooses valuers to notify, signs and submits. BindControls caches
 * the views, and InitializeFragment then fills them from the shared AppraisalInstance.Instance and
 * AppInstance.CurrentUser and starts the location and valuer requests. OnResume attaches the click
 * handlers and OnPause detaches them. Saving calls CompletionShareBusiness.SubmitAppraisal, and
 * OnResponseSuccess routes each tagged service reply, either calling SubmitAppraisal again after a
 * customer, organization or vehicle reply or finishing with a dialog. Role and open-state checks
 * decide which controls stay editable and whether Save is enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class CompletionPageFragment : BasePagerFragment, ICompletionScreen
    {
        /// <summary>
        /// Its Scrollable flag is switched off while the signature pad is being drawn on.
        /// </summary>
        private AndroidScrollView _scrollView;
        private DropDownField _ddLocation;
        private RadioGroup _rgAppraisalStatus;
        private RadioButton _rbWon, _rbLost;
        private CustomSignatureView _signatureView;
        private Button _btnSave;
        private AndroidTextView _txtExteriorCost, _txtInteriorCost, _txtInclusionAmount, _txtOptionAmount;
        private ImageButton _btnExteriorCostDetail, _btnInteriorCostDetail, _btnInclusionAmountDetail, _btnOptionAmountDetail;
        private AndroidTextView _txtReconditioningCost, _txtMechanicalCost, _txtTotalCost, _lblEmptyValuer;
        private Switch _switchNotification;
        private View _layoutNotification;

        /// <summary>
        /// Cached locations whose indices match the dropdown positions, so a position can be read
        /// back as a LocationId.
        /// </summary>
        private List<Location> _locationList;
        private UserAdapter _valuerAdapter;
        private AndroidRecyclerView _rvValuers;
        /// <summary>
        /// Snapshot of the appraisal's valuers taken at initialisation. It is used to restore the
        /// selection when notifications are switched back on, because turning them off clears the
        /// shared list.
        /// </summary>
        private List<AppraisalValuer> _appraisalValuers;
        /// <summary>
        /// Created in InitializeFragment, so it is null until that has run.
        /// </summary>
        private CompletionShareBusiness _completionSB;

        /// <summary>
        /// Set and cleared only by OnTouch, between a finger going down and coming up.
        /// </summary>
        private bool _isSigning;

        protected override int FragmentLayoutResId => Resource.Layout.completion_page_fragment;

        /// <summary>
        /// Exposes the share business object, which is null before InitializeFragment.
        /// </summary>
        public Share.CompletionShareBusiness CompletionSB => _completionSB;

        /// <summary>
        /// Caches every view used later, sets localized label text and configures the signature
        /// pad. It must run before InitializeFragment, OnResume or any handler, since all of them
        /// read these fields.
        /// </summary>
        protected override void BindControls(View rootView)
        {
            _scrollView = rootView.FindViewById<AndroidScrollView>(Resource.Id.svRootLayout);

            var lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblVehicleAppraisal);
            lblTemp.Text = StringResources.LabelVehicleAppraisal;

            _rgAppraisalStatus = rootView.FindViewById<RadioGroup>(Resource.Id.rgAppraisalStatus);
            _rbWon = rootView.FindViewById<RadioButton>(Resource.Id.rdWon);
            _rbWon.Text = StringResources.RadioButtonWon;
            _rbLost = rootView.FindViewById<RadioButton>(Resource.Id.rdLost);
            _rbLost.Text = StringResources.RadioButtonLost;

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblReConditioning);
            lblTemp.Text = StringResources.LabelReConditioning;

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblExterior);
            lblTemp.Text = StringResources.LabelExteriorTotalPrice;
            _txtExteriorCost = rootView.FindViewById<AndroidTextView>(Resource.Id.txtExteriorCost);
            _btnExteriorCostDetail = rootView.FindViewById<ImageButton>(Resource.Id.btnExteriorCostDetail);

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblInterior);
            lblTemp.Text = StringResources.LabelInteriorTotalPrice;
            _txtInteriorCost = rootView.FindViewById<AndroidTextView>(Resource.Id.txtInteriorCost);
            _btnInteriorCostDetail = rootView.FindViewById<ImageButton>(Resource.Id.btnInteriorCostDetail);

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblInclusion);
            lblTemp.Text = StringResources.LabelInclusionTotalPrice;
            _txtInclusionAmount = rootView.FindViewById<AndroidTextView>(Resource.Id.txtInclusionAmount);
            _btnInclusionAmountDetail = rootView.FindViewById<ImageButton>(Resource.Id.btnInclusionAmountDetail);

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblOption);
            lblTemp.Text = StringResources.LabelOptionTotalPrice;
            _txtOptionAmount = rootView.FindViewById<AndroidTextView>(Resource.Id.txtOptionAmount);
            _btnOptionAmountDetail = rootView.FindViewById<ImageButton>(Resource.Id.btnOptionAmountDetail);

            _txtReconditioningCost = rootView.FindViewById<AndroidTextView>(Resource.Id.txtReconditioningCost);

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblMechanical);
            lblTemp.Text = StringResources.LabelMechanicalCost;
            _txtMechanicalCost = rootView.FindViewById<AndroidTextView>(Resource.Id.txtMechanicalCost);

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblTotalCost);
            lblTemp.Text = StringResources.LabelTotalCost;
            _txtTotalCost = rootView.FindViewById<AndroidTextView>(Resource.Id.txtTotalCost);

            _layoutNotification = rootView.FindViewById(Resource.Id.layoutNotification);
            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblNotification);
            lblTemp.Text = StringResources.LabelNotification;
            _switchNotification = rootView.FindViewById<Switch>(Resource.Id.switchNotification);
            _lblEmptyValuer = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmptyValuer);
            _lblEmptyValuer.Text = StringResources.LabelEmptyValuer;

            AndroidTextViewHeavy lblHeavyTemp = rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.lblLocation);
            lblHeavyTemp.SetTextMandatory(StringResources.LabelLocation);
            _ddLocation = rootView.FindViewById<DropDownField>(Resource.Id.ddLocation);
            _rvValuers = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvValuers);
            // Tablets show the valuer list as a two-column grid, and phones show it as a single
            // vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvValuers.SpanCount = 2;
                _rvValuers.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvValuers.LayoutType = RecyclerViewType.ListVertical;
            }

            lblHeavyTemp = rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.lblSignature);
            lblHeavyTemp.Text = StringResources.LabelSignature;
            _signatureView = rootView.FindViewById<CustomSignatureView>(Resource.Id.signatureView);
            _signatureView.SetBackgroundColor(Color.White);
            _signatureView.StrokeColor = Color.Black;
            _signatureView.ClearLabelText = StringResources.ButtonClear;
            _signatureView.SignaturePromptText = string.Empty;
            _signatureView.SignatureLineColor = Color.Transparent;
            _signatureView.CaptionText = string.Empty;
            // Disabling page scroll while the user signs keeps vertical strokes from scrolling the
            // page, and SigningEnd turns scrolling back on.
            _signatureView.SigningStart += () =>
            {
                _scrollView.Scrollable = false;
            };
            _signatureView.SigningEnd += () =>
            {
                _scrollView.Scrollable = true;
            };

            lblTemp = rootView.FindViewById<AndroidTextView>(Resource.Id.lblStatementOfTruth);
            lblTemp.Text = StringResources.LabelStatementOfTruth;

            _btnSave = rootView.FindViewById<Button>(Resource.Id.btnSave);
            // The same button either submits, on the final step, or moves on to pricing.
            _btnSave.Text = IsFinalStep ? StringResources.ButtonSave : StringResources.ButtonNext;

            // A closed appraisal cannot be submitted from the final step. Other steps leave Save
            // enabled here.
            if (IsFinalStep && !AppraisalInstance.Instance.IsOpen)
            {
                _btnSave.Enabled = false;
            }
        }

        /// <summary>
        /// The page counts as the final step only when the menu reports exactly 8 steps. Any other
        /// count makes Save navigate to pricing instead of submitting.
        /// </summary>
        private bool IsFinalStep => _menuBusiness.GetTotalNumberOfSteps() == 8;

        /// <summary>
        /// Fills the page from the shared appraisal. The order matters: the offer-price check and
        /// the role lock run before values are shown, and the business object must exist before any
        /// request. Valuer and location requests are awaited in turn, so the location dropdown is
        /// filled from local storage before the fresh request is sent.
        /// </summary>
        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            _completionSB = new CompletionShareBusiness(this);

            // Runs before the role lock so the lock can only disable more, never re-enable the
            // status group.
            EnableAppraisalStatusSelectionIfOfferPriceHasValue();

            LockControlsBasedOnRole();

            // Status 2 checks Won and 3 checks Lost. A null or other value leaves both unchecked
            // after ClearCheck.
            _rgAppraisalStatus.ClearCheck();
            if (AppraisalInstance.Instance.AppraisalStatus != null)
            {
                if (AppraisalInstance.Instance.AppraisalStatus == 2)
                {
                    _rgAppraisalStatus.Check(Resource.Id.rdWon);
                }
                else if (AppraisalInstance.Instance.AppraisalStatus == 3)
                {
                    _rgAppraisalStatus.Check(Resource.Id.rdLost);
                }
            }
            // Skips the radio check animation so the restored state appears at once.
            _rgAppraisalStatus.JumpDrawablesToCurrentState();

            string currencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            _txtReconditioningCost.Text = AppraisalInstance.Instance.GetTotalPrices().ToCurrency(currencySymbol);
            // Exterior, interior and mechanical costs are shown negated. For example, a
            // TotalExteriorConditionCost of 150 displays as -150 with the stored currency symbol,
            // while inclusion and option totals keep their sign.
            _txtExteriorCost.Text = (-1 * AppraisalInstance.Instance.TotalExteriorConditionCost).ToCurrency(currencySymbol);
            // A detail button is shown only when its list has items. A null list makes the
            // comparison false, so the button is hidden.
            _btnExteriorCostDetail.Visibility = AppraisalInstance.Instance.ExteriorConditionList?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

            _txtInteriorCost.Text = (-1 * AppraisalInstance.Instance.TotalInteriorConditionCost).ToCurrency(currencySymbol);
            _btnInteriorCostDetail.Visibility = AppraisalInstance.Instance.InteriorConditionList?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

            _txtInclusionAmount.Text = AppraisalInstance.Instance.TotalInclusionCost.ToCurrency(currencySymbol);
            _btnInclusionAmountDetail.Visibility = AppraisalInstance.Instance.InclusionList?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

            _txtOptionAmount.Text = AppraisalInstance.Instance.TotalOptionCost.ToCurrency(currencySymbol);
            _btnOptionAmountDetail.Visibility = AppraisalInstance.Instance.OptionList?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            _txtMechanicalCost.Text = (-1 * AppraisalInstance.Instance.MechanicalCost).ToCurrency(currencySymbol);

            _txtTotalCost.Text = AppraisalInstance.Instance.GetTotalCost().ToCurrency(currencySymbol);

            // A valuer who opened the appraisal from pending may always edit. Otherwise, a
            // salesperson-only user or anyone who has not taken part is locked out. The same rule
            // is repeated in LockControlsBasedOnRole, OnResume and IsSaveAllowed.
            bool isValuerUserCreatedAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            bool isLocked = (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) && !isValuerUserCreatedAppraisal;

            // Starts with an empty user list that is filled when the ServiceAllValuersTag response
            // arrives, and passes the negated lock flag to the adapter.
            _valuerAdapter = new UserAdapter(new List<User>(), Resource.Layout.valuer_page_item, !isLocked);
            _rvValuers.SetAdapter(_valuerAdapter);

            _appraisalValuers = new List<AppraisalValuer>();
            _appraisalValuers.AddRange(AppraisalInstance.Instance.AppraisalValuers);

            // The notification section is shown only to users allowed to notify. Valuers are
            // fetched when the appraisal already has some, or when a new appraisal defaults to the
            // user's NotifyValuer preference.
            if (AppInstance.CurrentUser.AllowNotification)
            {
                _layoutNotification.Visibility = ViewStates.Visible;

                if (AppraisalInstance.Instance.AppraisalValuers?.Count > 0)
                {
                    _switchNotification.Checked = true;
                    await _completionSB.RequestValuers();
                }
                else if (AppraisalInstance.Instance.IsNewInApp)
                {
                    _switchNotification.Checked = AppInstance.CurrentUser.NotifyValuer;
                    if (_switchNotification.Checked)
                    {
                        await _completionSB.RequestValuers();
                    }
                }
            }
            else
            {
                _layoutNotification.Visibility = ViewStates.Gone;
            }

            // An existing appraisal that already has a signature shows the stored PNG and disables
            // the pad. IsPageValidated then leaves the saved bytes untouched.
            if (!AppraisalInstance.Instance.IsNewInApp && AppraisalInstance.Instance.Signature?.Length > 0)
            {
                _signatureView.Enabled = false;
                _signatureView.BackgroundImageView.SetImageBitmap(
                        BitmapFactory.DecodeByteArray(AppraisalInstance.Instance.Signature, 0, AppraisalInstance.Instance.Signature.Length));
            }

            await InitLocations();

            await _completionSB.RequestLocations();
        }

        /// <summary>
        /// The status group is enabled only when the existing appraisal has an offer price above
        /// zero. A null ExistingAppraisal yields a false comparison, so the group stays disabled.
        /// </summary>
        private void EnableAppraisalStatusSelectionIfOfferPriceHasValue()
        {
            _rgAppraisalStatus.Enabled = AppraisalInstance.Instance.ExistingAppraisal?.OfferPrice > 0;
            // Disabling a RadioGroup does not disable its buttons, so each child is disabled
            // separately.
            if (!_rgAppraisalStatus.Enabled)
            {
                LockRadioButtonsInGroup(_rgAppraisalStatus);
            }
        }

        /// <summary>
        /// Disables every editable control for locked users. Save is disabled only on the final
        /// step and only when the user has not taken part, so a salesperson-only participant keeps
        /// Save.
        /// </summary>
        private void LockControlsBasedOnRole()
        {
            bool isValuerUserCreatedAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            bool shouldBeLocked = AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username);
            if (shouldBeLocked && !isValuerUserCreatedAppraisal)
            {
                _rgAppraisalStatus.Enabled = false;
                LockRadioButtonsInGroup(_rgAppraisalStatus);
                _ddLocation.Enabled = false;
                _signatureView.Enabled = false;
                _switchNotification.Enabled = false;
                _rvValuers.Enabled = false;
                if (IsFinalStep && !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
                {
                    _btnSave.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Decides whether a failed response may re-enable Save. Non-final steps always allow it.
        /// The final step requires an open appraisal and either participation or a valuer opening
        /// from pending.
        /// </summary>
        private bool IsSaveAllowed()
        {
            if (!IsFinalStep)
            {
                return true;
            }
            bool isValuerUserCreatedAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            return AppraisalInstance.Instance.IsOpen
                && (isValuerUserCreatedAppraisal || AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username));
        }

        /// <summary>
        /// Disables each direct child of the group, so only direct children are affected.
        /// </summary>
        private void LockRadioButtonsInGroup(RadioGroup radioGroup)
        {
            for (int i = 0; i < radioGroup.ChildCount; i++)
            {
                View view = radioGroup.GetChildAt(i);
                view.Enabled = false;
            }
        }

        /// <summary>
        /// Handlers are attached on resume and removed on pause, so events are handled only while
        /// the fragment is in the foreground.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            _btnSave.Click += BtnSaveClick;
            _btnExteriorCostDetail.Click += BtnExteriorCostDetail_Click;
            _btnInteriorCostDetail.Click += BtnInteriorCostDetail_Click;
            _btnInclusionAmountDetail.Click += BtnInclusionAmountDetail_Click;
            _btnOptionAmountDetail.Click += BtnOptionAmountDetail_Click;
            _ddLocation.ItemClick += LocationItemClick;
            _switchNotification.CheckedChange += NotificationCheckedChange;

            bool isValuerUserCreatedAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            bool isLocked = (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) && !isValuerUserCreatedAppraisal;
            // Valuer selection handlers are attached only for users who may edit, using the same
            // lock rule as InitializeFragment. OnCheckChanged is assigned rather than added, so
            // repeated resumes do not stack it.
            if (!isLocked)
            {
                _valuerAdapter.ItemClicked += ValuerClicked;
                _valuerAdapter.OnCheckChanged = OnCheckChanged;
            }

            _rbWon.Click += AppraisalStatusRadioButton_Click;
            _rbLost.Click += AppraisalStatusRadioButton_Click;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnSave.Click -= BtnSaveClick;
            _btnExteriorCostDetail.Click -= BtnExteriorCostDetail_Click;
            _btnInteriorCostDetail.Click -= BtnInteriorCostDetail_Click;
            _btnInclusionAmountDetail.Click -= BtnInclusionAmountDetail_Click;
            _btnOptionAmountDetail.Click -= BtnOptionAmountDetail_Click;
            _ddLocation.ItemClick -= LocationItemClick;
            _switchNotification.CheckedChange -= NotificationCheckedChange;
            _valuerAdapter.ItemClicked -= ValuerClicked;

            _rbWon.Click -= AppraisalStatusRadioButton_Click;
            _rbLost.Click -= AppraisalStatusRadioButton_Click;
        }

        /// <summary>
        /// Each detail button loads its items through the business object and shows them in a
        /// summary dialog formatted with the stored currency symbol. The bool passed here marks the
        /// exterior variant, and the interior handler passes false.
        /// </summary>
        private async void BtnExteriorCostDetail_Click(object sender, EventArgs e)
        {
            List<AppraisalDamage> damages = await _completionSB.GetExteriorDamages();
            var popup = AppDialogFragment.InitDamageSummaryFragment(true, damages);
            popup.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            popup.Show(base.FragmentManager, "ExteriorDamageSummaryDialog");
        }

        private async void BtnInteriorCostDetail_Click(object sender, EventArgs e)
        {
            List<AppraisalDamage> damages = await _completionSB.GetInteriorDamages();
            var popup = AppDialogFragment.InitDamageSummaryFragment(false, damages);
            popup.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            popup.Show(base.FragmentManager, "InteriorDamageSummaryDialog");
        }

        private async void BtnInclusionAmountDetail_Click(object sender, EventArgs e)
        {
            List<AppraisalInclusionSummary> summaries = await _completionSB.GetInclusionSummaries();
            var popup = AppDialogFragment.InitInclusionSummaryFragment(summaries);
            popup.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            popup.Show(base.FragmentManager, "InclusionSummaryDialog");
        }

        private async void BtnOptionAmountDetail_Click(object sender, EventArgs e)
        {
            List<AppraisalOptionSummary> summaries = await _completionSB.GetOptionSummaries();
            var popup = AppDialogFragment.InitOptionSummaryFragment(summaries);
            popup.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            popup.Show(base.FragmentManager, "OptionSummaryDialog");
        }

        /// <summary>
        /// Loads the cached locations and selects the appraisal's location. When the appraisal has
        /// none, the user's default is stored first. The match is tried on LocationId, then on
        /// DMSLocationId, and falls back to the first entry. For example, a LocationId of 57 that
        /// matches no LocationId but equals one location's DMSLocationId selects that location.
        /// </summary>
        private async System.Threading.Tasks.Task InitLocations()
        {
            _locationList = await LocalStorageHelper.GetLocalData<Location>(this, "ServiceLocationsTag");

            if (_locationList != null && _locationList.Count > 0)
            {
                _ddLocation.SetAdapter(_locationList.ToList<IDropDownItem>());

                if (!AppraisalInstance.Instance.LocationId.HasValue)
                {
                    AppraisalInstance.Instance.LocationId = AppInstance.CurrentUser.DefaultLocationId;
                }
                int index = _locationList.FindIndex(location => location.LocationId.Equals(AppraisalInstance.Instance.LocationId.Value));
                if (index < 0)
                {
                    index = _locationList.FindIndex(location => location.DMSLocationId ==
                        AppraisalInstance.Instance.LocationId.Value);
                }

                // When the fallback picks position 0, the appraisal's LocationId is not changed
                // here, but GetLocationId reports the selected item.
                _ddLocation.SelectedItemPosition = index >= 0 ? index : 0;
            }
        }

        /// <summary>
        /// Routes each service reply by its tag. Customer, organization and vehicle replies store
        /// the returned entity on the shared appraisal and call SubmitAppraisal again, so the
        /// submit continues as a chain of calls. The appraisal create reply ends the chain with a
        /// dialog.
        /// </summary>
        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                case "ServiceLocationsTag":
                    LocationsResponseObject lsRes = e.ResponseObject as LocationsResponseObject;
                    // The cached table is replaced only when the reply has locations, so an empty
                    // or missing list keeps the existing rows.
                    if (lsRes?.LocationList != null && lsRes.LocationList.Count > 0)
                    {
                        await DatabaseStorage.DeleteAll<Location>();
                        await DatabaseStorage.InsertAll(lsRes.LocationList);
                    }
                    break;

                case "ServiceOrganizationCreateTag":
                    OrganizationCreateResponseObject orgRes = e.ResponseObject as OrganizationCreateResponseObject;
                    if (orgRes != null)
                    {
                        AppraisalInstance.Instance.SetOrganizationAfterCreating(orgRes.Customer);
                        await _completionSB.SubmitAppraisal();
                    }
                    break;

                case "ServiceCustomerCreateTag":
                    CustomerCreateResponseObject customerRes = e.ResponseObject as CustomerCreateResponseObject;
                    if (customerRes != null)
                    {
                        AppraisalInstance.Instance.SetCustomerAfterCreating(customerRes.Customer);
                        await _completionSB.SubmitAppraisal();
                    }
                    break;

                case "ServiceCustomerUpdateTag":
                    // Update replies are acted on only for appraisals new in the app, and for
                    // others the reply is ignored.
                    if (AppraisalInstance.Instance.IsNewInApp)
                    {
                        customerRes = e.ResponseObject as CustomerCreateResponseObject;
                        if (customerRes != null)
                        {
                            AppraisalInstance.Instance.SetCustomerAfterUpdating(customerRes.Customer);
                            await _completionSB.SubmitAppraisal();
                        }
                    }
                    break;

                case "ServiceVehicleCreateTag":
                    VehicleCreateResponseObject vehicleRes = e.ResponseObject as VehicleCreateResponseObject;
                    if (vehicleRes != null)
                    {
                        AppraisalInstance.Instance.Vehicle = vehicleRes.Vehicle;
                        AppraisalInstance.Instance.Vehicle.IsAdded = true;
                        await _completionSB.SubmitAppraisal();
                    }
                    break;

                case "ServiceVehicleUpdateTag":
                    if (AppraisalInstance.Instance.IsNewInApp)
                    {
                        vehicleRes = e.ResponseObject as VehicleCreateResponseObject;
                        if (vehicleRes != null)
                        {
                            AppraisalInstance.Instance.Vehicle = vehicleRes.Vehicle;
                            AppraisalInstance.Instance.Vehicle.IsUpdated = true;
                            await _completionSB.SubmitAppraisal();
                        }
                    }
                    break;

                case "ServiceAppraisalCreateTag":
                    AppraisalCreateResponseObject createRes = e.ResponseObject as AppraisalCreateResponseObject;
                    if (createRes != null)
                    {
                        Appraisal newAppraisal = createRes.Appraisal;

                        // Exterior, interior and image handling for the new appraisal run
                        // concurrently. The progress dialog and Save are released only after all
                        // three complete.
                        await Task.WhenAll(_completionSB.HandleExteriorCondition(newAppraisal),
                                    _completionSB.HandleInteriorCondition(newAppraisal),
                                    _completionSB.HandleAppraisalImages(newAppraisal));
                        DismissProgressDialog();
                        _btnSave.Enabled = true;
                        // A server warning, when present, replaces the standard success message.
                        var message = string.IsNullOrEmpty(newAppraisal.WarningMessage)
                            ? StringResources.DialogMessageCreateAppraisalSuccess
                            : newAppraisal.WarningMessage;

                        AppDialogFragment popup = AppDialogFragment.InitDialogFragment("AppraisalCreateAlertialog", message);
                        popup.SetOnButtonClickListener(this);
                        // The dialog cannot be dismissed by touching outside it, so closing it
                        // goes through OnClick, which decides the next screen.
                        popup.CanceledOnTouchOutside = false;
                        popup.Show(base.FragmentManager, "AppraisalCreateAlertialog");

                        AppraisalInstance.Instance.ExistingAppraisal = newAppraisal;
                    }
                    break;

                case "ServiceGetUpdatedAppraisalsTag":
                    DismissProgressDialog();

                    AppraisalResponseObject appraisalRes = e.ResponseObject as AppraisalResponseObject;
                    if (appraisalRes?.Appraisal != null)
                    {
                        // Replaces the shared appraisal with the server copy and flags price entry
                        // before opening the pricing screen.
                        AppraisalInstance.Instance.Init(appraisalRes.Appraisal);
                        AppraisalInstance.Instance.EnteringPriceInNewAppraisal = true;
                        Navigator.Navigate(InitScreen(ScreenType.Pricing), true);
                    }
                    break;

                case "ServiceAllValuersTag":
                    DismissProgressDialog();
                    UserListResponseObject userRes = e.ResponseObject as UserListResponseObject;
                    if (userRes?.UserList != null && userRes.UserList.Count > 0)
                    {
                        // Merges the fetched users with the current user's saved notification
                        // list. An empty result, like an empty reply, shows the no-valuer label
                        // instead of the list.
                        List<User> valuers = _completionSB.SyncValuers(userRes.UserList, AppInstance.CurrentUser.ValuersNotifications);
                        if (valuers != null && valuers.Count > 0)
                        {
                            _valuerAdapter.DataSource.Clear();
                            _valuerAdapter.DataSource.AddRange(valuers);
                            _valuerAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            _lblEmptyValuer.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        _lblEmptyValuer.Visibility = ViewStates.Visible;
                    }
                    break;

                case "ServiceAppraisalUpdateTag":
                    DismissProgressDialog();
                    _btnSave.Enabled = true;

                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);

            DismissProgressDialog();
            // Any failed call re-enables Save, unless the appraisal is closed or role-locked, so
            // the user can retry the whole submit.
            _btnSave.Enabled = IsSaveAllowed();

            var errorRes = e.ResponseObject as ErrorResponseObject;
            ShowErrorResponse(errorRes);

            switch (e.Tag)
            {
                case "ServiceAllValuersTag":
                    _lblEmptyValuer.Visibility = ViewStates.Visible;
                    break;

                case "ServiceGetUpdatedAppraisalsTag":
                    var appraisal = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.ErrorLoadSubmittedAppraisal);
                    appraisal.SetOnButtonClickListener(this);
                    appraisal.Show(base.FragmentManager, string.Empty);

                    break;
            }
        }

        /// <summary>
        /// On the final step, a validated page disables Save so it cannot be pressed twice while
        /// the submit chain runs. OnResponseSuccess or OnResponseFailed re-enables it. On other
        /// steps, validation leads straight to pricing.
        /// </summary>
        private async void BtnSaveClick(object sender, EventArgs e)
        {
            if (IsFinalStep)
            {
                if (IsPageValidated())
                {
                    ShowProgressDialog();
                    _btnSave.Enabled = false;
                    AppraisalInstance.Instance.PrepareSaving();
                    await _completionSB.SubmitAppraisal();
                }
            }
            else if (IsPageValidated())
            {
                Navigator.Navigate(InitScreen(ScreenType.Pricing), true);
            }
        }

        /// <summary>
        /// Captures the drawn signature into the appraisal before the base validation runs. A
        /// disabled pad keeps whatever signature is already stored.
        /// </summary>
        public override bool IsPageValidated()
        {
            if (_signatureView.Enabled)
            {
                AppraisalInstance.Instance.Signature = GetSignature();
            }

            return base.IsPageValidated();
        }

        /// <summary>
        /// Returns null for a blank pad, and otherwise returns the pad image as PNG bytes. The
        /// quality argument is ignored for PNG, and MemoryStream.ToArray still works after the
        /// stream is closed.
        /// </summary>
        public byte[] GetSignature()
        {
            if (_signatureView.IsBlank)
                return null;

            Bitmap signaturePad = _signatureView.GetImage();
            byte[] bitmapData;
            using (MemoryStream stream = new MemoryStream())
            {
                signaturePad.Compress(Bitmap.CompressFormat.Png, 0, stream);
                stream.Close();
                bitmapData = stream.ToArray();
            }
            return bitmapData;
        }

        /// <summary>
        /// Returns the LocationId at the dropdown's selected position, or 0 when no locations were
        /// loaded.
        /// </summary>
        public int GetLocationId()
        {
            if (_locationList != null && _locationList.Count > 0)
            {
                return _locationList[_ddLocation.SelectedItemPosition].LocationId;
            }
            return 0;
        }

        /// <summary>
        /// Returns true from a finger going down until it lifts, so the touch stream is reported as
        /// consumed while signing.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                _isSigning = true;
            }
            else if (e.Action == MotionEventActions.Up)
            {
                _isSigning = false;
            }
            return _isSigning;
        }

        /// <summary>
        /// Chooses the next screen by dialog type. After the create dialog, valuers are asked about
        /// pricing. Confirming that prompt reloads the appraisal, and declining it or closing any
        /// other dialog returns to the last root screen.
        /// </summary>
        public override async void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            if (dialog is AppraisalCreateAlertDialog)
            {
                AppraisalCreatedPopupOnClosed();
            }
            else if (dialog is EnterAppraisalPriceConfirmDialog)
            {
                if (which == (int)DialogButtonType.Positive)
                {
                    await ReloadAppraisal();
                }
                else
                {
                    BackToLastRootScreen();
                }
            }
            else
            {
                BackToLastRootScreen();
            }
        }

        /// <summary>
        /// Valuers get the pricing prompt, and everyone else returns to the last root screen.
        /// </summary>
        private void AppraisalCreatedPopupOnClosed()
        {
            if (AppInstance.CurrentUser.IsValuer)
            {
                ShowPricingConfirmation();
                return;
            }

            BackToLastRootScreen();
        }

        private void ShowPricingConfirmation()
        {
            var popup = AppDialogFragment.InitDialogFragment("EnterAppraisalPriceConfirmDialog", StringResources.DialogMessageEnterAppraisalPriceConfirmation);
            popup.SetOnButtonClickListener(this);
            popup.CanceledOnTouchOutside = false;
            popup.Show(base.ChildFragmentManager, "EnterAppraisalPriceConfirmDialog");
        }

        /// <summary>
        /// Maps the clicked position through the cached list, which relies on the dropdown having
        /// been filled from that same list.
        /// </summary>
        private void LocationItemClick(object sender, DropDownItemClickEventArgs e)
        {
            AppraisalInstance.Instance.LocationId = _locationList[e.Position].LocationId;
        }

        /// <summary>
        /// Turning the switch on shows the list and restores the selection. For a new appraisal
        /// whose user has saved notification valuers, those users are preselected. Otherwise the
        /// snapshot taken at initialisation is reapplied. When no users are loaded yet, they are
        /// requested instead. Turning the switch off clears the selection.
        /// </summary>
        private async void NotificationCheckedChange(object sender, Switch.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                _lblEmptyValuer.Visibility = ViewStates.Gone;
                _rvValuers.Visibility = ViewStates.Visible;

                if (_valuerAdapter.DataSource.Count > 0)
                {
                    if (AppraisalInstance.Instance.IsNewInApp && AppInstance.CurrentUser.NotifyValuer
                        && AppInstance.CurrentUser.ValuersNotifications?.Count > 0)
                    {
                        // Rebuilds the shared list from the user's saved usernames, with each
                        // selected user marked as Notified.
                        AppraisalInstance.Instance.AppraisalValuers = new List<AppraisalValuer>();
                        List<User> users = _valuerAdapter.DataSource.Where(a => AppInstance.CurrentUser.ValuersNotifications.Contains(a.Username)).ToList();
                        foreach (var user in users)
                        {
                            user.IsSelected = true;
                            AppraisalInstance.Instance.AppraisalValuers.Add(new AppraisalValuer()
                            {
                                ValuerUserName = user.Username,
                                Status = (int)AppraisalValuerStatus.Notified
                            });
                        }
                    }
                    else
                    {
                        // Copies the snapshot back, since ResetSelectedValuers may have emptied
                        // the shared list.
                        AppraisalInstance.Instance.AppraisalValuers = new List<AppraisalValuer>();
                        AppraisalInstance.Instance.AppraisalValuers.AddRange(_appraisalValuers);

                        foreach (var appraisalValuer in _appraisalValuers)
                        {
                            User user = _valuerAdapter.DataSource.FirstOrDefault(a => a.Username == appraisalValuer.ValuerUserName);
                            if (user != null)
                            {
                                user.IsSelected = true;
                            }
                        }
                    }

                    _valuerAdapter.NotifyDataSetChanged();
                }
                else
                {

                    await _completionSB.RequestValuers();
                }
            }
            else
            {
                ResetSelectedValuers();
            }
        }

        /// <summary>
        /// Empties the shared valuer list but not the snapshot, and hides the list so the
        /// deselected rows do not need redrawing here.
        /// </summary>
        private void ResetSelectedValuers()
        {
            AppraisalInstance.Instance.AppraisalValuers.Clear();
            _valuerAdapter.DataSource.ForEach((User valuer) => { valuer.IsSelected = false; });
            _rvValuers.Visibility = ViewStates.Gone;
        }

        private void ValuerClicked(object sender, ItemClickEventArgs<User> e)
        {
            UpdateValuerNotification(e.Data, e.Position);
        }

        /// <summary>
        /// Finds the position by identity in the adapter data. A user not in the list gives -1,
        /// which is passed on unchanged.
        /// </summary>
        private void OnCheckChanged(User user)
        {
            int position = _valuerAdapter.DataSource.IndexOf(user);
            UpdateValuerNotification(user, position);
        }

        /// <summary>
        /// Toggles the user's selection, lets the business object update the appraisal's valuer
        /// state for that position, and redraws only that row.
        /// </summary>
        private void UpdateValuerNotification(User valuer, int position)
        {
            if (valuer != null)
            {
                valuer.IsSelected = !valuer.IsSelected;
            }

            _completionSB.ChangeValuerStatus(_valuerAdapter.DataSource, position);

            _valuerAdapter.NotifyItemChanged(position);
        }

        /// <summary>
        /// Clears each selected user one row at a time, so the business object sees every
        /// deselection by its position.
        /// </summary>
        private void UnselectSelectedValuers()
        {
            for (int i = 0; i < _valuerAdapter.DataSource.Count; i++)
            {
                User user = _valuerAdapter.DataSource[i];
                if (user.IsSelected)
                {
                    user.IsSelected = false;
                    _completionSB.ChangeValuerStatus(_valuerAdapter.DataSource, i);
                    _valuerAdapter.NotifyItemChanged(i);
                }
            }
        }

        /// <summary>
        /// Won maps to status 2 and Lost to 3. Clicking the button for the status already set
        /// clears it. For example, with status 2, clicking Won sets null and unchecks the group,
        /// while clicking Lost sets 3.
        /// </summary>
        private void AppraisalStatusRadioButton_Click(object sender, EventArgs eventArgs)
        {
            if (!(sender is RadioButton radioButton))
            {
                return;
            }

            int newStatus = (radioButton.Id == Resource.Id.rdWon) ? 2 : 3;

            AppraisalInstance.Instance.AppraisalStatus = (AppraisalInstance.Instance.AppraisalStatus == newStatus) ? null : (int?)newStatus;
            if (AppraisalInstance.Instance.AppraisalStatus == null)
            {
                _rgAppraisalStatus.ClearCheck();
            }
        }
    }
}
