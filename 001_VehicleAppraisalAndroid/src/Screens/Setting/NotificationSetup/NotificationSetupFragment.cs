/*
 * Settings screen where the current user turns notifications about appraisers, valuers and
 * suppliers on or off and picks which people in each group to hear about. BindControls looks up
 * three parallel sets of views. InitializeFragment then gives each list its own UserAdapter, shows
 * only the sections the user's role allows, and asks NotificationSetupShareBusiness for the user
 * lists. OnResponseSuccess sorts responses by tag, merges fetched users with the user's saved
 * choices and loads them into the adapters. Switches and row taps only change view state and
 * IsSelected flags; HasChanges compares these against AppInstance.CurrentUser, SaveSettings sends
 * them, and save responses copy the saved state back onto CurrentUser.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.ShareBusiness;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Screens.Setting.NotificationSetup
{
    /// <summary>
    /// Each of the three groups is handled by a matching set of fields and methods that differ only
    /// in which adapter, views and CurrentUser lists they touch.
    /// </summary>
    public class NotificationSetupFragment : BaseSettingsFragment
    {
        /// <summary>
        /// Created in InitializeFragment and used for every list request, for merging saved
        /// selections and for saving.
        /// </summary>
        NotificationSetupShareBusiness _notificationSetupSB;

        #region Outlets:
        //Appraiser:
        Switch _switchAppraiserNotification;
        /// <summary>
        /// Laid out as a grid on tablets and as a vertical list otherwise (see BindControls).
        /// </summary>
        AndroidRecyclerView _rvAppraisers;
        /// <summary>
        /// Hidden whenever the list is shown, and made visible again only when a fetch returns no
        /// usable users.
        /// </summary>
        AndroidTextView _lblEmptyAppraiser;
        /// <summary>
        /// Whole appraiser section, hidden when the user's role or notification permission rules it
        /// out.
        /// </summary>
        View _layoutAppraiserNotification;
        /// <summary>
        /// Its DataSource is where the appraiser selections live: SaveSettings and HasChanges read
        /// IsSelected from these User objects.
        /// </summary>
        UserAdapter _appraiserAdapter;
        /// <summary>
        /// Inner container for the list, shown or hidden by the appraiser switch.
        /// </summary>
        FrameLayout _layoutAppraiser;

        //Valuer:
        Switch _switchValuerNotification;
        /// <summary>
        /// Valuer counterparts of the appraiser outlets above, with the same roles.
        /// </summary>
        AndroidRecyclerView _rvValuers;
        AndroidTextView _lblEmptyValuer;
        View _layoutValuerNotification;
        UserAdapter _valuerAdapter;
        FrameLayout _layoutValuer;

        //Supplier:
        Switch _switchSupplierNotification;
        /// <summary>
        /// Supplier counterparts of the appraiser outlets above, with the same roles.
        /// </summary>
        AndroidRecyclerView _rvSuppliers;
        AndroidTextView _lblEmptySupplier;
        View _layoutSupplierNotification;
        UserAdapter _supplierAdapter;
        FrameLayout _layoutSupplier;

        #endregion

        protected override int FragmentLayoutResId => Resource.Layout.Fragment_Notification_Setup;

        /// <summary>
        /// Resolves every outlet from the inflated root view. InitializeFragment, OnResume and the
        /// handlers all use these fields without null checks, so each ID must exist in the layout.
        /// </summary>
        protected override void BindControls(View rootView)
        {
            //Appraiser
            _switchAppraiserNotification = (Switch)rootView.FindViewById(Resource.Id.switchAppraiserNotification);
            _rvAppraisers = (AndroidRecyclerView)rootView.FindViewById(Resource.Id.rvAppraisers);
            // On tablets the list becomes a two-column grid; on phones it stays a single vertical
            // list. The same check is repeated for the other two lists.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvAppraisers.SpanCount = 2;
                _rvAppraisers.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvAppraisers.LayoutType = RecyclerViewType.ListVertical;
            }
            _lblEmptyAppraiser = (AndroidTextView)rootView.FindViewById(Resource.Id.lblEmptyAppraiser);
            // Empty-state text comes from localized string resources, not from the layout.
            _lblEmptyAppraiser.Text = StringResources.LabelEmptyAppraiser;
            _layoutAppraiserNotification = rootView.FindViewById(Resource.Id.layoutAppraiserNotification);
            _layoutAppraiser = (FrameLayout)rootView.FindViewById(Resource.Id.layoutAppraiser);

            //Valuer
            _switchValuerNotification = (Switch)rootView.FindViewById(Resource.Id.switchValuerNotification);
            _rvValuers = (AndroidRecyclerView)rootView.FindViewById(Resource.Id.rvValuers);
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvValuers.SpanCount = 2;
                _rvValuers.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvValuers.LayoutType = RecyclerViewType.ListVertical;
            }
            _lblEmptyValuer = (AndroidTextView)rootView.FindViewById(Resource.Id.lblEmptyValuer);
            _lblEmptyValuer.Text = StringResources.LabelEmptyValuer;
            _layoutValuerNotification = rootView.FindViewById(Resource.Id.layoutValuerNotification);
            _layoutValuer = (FrameLayout)rootView.FindViewById(Resource.Id.layoutValuer);

            //Supplier
            _switchSupplierNotification = (Switch)rootView.FindViewById(Resource.Id.switchSupplierNotification);
            _rvSuppliers = (AndroidRecyclerView)rootView.FindViewById(Resource.Id.rvSuppliers);
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvSuppliers.SpanCount = 2;
                _rvSuppliers.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvSuppliers.LayoutType = RecyclerViewType.ListVertical;
            }
            _lblEmptySupplier = (AndroidTextView)rootView.FindViewById(Resource.Id.lblEmptySupplier);
            _lblEmptySupplier.Text = StringResources.LabelEmptySupplier;
            _layoutSupplierNotification = rootView.FindViewById(Resource.Id.layoutSupplierNotification);
            _layoutSupplier = (FrameLayout)rootView.FindViewById(Resource.Id.layoutSupplier);
        }

        /// <summary>
        /// Runs as async void, so the base class cannot await it, and the awaits inside run one
        /// after another. Sections depend on role: salespeople, appraisers and valuers get the
        /// appraiser section; appraisers and valuers get the valuer section; only valuers get
        /// suppliers. For example, a salesperson sees only the appraiser section, while a valuer
        /// sees all three.
        /// </summary>
        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.NotificationSetup, false);
            _notificationSetupSB = new NotificationSetupShareBusiness(this);

            //Appraiser:
            _appraiserAdapter = new UserAdapter(new List<User>(), Resource.Layout.Cell_Appraiser_Settings, true);
            _rvAppraisers.SetAdapter(_appraiserAdapter);

            //Valuer:
            _valuerAdapter = new UserAdapter(new List<User>(), Resource.Layout.Cell_Appraiser_Settings, true);
            _rvValuers.SetAdapter(_valuerAdapter);

            //Supplier:
            _supplierAdapter = new UserAdapter(new List<User>(), Resource.Layout.Cell_Appraiser_Settings, true);
            _rvSuppliers.SetAdapter(_supplierAdapter);


            // When the user has notifications disallowed, all three sections are hidden and a
            // warning dialog is shown instead.
            if (AppInstance.CurrentUser.AllowNotification)
            {
                if (AppInstance.CurrentUser.IsSalesperson || AppInstance.CurrentUser.IsAppraiser || AppInstance.CurrentUser.IsValuer)
                {
                    _layoutAppraiserNotification.Visibility = ViewStates.Visible;
                    _switchAppraiserNotification.Checked = AppInstance.CurrentUser.NotifyAppraiser;
                    // Sets up the list's visibility from the saved flag. If the switch is on and
                    // the adapter is still empty, this call already issues a request.
                    await DisplayAppraiserList(_switchAppraiserNotification.Checked);
                    // The list is requested whatever the switch state, so the adapter can be
                    // filled before the user turns the switch on.
                    await _notificationSetupSB.RequestAppraisers();
                }
                else
                {
                    _layoutAppraiserNotification.Visibility = ViewStates.Gone;
                }

                if (AppInstance.CurrentUser.IsAppraiser || AppInstance.CurrentUser.IsValuer)
                {
                    _layoutValuerNotification.Visibility = ViewStates.Visible;
                    _switchValuerNotification.Checked = AppInstance.CurrentUser.NotifyValuer;
                    await DisplayValuerList(_switchValuerNotification.Checked);
                    await _notificationSetupSB.RequestValuers();
                }
                else
                {
                    _layoutValuerNotification.Visibility = ViewStates.Gone;
                }

                if (AppInstance.CurrentUser.IsValuer)
                {
                    _layoutSupplierNotification.Visibility = ViewStates.Visible;
                    _switchSupplierNotification.Checked = AppInstance.CurrentUser.NotifySupplier;
                    await DisplaySupplierList(_switchSupplierNotification.Checked);
                    await _notificationSetupSB.RequestSuppliers();
                }
                else
                {
                    _layoutSupplierNotification.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                _layoutAppraiserNotification.Visibility = ViewStates.Gone;
                _layoutValuerNotification.Visibility = ViewStates.Gone;
                _layoutSupplierNotification.Visibility = ViewStates.Gone;

                //Show local popup:
                AppDialogFragment appDialog = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.AllowNotificationWarning);
                // Shown with an empty fragment tag.
                appDialog.Show(FragmentManager, "");
            }
        }

        /// <summary>
        /// Sends the usernames of selected rows in all three adapters, including sections that are
        /// hidden, together with the three switch states, in a single call. CurrentUser is not
        /// changed here; the save-response cases in OnResponseSuccess do that.
        /// </summary>
        protected override async Task SaveSettings()
        {
            var appraisers = _appraiserAdapter.DataSource.Where(n => n.IsSelected).Select(n => n.Username).ToList();
            var valuers = _valuerAdapter.DataSource.Where(n => n.IsSelected).Select(n => n.Username).ToList();
            var suppliers = _supplierAdapter.DataSource.Where(n => n.IsSelected).Select(n => n.Username).ToList();

            Share.DomainModel.Settings.AllowUserNotification allowNotification = new Share.DomainModel.Settings.AllowUserNotification
            {
                NotifyAppraiser = _switchAppraiserNotification.Checked,
                NotifyValuer = _switchValuerNotification.Checked,
                NotifySupplier = _switchSupplierNotification.Checked
            };

            await _notificationSetupSB.SaveUserNotificationSettings(appraisers, valuers, suppliers, allowNotification);
        }

        #region Listeners + Events:
        /// <summary>
        /// Attaches the listeners each time the fragment resumes. OnCheckChanged is a plain
        /// assignment, so it replaces any earlier callback rather than adding to it.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            //Appraiser:
            _switchAppraiserNotification.CheckedChange += NotificationAppraiserCheckedChange;
            _appraiserAdapter.ItemClicked += AppraiserClicked;
            _appraiserAdapter.OnCheckChanged = OnAppraiserCheckChanged;

            //Valuer:
            _switchValuerNotification.CheckedChange += NotificationValuerCheckedChange;
            _valuerAdapter.ItemClicked += ValuerClicked;
            _valuerAdapter.OnCheckChanged = OnValuerCheckChanged;

            //Supplier:
            _switchSupplierNotification.CheckedChange += NotificationSupplierCheckedChange;
            _supplierAdapter.ItemClicked += SupplierClicked;
            _supplierAdapter.OnCheckChanged = OnSupplierCheckChanged;
        }

        /// <summary>
        /// Removes the += event handlers so they stay attached only once across pause/resume
        /// cycles. The OnCheckChanged callbacks are left in place.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            //Appraiser:
            _switchAppraiserNotification.CheckedChange -= NotificationAppraiserCheckedChange;
            _appraiserAdapter.ItemClicked -= AppraiserClicked;

            //Valuer:
            _switchValuerNotification.CheckedChange -= NotificationValuerCheckedChange;
            _valuerAdapter.ItemClicked -= ValuerClicked;

            //Supplier:
            _switchSupplierNotification.CheckedChange -= NotificationSupplierCheckedChange;
            _supplierAdapter.ItemClicked -= SupplierClicked;
        }

        #region Appraisers Methods:

        /// <summary>
        /// A row tap gives both the user and the adapter position, so no lookup is needed.
        /// </summary>
        void AppraiserClicked(object sender, ItemClickEventArgs<User> e)
        {
            UpdateAppraiserNotification(e.Data, e.Position);
        }

        /// <summary>
        /// The checkbox callback only passes the User, so the row position is found with IndexOf.
        /// IndexOf returns -1 if the user is not in DataSource.
        /// </summary>
        void OnAppraiserCheckChanged(User user)
        {
            var position = _appraiserAdapter.DataSource.IndexOf(user);
            UpdateAppraiserNotification(user, position);
        }

        /// <summary>
        /// Flips the row's selection and redraws that single row. A null user skips the flip, but
        /// the row at that position is still redrawn.
        /// </summary>
        void UpdateAppraiserNotification(User appraiser, int position)
        {
            if (appraiser != null)
            {
                appraiser.IsSelected = !appraiser.IsSelected;
            }

            _appraiserAdapter.NotifyItemChanged(position);
        }

        /// <summary>
        /// async void because it is an event handler; it forwards the new switch state.
        /// </summary>
        async void NotificationAppraiserCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            await DisplayAppraiserList(e.IsChecked);
        }

        /// <summary>
        /// When turned on, shows the container, hides the empty label, and either redraws the
        /// loaded rows or fetches them if none are loaded. When turned off, hides the container and
        /// puts the selections back to the saved ones. For example, if "a" is saved and the user
        /// also ticks "b", switching off leaves only "a" selected.
        /// </summary>
        async Task DisplayAppraiserList(bool isDisplay)
        {
            if (isDisplay)
            {
                _layoutAppraiser.Visibility = ViewStates.Visible;
                _lblEmptyAppraiser.Visibility = ViewStates.Gone;
                _rvAppraisers.Visibility = ViewStates.Visible;
                if (_appraiserAdapter.DataSource.Count > 0)
                {
                    _appraiserAdapter.NotifyDataSetChanged();
                }
                else
                {
                    await _notificationSetupSB.RequestAppraisers();
                }
            }
            else
            {
                _layoutAppraiser.Visibility = ViewStates.Gone;
                ResetSelectedAppraisers();
            }
        }

        /// <summary>
        /// Puts selections back to the state saved on CurrentUser. If the saved list is null or
        /// empty, the ?. check gives false and every row is simply cleared. No redraw happens here
        /// because the container is hidden; DisplayAppraiserList(true) redraws when it is shown
        /// again.
        /// </summary>
        void ResetSelectedAppraisers()
        {
            if (AppInstance.CurrentUser.AppraiserNotifications?.Count > 0)
            {
                // DataSource is replaced by the merged result from the business object rather than
                // edited in place.
                _appraiserAdapter.DataSource = _notificationSetupSB.SyncNotificationUsers(_appraiserAdapter.DataSource, AppInstance.CurrentUser.AppraiserNotifications);
            }
            else
            {
                _appraiserAdapter.DataSource.ForEach(appraiser => { appraiser.IsSelected = false; });
            }
        }
        #endregion

        #region Valuer Methods:

        /// <summary>
        /// Valuer version of AppraiserClicked.
        /// </summary>
        void ValuerClicked(object sender, ItemClickEventArgs<User> e)
        {
            UpdateValuerNotification(e.Data, e.Position);
        }

        /// <summary>
        /// Valuer version of OnAppraiserCheckChanged; IndexOf gives -1 when the user is not listed.
        /// </summary>
        void OnValuerCheckChanged(User user)
        {
            var position = _valuerAdapter.DataSource.IndexOf(user);
            UpdateValuerNotification(user, position);
        }

        /// <summary>
        /// Flips IsSelected on the valuer and redraws that row; a null valuer only triggers the
        /// redraw.
        /// </summary>
        void UpdateValuerNotification(User valuer, int position)
        {
            if (valuer != null)
            {
                valuer.IsSelected = !valuer.IsSelected;
            }

            _valuerAdapter.NotifyItemChanged(position);
        }

        async void NotificationValuerCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            await DisplayValuerList(e.IsChecked);
        }

        /// <summary>
        /// Same show/fetch and hide/reset logic as DisplayAppraiserList, using the valuer views and
        /// ValuersNotifications.
        /// </summary>
        async Task DisplayValuerList(bool isDisplay)
        {
            if (isDisplay)
            {
                _layoutValuer.Visibility = ViewStates.Visible;
                _lblEmptyValuer.Visibility = ViewStates.Gone;
                _rvValuers.Visibility = ViewStates.Visible;
                if (_valuerAdapter.DataSource.Count > 0)
                {
                    _valuerAdapter.NotifyDataSetChanged();
                }
                else
                {
                    await _notificationSetupSB.RequestValuers();
                }
            }
            else
            {
                _layoutValuer.Visibility = ViewStates.Gone;
                ResetSelectedValuers();
            }
        }

        /// <summary>
        /// Reverts valuer selections to ValuersNotifications, or clears them all when that list is
        /// null or empty.
        /// </summary>
        void ResetSelectedValuers()
        {
            if (AppInstance.CurrentUser.ValuersNotifications?.Count > 0)
            {
                _valuerAdapter.DataSource = _notificationSetupSB.SyncNotificationUsers(_valuerAdapter.DataSource, AppInstance.CurrentUser.ValuersNotifications);
            }
            else
            {
                _valuerAdapter.DataSource.ForEach(valuer => { valuer.IsSelected = false; });
            }
        }
        #endregion

        #region Supplier Methods:

        /// <summary>
        /// Supplier version of AppraiserClicked.
        /// </summary>
        void SupplierClicked(object sender, ItemClickEventArgs<User> e)
        {
            UpdateSupplierNotification(e.Data, e.Position);
        }

        /// <summary>
        /// Supplier version of OnAppraiserCheckChanged; IndexOf gives -1 when the user is not
        /// listed.
        /// </summary>
        void OnSupplierCheckChanged(User user)
        {
            var position = _supplierAdapter.DataSource.IndexOf(user);
            UpdateSupplierNotification(user, position);
        }

        /// <summary>
        /// Flips IsSelected on the supplier and redraws that row; a null supplier only triggers the
        /// redraw.
        /// </summary>
        void UpdateSupplierNotification(User supplier, int position)
        {
            if (supplier != null)
            {
                supplier.IsSelected = !supplier.IsSelected;
            }

            _supplierAdapter.NotifyItemChanged(position);
        }

        async void NotificationSupplierCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            await DisplaySupplierList(e.IsChecked);
        }

        /// <summary>
        /// Same show/fetch and hide/reset logic as DisplayAppraiserList, using the supplier views
        /// and SupplierNotifications.
        /// </summary>
        async Task DisplaySupplierList(bool isDisplay)
        {
            if (isDisplay)
            {
                _layoutSupplier.Visibility = ViewStates.Visible;
                _lblEmptySupplier.Visibility = ViewStates.Gone;
                _rvSuppliers.Visibility = ViewStates.Visible;
                if (_supplierAdapter.DataSource.Count > 0)
                {
                    _supplierAdapter.NotifyDataSetChanged();
                }
                else
                {
                    await _notificationSetupSB.RequestSuppliers();
                }
            }
            else
            {
                _layoutSupplier.Visibility = ViewStates.Gone;
                ResetSelectedSuppliers();
            }
        }

        /// <summary>
        /// Reverts supplier selections to SupplierNotifications, or clears them all when that list
        /// is null or empty.
        /// </summary>
        void ResetSelectedSuppliers()
        {
            if (AppInstance.CurrentUser.SupplierNotifications?.Count > 0)
            {
                _supplierAdapter.DataSource = _notificationSetupSB.SyncNotificationUsers(_supplierAdapter.DataSource, AppInstance.CurrentUser.SupplierNotifications);
            }
            else
            {
                _supplierAdapter.DataSource.ForEach(supplier => { supplier.IsSelected = false; });
            }
        }
        #endregion
        #endregion

        #region Response Events:
        /// <summary>
        /// Closes the progress dialog, runs the base handling, then acts on the response tag. Each
        /// list tag merges the fetched users with the saved usernames and loads them into the
        /// adapter, or shows the empty label when nothing usable came back. Each save tag copies
        /// the current on-screen state onto CurrentUser, so that HasChanges afterwards compares
        /// against what was just saved. Tags not listed here are ignored.
        /// </summary>
        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            DismissProgressDialog();

            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                case "ServiceAllAppraisersTag":
                    DismissProgressDialog();
                    // The as-cast yields null for any other response type, and the ?. chain then
                    // treats it like an empty list.
                    var appraisersResult = e.ResponseObject as UserListResponseObject;
                    if (appraisersResult?.UserList?.Count > 0)
                    {
                        // Merge result where each fetched user's IsSelected reflects whether their
                        // username is in the saved AppraiserNotifications.
                        var notificationUsers = _notificationSetupSB.SyncNotificationUsers(appraisersResult.UserList, AppInstance.CurrentUser.AppraiserNotifications);
                        if (notificationUsers?.Count > 0)
                        {
                            // Clearing and refilling keeps the same list object the adapter
                            // already holds, instead of assigning a new one.
                            _appraiserAdapter.DataSource.Clear();
                            _appraiserAdapter.DataSource.AddRange(notificationUsers);
                            _appraiserAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            _lblEmptyAppraiser.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        // Reached when the response is of the wrong type, has no list, or has an
                        // empty list.
                        _lblEmptyAppraiser.Visibility = ViewStates.Visible;
                    }
                    break;

                case "ServiceAllValuersTag":
                    DismissProgressDialog();
                    var valuersResult = e.ResponseObject as UserListResponseObject;
                    if (valuersResult?.UserList?.Count > 0)
                    {
                        var notificationUsers = _notificationSetupSB.SyncNotificationUsers(valuersResult.UserList, AppInstance.CurrentUser.ValuersNotifications);
                        if (notificationUsers?.Count > 0)
                        {
                            _valuerAdapter.DataSource.Clear();
                            _valuerAdapter.DataSource.AddRange(notificationUsers);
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

                case "ServiceAllSupplierTag":
                    DismissProgressDialog();
                    // Suppliers come back as a different response type and are read from
                    // SupplierList rather than UserList.
                    var suppliersResult = e.ResponseObject as AllSupplierResponseObject;
                    if (suppliersResult?.SupplierList?.Count > 0)
                    {
                        var notificationUsers = _notificationSetupSB.SyncNotificationUsers(suppliersResult.SupplierList, AppInstance.CurrentUser.SupplierNotifications);
                        if (notificationUsers?.Count > 0)
                        {
                            _supplierAdapter.DataSource.Clear();
                            _supplierAdapter.DataSource.AddRange(notificationUsers);
                            _supplierAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            _lblEmptySupplier.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        _lblEmptySupplier.Visibility = ViewStates.Visible;
                    }
                    break;

                case "ServiceSettingsSaveAppraiserNotificationTag":
                    DismissProgressDialog();
                    // Saved appraisers become the usernames currently ticked in the adapter. Only
                    // this save case also shows the settings dialog.
                    AppInstance.CurrentUser.AppraiserNotifications = _appraiserAdapter.DataSource.Where(n => n.IsSelected).Select(n => n.Username).ToList();
                    ShowSettingDialog(true);
                    break;

                case "ServiceSettingsSaveValuerNotificationTag":
                    DismissProgressDialog();
                    // Records the ticked valuer usernames as saved, without showing a dialog.
                    AppInstance.CurrentUser.ValuersNotifications = _valuerAdapter.DataSource.Where(n => n.IsSelected).Select(n => n.Username).ToList();
                    break;

                case "ServiceSettingsSaveSupplierNotificationTag":
                    DismissProgressDialog();
                    // Records the ticked supplier usernames as saved, without showing a dialog.
                    AppInstance.CurrentUser.SupplierNotifications = _supplierAdapter.DataSource.Where(n => n.IsSelected).Select(n => n.Username).ToList();
                    break;

                case "ServiceSettingsSaveUserNotificationTag":
                    // Records the three switch states as the saved flags, which are the first
                    // thing HasChanges compares.
                    DismissProgressDialog();
                    AppInstance.CurrentUser.NotifyAppraiser = _switchAppraiserNotification.Checked;
                    AppInstance.CurrentUser.NotifyValuer = _switchValuerNotification.Checked;
                    AppInstance.CurrentUser.NotifySupplier = _switchSupplierNotification.Checked;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// On failure only the progress dialog is closed before the base handling runs; lists,
        /// labels and CurrentUser are left unchanged.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            DismissProgressDialog();

            base.OnResponseFailed(sender, e);
        }
        #endregion

        #region Override Methods:

        /// <summary>
        /// Returns true as soon as any difference is found. A difference is either a switch that
        /// differs from its saved flag, or a loaded row whose IsSelected disagrees with whether its
        /// username is in the saved list. For example, if "a" and "b" are saved, "a" is ticked and
        /// "b" is not, the check on "b" returns true. Saved usernames that are not loaded in an
        /// adapter are never compared.
        /// </summary>
        protected override bool HasChanges()
        {
            //Compare notification flags:
            if (_switchAppraiserNotification.Checked != AppInstance.CurrentUser.NotifyAppraiser)
            {
                return true;
            }

            if (_switchValuerNotification.Checked != AppInstance.CurrentUser.NotifyValuer)
            {
                return true;
            }

            if (_switchSupplierNotification.Checked != AppInstance.CurrentUser.NotifySupplier)
            {
                return true;
            }

            //Compare selected appraisers against original list:
            if (_appraiserAdapter.DataSource != null)
            {
                foreach (var appraiser in _appraiserAdapter.DataSource)
                {
                    if (appraiser.IsSelected)
                    {
                        // When the saved list is null, ?. gives null, so != true counts a ticked
                        // row as a change, while the == true check below leaves an unticked row as
                        // unchanged.
                        if (AppInstance.CurrentUser.AppraiserNotifications?.Contains(appraiser.Username) != true)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (AppInstance.CurrentUser.AppraiserNotifications?.Contains(appraiser.Username) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            //Compare selected valuers against original list:
            if (_valuerAdapter.DataSource != null)
            {
                foreach (var valuer in _valuerAdapter.DataSource)
                {
                    if (valuer.IsSelected)
                    {
                        // Same null handling as the appraiser check: a ticked valuer with no saved
                        // list counts as a change.
                        if (AppInstance.CurrentUser.ValuersNotifications?.Contains(valuer.Username) != true)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (AppInstance.CurrentUser.ValuersNotifications?.Contains(valuer.Username) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            //Compare selected suppliers against original list:
            if (_supplierAdapter.DataSource != null)
            {
                foreach (var supplier in _supplierAdapter.DataSource)
                {
                    if (supplier.IsSelected)
                    {
                        // Same null handling as the appraiser check: a ticked supplier with no
                        // saved list counts as a change.
                        if (AppInstance.CurrentUser.SupplierNotifications?.Contains(supplier.Username) != true)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (AppInstance.CurrentUser.SupplierNotifications?.Contains(supplier.Username) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            // Reached only when all three flags match and every loaded row agrees with its saved
            // list.
            return false;
        }
        #endregion

    }
}
