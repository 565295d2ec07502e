/*
 * Hosts a two-tab pager of inclusion and option pages, keeping the step navigation indicator and
 * the toolbar in step with the visible page. The starting page comes from the arguments bundle
 * written by InitFragment and is applied in InitializeFragment. Later page changes reach
 * OnPageSelected through handlers attached in OnResume and detached in OnPause. Saving from the
 * toolbar validates each attached page and then saves the appraisal. Service responses are routed
 * to matching business calls or error dialogs, and unhandled tags go to the base class.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using VehicleAppraisal.Android.Screens.InclusionOption.Inclusion;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using ServiceRequestTag = VehicleAppraisal.Share.ServiceConstants;
using StepItemTitle = VehicleAppraisal.Share.AppraisalStep;
using DialogFragmentType = VehicleAppraisal.Android.AppDialogFragment;

namespace VehicleAppraisal.Android
{
    public class InclusionOptionFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        private const string KeyPosition = "KeyPosition";
        private ViewPager _pager;
        private TabLayout _tab;
        private InclusionOptionPagerAdapter _adapter;
        private StepNavigationView _stepView;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_inclusion_option;

        /// <summary>
        /// Stores the starting page in the arguments bundle, which Android keeps when it recreates
        /// the fragment; InitializeFragment reads it back.
        /// </summary>
        public static InclusionOptionFragment InitFragment(int position)
        {
            var args = new Bundle();
            args.PutInt(KeyPosition, position);
            var fragment = new InclusionOptionFragment
            {
                Arguments = args
            };
            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            // The pages are nested fragments, so the adapter uses ChildFragmentManager.
            // SetupWithViewPager builds the tabs from the adapter's page titles and keeps tab and
            // page selection linked.
            _adapter = new InclusionOptionPagerAdapter(ChildFragmentManager);
            _pager = rootView.FindViewById<LockableViewPager>(Resource.Id.view_pager);
            _pager.Adapter = _adapter;
            _tab = rootView.FindViewById<TabLayout>(Resource.Id.tab_layout);
            _tab.SetupWithViewPager(_pager);
            _stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.viewStepNavigation);
            _stepView.StepCount = _menuBusiness.GetTotalNumberOfSteps();
            _stepView.SelectedStep = (int) StepItemTitle.Inclusions;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            var currentPage = 0;

            // Without arguments or the key, page 0 is used; the jump to the starting page is not
            // animated.
            if (Arguments != null && Arguments.ContainsKey(KeyPosition))
            {
                currentPage = Arguments.GetInt(KeyPosition, 0);
            }

            _pager.SetCurrentItem(currentPage, false);

            if (currentPage == (int) PageIndex.IndexInclusionOption)
            {
                _stepView.SelectedStep = (int)StepItemTitle.Inclusions;
				Toolbar.ReloadToolbar(ScreenType.InclusionOption);
            }
            else if (currentPage == (int)PageIndex.IndexInclusionOptionDetail)
            {
                _stepView.SelectedStep = (int)StepItemTitle.Options;
				Toolbar.ReloadToolbar(ScreenType.InclusionDetail);
			}
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached here and removed in OnPause, so each resume adds them once and
            // a paused fragment ignores page and step changes.
            _stepView.StepChanged += HandleOnStepChanged;
            _pager.PageSelected += OnPageSelected;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            _stepView.StepChanged -= HandleOnStepChanged;
            _pager.PageSelected -= OnPageSelected;
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        /// <summary>
        /// Each page maps to one step and one toolbar layout: the inclusion page selects the
        /// Inclusions step and the detail page the Options step. Other positions leave both
        /// unchanged.
        /// </summary>
        private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            if (e.Position == (int)PageIndex.IndexInclusionOption)
            {
                _stepView.SelectedStep = (int)StepItemTitle.Inclusions;
				Toolbar.ReloadToolbar(ScreenType.InclusionOption);
            }
            if (e.Position == (int)PageIndex.IndexInclusionOptionDetail)
            {
                _stepView.SelectedStep = (int)StepItemTitle.Options;
				Toolbar.ReloadToolbar(ScreenType.InclusionDetail);
			}
        }

        public void OnClick(View v)
        {
            var id = v.Id;

            if (id == Resource.Id.btn_back)
            {
                OnBackPressed();
            }
        }

        /// <summary>
        /// From the detail page, back returns to the inclusion page with animation. From the
        /// inclusion page it navigates to the Home screen, and any other position does nothing.
        /// </summary>
        public void OnBackPressed()
        {
            var currentItem = _pager.CurrentItem;
            
            if (currentItem == (int) PageIndex.IndexInclusionOption)
            {
                Navigator.Navigate(InitScreen(ScreenType.Home));
            }
            else if (currentItem == (int) PageIndex.IndexInclusionOptionDetail)
            {
                _pager.SetCurrentItem((int)PageIndex.IndexInclusionOption, true);
            }
        }

        /// <summary>
        /// This runs as async void from the service callback, so exceptions thrown after an await
        /// do not return to the caller.
        /// </summary>
        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case ServiceRequestTag.ServiceVehicleUpdateTag:
                {
                    await _menuBusiness.SaveExistingAppraisal();
                }
                break;
                case ServiceRequestTag.ServiceAppraisalUpdateTag:
                {
                    var response = e.ResponseObject as AppraisalUpdateResponseObject;
                    if (response?.Appraisal != null)
                    {
                        // The interior, exterior and image updates start together and are awaited
                        // as a group. Only after all three finish is the shared appraisal instance
                        // reset from the response and the result shown with its warning message.
                        var task1 = _menuBusiness.UpdateInteriorCondition(response.Appraisal);
                        var task2 = _menuBusiness.UpdateExteriorCondition(response.Appraisal);
                        var task3 = _menuBusiness.UpdateAppraisalImages(response.Appraisal);

                        await Task.WhenAll(task1, task2, task3);

                        AppraisalInstance.Instance.Init(response.Appraisal);
                        DisplayAppraisalUpdateResult(response.Appraisal.WarningMessage);
                    }
                    else
                    {
                        // A response with no appraisal ends the progress display without changing
                        // local data.
                        DismissProgressDialog();
                    }
                    response = null;
                }
                break;
                case ServiceRequestTag.ServiceGetUpdatedAppraisalsTag:
                {
                    DismissProgressDialog();
                    var appraisalResponse = e.ResponseObject as AppraisalResponseObject;
                    if (appraisalResponse?.Appraisal != null)
                    {
                        AppraisalInstance.Instance.Init(appraisalResponse.Appraisal);
                    }
                }
                break;
                case ServiceRequestTag.ServiceAppraisalForValuerTag:
                    {
                        // The stored appraisal is flagged as done by another valuer before it is
                        // saved, so the flag is part of what gets persisted.
                        AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;
                       await _menuBusiness.SaveExistingAppraisal();
                    }
                    break;
                case ServiceRequestTag.ServiceCustomerUpdateTag:
                {
                    await _menuBusiness.SaveExistingAppraisal();
                }
                break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // Error models are checked before the request tag. A phone-number error list shows its
            // first message, marks the phone format invalid, sends the user to the Contact screen
            // and returns early.
            if (e.ResponseObject is ErrorResponseObject errorResponse)
            {
                if (errorResponse.ErrorModel != null)
                {
                    var responseModel = errorResponse.ErrorModel;
                    if (responseModel.PhoneNumberInvalidError != null && responseModel.PhoneNumberInvalidError.Length > 0)
                    {
                        DismissProgressDialog();
                        var dialog = AppDialogFragment.InitDialogFragment(DialogFragmentType.AlertDialog, responseModel.PhoneNumberInvalidError[0]);
                        dialog.Show(FragmentManager, "");

                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        Navigator.Navigate(InitScreen(ScreenType.Contact));

                        return;
                    }
                }

                if (!string.IsNullOrEmpty(errorResponse.ErrorDescription))
                {
                    DismissProgressDialog();
                    var dialog = AppDialogFragment.InitDialogFragment(DialogFragmentType.AlertDialog, errorResponse.ErrorDescription);
                    dialog.Show(FragmentManager, "");

                    // Contains is an ordinal, case-sensitive match, so only descriptions
                    // containing exactly PhoneNumber also redirect to Contact. Any described error
                    // returns before the tag switch.
                    if (errorResponse.ErrorDescription.Contains("PhoneNumber"))
                    {
                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        Navigator.Navigate(InitScreen(ScreenType.Contact));
                    }
                    return;
                }
            }

            // Reached when the response carries neither a phone-number error nor a description.
            // Update and reload failures get their own messages, and every other tag goes to the
            // base handler.
            switch (e.Tag)
            {
                case ServiceRequestTag.ServiceAppraisalUpdateTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
                    break;
                case ServiceRequestTag.ServiceGetUpdatedAppraisalsTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorLoadUpdatedAppraisal);
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            if (subMenuItem.Title == StringResources.MenuSave)
            {
                // The check runs on the page fragments the pager has attached, which are the
                // pages on screen, not on new instances from GetItem.
                foreach (var child in ChildFragmentManager.Fragments)
                {
                    // Any page that fails validation stops the save before the progress dialog is
                    // shown, so nothing is prepared or written.
                    if (child is BasePagerFragment fragment && !fragment.IsPageValidated())
                    {
                        return;
                    }
                }
                ShowProgressDialog();
                AppraisalInstance.Instance.PrepareSaving();
                await _menuBusiness.SaveExistingAppraisal();
            }
            else
            {
                base.ToolbarSubMenuClick(subMenuItem);
            }
        }

        protected override string ChangesDiscardingConfirmationMessage => StringResources.DialogMessageDiscardAppraisalChanges;
    }
}
