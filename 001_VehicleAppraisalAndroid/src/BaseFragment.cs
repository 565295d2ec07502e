/*
 * Provides the shared base for the app's screen fragments: it inflates each subclass's layout,
 * copies the navigator, toolbar, client and storage from the hosting MainActivity, and maps screen
 * types to new fragment instances. The Android lifecycle sets the order: OnCreateView inflates and
 * binds controls, OnActivityCreated wires the activity's services, and OnResume and OnPause attach
 * and detach the client's response events. Toolbar submenu choices are recorded in
 * SelectedSubMenuItem, may raise a confirm dialog, and the dialog's button comes back to OnClick,
 * which routes by that recorded item. Client responses drive shared dialogs such as progress,
 * timeout, error, appraisal history and search, and an Unauthorized status clears stored
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Grpc.Core;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using Google.Protobuf;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Subclasses supply the layout id and BindControls. The class is its own global-layout
    /// listener for its root view and the button listener for the dialogs it shows, so confirm
    /// dialogs report back through OnClick.
    /// </summary>
    public abstract class BaseFragment : Fragment, IScreen, ViewTreeObserver.IOnGlobalLayoutListener, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Reused across calls to ShowProgressDialog; it is only recreated when null or when its
        /// tag is not the progress tag.
        /// </summary>
        private AppDialogFragment _progressDialog;
        /// <summary>
        /// A new instance is built on each OnCreateView with this fragment as its screen. It serves
        /// logout, soft-lock removal, the appraisal history search and appraisal reloads.
        /// </summary>
        public MenuShareBusiness _menuBusiness;
        private AppDialogFragment _timeoutDialog;
        private AppDialogFragment _appraisalHistoryDialog;
        private AppDialogFragment _searchAppraisalDialog;
        /// <summary>
        /// Written by the history response handlers and read when the history dialog is built; a
        /// null value is replaced with an empty list there.
        /// </summary>
        private List<AppraisalSearchResult> _appraisals;
        protected abstract int FragmentLayoutResId { get; }
        /// <summary>
        /// Called right after inflation, before OnActivityCreated, so the services that
        /// InitializeFragment copies from the activity are not yet copied at this point.
        /// </summary>
        protected abstract void BindControls(View rootView);

        /// <summary>
        /// Set when a submenu item is clicked and cleared when a dialog's non-positive button is
        /// pressed. DoRoutingAfterCompleteMenuAction reads it to choose where to go.
        /// </summary>
        protected SubMenuItem SelectedSubMenuItem { get; set; }
        public INavigator Navigator { get; set; }
        public AndroidToolbar Toolbar { get; protected set; }

        /// <summary>
        /// Assigned in InitializeFragment; OnResume subscribes to its events, so it must be set
        /// before the fragment resumes.
        /// </summary>
        public AppClient Client { get; protected set; }

        public IAppStorage AppStorage { get; protected set; }
        public BaseDatabaseStorage DatabaseStorage { get; protected set; }
        /// <summary>
        /// Read from the app singleton on every access rather than cached.
        /// </summary>
        public BaseApp AppInstance => AndroidApp.Instance;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view
            // itself; the container still supplies layout parameters.
            var rootView = inflater.Inflate(FragmentLayoutResId, container, false);
            // Lets OnGlobalLayout call OnDisplayed once the view has been measured and laid out
            // for the first time.
            rootView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            this._menuBusiness = new MenuShareBusiness(this);
            BindControls(rootView);
            return rootView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Runs here because the hosting activity and its services are available by this point
            // in the lifecycle.
            InitializeFragment();
        }

        public void OnGlobalLayout()
        {
            // The view can already be gone when a layout pass fires, and then OnDisplayed is
            // skipped.
            if (View != null)
            {
                // Removing the listener first makes OnDisplayed run once per created view instead
                // of on every later layout pass.
                View.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                OnDisplayed();
            }
        }

        protected virtual void InitializeFragment()
        {
            // Only a MainActivity host is wired. With any other host, Navigator, Client and the
            // storages keep whatever values they already had, and OnResume still subscribes to
            // Client.
            if ((Activity as MainActivity) is MainActivity mainActivity)
            {
                Navigator = mainActivity.Navigator;
                Toolbar = mainActivity.Toolbar;
                Client = mainActivity.Client;
                AppStorage = mainActivity.AppStorage;
                DatabaseStorage = mainActivity.DatabaseStorage;
                // Drawers are closed and locked, and the toolbar is reset to the Splash setup for
                // every screen, so a subclass that calls base first can then apply its own setup.
                mainActivity.CloseDrawers();
                mainActivity.SetDrawersEnabled(false);
                Toolbar.Show();
                Toolbar.ReloadToolbar(ScreenType.Splash);
                // The toolbar is shared through the activity, so this assignment replaces the
                // previous screen's handler; the most recently initialized fragment receives
                // submenu clicks.
                Toolbar.OnSubMenuSelected = ToolbarSubMenuClick;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handlers are attached only while resumed, and OnPause removes them. A fragment that
            // is not in front therefore does not react to responses, and repeated resume cycles
            // never add the same handler twice.
            SubscribeServiceEvents();
        }

        public override void OnPause()
        {
            base.OnPause();
            UnsubscribeServiceEvents();
            // Hides any open soft keyboard when the screen leaves the foreground.
            SoftKeyboardUtil.HideKeyboard(Context);
        }

        protected virtual void OnDisplayed()
        {
        }

        protected void ShowToast(string text)
        {
            // Activity is null once the fragment is detached, and the toast needs it as its
            // context.
            if (Activity != null)
            {
                Toast.MakeText(Activity, text, ToastLength.Short).Show();
            }
        }

        protected void Log(string message, string tag = null)
        {
            // A null or empty tag uses the tagless Logger overload.
            if (string.IsNullOrEmpty(tag))
            {
                Logger.Debug(message);
            }
            else
            {
                Logger.Debug(tag, message);
            }
        }

        /// <summary>
        /// Declared async void, so callers can't await it; it returns at the first incomplete await
        /// and the server write continues on its own.
        /// </summary>
        protected async void WriteLogToServer(string level, string message, string addtionalInfo = null)
        {
            await Logger.WriteLogToServer(this, level, message, addtionalInfo);
        }

        /// <summary>
        /// Builds a fresh fragment for a screen type; unmapped types return null. Several types
        /// share one class and differ only by the arguments: for example, RegoSearch passes 0 to
        /// VehicleIdentificationFragment.InitFragment, VinSearch 1, Plate 2 and Manual 3.
        /// </summary>
        public virtual IScreen InitScreen(ScreenType screenType)
        {
            switch (screenType)
            {
                case ScreenType.Splash:
                    return new SplashFragment();

                case ScreenType.Login:
                    return new LoginFragment();

                case ScreenType.ForgotPassword:
                    return new ForgotPasswordFragment();

                case ScreenType.ResetPassword:
                    return new ResetPasswordFragment();

                case ScreenType.ChangePassword:
                    return new ChangePasswordFragment();
                case ScreenType.Welcome:
                    return new LandingFragment();
                case ScreenType.Main:
                    return new VehicleIdentificationFragment();
                case ScreenType.RegoSearch:
                    return VehicleIdentificationFragment.InitFragment(0);
                case ScreenType.VinSearch:
                    return VehicleIdentificationFragment.InitFragment(1);
                case ScreenType.Manual:
                    return VehicleIdentificationFragment.InitFragment(3);
                case ScreenType.Plate:
                    return VehicleIdentificationFragment.InitFragment(2);
                case ScreenType.Condition1:
                // Condition1 and Vehicle fall through to the same fragment arguments.
                case ScreenType.Vehicle:
                    return VehicleConditionFragment.InitFragment(0, false, false);
                case ScreenType.NvicAccessories:
                    return VehicleConditionFragment.InitFragment(0, true);
                case ScreenType.Condition2:
                    return VehicleConditionFragment.InitFragment(1, true);

                case ScreenType.Condition3:
                    // Condition2 and Condition3 differ only in the third flag.
                    return VehicleConditionFragment.InitFragment(1,  true, true);
                case ScreenType.ConditionDescription:
                    return new ConditionDescriptionFragment();
                case ScreenType.Inclusion:
                    return InclusionOptionFragment.InitFragment(0);
                case ScreenType.EquipementOption:
                    return InclusionOptionFragment.InitFragment(1);
                case ScreenType.Images:
                    return new ImagesPageFragment();
                case ScreenType.ImageDetails:
                    return new ImageDetailPageFragment();
                case ScreenType.MechanicalCost:
                    return new MechanicalCostFragment();
                case ScreenType.Review1:
                    return ReviewFragment.InitFragment(0);
                case ScreenType.Review:
                    return ReviewFragment.InitFragment(3);
                case ScreenType.Pricing:
                    return new PriceFragment();
                case ScreenType.NewAppraisal:
                    return new QuickGoFragment();
                case ScreenType.QuickGoOCR:
                    return new QuickGoOcrFragment(true);
                case ScreenType.Retrieve1:
                    return RetrieveFragment.InitFragment(0);
                case ScreenType.Retrieve2:
                    return RetrieveFragment.InitFragment(1);
                case ScreenType.Retrieve3:
                    return RetrieveFragment.InitFragment(2);
                case ScreenType.Settings:
                    return new SettingFragment();
                case ScreenType.ExternalLookup:
                    return new ExternalLookupFragment();
                case ScreenType.GeneralSettings:
                    return new GeneralPageFragment();
                case ScreenType.ImagesSettings:
                    return new SettingImagesFragment();
                case ScreenType.PricingSettings:
                    return new SettingPricingFragment();
                case ScreenType.InclusionSettings:
                    return new SettingInclusionFragment();
                case ScreenType.OptionSettings:
                    return new SettingOptionFragment();
                case ScreenType.UserSettings:
                    return new SettingUserConfigFragment();
                case ScreenType.SupplierSettings:
                    return new SettingSupplierConfigFragment();
                case ScreenType.Insights:
                    return new InsightsFragment();
                case ScreenType.ScheduledReports:
                    return new ReportScheduleFragment();
                case ScreenType.ReportSchedule:
                    return new ReportScheduleDetailsFragment();
                case ScreenType.Supplier:
                    return new SupplierViewFragment();
                case ScreenType.Supplier2:
                    return new SupplierDetailsFragment();
                case ScreenType.NotificationSetup:
                    return new Screens.Setting.NotificationSetup.NotificationSetupFragment();
                case ScreenType.SoftLockSettings:
                    return new SettingSoftLockFragment();
                case ScreenType.DamageCost:
                    return new DamageCostFragment();
                // Callers pass the result straight to the navigator, so an unmapped screen type
                // reaches it as null.
                default:
                    return null;
            }
        }

        private void SubscribeServiceEvents()
        {
            // Each handler is attached once per resume; UnsubscribeServiceEvents removes the same
            // delegates in OnPause.
            Client.OnResponseSuccess += OnResponseSuccess;
            Client.OnResponseFailed += OnResponseFailed;
            Client.OnRequestTimedOut += OnRequestTimedOut;
            Client.OnNetworkConnectionFailed += OnNetworkConnectionFailed;
            Client.OnParseError += OnParseError;
        }

        private void UnsubscribeServiceEvents()
        {
            Client.OnResponseSuccess -= OnResponseSuccess;
            Client.OnResponseFailed -= OnResponseFailed;
            Client.OnRequestTimedOut -= OnRequestTimedOut;
            Client.OnNetworkConnectionFailed -= OnNetworkConnectionFailed;
            Client.OnParseError -= OnParseError;
        }

        protected virtual void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            // Stored before any dialog is shown, so the dialog's OnClick and
            // DoRoutingAfterCompleteMenuAction know which item started the action.
            SelectedSubMenuItem = subMenuItem;
            switch (subMenuItem.Id)
            {
                case SubMenu.Reset:
                    // Reset only acts when there are changes; with none, the click does nothing.
                    if (HasChanges())
                    {
                        ShowResetConfirmDialog();
                    }
                    break;

                case SubMenu.MainMenu:
                    if (HasChanges())
                    {
                        ShowDiscardConfirmDialog();
                    }
                    else
                    {
                        GoToMainPage();
                    }
                    break;

                case SubMenu.BackToPrevious:
                    if (HasChanges())
                    {
                        ShowDiscardConfirmDialog();
                    }
                    else
                    {
                        BackToLastRootScreen();
                    }

                    break;

                case SubMenu.ChangePassword:
                    if (HasChanges())
                    {
                        ShowDiscardConfirmDialog();
                    }
                    else
                    {
                        GoToChangePasswordPage();
                    }

                    break;

                case SubMenu.LogOut:
                    if (HasChanges())
                    {
                        ShowDiscardConfirmDialog();
                    }
                    else
                    {
                        ShowLogOutConfirmDialog();
                    }

                    break;

                case SubMenu.AppraisalHistory:
                    // History and search ignore HasChanges and open straight away.
                    ShowAppraisalHistoryDialog();
                    break;

                case SubMenu.Search:
                    ShowSearchAppraisalDialog();
                    break;
            }
        }

        protected virtual bool HasChanges()
        {
            // Subclasses can override this. By default it asks the shared appraisal whether it
            // holds any data, and every guarded submenu action depends on the answer.
            return AppraisalInstance.Instance.HasData();
        }

        protected void GoToMainPage()
        {
            // The shared appraisal is reset before the Welcome screen becomes the new root, so the
            // landing screen starts empty.
            AppraisalInstance.Instance.Init();
            Navigator.NavigateAsRoot(InitScreen(ScreenType.Welcome));
        }

        protected void BackToLastRootScreen()
        {
            Navigator.NavigateBackToRoot();
        }

        protected void ShowLogOutConfirmDialog()
        {
            var fragment = AppDialogFragment.InitDialogFragment("SignOutConfirmDialog",
                Share.Localization.StringResources.DialogMessageLogOut);
            // The positive button reaches OnClick, which calls _menuBusiness.LogOut when the
            // dialog is a SignOutConfirmDialog.
            fragment.SetOnButtonClickListener(this);
            fragment.Show(ChildFragmentManager, "SignOutConfirmDialog");
        }

        private async void ShowAppraisalHistoryDialog()
        {
            // The storage reads and the search run on a thread-pool thread; the await below
            // resumes on the UI context before the dialog is created.
            var getAppraisalHistoryTask = Task.Run(async () =>
            {
                // Get regoNumber and vin from storage
                var regoNumber = AppStorage.GetValue("StorageKeyRegoNumber");
                var vin = AppStorage.GetValue("StorageKeyVin");
                // _appraisals is replaced only by the history response handlers. The dialog
                // therefore shows whatever list they set before this task completes, or the
                // earlier list otherwise.
                await _menuBusiness.SearchAppraisalByRegoNumberOrVin(regoNumber, vin);
            });

            // The dialog is created back on the UI context, and still runs if the search task
            // faulted.
            try
            {
                await getAppraisalHistoryTask;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the dialog is still shown.
                Log(ex.Message);
            }

            await CreateAppraisalHistoryDialog();
        }

        private void ShowSearchAppraisalDialog()
        {
            // Skips creating a second copy while one with the same tag is already added.
            if (!CheckVisibleDiaglog(_searchAppraisalDialog, "SearchAppraisalDialog"))
            {
                // The tag is passed as both the dialog tag and its message argument.
                _searchAppraisalDialog =
                    AppDialogFragment.InitDialogFragment("SearchAppraisalDialog",
                        "SearchAppraisalDialog");
                ShowDialogFragment(_searchAppraisalDialog, "SearchAppraisalDialog");
            }
        }

        private Task CreateAppraisalHistoryDialog()
        {
            // On first use, before any history response, the dialog gets an empty list.
            if (_appraisals == null)
            {
                _appraisals = new List<AppraisalSearchResult>();
            }

            // If the history dialog is already showing, it is left as it is and does not receive
            // the current list.
            if (!CheckVisibleDiaglog(_appraisalHistoryDialog, "AppraisalHistoryDialog"))
            {
                _appraisalHistoryDialog =
                    AppDialogFragment.InitAppraisalHistoryFragment(_appraisals);
                _appraisalHistoryDialog.SetOnButtonClickListener(this);
                _appraisalHistoryDialog.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol");
                ShowDialogFragment(_appraisalHistoryDialog, "AppraisalHistoryDialog");
            }

            // All the work above is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Dispatches on the request tag. Overrides should call base to keep the token, history and
        /// search handling below.
        /// </summary>
        protected virtual void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceServiceRefreshTokenTag":
                    // The refreshed token, expiry (stored as its ToString text) and refresh token
                    // are copied from the shared authentication state into persistent storage.
                    AppStorage.SetValue("StorageKeyAuthenticationKey", AuthenticationInstance.Instance.Token);
                    AppStorage.SetValue("StorageKeyExpiredTimeKey", AuthenticationInstance.Instance.ExpiredTime.ToString());
                    AppStorage.SetValue("StorageKeyRefreshTokenKey", AuthenticationInstance.Instance.RefreshToken);
                    break;
                case "ServiceAppraisalHistoryTag":
                    var result = e.ResponseObject as AppraisalSearchResponseObject;
                    // A null response, a null list and an empty list all lead to a new empty list:
                    // `?.Count > 0` with a null operand yields null, which compares as false.
                    _appraisals = result?.AppraisalResultList?.Count > 0 ?
                        result.AppraisalResultList :
                        new List<AppraisalSearchResult>();

                    DismissProgressDialog();
                    break;
                case "ServiceSearchAppraisalYearsTag":
                    var yearResponseObject = e.ResponseObject as RedbookYearResponseObject;
                    var years = yearResponseObject?.RedbookYearList?.Count > 0 ?
                        yearResponseObject.RedbookYearList :
                        new List<RedbookYear>();

                    // Results are dropped unless the search dialog fragment exists and its Dialog
                    // is a SearchAppraisalDialog.
                    if (_searchAppraisalDialog?.Dialog is SearchAppraisalDialog searchAppraisalDialog)
                    {
                        // Years are shown newest first, so 2019, 2021, 2020 becomes 2021, 2020,
                        // 2019.
                        searchAppraisalDialog.LoadYears(years.OrderByDescending(o => o.Year).ToList<IDropDownItem>());
                    }

                    break;
                case "ServiceSearchAppraisalFamiliesTag":
                    var familyResponseObject = e.ResponseObject as RedbookFamiliesResponseObject;
                    var families = familyResponseObject?.RedbookFamiliesResponse?.Count > 0 ?
                        familyResponseObject.RedbookFamiliesResponse :
                        new List<RedbookFamily>();

                    if (_searchAppraisalDialog?.Dialog is SearchAppraisalDialog searchAppraisalDialogFamilies)
                    {
                        // Families keep the order the response gave.
                        searchAppraisalDialogFamilies.LoadFamilies(families.ToList<IDropDownItem>());
                    }

                    break;
                case "ServiceSearchAppraisalByMakeFamilyTag":
                    var appraisalResultResponse = e.ResponseObject as AppraisalSearchResponseObject;
                    var searchResult = appraisalResultResponse?.AppraisalResultList?.Count > 0 ?
                        appraisalResultResponse.AppraisalResultList :
                        new List<AppraisalSearchResult>();

                    if (_searchAppraisalDialog?.Dialog is SearchAppraisalDialog searchAppraisalDialogResult)
                    {
                        searchAppraisalDialogResult.ShowAppraisalList(searchResult);
                    }

                    // Of the tags here, only the history and make-family responses dismiss the
                    // progress dialog.
                    DismissProgressDialog();
                    break;
                default:
                    break;
            }
        }

        protected virtual void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // Resolved before the switch; it is null when no search dialog is present, and the
            // null-conditional calls then do nothing.
            var searchAppraisalDialog = _searchAppraisalDialog?.Dialog as SearchAppraisalDialog;
            switch (e.Tag)
            {
                case "ServiceAppraisalHistoryTag":
                    // A failed history request clears the list, so the next history dialog shows
                    // no entries.
                    _appraisals = new List<AppraisalSearchResult>();
                    DismissProgressDialog();
                    break;
                case "ServiceSearchAppraisalYearsTag":
                    searchAppraisalDialog?.LoadYears(new List<IDropDownItem>());
                    break;
                case "ServiceSearchAppraisalFamiliesTag":
                    searchAppraisalDialog?.LoadFamilies(new List<IDropDownItem>());
                    break;
                case "ServiceSearchAppraisalByMakeFamilyTag":
                    searchAppraisalDialog?.ShowAppraisalList(new List<AppraisalSearchResult>());
                    
                    DismissProgressDialog();
                    break;
                default:
                    break;
            }
            
            // Status-code handling needs a response message; timeouts and connection failures
            // arrive through their own events instead.
            if (e.ResponseMessage == null) return;

            switch (e.ResponseMessage.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    // Unauthorized signs the user out locally: it clears the current user and the
                    // stored token, user, expiry and refresh token.
                    AppInstance.SetCurrentUser(null);
                    AppStorage.Remove("StorageKeyAuthenticationKey");
                    AppStorage.Remove("StorageKeyUserJson");
                    AppStorage.Remove("StorageKeyExpiredTimeKey");
                    AppStorage.Remove("StorageKeyRefreshTokenKey");
                    // Every screen except the splash screen is replaced by Login as the new root.
                    if (this is SplashFragment == false)
                    {
                        Navigator.NavigateAsRoot(InitScreen(ScreenType.Login));
                    }

                    break;
                case HttpStatusCode.InternalServerError:
                    ShowErrorDialog(Share.Localization.StringResources.InternalServerError);

                    DismissProgressDialog();
                    break;
                case HttpStatusCode.RequestTimeout:
                    // An HTTP RequestTimeout is handled the same way as the client's own timeout
                    // event.
                    ShowTimeoutDialog();
                    DismissProgressDialog();
                    break;
            }
        }

        protected virtual void OnRequestTimedOut(object sender, ServiceResponseEventArgs<BaseResponseObject> serviceResponseEventArgs)
        {
            ShowTimeoutDialog();

            // The timeout dialog is deduplicated by tag, so repeated timeouts show a single
            // dialog.
            DismissProgressDialog();
        }

        protected virtual void OnNetworkConnectionFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            ShowErrorDialog("Please check your internet connection");

            DismissProgressDialog();
        }

        protected virtual void OnParseError(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // A parse error only stops the progress indicator; no message is shown.
            DismissProgressDialog();
        }

        public override void OnLowMemory()
        {
            // Forces a collection before telling the user that memory is low.
            GC.Collect();
            ShowErrorDialog("Low Memory");
        }

        public void ShowProgressDialog()
        {
            // A new non-cancelable dialog is built only when none exists or the cached one has
            // another tag; the user cannot close it by back press or an outside touch.
            if (_progressDialog == null || _progressDialog.DialogTag != "ProgressDialog")
            {
                _progressDialog =
                    AppDialogFragment.InitDialogFragment("ProgressDialog", "");
                _progressDialog.Cancelable = false;
                _progressDialog.CanceledOnTouchOutside = false;
            }

            try
            {
                // IsAdded prevents adding the same fragment twice. Any exception from Show is
                // swallowed, and then no progress dialog appears.
                if (!_progressDialog.IsAdded)
                {
                    _progressDialog.Show(ChildFragmentManager, "ProgressDialog");
                }
            }
            catch (Exception)
            {

            }
        }

        public void ShowTimeoutDialog()
        {
            // Shown only if a timeout dialog isn't already added under the same tag.
            if (!CheckVisibleDiaglog(_timeoutDialog, "TimeoutDialog"))
            {
                _timeoutDialog =
                    AppDialogFragment.InitDialogFragment("TimeoutDialog",
                        Share.Localization.StringResources.ConnectionOrServerError);
                _timeoutDialog.Show(ChildFragmentManager, "TimeoutDialog");
            }
        }

        public void DismissProgressDialog()
        {
            // Safe to call before any progress dialog exists, because of the null check.
            _progressDialog?.Dismiss();
        }

        public void ShowErrorDialog(string error)
        {
            // A new error dialog is created on every call with no tag check, so repeated errors
            // stack.
            var errorDialog = AppDialogFragment.InitDialogFragment("ErrorDialog", error);
            errorDialog?.Show(ChildFragmentManager, "ErrorDialog");
        }

        /// <summary>
        /// Returns true when an error was shown. The model's messages come first, joined by
        /// newlines, so ["Make required", "Year invalid"] shows as two lines; the description is
        /// shown only if there are none. False tells the caller nothing was shown.
        /// </summary>
        protected bool ShowErrorResponse(ErrorResponseObject errorResponse)
        {
            if (errorResponse == null) return false;
            var errorMessages = errorResponse.ErrorModel?.GetErrorMessages();
            if (errorMessages?.Count > 0)
            {
                DismissProgressDialog();
                var dialog = AppDialogFragment.InitDialogFragment("ErrorDialog",
                    string.Join(System.Environment.NewLine, errorMessages)
                );
                // Shown on the parent FragmentManager with an empty tag, unlike ShowErrorDialog,
                // which uses the child manager.
                dialog?.Show(FragmentManager, "");
                return true;
            }

            if (!string.IsNullOrEmpty(errorResponse.ErrorDescription))
            {
                DismissProgressDialog();
                var dialog = AppDialogFragment.InitDialogFragment("ErrorDialog",
                    errorResponse.ErrorDescription);
                dialog?.Show(FragmentManager, "");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when the host is not a MainActivity.
        /// </summary>
        protected void ReloadMenu()
        {
            (Activity as MainActivity)?.ReloadMenu();
        }

        /// <summary>
        /// Maps step numbers 1 to 9 to screens and pushes them with Navigate, not as root; any
        /// other number is ignored. For example, step 3 opens Condition2 and step 8 opens Review1.
        /// </summary>
        protected virtual void HandleOnStepChanged(object sender, ItemClickEventArgs<StepItem> e)
        {
            switch (e.Data.StepNumber)
            {
                case 1:
                    Navigator.Navigate(InitScreen(ScreenType.Main));
                    break;

                case 2:
                    //Condition
                    Navigator.Navigate(InitScreen(ScreenType.Condition1));
                    break;

                case 3:
                    //MECHANICAL CONDITION RATING & COSTING
                    Navigator.Navigate(InitScreen(ScreenType.Condition2));
                    break;

                case 4:
                    //OPTIONS
                    Navigator.Navigate(InitScreen(ScreenType.Inclusion)); //Navigate to options fragment
                    break;

                case 5:
                    //EQUIPMENT
                    Navigator.Navigate(InitScreen(ScreenType.EquipementOption));
                    break;

                case 6:
                    //IMAGES
                    Navigator.Navigate(InitScreen(ScreenType.Images));
                    break;

                case 7:
                    //MECHANICAL COST
                    Navigator.Navigate(InitScreen(ScreenType.MechanicalCost));
                    break;

                case 8:

                    //PREVIEW & SUBMIT
                    Navigator.Navigate(InitScreen(ScreenType.Review1));
                    break;

                case 9:
                    //Pricing
                    Navigator.Navigate(InitScreen(ScreenType.Pricing));
                    break;
            }
        }

        /// <summary>
        /// Only the positive button acts; any other button clears SelectedSubMenuItem, so a later
        /// routing call falls back to NavigateBack.
        /// </summary>
        public virtual async void OnClick(IDialogInterface dialog, int which)
        {
            if (which == (int)DialogButtonType.Positive)
            {
                if (dialog is AppraisalUpdateAlertDialog)
                {
                    // The update-alert check is a separate if, so the type checks below are still
                    // evaluated after it.
                    await HandleAfterSavingAppraisal();
                }

                if (dialog is SignOutConfirmDialog)
                {
                    _menuBusiness.LogOut();
                }
                else if (dialog is DiscardConfirmDialog)
                {
                    // The soft-lock removal is awaited before the shared appraisal is discarded
                    // and before navigating, so those steps wait for it.
                    await _menuBusiness.RemoveSoftLock();

                    AppraisalInstance.Instance.Discard();
                    DoRoutingAfterCompleteMenuAction();
                }
            }
            else
            {
                SelectedSubMenuItem = null;
            }
        }

        /// <summary>
        /// Routes by the submenu item recorded in ToolbarSubMenuClick. With none recorded it just
        /// goes back; BackToPrevious and any unlisted item return to the last root screen.
        /// </summary>
        protected void DoRoutingAfterCompleteMenuAction()
        {
            if (SelectedSubMenuItem == null)
            {
                Navigator.NavigateBack();
                return;
            }

            switch (SelectedSubMenuItem.Id)
            {
                case SubMenu.Reset:
                    // Reset pushes the Main screen (vehicle identification) rather than making it
                    // the root.
                    Navigator.Navigate(InitScreen(ScreenType.Main));
                    break;

                case SubMenu.MainMenu:
                    GoToMainPage();
                    break;

                case SubMenu.ChangePassword:
                    GoToChangePasswordPage();
                    break;

                case SubMenu.LogOut:
                    _menuBusiness.LogOut();
                    break;

                default:
                    BackToLastRootScreen();
                    break;
            }
        }

        protected void GoToChangePasswordPage()
        {
            // Does nothing when no user is signed in.
            var user = AppInstance.CurrentUser;

            if (user == null)
            {
                return;
            }

            // Supplier is checked first, so a user who is both supplier and admin goes the
            // supplier way. Only a pure admin (neither appraiser nor valuer) gets Settings;
            // everyone else gets Welcome, and in that case the change-password screen replaces the
            // stack as root.
            if (user.IsSupplier)
            {
                Navigator.Navigate(ChangePasswordFragment.InitFragment(ScreenType.Supplier));
            }
            else if (user.IsAdmin && !user.IsAppraiser && !user.IsValuer)
            {
                Navigator.Navigate(ChangePasswordFragment.InitFragment(ScreenType.Settings));
            }
            else
            {
                Navigator.NavigateAsRoot(ChangePasswordFragment.InitFragment(ScreenType.Welcome));
            }
        }

        protected void ShowDiscardConfirmDialog()
        {
            var fragment =
                AppDialogFragment.InitDialogFragment("DiscardConfirmDialog",
                    ChangesDiscardingConfirmationMessage);
            // Outside touches can't cancel it, so the user must pick a button and OnClick always
            // decides.
            fragment.SetOnButtonClickListener(this);
            fragment.CanceledOnTouchOutside = false;
            fragment.Show(ChildFragmentManager, "DiscardConfirmDialog");
        }

        protected void ShowResetConfirmDialog()
        {
            var fragment =
                AppDialogFragment.InitDialogFragment("DiscardConfirmDialog",
                    Share.Localization.StringResources.DialogMessageResetAppraisal);
            fragment.SetOnButtonClickListener(this);
            fragment.CanceledOnTouchOutside = false;
            fragment.Show(ChildFragmentManager, "DiscardConfirmDialog");
        }

        /// <summary>
        /// Subclasses can override this to change the text of the discard confirmation.
        /// </summary>
        protected virtual string ChangesDiscardingConfirmationMessage => Share.Localization.StringResources.DialogMessageDiscard;

        public string GetImageString(string imagePath)
        {
            return ImageUtil.ConvertUriToBase64(Context, imagePath);
        }

        protected bool CheckVisibleDiaglog(AppDialogFragment dialog, string nameTag)
        {
            // Returns false for a null dialog, because a null DialogTag never equals the literal
            // tags passed here.
            if (dialog?.DialogTag == nameTag && dialog.IsAdded)
            {
                return true;
            }
            return false;
        }

        protected void DisplayAppraisalUpdateResult(string responseMessage)
        {
            // A null or empty server message is replaced by the localized success text.
            var message = string.IsNullOrEmpty(responseMessage)
                ? Share.Localization.StringResources.DialogMessageUpdateAppraisalSuccess
                : responseMessage;
            
            var fragment =
                AppDialogFragment.InitDialogFragment("AppraisalUpdateAlertialog", message);
            // The positive button reaches OnClick, which then saves-and-routes through
            // HandleAfterSavingAppraisal.
            fragment.SetOnButtonClickListener(this);
            fragment.CanceledOnTouchOutside = false;
            fragment.Show(ChildFragmentManager, "AppraisalUpdateAlertialog");
        }

        private async Task HandleAfterSavingAppraisal()
        {
            // When the app flag is set, the saved appraisal is not fetched again and the user
            // returns to the root screen.
            if (AppInstance.ShouldNotReloadAfterSavingAppraisal)
            {
                BackToLastRootScreen();
            }
            else
            {
                await ReloadAppraisal();
            }
        }

        protected async Task ReloadAppraisal()
        {
            // The flag is cleared before fetching, so the next save reloads unless something sets
            // the flag again.
            AppInstance.ShouldNotReloadAfterSavingAppraisal = false;
            // Requires ExistingAppraisal on the shared appraisal to be non-null.
            await _menuBusiness.GetAppraisal(AppraisalInstance.Instance.ExistingAppraisal.AppraisalId);
        }

        protected void ShowDialogFragment(AppDialogFragment dialogFragment, String tag)
        {
            dialogFragment.SetOnButtonClickListener(this);
            // Unlike the other dialogs here, this one is shown on the parent FragmentManager and
            // gets this fragment as its target.
            dialogFragment.SetTargetFragment(this, 0);
            FragmentManager fragmentManager = null;
            fragmentManager = FragmentManager;
            dialogFragment.Show(fragmentManager, tag);
        }

        protected void ClearMemory()
        {
            // Forces a blocking collection of every generation.
            GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
        }
    }
}
