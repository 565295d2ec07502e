/*
 * Pending page of a pager that lists appraisal search results and opens the one tapped.
 * PageSelected asks RecentShareBusiness for a search, and its tagged replies arrive in
 * OnResponseSuccess and OnResponseFailed: the search tag refills the adapter or shows the empty
 * label, and the get-pending tag either opens the appraisal and adds a soft lock or, when it is
 * locked by someone else, stores it in _appraisalResponse and shows a confirm dialog. OnClick
 * reads that stored appraisal when the dialog's positive button is pressed. Item clicks are wired
 * only between OnResume and OnPause.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class PendingPageFragment : BasePagerFragment, IScreen
    {
        private AndroidTextView _lblEmpty;
        private AndroidRecyclerView _rvResultList;
        /// <summary>
        /// Created in BindControls with an empty list; later results are copied into its DataSource
        /// rather than replacing the adapter.
        /// </summary>
        private PendingAdapter _adapter;

        private RecentShareBusiness _recentSB;
        private AppraisalSearchResult _selectedResultItem;
        /// <summary>
        /// Set only when a locked appraisal arrives, and read by ShowDialogLockedAppraisal and
        /// OnClick.
        /// </summary>
        private Appraisal _appraisalResponse;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_pending_page;

        protected override void BindControls(View rootView)
        {
            _adapter = new PendingAdapter(new List<AppraisalSearchResult>(), Resource.Layout.item_appraisal_result);

            _rvResultList = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvResultList);
            // Tablets show the results in a two-column grid, phones in a single vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvResultList.LayoutType = RecyclerViewType.Grid;
                _rvResultList.SpanCount = 2;
            }
            else
            {
                _rvResultList.LayoutType = RecyclerViewType.ListVertical;
            }
            _rvResultList.SetAdapter(_adapter);

            _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmpty);
            _lblEmpty.Text = Localization.StringResources.LabelEmptyPending;
            // Hidden until a search returns nothing or fails.
            _lblEmpty.Visibility = ViewStates.Gone;

            var header = rootView.FindViewById<AndroidTextView>(Resource.Id.lblHeadline);
            header.Text = Localization.StringResources.LabelPending;

            var firstItemTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.lblItemFirstLineTitle);
            firstItemTitle.Text = Localization.StringResources.LabelCustomerName;

            var firstItemContent = rootView.FindViewById<AndroidTextView>(Resource.Id.lblItemFirstLineContent);
            firstItemContent.Text = Localization.StringResources.LabelRegistrationNumber;

            var secondItemTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.lblItemSecondLineTitle);
            secondItemTitle.Text = Localization.StringResources.LabelCustomerName;

            var secondItemContent = rootView.FindViewById<AndroidTextView>(Resource.Id.lblItemSecondLineContent);
            secondItemContent.Text = Localization.StringResources.LabelRegistrationNumber;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            // The share business is given this screen, which receives the tagged replies handled
            // below.
            _recentSB = new RecentShareBusiness(this);
        }

        public override async void PageSelected()
        {
            // The empty label is hidden before each new search so a previous empty state does not
            // stay visible while the request runs.
            _lblEmpty.Visibility = ViewStates.Gone;
            await _recentSB.SearchAppraisal(false, true);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause keeps exactly one handler; adding it
            // twice would run a click twice.
            _adapter.ItemClicked += PendingResultItemClicked;
        }

        public override void OnPause()
        {
            base.OnPause();
            _adapter.ItemClicked -= PendingResultItemClicked;
        }

        private async void PendingResultItemClicked(object sender, ItemClickEventArgs<AppraisalSearchResult> e)
        {
            _selectedResultItem = e.Data;
            // The Android secure id of this device is sent with the click; AddSoftLock reads the
            // same value for the lock record.
            var deviceId = global::Android.Provider.Settings.Secure.GetString(Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
            await _recentSB.HandleRecentItemClick(e.Data, deviceId, true);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceAppraisalSearchPendingTag":
                    {
                        DismissProgressDialog();

                        // A null or empty result shows the empty label and clears the rows already
                        // in the list.
                        if (e.ResponseObject is AppraisalSearchResponseObject response && response.AppraisalResultList != null && response.AppraisalResultList.Count > 0)
                        {
                            _adapter.DataSource.Clear();
                            _adapter.DataSource.AddRange(response.AppraisalResultList);
                            _adapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            _adapter.DataSource.Clear();
                            _adapter.NotifyDataSetChanged();
                            _lblEmpty.Visibility = ViewStates.Visible;
                        }
                    }
                    break;
                case "ServiceGetPendingAppraisalsTag":
                    DismissProgressDialog();
                    // A reply of another type, or one without an appraisal, gives null and only
                    // the progress dialog is dismissed.
                    var appraisal = (e.ResponseObject as AppraisalResponseObject)?.Appraisal;
                    if (appraisal != null)
                    {
                        // A locked appraisal is not opened directly: the current user is marked as
                        // not holding the lock and the user must confirm in the dialog.
                        if (appraisal.IsLocked)
                        {
                            AppInstance.CurrentUser.IsLockingAppraisal = false;
                            _appraisalResponse = appraisal;
                            ShowDialogLockedAppraisal();
                        }
                        else
                        {
                            // An unlocked appraisal is opened at once, flagged as opened from
                            // pending, and then soft-locked for this user and device.
                            AppInstance.CurrentUser.IsLockingAppraisal = true;
                            _recentSB.OpenAppraisal(appraisal);
                            AppraisalInstance.Instance.IsOpenFromPending = true;
                            AddSoftLock(appraisal);
                        }
                    }
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Builds a soft-lock record from the appraisal, the current user and this device, and
        /// sends it only when the appraisal has some id. AppraisalId must be a GUID string, since
        /// new Guid throws on any other format, and Vehicle must be non-null. With a null
        /// AppraisalId and a null ThirdPartyAppraisalId the ids become Guid.Empty and 0, the check
        /// below fails and no request is made.
        /// </summary>
        private async void AddSoftLock(Appraisal appraisal)
        {
            AppraisalSoftLock entity = new AppraisalSoftLock
            {
                VehicleAppraisalId = appraisal.AppraisalId != null ? new Guid(appraisal.AppraisalId) : Guid.Empty,
                ThirdPartyAppraisalId = appraisal.ThirdPartyAppraisalId ?? 0,
                UserName = AppInstance.CurrentUser.Username,
                RegoNumber = appraisal.Vehicle.RegistrationNumber,
                CreationUserName = AppInstance.CurrentUser.Username,
                CreationTimestamp = System.DateTime.Now,
                DeviceId = global::Android.Provider.Settings.Secure.GetString(Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId),
                DeviceType = (int)(CompatibilityUtil.IsTablet(Context) ? DeviceType.Tablet : DeviceType.Mobile),
            };
            if (entity.VehicleAppraisalId != Guid.Empty || entity.ThirdPartyAppraisalId != 0)
            {
                await _recentSB.AddSoftLock(entity);
            }
        }

        /// <summary>
        /// The message names the user holding the lock; this fragment receives the button clicks,
        /// and touches outside cannot cancel the dialog, so the user must pick a button.
        /// </summary>
        private void ShowDialogLockedAppraisal()
        {
            var fragment = AppDialogFragment.InitDialogFragment("ConfirmDialog", string.Format(Localization.StringResources.DialogMessageLockedAppraisal, _appraisalResponse.LockedByFullName));
            fragment.SetOnButtonClickListener(this);
            fragment.CanceledOnTouchOutside = false;
            fragment.Show(ChildFragmentManager, "ConfirmDialog");
        }

        /// <summary>
        /// A failed search is shown the same way as an empty one: rows cleared and the empty label
        /// made visible.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceAppraisalSearchPendingTag":
                    DismissProgressDialog();
                    _adapter.DataSource.Clear();
                    _adapter.NotifyDataSetChanged();
                    _lblEmpty.Visibility = ViewStates.Visible;
                    break;
                case "ServiceGetPendingAppraisalsTag":
                    // A failed fetch of the tapped appraisal only closes the progress dialog;
                    // nothing is opened.
                    DismissProgressDialog();
                    break;
                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The base handler runs first, then a positive click opens the stored locked appraisal.
        /// </summary>
        public override void OnClick(global::Android.Content.IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);
            if (which == (int)global::Android.Content.DialogButtonType.Positive && dialog is AppAlertDialog appAlertDialog)
            {
                // The dialog is recognised by comparing its id with the same formatted
                // locked-appraisal message built in ShowDialogLockedAppraisal, so both strings
                // must be built the same way.
                if (appAlertDialog.dialogId == string.Format(Localization.StringResources.DialogMessageLockedAppraisal, _appraisalResponse.LockedByFullName))
                {
                    // On this path no soft lock is added and IsLockingAppraisal keeps the false
                    // value set when the locked reply arrived.
                    _recentSB.OpenAppraisal(_appraisalResponse);
                    AppraisalInstance.Instance.IsOpenFromPending = true;
                }
            }
        }
    }
}
