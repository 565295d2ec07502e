/*
 * Shows a grid of vehicle shaded outline styles as one step of the appraisal flow, where the user
 * can pick a hero image or open a style's feature screen. On start it fills the grid from locally
 * stored styles, then asks the service for fresh ones. When that response arrives, the stored rows
 * are replaced, and the grid is filled only if it was still empty. Click handlers are attached in
 * OnResume and detached in OnPause. Service success and failure callbacks are dispatched by
 * request tag, and tags not handled here go to the base fragment.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VehicleAppraisal.Share;

using Android.OS;
using Android.Content;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content.Res;

using FFImageLoading;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class ImagesPageFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        #region class members
        private Button _btnNext;
        private StepNavigationView _stepView;
        private AndroidRecyclerView _rvImageList;
        private ImagesAdapter _adapter;
        private List<VehicleShadedOutlineStyle> _outlineStyleList;
        private ImagesShareBusiness _imageSB;
        #endregion

        #region children methods
        protected override int FragmentLayoutResId => Resource.Layout.images_page_fragment;

        /// <summary>
        /// The adapter starts with an empty list so the grid can be bound before any data exists;
        /// OnStart and the outline-style response fill it later. The 16 dp gap is converted to
        /// pixels and used for both spacings, and the span count comes from an integer resource.
        /// </summary>
        protected override void BindControls(View rootView)
        {
            var pixelConverter = new PixelConverter(Context);
            var itemGapDp = pixelConverter.FromDp(16);

            _adapter = new ImagesAdapter(new List<VehicleShadedOutlineStyle>(), Resource.Layout.car_image_item);

            _rvImageList = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.ImageList);
            _rvImageList.SetItemViewCacheSize(20);
            _rvImageList.SetWillNotCacheDrawing(false);
            _rvImageList.HasFixedSize = true;
            _rvImageList.SpanCount = Context.Resources.GetInteger(Resource.Integer.grid_span_size);
            _rvImageList.LayoutType = RecyclerViewType.Grid;
            _rvImageList.SetItemSpacing(itemGapDp, itemGapDp);

            _rvImageList.SetAdapter(_adapter);

            _stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.Steps);
            _stepView.StepCount = _menuBusiness.GetTotalNumberOfSteps();
            // This screen is step 6 in the step navigator; the total step count comes from the
            // menu business.
            _stepView.SelectedStep = 6;

            _btnNext = rootView.FindViewById<Button>(Resource.Id.BtnNext);
        }

        /// <summary>
        /// _imageSB is created here because OnStart and the response handlers use it.
        /// </summary>
        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.Image, false);

            _imageSB = new ImagesShareBusiness(this);
        }

        /// <summary>
        /// Because this is async void, base.OnStart completes synchronously and the rest runs after
        /// the database read. The cached list replaces the adapter contents only when it is
        /// non-empty, so an empty cache leaves the grid untouched. The remote request is sent
        /// afterwards, and its result comes back through OnResponseSuccess under the outline-style
        /// tag.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();
            _outlineStyleList = _imageSB.SyncShadedOutlineStyleList(await DatabaseStorage.GetAll<VehicleShadedOutlineStyle>());

            if (_outlineStyleList != null && _outlineStyleList.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.DataSource.AddRange(_outlineStyleList);
                _adapter.NotifyDataSetChanged();
            }

            await _imageSB.RequestVehicleShadedOutlineStyle();
        }

        public override void OnResume()
        {
            base.OnResume();

            _btnNext.Click += BtnNextClick;
            _stepView.StepChanged += HandleOnStepChanged;

            // View-only applies to a salesperson-only user or anyone who has not taken part in the
            // appraisal, unless a valuer is opening it from pending. For example, a
            // salesperson-only user who is not a valuer gets view-only mode, so item clicks are
            // never wired.
            var isValuerOpeningVerificationAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            var isViewOnlyMode = (AppInstance.CurrentUser.IsSalespersonOnly ||
                                  !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) &&
                                 !isValuerOpeningVerificationAppraisal;
            if (!isViewOnlyMode)
            {
                _adapter.ItemClicked += ImageItemClicked;
            }

            // Routes the toolbar back button to OnClick, which treats it like the system back
            // action.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        /// <summary>
        /// Detaches everything OnResume attached, so the handlers are not added again each time the
        /// fragment resumes.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            _btnNext.Click -= BtnNextClick;
            _stepView.StepChanged -= HandleOnStepChanged;
            _adapter.ItemClicked -= ImageItemClicked;

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        /// <summary>
        /// Drops the image loader's memory cache and forces a full collection before the base
        /// handler runs.
        /// </summary>
        public override void OnLowMemory()
        {
            ImageService.Instance.InvalidateMemoryCache(); //clear cache
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced); //force GC
            base.OnLowMemory();
        }

        protected async override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceCustomerUpdateTag":
                    await _menuBusiness.SaveExistingAppraisal();
                    break;

                case "ServiceVehicleUpdateTag":
                    await _menuBusiness.SaveExistingAppraisal();
                    break;

                // When the server returns the appraisal, the interior, exterior and image updates
                // run together and are all awaited before the shared appraisal instance is
                // re-initialised from it. The progress dialog is dismissed in both branches, so a
                // response without an appraisal still closes it.
                case "ServiceAppraisalUpdateTag":
                    var appraisalUpdateResponse = e.ResponseObject as AppraisalUpdateResponseObject;
                    if (appraisalUpdateResponse?.Appraisal != null)
                    {
                        var updateInteriorConditionTask = _menuBusiness.UpdateInteriorCondition(appraisalUpdateResponse.Appraisal);
                        var updateExteriorConditionTask = _menuBusiness.UpdateExteriorCondition(appraisalUpdateResponse.Appraisal);
                        var updateAppraisalImages = _menuBusiness.UpdateAppraisalImages(appraisalUpdateResponse.Appraisal);

                        await Task.WhenAll(new Task[] { updateInteriorConditionTask, updateExteriorConditionTask, updateAppraisalImages});

                        AppraisalInstance.Instance.Init(appraisalUpdateResponse.Appraisal);

                        DismissProgressDialog();

                        DisplayAppraisalUpdateResult(appraisalUpdateResponse.Appraisal.WarningMessage);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;

                // The dialog is dismissed before the response is inspected, so it closes even when
                // no appraisal comes back.
                case "ServiceGetUpdatedAppraisalsTag":
                    DismissProgressDialog();
                    
                    var updatedAppraisalsResponse = e.ResponseObject as AppraisalResponseObject;
                    if (updatedAppraisalsResponse != null && updatedAppraisalsResponse.Appraisal != null)
                    {
                        AppraisalInstance.Instance.Init(updatedAppraisalsResponse.Appraisal);
                    }
                    break;

                // Flags the local appraisal as done by another valuer and persists that flag.
                case "ServiceAppraisalForValuerTag":
                    AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;
                    await _menuBusiness.SaveExistingAppraisal();
                    break;

                // Stored rows are replaced only when the server list is non-empty, so an empty
                // response keeps the cached styles. The grid is refreshed here only if OnStart
                // left it empty; otherwise the new rows appear on the next start.
                case "ServiceVehicleShadedOutlineStyleTag":
                    {
                        var vehicleShadedOutlineStyleResponse = e.ResponseObject as VehicleShadedOutlineStyleResponseObject;
                        if (vehicleShadedOutlineStyleResponse != null && vehicleShadedOutlineStyleResponse.ShadedOutlineStyleList != null 
                            && vehicleShadedOutlineStyleResponse.ShadedOutlineStyleList.Count > 0)
                        {
                            await DatabaseStorage.DeleteAll<VehicleShadedOutlineStyle>();

                            await DatabaseStorage.InsertAll(vehicleShadedOutlineStyleResponse.ShadedOutlineStyleList);

                            if (_outlineStyleList == null || _outlineStyleList.Count == 0)
                            {
                                _outlineStyleList = _imageSB.SyncShadedOutlineStyleList(vehicleShadedOutlineStyleResponse.ShadedOutlineStyleList);

                                if (_outlineStyleList != null && _outlineStyleList.Count > 0)
                                {
                                    _adapter.DataSource.Clear();
                                    _adapter.DataSource.AddRange(_outlineStyleList);
                                    _adapter.NotifyDataSetChanged();
                                }
                            }
                        }
                    }
                    break;

                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The error payload is checked before the tag. A phone number validation error shows its
        /// first message, sets the invalid-phone flag and navigates to the Contact screen. Any
        /// other non-empty error description is shown and also stops further handling. That
        /// description also sends the user to Contact if its text contains "PhoneNumber". The
        /// tag-specific messages below run only when neither case applies.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var errorResponse = e.ResponseObject as ErrorResponseObject;
            if (errorResponse != null)
            {
                if (errorResponse.ErrorModel != null)
                {
                    var errorModel = errorResponse.ErrorModel;
                    if (errorModel.PhoneNumberInvalidError != null && errorModel.PhoneNumberInvalidError.Length > 0)
                    {
                        DismissProgressDialog();

                        var dialog = AppDialogFragment.InitDialogFragment("AlertDialog",
                            errorModel.PhoneNumberInvalidError[0]);
                        dialog.Show(FragmentManager, string.Empty);

                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;

                        Navigator.Navigate(InitScreen(ScreenType.Contact), true);
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(errorResponse.ErrorDescription))
                {
                    DismissProgressDialog();

                    var dialog = AppDialogFragment.InitDialogFragment("AlertDialog", errorResponse.ErrorDescription);
                    dialog.Show(FragmentManager, string.Empty);

                    if (errorResponse.ErrorDescription.Contains("PhoneNumber"))
                    {
                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        Navigator.Navigate(InitScreen(ScreenType.Contact), true);
                    }

                    return;
                }
            }

            switch (e.Tag)
            {
                case "ServiceAppraisalUpdateTag":
                    DismissProgressDialog();

                    ShowErrorDialog(Localization.StringResources.ErrorUpdateAppraisalFailed);
                    break;

                case "ServiceGetUpdatedAppraisalsTag":
                    DismissProgressDialog();

                    ShowErrorDialog(Localization.StringResources.ErrorLoadUpdatedAppraisal);
                    break;

                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Save shows the progress dialog, prepares the shared appraisal and persists it; every
        /// other menu item goes to the base handler.
        /// </summary>
        protected async override void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            if (subMenuItem.Title == Localization.StringResources.MenuSave)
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

        private void BtnNextClick(object sender, EventArgs e)
        {
            Navigator.Navigate(InitScreen(ScreenType.Insight), true);
        }
        #endregion

        #region on click listener methods
        /// <summary>
        /// Back always navigates to the Exterior screen, the step before this one.
        /// </summary>
        public void OnBackPressed()
        {
            Navigator.Navigate(InitScreen(ScreenType.Exterior), true);
        }

        public void OnClick(View v)
        {
            var id = v.Id;
            switch (id)
            {
                case Resource.Id.btn_back:
                    OnBackPressed();
                    break;
            }
        }
        #endregion

        #region action methods

        /// <summary>
        /// A click on the hero checkbox updates both the adapter's marking at that position and the
        /// business layer. Any other view in the item opens the ImageFeature screen. It does so
        /// only for a style with a non-empty Id, and stores the chosen style on the shared
        /// appraisal instance for that screen to read.
        /// </summary>
        private void ImageItemClicked(object sender, ItemClickEventArgs<VehicleShadedOutlineStyle> e)
        {
            var view = sender as View;
            if (view.Id == Resource.Id.cbHeroImage)
            {
                _adapter.SetHeroImage(e.Position);

                _imageSB.SetHeroImage(e.Data);
            }
            else
            {
                if (!string.IsNullOrEmpty(e.Data.Id))
                {
                    AppraisalInstance.Instance.VehicleShadedOutlineStyle = e.Data;
                    Navigator.Navigate(InitScreen(ScreenType.ImageFeature), true);
                }
            }
        }
        #endregion

        #region protect properties
        protected override string ChangesDiscardingConfirmationMessage => Localization.StringResources.DialogMessageDiscardAppraisalChanges;
        #endregion
    }
}
