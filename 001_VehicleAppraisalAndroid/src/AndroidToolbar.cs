/*
 * Builds the app's top toolbar from an inflated layout and changes which of its buttons, avatar,
 * title and drop-down items appear for each screen type. ReloadToolbar is the entry point: it
 * rebuilds _subMenuList and sets control visibility, sometimes through the shared helpers
 * SetupStandardToolbarInAppraisalFlow and HideMainMenuItems. Tapping the sub-menu button turns the
 * current _subMenuList into a ListPopupWindow. A choice from that popup is mapped back by position
 * and sent to OnSubMenuSelected. Other buttons are wired from outside through
 * SetButtonClickListener, and the view handles only the sub-menu itself.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Per-screen state lives in the visibility of the child views and in _subMenuList, and
    /// ReloadToolbar overwrites it on each call. Anything a screen needs must be set again whenever
    /// the screen is shown.
    /// </summary>
    public class AndroidToolbar : FrameLayout, IToolbar
    {
        ImageButton _btnMenu;
        ImageButton _btnBack;
        ImageButton _btnExtraAction;
        ImageButton _btnSubMenu;
        FFImageLoadingCircleView _ivImage;
        TextView _tvTitle;
        /// <summary>
        /// Kept so that reInitSubMenu can give a replacement popup the same content width that
        /// InitializeToolbar computed.
        /// </summary>
        int _subMenuWidth;

        ListPopupWindow _subMenuPopup;
        /// <summary>
        /// The list the popup items come from and the list that selected positions are looked up
        /// in. Each ReloadToolbar branch clears it or refills it in display order.
        /// </summary>
        List<SubMenuItem> _subMenuList;
        /// <summary>
        /// Receives the whole SubMenuItem, so consumers switch on its SubMenu id and not on the
        /// localized title. If nothing is assigned, selections only close the popup.
        /// </summary>
        public Action<SubMenuItem> OnSubMenuSelected;

        INavigator Navigator { get; set; }

        /// <summary>
        /// Resolves storage through the hosting activity each time it is read. It yields null when
        /// the view's Context is not a MainActivity. The supplier screens read the dealer id
        /// through it.
        /// </summary>
        public IAppStorage AppStorage {
            get {
                var context = Context as MainActivity;
                return context?.AppStorage;
            }
        }

        /// <summary>
        /// All three standard view constructors run the same InitializeToolbar, so the toolbar is
        /// built the same way from code or from an XML layout.
        /// </summary>
        public AndroidToolbar(Context context) : base(context)
        {
            InitializeToolbar(context);
        }

        public AndroidToolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeToolbar(context);
        }

        public AndroidToolbar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitializeToolbar(context);
        }

        /// <summary>
        /// Inflates view_main_toolbar into this FrameLayout, then caches the child views by id. The
        /// popup is created here once, anchored to the sub-menu button. Each child lookup assumes
        /// the layout contains that id.
        /// </summary>
        protected virtual void InitializeToolbar(Context context)
        {
            Inflate(context, Resource.Layout.view_main_toolbar, this);
            _btnMenu = FindViewById<ImageButton>(Resource.Id.button_bars);
            _btnSubMenu = FindViewById<ImageButton>(Resource.Id.btn_sub_menu);
            _btnBack = FindViewById<ImageButton>(Resource.Id.btn_back);
            _btnExtraAction = FindViewById<ImageButton>(Resource.Id.btn_extra_action);
            _ivImage = FindViewById<FFImageLoadingCircleView>(Resource.Id.iv_image);
            _tvTitle = FindViewById<TextView>(Resource.Id.tv_title);
            // The title font comes from FontUtil with the selector 3, as given.
            _tvTitle.Typeface = FontUtil.LoadFont(context, 3);

            var pixelConverter = new PixelConverter(context);
            // The popup content width is whatever PixelConverter.FromDp returns for 200, so it
            // follows screen density and not raw pixels.
            int dim = pixelConverter.FromDp(200);
            _subMenuWidth = dim;

            _subMenuList = new List<SubMenuItem>();
            _subMenuPopup = new ListPopupWindow(context);
            // Anchoring to the sub-menu button makes the list open from that button.
            _subMenuPopup.AnchorView = _btnSubMenu;
            _subMenuPopup.SetContentWidth(dim);
            // A modal popup takes touch input until it is dismissed.
            _subMenuPopup.Modal = true;
            // Removing a handler before adding it keeps exactly one subscription, even if this
            // setup runs more than once on the same objects.
            _subMenuPopup.ItemClick -= SubMenuItemClick;
            _subMenuPopup.ItemClick += SubMenuItemClick;
            _btnSubMenu.Click -= SubMenuClick;
            _btnSubMenu.Click += SubMenuClick;
        }

        /// <summary>
        /// Opens the drop-down only when there is at least one item, so screens with an empty list
        /// do nothing on a tap. A new adapter is built on each open, so the popup always shows the
        /// items from the latest ReloadToolbar.
        /// </summary>
        void SubMenuClick(object sender, EventArgs e)
        {
            if (_subMenuList != null && _subMenuList.Count > 0)
            {
                // Only the display titles go into the adapter. The item ids stay in _subMenuList
                // and are matched back by position in SubMenuItemClick.
                var values = new List<string>();
                foreach (var submenu in _subMenuList)
                {
                    values.Add(submenu.GetDropDownTitle());
                }
                var adapter = new ArrayAdapter<string>(Context, Resource.Layout.view_main_submenu_item, Resource.Id.tv_value, values);
                // Recreates a bare popup if the field was cleared. A popup made here has no
                // anchor, width or item handler until reInitSubMenu runs.
                if (_subMenuPopup == null)
                {
                    _subMenuPopup = new ListPopupWindow(Context);
                }
                try
                {
                    _subMenuPopup.SetAdapter(adapter);
                }
                catch (Exception)//save list popup reference bug
                {
                    // If SetAdapter throws, a fully configured new popup replaces the old one and
                    // gets the adapter, so the Show call below acts on the replacement.
                    reInitSubMenu(adapter);
                }
                _subMenuPopup.Show();
            }
        }

        /// <summary>
        /// Rebuilds the popup with the same anchor, the stored width, modality and item handler as
        /// InitializeToolbar. It re-runs the remove-then-add on the button, so the button still has
        /// a single Click subscription.
        /// </summary>
        private void reInitSubMenu(ArrayAdapter<string> adapter) 
        {
            _subMenuPopup = new ListPopupWindow(Context);
            // Looked up by id again. This is the same button cached in _btnSubMenu.
            _subMenuPopup.AnchorView = FindViewById<ImageButton>(Resource.Id.btn_sub_menu);
            _subMenuPopup.SetContentWidth(_subMenuWidth);
            _subMenuPopup.Modal = true;
            _subMenuPopup.SetAdapter(adapter);
            _subMenuPopup.ItemClick -= SubMenuItemClick;
            _subMenuPopup.ItemClick += SubMenuItemClick;
            _btnSubMenu.Click -= SubMenuClick;
            _btnSubMenu.Click += SubMenuClick;
        }

        /// <summary>
        /// Maps the tapped row back to its SubMenuItem by index. This works because the adapter
        /// rows were built in the same order as _subMenuList.
        /// </summary>
        void SubMenuItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The popup is dismissed before the callback runs, so a handler that navigates or
            // opens a dialog does not leave the list showing.
            _subMenuPopup.Dismiss();
            // Positions index the current _subMenuList, not the title snapshot held by the
            // adapter. The count check skips a tap whose row no longer exists. For example, with 4
            // items, position 3 is delivered and position 4 is ignored.
            if (OnSubMenuSelected != null && _subMenuList.Count > e.Position)
            {
                OnSubMenuSelected?.Invoke(_subMenuList[e.Position]);
            }
        }

        public void Show()
        {
            Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Gone rather than Invisible, so the hidden toolbar also gives up its layout space.
        /// </summary>
        public void Hide()
        {
            Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Resets the extra-action button first, then one branch sets the controls and items for
        /// the screen. Controls a branch does not touch keep the state left by the previous screen.
        /// isValuer is read only by the Appraisals branch.
        /// </summary>
        public void ReloadToolbar(ScreenType screen, bool isValuer = false)
        {
            // Only the PdfReport branch turns this back on, so every other screen hides the extra
            // action.
            _btnExtraAction.Visibility = ViewStates.Gone;
            switch (screen)
            {
                case ScreenType.Landing:
                case ScreenType.Main:
                    _btnMenu.Visibility = ViewStates.Visible;
                    _btnBack.Visibility = ViewStates.Gone;
                    _ivImage.Visibility = ViewStates.Visible;
                    _btnSubMenu.Visibility = ViewStates.Gone;
                    _subMenuList.Clear();
                    // Assumes a signed-in user is present.
                    var currentUser = AndroidApp.Instance.CurrentUser;
                    // Uses the full name when it is not null. Otherwise it falls back to the
                    // username.
                    _tvTitle.Text = currentUser.FullName ?? currentUser.Username;
                    // Clears the old drawable first, so a previous avatar does not stay visible
                    // while the new one loads.
                    _ivImage.SetImageDrawable(null);
                    if (string.IsNullOrEmpty(currentUser.AvatarUrl))
                    {
                        _ivImage.SetImageResource(Resource.Drawable.img_avatar_place_holder);
                    }
                    else
                    {
                        // FFImageLoading shows the bundled placeholder while loading and again if
                        // the download fails, then fades the loaded image in.
                        ImageService.Instance.LoadUrl(currentUser.AvatarUrl).LoadingPlaceholder("img_avatar_place_holder.png", FFImageLoading.Work.ImageSource.CompiledResource).ErrorPlaceholder("img_avatar_place_holder.png", FFImageLoading.Work.ImageSource.CompiledResource).FadeAnimation(true, null).Into(_ivImage);
                    }
                    break;
                case ScreenType.Identification:
                case ScreenType.BodyCondition:
                case ScreenType.MacSolutions:
                case ScreenType.History:
                case ScreenType.Offer:
                    // Only Identification passes true, which adds the history and search items.
                    // The other four flow screens get the shared set.
                    SetupStandardToolbarInAppraisalFlow(screen == ScreenType.Identification);
                    _tvTitle.Text = StringResources.TitleNewAppraisal;
                    break;
                case ScreenType.HistoryDetail:
                    // Everything is hidden and the list is empty, so only the title shows.
                    HideMainMenuItems();
                    _tvTitle.Text = StringResources.TitleNewAppraisal;
                    break;

                case ScreenType.Images:
                    SetupStandardToolbarInAppraisalFlow();
                    _tvTitle.Text = StringResources.TitleImages;
                    break;

                case ScreenType.MachanicalCost:
                    SetupStandardToolbarInAppraisalFlow();
                    _tvTitle.Text = StringResources.TitleMechanicalCost;
                    break;

                case ScreenType.Appraisals:
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.Reset, StringResources.MenuReset),
                                          new SubMenuItem(SubMenu.Close, StringResources.MenuCloseAppraisal),
                                          new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));

                    // An appraisal that is new in the app gets no Save, Print or detail print, and a
                    // locked one gets Print and detail print but no Save, as on the flow screens.
                    if (!AppraisalInstance.Instance.IsNewInApp)
                    {
                        // Worked example: a saved appraisal that is not new, with isValuer true
                        // and not locked, gives Save, Print, Detail print, Reset, Close, Change
                        // password, Log out. When it is locked, RemoveAt(0) drops Save, and the
                        // list starts with Print.
                        _subMenuList.Insert(0, new SubMenuItem(SubMenu.Save, StringResources.MenuSave));
                        _subMenuList.Insert(1, new SubMenuItem(SubMenu.Print, StringResources.Print));

                        if (isValuer)
                            _subMenuList.Insert(2, new SubMenuItem(SubMenu.PrintDetail, StringResources.DetailPrint));
                        if (AppraisalInstance.Instance.IsLocked)
                            _subMenuList.RemoveAt(0);
                    }

                    _tvTitle.Text = StringResources.TitleReview;
                    break;

                case ScreenType.Price:
                    SetupStandardToolbarInAppraisalFlow();
                    _tvTitle.Text = StringResources.TitlePrice;
                    break;

                case ScreenType.DECard:

                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Gone;
                    _subMenuList.Clear();
                    _tvTitle.Text = StringResources.TitleQuickGo;
                    break;

                case ScreenType.Login:
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Gone;
                    _ivImage.Visibility = ViewStates.Visible;
                    _btnSubMenu.Visibility = ViewStates.Gone;
                    _subMenuList.Clear();
                    // Shows the username or an empty title. The avatar view is made visible but is
                    // not reloaded here.
                    _tvTitle.Text = AndroidApp.Instance.CurrentUser.Username ?? string.Empty;
                    break;

                case ScreenType.AppraiserProcessed:
                case ScreenType.AppraiserProcessing:
                case ScreenType.AppraiserCompleted:
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain),
                                          new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));

                    _tvTitle.Text = StringResources.TitleRetrieve;
                    break;
                case ScreenType.Setting:
                    _btnMenu.Visibility = ViewStates.Gone;
                    // Only appraisers, valuers or salespeople get a back button and, below, the
                    // BackToMain item. Other roles have no way back from this screen in the
                    // toolbar.
                    _btnBack.Visibility = (AndroidApp.Instance.CurrentUser.IsAppraiser || AndroidApp.Instance.CurrentUser.IsValuer || AndroidApp.Instance.CurrentUser.IsSalesperson) ? ViewStates.Visible : ViewStates.Gone;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    if (AndroidApp.Instance.CurrentUser.IsAppraiser || AndroidApp.Instance.CurrentUser.IsValuer || AndroidApp.Instance.CurrentUser.IsSalesperson)
                    {
                        _subMenuList.Insert(0, new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain));
                    }
                    _tvTitle.Text = StringResources.TitleSettings;
                    break;

                // The settings pages (BaseSettingsFragment) save through the Save item.
                case ScreenType.Settings:
                case ScreenType.SettingsGeneral:
                case ScreenType.SettingsImageOptions:
                case ScreenType.SettingsInclusions:
                case ScreenType.SettingsOption:
                case ScreenType.SettingPricingGuide:
                case ScreenType.SettingsLockManager:
                case ScreenType.SettingDamageCostValue:
                case ScreenType.SupplierConfig:
                case ScreenType.SettingSupplierDetails:
                case ScreenType.UserConfig:
                case ScreenType.UserConfigDetail:
                case ScreenType.NotificationSetup:
                    // HideMainMenuItems clears the list and hides every control, then the sub-menu
                    // button is shown again. These pages therefore have no back or menu button,
                    // only the drop-down.
                    HideMainMenuItems();
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    // These pages use the GoToMainPage id, not BackToMain, so handlers must treat
                    // the two ids separately.
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.Save, StringResources.MenuSave),
                                          new SubMenuItem(SubMenu.GoToMainPage, StringResources.MenuBackToMain),
                                          new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    _tvTitle.Text = StringResources.TitleSettings;
                    break;

                case ScreenType.SetSecretCode:
                case ScreenType.ValuerProcessing:
                case ScreenType.ValuerPending:
                case ScreenType.ValuerApproved:
                case ScreenType.ValuerCancelled:
                case ScreenType.ValuerSetting:
                case ScreenType.ChangeSecretCode:
                case ScreenType.UserProfile:
                    // This branch and the next leave the avatar view as the previous screen set
                    // it.
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    // Salespeople are not included here, unlike the Setting branch, so they get no
                    // BackToMain item on these screens.
                    if (AndroidApp.Instance.CurrentUser.IsAppraiser || AndroidApp.Instance.CurrentUser.IsValuer)
                    {
                        _subMenuList.Insert(0, new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain));
                    }
                    _tvTitle.Text = StringResources.TitleSettings;
                    break;

                case ScreenType.ValuerApproval:
                case ScreenType.ValuerChecklocation:
                case ScreenType.ValuerEvaluation:
                case ScreenType.ValuerApprovalDetail:
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    if (AndroidApp.Instance.CurrentUser.IsAppraiser || AndroidApp.Instance.CurrentUser.IsValuer)
                    {
                        _subMenuList.Insert(0, new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain));
                    }
                    _tvTitle.Text = StringResources.TitleSettings;
                    break;

                case ScreenType.Insights:
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain),
                                          new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));

                    _tvTitle.Text = StringResources.TitleInsights;
                    break;

                case ScreenType.SupplierListing:
                    _btnMenu.Visibility = ViewStates.Gone;
                    // Only valuers get the back button and the BackToMain entry on the supplier
                    // list.
                    _btnBack.Visibility = AndroidApp.Instance.CurrentUser.IsValuer ? ViewStates.Visible : ViewStates.Gone;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    // The first item shows the stored dealer id after the dealer-id hint. It shows
                    // an empty value when the key is missing, because the default passed is "".
                    _subMenuList.Add(new SubMenuItem(SubMenu.Dealerid, $"{StringResources.HintDealerId}: {AppStorage.GetValue("StorageKeyDealerId", "")}"));
                    if (AndroidApp.Instance.CurrentUser.IsValuer)
                    {
                        _subMenuList.Add(new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain));
                    }
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    _tvTitle.Text = StringResources.TitleSupplierView;
                    break;

                case ScreenType.SupplierDetail:
                    _btnMenu.Visibility = ViewStates.Gone;
                    _btnBack.Visibility = ViewStates.Visible;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    // Same items as SupplierListing, but the back button is always shown on the
                    // detail screen.
                    _subMenuList.Add(new SubMenuItem(SubMenu.Dealerid, $"{StringResources.HintDealerId}: {AppStorage.GetValue("StorageKeyDealerId", "")}"));
                    if (AndroidApp.Instance.CurrentUser.IsValuer)
                    {
                        _subMenuList.Add(new SubMenuItem(SubMenu.BackToMain, StringResources.MenuBackToMain));
                    }
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    _tvTitle.Text = StringResources.TitleSupplierView;
                    break;

                case ScreenType.SupplierMain:
                    // Supplier main shows the title alone, with every button and item hidden.
                    HideMainMenuItems();
                    _tvTitle.Text = StringResources.TitleSupplierView;
                    break;

                case ScreenType.ValuerSettingApprove:
                case ScreenType.ChangeValuerPending:
                    HideMainMenuItems();
                    _tvTitle.Text = StringResources.TitleSettings;
                    break;

                case ScreenType.PdfReport:
                    _btnBack.Visibility = ViewStates.Visible;
                    _btnMenu.Visibility = ViewStates.Gone;
                    _ivImage.Visibility = ViewStates.Gone;
                    // This is the only branch that shows the extra-action button.
                    _btnExtraAction.Visibility = ViewStates.Visible;
                    _btnSubMenu.Visibility = ViewStates.Visible;
                    _subMenuList.Clear();
                    _subMenuList.AddRange(new SubMenuItem(SubMenu.SendEmail, StringResources.MenuSendEmail),
                                          new SubMenuItem(SubMenu.Close, StringResources.MenuCloseAppraisal),
                                          new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));
                    _tvTitle.Text = StringResources.PdfReport;
                    break;
                case ScreenType.CarHistory:
                case ScreenType.ReportSchedule:
                case ScreenType.ReportScheduleDetails:
                    _btnBack.Visibility = ViewStates.Visible;
                    _btnMenu.Visibility = ViewStates.Gone;
                    _ivImage.Visibility = ViewStates.Gone;
                    _btnSubMenu.Visibility = ViewStates.Gone;
                    _subMenuList.Clear();
                    // All three screens show the ReportSchedule text in upper case, car history
                    // included.
                    _tvTitle.Text = StringResources.ReportSchedule.ToUpper();
                    break;
                default:
                    // Unlisted screen types get a bare toolbar with an empty title rather than
                    // keeping the previous screen's items.
                    HideMainMenuItems();
                    _tvTitle.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Shared layout for appraisal steps: back button and sub-menu shown, menu and avatar
        /// hidden. Items are rebuilt from an empty list in a fixed order.
        /// </summary>
        void SetupStandardToolbarInAppraisalFlow(bool isVehicleIdentificationScreen = false)
        {
            _btnMenu.Visibility = ViewStates.Gone;
            _btnBack.Visibility = ViewStates.Visible;
            _ivImage.Visibility = ViewStates.Gone;
            _btnSubMenu.Visibility = ViewStates.Visible;
            _subMenuList.Clear();
            // The car report item needs all three checks: the Identification screen, the app-wide
            // PPSR integration flag and the user's own permission.
            if (isVehicleIdentificationScreen && AndroidApp.Instance.PPSRIntegration && AndroidApp.Instance.CurrentUser.AllowPpsrSearch)
            {
                _subMenuList.Add(new SubMenuItem(SubMenu.CarReportHistory, StringResources.CarReportHistory));
            }
            // The vehicle step offers the history of the rego typed there and the make/family search.
            if (isVehicleIdentificationScreen)
            {
                _subMenuList.Add(new SubMenuItem(SubMenu.AppraisalHistory, StringResources.MenuAppraisalHistory));
                _subMenuList.Add(new SubMenuItem(SubMenu.Search, StringResources.DiaLogSearchAppraisal));
            }

            // Every flow screen ends with these four items after any screen-specific ones.
            _subMenuList.AddRange(new SubMenuItem(SubMenu.Reset, StringResources.MenuReset),
                                  new SubMenuItem(SubMenu.Close, StringResources.MenuCloseAppraisal),
                                  new SubMenuItem(SubMenu.ChangePassword, StringResources.MenuChangePassword),
                                  new SubMenuItem(SubMenu.Logout, StringResources.MenuLogOut));

            // Save goes to the top only for an appraisal that is neither new nor locked. Worked
            // example: Identification with PPSR allowed gives Save, Car report history, Appraisal
            // history, Search, Reset, Close, Change password, Log out.
            if (!AppraisalInstance.Instance.IsNewInApp && !AppraisalInstance.Instance.IsLocked)
            {
                _subMenuList.Insert(0, new SubMenuItem(SubMenu.Save, StringResources.MenuSave));
            }
        }

        /// <summary>
        /// Leaves a blank bar with an empty list, so SubMenuClick does nothing until a caller adds
        /// items and shows the sub-menu button again.
        /// </summary>
        void HideMainMenuItems()
        {
            _btnMenu.Visibility = ViewStates.Gone;
            _btnBack.Visibility = ViewStates.Gone;
            _ivImage.Visibility = ViewStates.Gone;
            _btnSubMenu.Visibility = ViewStates.Gone;
            _subMenuList.Clear();
        }

        public void SetButtonClickListener(int buttonId, View.IOnClickListener listener)
        {
            // Searches the whole toolbar hierarchy for the id, so any child view can be wired. An
            // id not found here is ignored without error, and the new listener takes the place of
            // the old one.
            var btn = FindViewById(buttonId);
            if (btn != null)
            {
                btn.SetOnClickListener(listener);
            }
        }
    }


}
