/*
 * Hosts the vehicle-condition screen: a pager with linked tabs and a step navigation bar whose
 * selected step follows the pager page. InitFragment packs the starting page and two sub-view
 * flags into the argument bundle. BindControls reads those flags into the adapter, and
 * InitializeFragment then selects the starting page. Event handlers are attached in OnResume and
 * detached in OnPause. Service results are dispatched by tag string to save or refresh the shared
 * appraisal, while failures raise dialogs. The toolbar back button and Save menu item are also
 * handled here, with Save gated by every page's validation.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Acts as its own click listener so the toolbar back button reaches OnBackPressed, the same
    /// path used by IFragmentBackHandler.
    /// </summary>
    public class VehicleConditionFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener
    {
        /// <summary>
        /// Argument-bundle keys written only by InitFragment and read back in BindControls and
        /// InitializeFragment.
        /// </summary>
        private const string KeyPosition = "KeyPosition";
        private const string KeyExteriorSub = "KeyExteriorSub";
        private const string KeyInteriorSub = "KeyInteriorSub";

        private ViewPager _pager;
        private TabLayout _tab;
        private ConditionPagerAdapter _adapter;
        private StepNavigationView _stepView;

        protected override int FragmentLayoutResId => Resource.Layout.FragmentCondition;

        /// <summary>
        /// Stores the values in Arguments rather than in fields, so they are still available when
        /// BindControls and InitializeFragment read them.
        /// </summary>
        public static VehicleConditionFragment InitFragment(int position, bool isExteriorSub = false, bool isInteriorSub = false)
        {
            Bundle args = new Bundle();
            args.PutInt(KeyPosition, position);
            args.PutBoolean(KeyExteriorSub, isExteriorSub);
            args.PutBoolean(KeyInteriorSub, isInteriorSub);

            VehicleConditionFragment fragment = new VehicleConditionFragment();
            fragment.Arguments = args;

            return fragment;
        }

        protected override void BindControls(View rootView)
        {
            bool isExteriorSub = false;
            bool isInteriorSub = false;
            // Arguments is null when the fragment is built with its constructor instead of
            // InitFragment; both flags then stay false.
            if (Arguments != null)
            {
                isExteriorSub = Arguments.GetBoolean(KeyExteriorSub, false);
                isInteriorSub = Arguments.GetBoolean(KeyInteriorSub, false);
            }

            _adapter = new ConditionPagerAdapter(ChildFragmentManager);
            _adapter.IsExteriorSub = isExteriorSub;
            _adapter.IsInteriorSub = isInteriorSub;
            // The field is typed ViewPager, but the layout view is fetched as the
            // LockableViewPager subclass.
            _pager = rootView.FindViewById<LockableViewPager>(Resource.Id.vp_pager);
            _pager.Adapter = _adapter;

            _tab = rootView.FindViewById<TabLayout>(Resource.Id.tabs);
            // Tabs are generated from the adapter's pages, so tab positions equal pager positions,
            // which OnTabSelected depends on.
            _tab.SetupWithViewPager(_pager);

            _stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.step_view);
            _stepView.StepCount = _menuBusiness.GetTotalNumberOfSteps();
        }

        /// <summary>
        /// Uses _pager and _stepView, so BindControls must already have run.
        /// </summary>
        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.Condition, false);

            int position = 0;
            if (Arguments != null)
            {
                if (Arguments.ContainsKey(KeyPosition))
                {
                    position = Arguments.GetInt(KeyPosition, 0);
                }
            }

            // Passing false jumps straight to the page without animation. Page 0 maps to step 2
            // and page 1 to step 3; for example, position 1 selects step 3. Any other position
            // leaves the step untouched.
            _pager.SetCurrentItem(position, false);
            if (position == 0)
            {
                _stepView.SelectedStep = 2;
            }
            else if (position == 1)
            {
                _stepView.SelectedStep = 3;
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Subscribing here and unsubscribing in OnPause keeps exactly one subscription per
            // resume, so handlers never fire twice.
            _stepView.StepChanged += HandleOnStepChanged;
            _tab.TabSelected += OnTabSelected;
            _pager.PageSelected += OnPageSelected;

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();

            _stepView.StepChanged -= HandleOnStepChanged;
            _tab.TabSelected -= OnTabSelected;
            _pager.PageSelected -= OnPageSelected;

            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        /// <summary>
        /// async void, so awaited saves finish after this method has returned to its caller; each
        /// tag is handled in its own case and unknown tags go to the base class.
        /// </summary>
        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceCustomerUpdateTag":
                    await _menuBusiness.SaveExistingAppraisal();
                    break;
                case "ServiceVehicleUpdateTag":
                    // Save existing appraisal as data of the entire appraisal has just been retrieved
                    // Create records based on latest data
                    await _menuBusiness.SaveExistingAppraisal();
                    break;
                case "ServiceAppraisalUpdateTag":
                    // The as-cast yields null for any other response type, which sends control to
                    // the else branch.
                    AppraisalUpdateResponseObject appraisalUpdateResponse = e.ResponseObject as AppraisalUpdateResponseObject;
                    // A success response without an appraisal only dismisses the progress dialog.
                    if (appraisalUpdateResponse?.Appraisal != null)
                    {
                        // The three updates run concurrently, and the shared instance is
                        // re-initialised only after all of them finish. The progress dialog stays
                        // up until then.
                        await Task.WhenAll(_menuBusiness.UpdateInteriorCondition(appraisalUpdateResponse.Appraisal),
                                           _menuBusiness.UpdateExteriorCondition(appraisalUpdateResponse.Appraisal),
                                           _menuBusiness.UpdateAppraisalImages(appraisalUpdateResponse.Appraisal));
                        AppraisalInstance.Instance.Init(appraisalUpdateResponse.Appraisal);

                        DismissProgressDialog();
                        DisplayAppraisalUpdateResult(appraisalUpdateResponse.Appraisal.WarningMessage);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;
                case "ServiceGetUpdatedAppraisalsTag":
                    // Dismissed first so the dialog closes even when the response carries no
                    // appraisal.
                    DismissProgressDialog();
                    AppraisalResponseObject updatedAppraisalsResponse = e.ResponseObject as AppraisalResponseObject;
                    if (updatedAppraisalsResponse?.Appraisal != null)
                    {
                        AppraisalInstance.Instance.Init(updatedAppraisalsResponse.Appraisal);
                    }
                    break;
                case "ServiceAppraisalForValuerTag":
                    // The flag is set on the shared appraisal before saving, so the save records
                    // it.
                    AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;
                    await _menuBusiness.SaveExistingAppraisal();
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: a phone-number error in ErrorModel first, then a non-empty
        /// ErrorDescription, and only then the tag-based fallback. Each of the first two returns
        /// early.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            ErrorResponseObject errorResponse = e.ResponseObject as ErrorResponseObject;
            if (errorResponse != null)
            {
                if (errorResponse.ErrorModel != null)
                {
                    ErrorModel errorModel = errorResponse.ErrorModel;
                    // Only the first phone-number message is shown. The shared instance is then
                    // flagged, and the user is sent to the General screen.
                    if (errorModel.PhoneNumberInvalidError != null && errorModel.PhoneNumberInvalidError.Length > 0)
                    {
                        DismissProgressDialog();

                        AppDialogFragment dialog = AppDialogFragment.InitDialogFragment("AlertDialog", errorModel.PhoneNumberInvalidError[0]);
                        dialog.Show(FragmentManager, string.Empty);

                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        Navigator.Navigate(InitScreen(ScreenType.General), true);
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(errorResponse.ErrorDescription))
                {
                    DismissProgressDialog();

                    AppDialogFragment dialog = AppDialogFragment.InitDialogFragment("AlertDialog", errorResponse.ErrorDescription);
                    dialog.Show(FragmentManager, string.Empty);

                    // A description mentioning PhoneNumber triggers the same flag and navigation
                    // as the structured error above.
                    if (errorResponse.ErrorDescription.Contains("PhoneNumber"))
                    {
                        AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                        Navigator.Navigate(InitScreen(ScreenType.General), true);
                    }
                    return;
                }
            }

            // Reached when there is no error object, or when it has neither a phone-number error
            // nor a description.
            switch (e.Tag)
            {
                case "ServiceAppraisalUpdateTag":
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
                    break;
                case "ServiceGetUpdatedAppraisalsTag":
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorLoadUpdatedAppraisal);
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Hides the soft keyboard so it does not carry over onto the next page.
            SoftKeyboardUtil.HideKeyboard(Context, null);

            // Same page-to-step mapping as InitializeFragment.
            if (e.Position == 0)
            {
                _stepView.SelectedStep = 2;
            }
            else if (e.Position == 1)
            {
                _stepView.SelectedStep = 3;
            }
        }

        /// <summary>
        /// Tab changes do not simply page. When the tab differs from the pager's current page, a
        /// fresh Condition or Photo screen is navigated to; otherwise nothing happens.
        /// </summary>
        private void OnTabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            int currentItemPosition = _pager.CurrentItem;
            if (e.Tab.Position != currentItemPosition)
            {
                if (e.Tab.Position == 0)
                {
                    Navigator.Navigate(InitScreen(ScreenType.Condition), true);
                }
                else if (e.Tab.Position == 1)
                {
                    Navigator.Navigate(InitScreen(ScreenType.Photo), true);
                }
            }
        }

        public void OnClick(View v)
        {
            // Only the back button is registered on this listener, so other ids are ignored.
            switch (v.Id)
            {
                case Resource.Id.btn_back:
                    OnBackPressed();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Back first leaves a sub-view on the current page by clearing its adapter flag and
        /// refreshing. With no sub-view open, page 1 scrolls back to page 0, and page 0 navigates
        /// to the Health screen.
        /// </summary>
        public void OnBackPressed()
        {
            switch (_pager.CurrentItem)
            {
                case 0:
                    if (_adapter.IsExteriorSub)
                    {
                        _adapter.IsExteriorSub = false;
                        // NotifyDataSetChanged makes the adapter re-read the cleared flag so the
                        // page content is rebuilt.
                        _adapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        Navigator.Navigate(InitScreen(ScreenType.Health), true);
                    }
                    break;
                case 1:
                    if (_adapter.IsInteriorSub)
                    {
                        _adapter.IsInteriorSub = false;
                        _adapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        _pager.SetCurrentItem(0, true);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For Save, every page that is a BasePagerFragment must pass IsPageValidated. The first
        /// failure returns before any progress dialog or save takes place.
        /// </summary>
        protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            if (subMenuItem.Title == StringResources.MenuSave)
            {
                for (int i = 0; i < _adapter.Count; i++)
                {
                    if (_adapter.GetItem(i) is BasePagerFragment fragment)
                    {
                        if (!fragment.IsPageValidated())
                        {
                            return;
                        }
                    }
                }

                ShowProgressDialog();

                // PrepareSaving runs on the shared instance before it is persisted.
                AppraisalInstance.Instance.PrepareSaving();
                await _menuBusiness.SaveExistingAppraisal();
            }
            else
            {
                // Every other menu item goes to the base class.
                base.ToolbarSubMenuClick(subMenuItem);
            }
        }

        /// <summary>
        /// Text for the confirmation shown before unsaved appraisal changes are discarded.
        /// </summary>
        protected override string ChangesDiscardingConfirmationMessage => StringResources.DialogMessageDiscardAppraisalChanges;
    }
}
