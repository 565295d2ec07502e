/*
 * Provides the shared behaviour of settings screens: it listens to the toolbar back button while
 * resumed, routes toolbar submenu choices, and puts an unsaved-changes prompt in front of
 * navigation. Back presses and the navigation submenu items go through
 * ConfirmSavingIfRequiredThenDoAction, which either runs the action at once or shows a
 * confirmation dialog. The dialog's button click comes back through the dialog OnClick override.
 * Subclasses supply Validate, SaveSettings and HasChanges; the defaults here accept everything and
 * save nothing.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using System;
using System.Threading.Tasks;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public abstract class BaseSettingsFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler
    {
        /// <summary>
        /// Created in InitializeFragment with this fragment passed in, and exposed read-only
        /// through ShareBusiness.
        /// </summary>
        protected SettingsShareBusiness ra;
        public SettingsShareBusiness ShareBusiness => ra;

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            ra = new SettingsShareBusiness(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Registered on resume and cleared on pause, so back-button clicks reach this fragment
            // only while it is in the foreground.
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btn_back:
                    OnBackPressed();
                    break;
            }
        }

        public void OnBackPressed()
        {
            // Back presses set it to null, while submenu clicks record their item, so
            // SelectedSubMenuItem reflects which action started the save prompt.
            this.SelectedSubMenuItem = null;
            ConfirmSavingIfRequiredThenDoAction(Navigator.NavigateBack);
        }

        protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            this.SelectedSubMenuItem = subMenuItem;
            switch (subMenuItem.Id)
            {
                case SubMenu.Save:
                    // Save calls SaveSettings directly and does not go through the unsaved-changes
                    // prompt.
                    await SaveSettings();
                    break;
                case SubMenu.GoToMainPage:
                    ConfirmSavingIfRequiredThenDoAction(GoToMainPage);
                    break;
                case SubMenu.GoToChangePasswordPage:
                    ConfirmSavingIfRequiredThenDoAction(GoToChangePasswordPage);
                    break;
                case SubMenu.LogOut:
                    ShowLogOutConfirmDialog();
                    break;
                default:
                    base.ToolbarSubMenuClick(subMenuItem);
                    break;
            }
        }

        protected virtual bool Validate()
        {
            return true;
        }

        protected virtual async Task SaveSettings()
        {
        }

        /// <summary>
        /// Chooses the success or failure message from isSuccess and shows it as an alert whose
        /// button clicks come back to this fragment.
        /// </summary>
        protected void ShowSettingDialog(bool isSuccess = true)
        {
            string message = isSuccess
                ? StringResources.DialogMessageSaveSettingSuccess
                : StringResources.DialogMessageSaveSettingFail;

            var confirmDialog = AppDialogFragment.InitDialogFragment("AlertDialog", message);
            confirmDialog.SetOnButtonClickListener(this);
            confirmDialog.Show(FragmentManager, "");
        }

        private void ConfirmSavingIfRequiredThenDoAction(Action action)
        {
            // When HasChanges is true the action is not run here; once the user answers the
            // dialog, DoRoutingAfterCompleteMenuAction takes over.
            if (HasChanges())
            {
                ShowSavingChangesConfirmationDialog();
                return;
            }

            action();
        }

        private void ShowSavingChangesConfirmationDialog()
        {
            var confirmDialog = AppDialogFragment.InitDialogFragment("SavingChangesConfirmDialog", StringResources.DialogMessageSavingChangesConfirm);
            confirmDialog.SetOnButtonClickListener(this);
            // Touches outside the dialog cannot dismiss it, so the user has to choose a button.
            confirmDialog.CanceledOnTouchOutside = false;
            confirmDialog.Show(ChildFragmentManager, "SavingChangesConfirmDialog");
        }

        public override async void OnClick(IDialogInterface dialog, int which)
        {
            if (dialog is SavingChangesConfirmDialog)
            {
                // Positive means save first, and a false Validate returns before any routing,
                // leaving the user on the screen. Any other button skips saving and routes
                // straight on.
                if (which == (int)DialogButtonType.Positive)
                {
                    if (!Validate())
                    {
                        return;
                    }

                    await SaveSettings();
                }

                DoRoutingAfterCompleteMenuAction();
            }
            else
            {
                base.OnClick(dialog, which);
            }
        }
    }
}
