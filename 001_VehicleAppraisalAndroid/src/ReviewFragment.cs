/*
 * Hosts a four-page review screen: a lockable pager filled by ReviewPagerAdapter and tied to a tab
 * strip, plus a step navigation bar. InitFragment stores the starting page index in the fragment
 * arguments, and InitializeFragment reads it back. InitializeFragment uses the pager, so it relies
 * on BindControls having found it first. Toolbar sub-menu actions either save after every page
 * validates or request a PDF report. Service replies come back through OnResponseSuccess and
 * OnResponseFailed, which update the shared AppraisalInstance, close the progress dialog and
 * navigate. Back presses move the pager one page left, and from the first page they leave for the
 * list screen.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;
using System;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Android.Utils;

namespace VehicleAppraisal.Android
{
    public class ReviewFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler
    {
        #region Constructors

        /// <summary>
        /// Bundle key under which InitFragment stores the starting page index and
        /// InitializeFragment reads it back.
        /// </summary>
        const string KeyPosition = "KeyPosition";

        protected override int FragmentLayoutResId
        {
            get
            {
                return Resource.Layout.review_fragment;
            }
        }

        /// <summary>
        /// Callers pass a pager position such as ReviewPagerAdapter.PageCompletion (3) to open the
        /// review on that page.
        /// </summary>
        public static ReviewFragment InitFragment(int position)
        {
            Bundle bundle = new Bundle();
            bundle.PutInt(KeyPosition, position);

            return new ReviewFragment
            {
                Arguments = bundle
            };
        }

        #endregion

        LockableViewPager _pager;
        ReviewShareBusiness _bl;
        StepNavigationView _stepView;

        #region BaseFragment

        protected override void BindControls(View rootView)
        {
            _pager = rootView.FindViewById<LockableViewPager>(Resource.Id.vpg_review);
            // Pages are nested inside this fragment, so the adapter gets the child fragment
            // manager rather than the activity's.
            _pager.Adapter = new ReviewPagerAdapter(ChildFragmentManager);
            // With only four pages, a limit of 4 keeps every page alive at once, whichever page is
            // current.
            _pager.OffscreenPageLimit = 4;

            TabLayout tabs = rootView.FindViewById<TabLayout>(Resource.Id.tab_review);
            tabs.SetupWithViewPager(_pager);

            _stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.nav_step);
            _stepView.StepCount = this._menuBusiness.GetTotalNumberOfSteps();
            _stepView.SelectedStep = 8;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.Review, AppInstance.CurrentUser.IsValuer);
            _bl = new ReviewShareBusiness(this);

            // With no arguments or no stored key, the screen opens on the first page.
            int position = 0;
            if (this.Arguments != null && this.Arguments.ContainsKey(KeyPosition))
            {
                position = this.Arguments.GetInt(KeyPosition, 0);
            }

            // Passing false jumps straight to the page without a scroll animation.
            _pager.SetCurrentItem(position, false);
            _pager.SetPageTransformer(false, null);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Listeners are attached here and removed in OnPause, so they fire only while the
            // screen is resumed and are not added twice after a pause and resume.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
            _pager.PageSelected += _pager_PageSelected;
            _stepView.StepChanged += HandleOnStepChanged;
        }

        public override void OnPause()
        {
            base.OnPause();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
            _pager.PageSelected -= _pager_PageSelected;
            _stepView.StepChanged -= HandleOnStepChanged;
        }

        /// <summary>
        /// Routes each successful service reply by its tag. Tags not listed here go to the base
        /// handler.
        /// </summary>
        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                // A successful vehicle update is followed by saving the current appraisal.
                case ServiceConstants.ServiceVehicleUpdateTag:
                    await _menuBusiness.SaveExistingAppraisal();
                    break;

                case ServiceConstants.ServiceAppraisalUpdateTag:
                    AppraisalUpdateResponseObject updateAppraisalResponseObj = e.ResponseObject as AppraisalUpdateResponseObject;

                    // A reply with no appraisal only dismisses the progress dialog.
                    if (updateAppraisalResponseObj?.Appraisal != null)
                    {
                        // WhenAll waits for all three local updates. Only after they all finish is
                        // the shared appraisal re-initialised from the reply, the dialog closed
                        // and the reply's warning message shown.
                        ShowProgressDialog();
                        var updateInteriorTask = _menuBusiness.UpdateInteriorCondition(updateAppraisalResponseObj.Appraisal);
                        var updateExteriorTask = _menuBusiness.UpdateExteriorCondition(updateAppraisalResponseObj.Appraisal);
                        var updateImageTask = _menuBusiness.UpdateAppraisalImages(updateAppraisalResponseObj.Appraisal);
                        await System.Threading.Tasks.Task.WhenAll(updateInteriorTask, updateExteriorTask, updateImageTask);

                        AppraisalInstance.Instance.Init(updateAppraisalResponseObj.Appraisal);

                        DismissProgressDialog();
                        this.DisplayAppraisalUpdateResult(updateAppraisalResponseObj.Appraisal.WarningMessage);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;

                // The dialog is closed before the reply is checked, so it closes even when no
                // appraisal came back.
                case ServiceConstants.ServiceGetUpdatedAppraisalsTag:
                    DismissProgressDialog();
                    AppraisalResponseObject responseObj = e.ResponseObject as AppraisalResponseObject;
                    if (responseObj?.Appraisal != null)
                    {
                        AppraisalInstance.Instance.Init(responseObj.Appraisal);
                    }
                    break;

                case ServiceConstants.ServiceAppraisalPrintPdfTag:
                    PdfReportResponseObject pdfResponseObj = e.ResponseObject as PdfReportResponseObject;
                    if (pdfResponseObj != null)
                    {
                        DismissProgressDialog();
                        // The report address is the service's report base URL followed directly by
                        // the relative URL from the reply, with no separator added.
                        string url = string.Format("{0}{1}", ServiceConstants.ServiceReportUrl, pdfResponseObj.Url);
                        // Marks the report as not a car-history report before opening the PDF
                        // screen.
                        AppraisalInstance.Instance.IsCarHistoryReport = false;
                        this.Navigator.Navigate(PdfFragment.InitFragment(url, pdfResponseObj.FileName, pdfResponseObj.ReportData), true);
                    }
                    break;
                case ServiceConstants.ServiceAppraisalForValuerTag:
                    // Sets the flag before saving, so the saved appraisal carries it.
                    AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;
                    await _menuBusiness.SaveExistingAppraisal();
                    break;

                case ServiceConstants.ServiceCustomerUpdateTag:
                    await _menuBusiness.SaveExistingAppraisal();
                    break;

                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Checks in order: phone-number field errors, then any error description, and only when
        /// neither applies, the tag-based fallback below. The first two paths return early.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            ErrorResponseObject errorResponse = e.ResponseObject as ErrorResponseObject;

            if (errorResponse != null)
            {
                if (errorResponse.ErrorModel != null)
                {
                    var phoneNumberInvalid = errorResponse.ErrorModel.PhoneNumberInvalidError;
                    if (phoneNumberInvalid != null && phoneNumberInvalid.Length > 0)
                    {
                        this.DismissProgressDialog();

                        // Only the first phone-number message is shown.
                        AppDialogFragment dialog = AppDialogFragment.InitDialogFragment("AlertDialog", phoneNumberInvalid[0]);
                        dialog.Show(FragmentManager, "");

                        // The flag is set before moving to the customer screen.
                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        this.Navigator.Navigate(InitScreen(ScreenType.Customer), true);
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(errorResponse.ErrorDescription))
                {
                    this.DismissProgressDialog();

                    AppDialogFragment dialog = AppDialogFragment.InitDialogFragment("AlertDialog", errorResponse.ErrorDescription);
                    dialog.Show(FragmentManager, "");

                    // A description that mentions PhoneNumber also sends the user to the customer
                    // screen. Any other description only shows the dialog.
                    if (errorResponse.ErrorDescription.Contains("PhoneNumber"))
                    {
                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        this.Navigator.Navigate(InitScreen(ScreenType.Customer), true);
                    }
                    return;
                }
            }

            // Reached when the reply is not an ErrorResponseObject, or when it has neither a
            // phone-number error nor a description.
            switch (e.Tag)
            {
                case ServiceConstants.ServiceAppraisalUpdateTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
                    break;

                case ServiceConstants.ServiceAppraisalPrintPdfTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
                    break;

                case ServiceConstants.ServiceGetUpdatedAppraisalsTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorLoadUpdatedAppraisal);
                    break;

                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Picks the action by comparing the item title with localised strings. Any other title
        /// goes to the base handler.
        /// </summary>
        protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            if (subMenuItem.Title == StringResources.MenuSave)
            {
                // Check all fragments for validation
                ReviewPagerAdapter pagerAdapter = _pager.Adapter as ReviewPagerAdapter;
                // Stops at the first page that fails IsPageValidated, without saving or showing
                // the progress dialog. Items that are not BasePagerFragment are skipped.
                for (int i = 0; i < pagerAdapter.Count; i++)
                {
                    var reviewBaseFragment = pagerAdapter.GetItem(i) as BasePagerFragment;
                    if (reviewBaseFragment != null)
                    {
                        if (!reviewBaseFragment.IsPageValidated())
                        {
                            return;
                        }
                    }
                }
                // Save appraisal after all fragments return true for validation
                this.ShowProgressDialog();
                // The appraisal is prepared before the save call.
                AppraisalInstance.Instance.PrepareSaving();
                await _menuBusiness.SaveExistingAppraisal();
            }
            else if (subMenuItem.Title == StringResources.Print)
            {
                this.ShowProgressDialog();
                // The second argument is true for the plain print and false for the detailed
                // print.
                await _bl.RequestPdfReport(AppraisalInstance.Instance.ExistingAppraisal.AppraisalId, true);
            }
            else if (subMenuItem.Title == StringResources.DetailPrint)
            {
                this.ShowProgressDialog();
                await _bl.RequestPdfReport(AppraisalInstance.Instance.ExistingAppraisal.AppraisalId, false);
            }
            else
            {
                base.ToolbarSubMenuClick(subMenuItem);
            }
        }

        #endregion

        #region Events

        public void OnClick(View v)
        {
            int id = v.Id;
            // Only the toolbar back button is handled; it behaves like a device back press.
            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        void _pager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Hides the soft keyboard on every page change, so a keyboard opened on one page does
            // not stay over the next.
            SoftKeyboardUtil.HideKeyboard(this.Context);
        }

        #endregion

        #region IFragmentBackHandler

        /// <summary>
        /// From page n the pager slides to page n-1, and from page 0 the screen navigates to the
        /// list. Any other index does nothing.
        /// </summary>
        public void OnBackPressed()
        {
            int currentPagerItem = _pager.CurrentItem;
            switch (currentPagerItem)
            {
                case 0:
                    {
                        this.Navigator.Navigate(InitScreen(Share.ScreenType.List), true);
                        break;
                    }
                case 1:
                    {
                        _pager.SetCurrentItem(0, true);
                        break;
                    }
                case 2:
                    {
                        _pager.SetCurrentItem(1, true);
                        break;
                    }
                case 3:
                    {
                        _pager.SetCurrentItem(2, true);
                        break;
                    }

            }
        }

        #endregion

        /// <summary>
        /// Message shown when the user is asked to confirm discarding unsaved appraisal changes.
        /// </summary>
        protected override string ChangesDiscardingConfirmationMessage => StringResources.DialogMessageDiscardAppraisalChanges;
    }
}
