/*
 * Runs the side menu: a vertical list of options under a header with the signed-in user's name,
 * email, dealer id and avatar. BindControls finds the views and applies the bold fonts, and
 * InitializeFragment attaches an adapter with an empty list. ReloadMenu fills the header from the
 * current user and swaps in a newly built option list, and does nothing when no user is signed in.
 * Taps reach MenuItemClicked only between OnResume and OnPause. There, each known option id
 * navigates to its screen, and the log-out entry, matched by its text, opens a confirmation
 * dialog.
 */
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using V7Widget = Android.Support.V7.Widget;
using FFImageLoading;
using FFImageLoading.Work;

namespace VehicleAppraisal.Android
{
    public class MenuFragment : BaseFragment
    {
        private AndroidRecyclerView _rvMenu;
        private MenuAdapter _adapter;
        private AndroidTextView _tvUsername;
        private AndroidTextView _tvEmail;
        private AndroidTextView _tvDealerId;
        private FFImageLoadingCircleView _ivAvatar;
        private SettingsShareBusiness _settingSB;

        protected override int FragmentLayoutResId { get { return Resource.Layout.menu_fragment; } }

        protected override void BindControls(View rootView)
        {
            _rvMenu = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvMenu);
            // ListVertical gives one option per row, unlike the grid on the landing screen.
            _rvMenu.LayoutType = RecyclerViewType.ListVertical;

            _tvUsername = rootView.FindViewById<AndroidTextView>(Resource.Id.tvUsername);
            _tvUsername.Typeface = FontUtil.LoadFont(Context, FontType.Bold);

            _tvEmail = rootView.FindViewById<AndroidTextView>(Resource.Id.tvEmail);

            _tvDealerId = rootView.FindViewById<AndroidTextView>(Resource.Id.tvDealerId);
            _tvDealerId.Typeface = FontUtil.LoadFont(Context, FontType.Bold);

            _ivAvatar = rootView.FindViewById<FFImageLoadingCircleView>(Resource.Id.ivImage);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            _settingSB = new SettingsShareBusiness(this);

            // The adapter starts empty, and ReloadMenu later replaces its data source with the
            // real menu.
            _adapter = new MenuAdapter(new List<ApplicationOption>(), Resource.Layout.item_menu);
            _rvMenu.SetAdapter(_adapter);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The handler is attached on resume and removed in OnPause, so a resumed menu never
            // holds two subscriptions.
            _adapter.ItemClicked += MenuItemClicked;
        }

        public override void OnPause()
        {
            base.OnPause();
            _adapter.ItemClicked -= MenuItemClicked;
        }

        /// <summary>
        /// Option ids are compared against constants from both ApplicationOptions and
        /// ApplicationOption. The first six routes match the landing grid, so the same option leads
        /// to the same screen from either place.
        /// </summary>
        private async void MenuItemClicked(object sender, ItemClickEventArgs<ApplicationOption> e)
        {
            switch (e.Data.OptionId)
            {
                case ApplicationOptions.Appraisal:
                    AppraisalInstance.Instance.Init();
                    Navigator.Navigate(InitScreen(ScreenType.RegVinRego), true);
                    break;

                case ApplicationOptions.SetUp:
                    Navigator.Navigate(InitScreen(ScreenType.Setup), true);
                    break;

                case ApplicationOptions.Registration:
                    Navigator.Navigate(InitScreen(ScreenType.RegSelection), true);
                    break;

                case ApplicationOptions.Inspection:
                    // The QuickGoOcrEnabled constant decides between the OCR screen and the
                    // inspection list, the same choice the landing grid makes.
                    Navigator.Navigate(InitScreen(ServiceConstants.QuickGoOcrEnabled == true ? ScreenType.QuickGoOCR : ScreenType.InspList), true);
                    break;

                case ApplicationOptions.Properties:
                    Navigator.Navigate(InitScreen(ScreenType.Properties), true);
                    break;

                case ApplicationOptions.Setting:
                    Navigator.Navigate(InitScreen(ScreenType.SettingsMain), true);
                    break;

                case ApplicationOption.OptionChangePassword:
                    // Change password is the one route that goes through GoToChangePasswordPage
                    // instead of navigating to a screen type directly.
                    GoToChangePasswordPage();
                    break;

                case ApplicationOption.OptionReportSchedule:
                    Navigator.Navigate(InitScreen(ScreenType.ScheduledReports), true);
                    break;

                case ApplicationOption.OptionNotificationSetup:
                    Navigator.Navigate(InitScreen(ScreenType.NotificationSetup), true);
                    break;

                case ApplicationOptions.HelpSyncring:
                    Navigator.Navigate(InitScreen(ScreenType.HelpSetup), true);
                    break;

                case ApplicationOptions.HelpAppraisal:
                    Navigator.Navigate(InitScreen(ScreenType.HelpAppraisal), true);
                    break;

                case ApplicationOptions.HelpInspection:
                    Navigator.Navigate(InitScreen(ScreenType.HelpInspection), true);
                    break;

                default:
                    // Log-out has no id case, so it is recognised by comparing its description
                    // with the localised log-out text; any other unmatched option does nothing.
                    if (e.Data.Description == StringResources.MenuLogOut)
                    {
                        AppDialogFragment dialog1 = AppDialogFragment.InitDialogFragment("SignOutConfirmDialog", StringResources.DialogMessageLogOut);
                        // This fragment receives the dialog's button clicks, and the same string
                        // is passed to InitDialogFragment and used as the fragment tag.
                        dialog1.SetOnButtonClickListener(this);
                        dialog1.Show(ChildFragmentManager, "SignOutConfirmDialog");
                    }
                    break;
            }
        }

        /// <summary>
        /// This method is used to reload the Menu when new user is updated to memory
        /// </summary>
        public async void ReloadMenu()
        {
            // The user is read from the app instance on every call, so the header always reflects
            // the user stored at that moment.
            User user = AndroidApp.Instance.CurrentUser;

            if (user != null) // User signed in
            {
                // For example, with an empty FullName and Username "jdoe", the header shows
                // "jdoe".
                _tvUsername.Text = string.IsNullOrEmpty(user.FullName) ? user.Username : user.FullName; // Display full name if possible
                _tvEmail.Text = user.Email;
                _tvDealerId.Text = AppStorage.GetValue("StorageKeyDealerId", "");
                // The previous drawable is cleared first, so an earlier user's avatar is not left
                // showing while the new image loads or when the placeholder is set.
                _ivAvatar.SetImageDrawable(null);

                if (string.IsNullOrEmpty(user.AvatarUrl))
                {
                    _ivAvatar.SetImageResource(Resource.Drawable.ic_avatar_holder);
                }
                else
                {
                    // The avatar downloads asynchronously. The same bundled placeholder shows
                    // while it loads and again if loading fails, and the image fades in when it
                    // arrives.
                    ImageService.Instance.LoadUrl(user.AvatarUrl)
                    .LoadingPlaceholder("img_avatar_place_holder.png", ImageSource.CompiledResource)
                    .ErrorPlaceholder("img_avatar_place_holder.png", ImageSource.CompiledResource)
                    .FadeAnimation(true)
                    .Into(_ivAvatar);
                }

                var menuList = await _menuBusiness.InitMenuList();

                List<ApplicationOption> mainOptions = menuList;
                // The data source is replaced with the new list instead of refilled, then the
                // whole list is redrawn.
                _adapter.DataSource = mainOptions;
                _adapter.NotifyDataSetChanged();
            }
        }
    }
}
