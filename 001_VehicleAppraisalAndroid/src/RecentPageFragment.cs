/*
 * Drives the recent appraisals page. It builds an empty list and asks RecentShareBusiness for
 * recent results when the page is selected. It handles the answers in OnResponseSuccess and
 * OnResponseFailed, keyed by service tag. Tapping a row passes the result and the device's Android
 * ID to the business object. A response tagged as a recent appraisal opens that appraisal with a
 * soft lock; when another user holds the lock, it shows a dialog whose positive button opens the
 * appraisal without one. _appraisalResponse carries the locked appraisal from the response handler
 * to that dialog's click handler.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using ServiceTag = VehicleAppraisal.Share.ServiceConstants;
using System;
using System.Collections.Generic;
using System.Text;

namespace VehicleAppraisal.Android
{
  public class RecentPageFragment : BasePagerFragment, IScreen
  {
    #region Controls

    private AndroidTextView _lblEmpty;
    private AndroidRecyclerView _rvResultList;

    #endregion

    #region Fields

    private RecentAdapter _adapter;
    private RecentShareBusiness _recentSB;
    private AppraisalSearchResult _selectedResultItem;
    private Appraisal _appraisalResponse;

    #endregion

    #region Override BaseFragment

    protected override int FragmentLayoutResId => Resource.Layout.fragment_page_recent;

    protected override void BindControls(View rootView)
    {
      // The adapter starts empty and OnResponseSuccess refills it in place, so the same instance
      // stays attached to the list.
      _adapter = new RecentAdapter(new List<AppraisalSearchResult>(), Resource.Layout.row_search_recent_item);

      _rvResultList = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.recyclerViewResult);
      // Tablets show a two-column grid; phones show a single vertical list.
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

      _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.page_recent_empty_label);
      _lblEmpty.Text = StringResources.LabelEmptyRecent;
      // Stays hidden until a search reports no results or fails.
      _lblEmpty.Visibility = ViewStates.Gone;

      rootView.FindViewById<AndroidTextView>(Resource.Id.page_recent_title).Text = StringResources.LabelRecents;

      rootView.FindViewById<AndroidTextView>(Resource.Id.page_recent_row_header_tablet_dropdown).Text = StringResources.LabelCustomerName;
      rootView.FindViewById<AndroidTextView>(Resource.Id.page_recent_row_header_tablet_text).Text = StringResources.LabelRegistrationNumber;

      rootView.FindViewById<AndroidTextView>(Resource.Id.row_search_recent_description).Text = StringResources.LabelCustomerName;
      rootView.FindViewById<AndroidTextView>(Resource.Id.row_search_recent_vehicle).Text = StringResources.LabelRegistrationNumber;
    }

    protected override void InitializeFragment()
    {
      base.InitializeFragment();
      _recentSB = new RecentShareBusiness(this);
    }

    #endregion

    #region Override BasePagerFragment

    public override async void PageSelected()
    {
      // Clears any earlier empty message before the new search starts, since only the response
      // handlers show it again.
      _lblEmpty.Visibility = ViewStates.Gone;

      await _recentSB.SearchAppraisal(true, false);
    }

    public override void OnResume()
    {
      base.OnResume();

      // Subscribing in OnResume and unsubscribing in OnPause keeps one handler attached across
      // pause and resume cycles, and taps are ignored while the fragment is paused.
      _adapter.ItemClicked += RecentResultItemClicked;
    }

    public override void OnPause()
    {
      base.OnPause();

      _adapter.ItemClicked -= RecentResultItemClicked;
    }

    private async void RecentResultItemClicked(object sender, ItemClickEventArgs<AppraisalSearchResult> e)
    {
      _selectedResultItem = e.Data;
      // The Android ID identifies this device to the business call.
      string deviceId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId);
      await _recentSB.HandleRecentItemClick(e.Data, deviceId, false);
    }

    protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
    {
      switch (e.Tag)
      {
        case ServiceTag.ServiceAppraisalSearchRecentTag:
          DismissProgressDialog();
          var searchResult = e.ResponseObject as AppraisalSearchResponseObject;
          // Rows are replaced only when at least one result arrives; a null response, null list or
          // empty list just reveals the empty label.
          if (searchResult != null && searchResult.AppraisalResultList != null && searchResult.AppraisalResultList.Count > 0)
          {
            _adapter.DataSource.Clear();
            _adapter.DataSource.AddRange(searchResult.AppraisalResultList);
            _adapter.NotifyDataSetChanged();
          }
          else
          {
            _lblEmpty.Visibility = ViewStates.Visible;
          }
          break;

        case ServiceTag.ServiceGetRecentAppraisalsTag:
          DismissProgressDialog();

          var response = e.ResponseObject as AppraisalResponseObject;
          // The cast yields null for any other response type, which skips the whole branch.
          var appraisalId = response != null ? response.Appraisal : null;

          if(appraisalId != null)
          {
            // A locked appraisal is not opened here. IsLockingAppraisal is cleared, and the
            // appraisal is kept in _appraisalResponse for the dialog and its click handler.
            if (response.Appraisal.IsLocked)
            {
              this.AppInstance.CurrentUser.IsLockingAppraisal = false;
              this._appraisalResponse = response.Appraisal;
              ShowDialogLockedAppraisal();
              return;
            }

            // Otherwise the flag is set, the appraisal is opened, and a soft lock is recorded for
            // this user and device.
            this.AppInstance.CurrentUser.IsLockingAppraisal = true;
            _recentSB.OpenAppraisal(response.Appraisal);
            this.AddSoftLock(response.Appraisal);
          }
          
          break;

        default:
          base.OnResponseSuccess(sender, e);
          break;
      }
    }

    /// <summary>
    /// Builds the lock record from the appraisal and the current user. A non-null AppraisalId must
    /// be a valid GUID string, or the Guid constructor throws. Example: AppraisalId null and
    /// ThirdPartyAppraisalId null give Guid.Empty and 0, so no lock is sent; either ID on its own
    /// is enough to send one.
    /// </summary>
    private async void AddSoftLock(Appraisal appraisal)
    {
      var softlock = new AppraisalSoftLock()
      {
        VehicleAppraisalId = appraisal.AppraisalId != null
          ? new System.Guid(appraisal.AppraisalId)
          : System.Guid.Empty,
        ThirdPartyAppraisalId = appraisal.ThirdPartyAppraisalId ?? 0,

        UserName = AppInstance.CurrentUser.Username,
        RegoNumber = appraisal.Vehicle.RegistrationNumber,
        CreationUserName = AppInstance.CurrentUser.Username,
        CreationTimestamp = System.DateTime.Now,
        DeviceId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId),
        DeviceType = CompatibilityUtil.IsTablet(Context) ? (int)DeviceType.Tablet : (int)DeviceType.Phone
      };

      if (softlock.VehicleAppraisalId != System.Guid.Empty || softlock.ThirdPartyAppraisalId != 0)
        await _recentSB.AddSoftLock(softlock);
    }

    private void ShowDialogLockedAppraisal()
    {
      string msg = string.Format(StringResources.DialogMessageLockedAppraisal, this._appraisalResponse.LockedByFullName);
      var dialog = AppDialogFragment.InitDialogFragment("ConfirmDialog", msg);
      dialog.SetOnButtonClickListener(this);
      // The dialog cannot be dismissed by tapping outside it, so the user must press a button, and
      // OnClick on this fragment receives the clicks.
      dialog.CanceledOnTouchOutside = false;
      dialog.Show(this.ChildFragmentManager, "ConfirmDialog");
    }

    public override void OnClick(IDialogInterface dialog, int which)
    {
      base.OnClick(dialog, which);
      if (which == (int)DialogButtonType.Positive)
      {
        if (dialog is AppAlertDialog)
        {
          AppAlertDialog appDialog = dialog as AppAlertDialog;
          // The dialog is recognised by comparing its dialogId with the message rebuilt from
          // _appraisalResponse in the same way ShowDialogLockedAppraisal formats it, so the two
          // format calls must stay identical for the match to succeed.
          if (appDialog.dialogId == string.Format(StringResources.DialogMessageLockedAppraisal, this._appraisalResponse.LockedByFullName))
          {
            // No AddSoftLock call follows here, unlike the unlocked path.
            _recentSB.OpenAppraisal(this._appraisalResponse);
          }
        }
      }
    }

    protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
    {
      switch (e.Tag)
      {
        case ServiceTag.ServiceAppraisalSearchRecentTag:
          DismissProgressDialog();
          // A failed search empties the list before it shows the empty label.
          _adapter.DataSource.Clear();
          _adapter.NotifyDataSetChanged();
          _lblEmpty.Visibility = ViewStates.Visible;
          break;

        case ServiceTag.ServiceGetRecentAppraisalsTag:
          DismissProgressDialog();
          break;

        default:
          base.OnResponseFailed(sender, e);
          break;
      }
    }

    #endregion
  }
}
