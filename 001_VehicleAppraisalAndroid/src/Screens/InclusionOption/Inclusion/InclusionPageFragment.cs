/*
 * Shows the vehicle inclusion checklist page of a pager. The user can tick items or edit them in a
 * dialog, and the page keeps a running total price. OnStart first binds inclusions cached in
 * DatabaseStorage and then asks _inclusionSB for a server list. OnResponseSuccess replaces the
 * cache and binds the server list only if nothing was bound yet. After each edit the adapter's
 * DataSource goes through SyncAppraisalnclusion and UpdateTotalInclusionCost on the shared
 * AppraisalInstance, and the returned total is shown in _tvPrice.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android.Screens.InclusionOption.Inclusion
{
  public class InclusionPageFragment : BasePagerFragment
  {
    #region Controls

    private ViewPager _pager;
    private TextView _tvPrice;
    private Button _btnNext;
    private AndroidRecyclerView _rvInclusion;

    #endregion

    #region Variables

    private InclusionAdapter _adapter;
    /// <summary>
    /// Index of the row whose dialog is open. OnClick replaces and refreshes the row at this index,
    /// so it must still match the adapter when the positive button is pressed.
    /// </summary>
    private int _editingPosition;
    /// <summary>
    /// Last list bound to the adapter. OnResponseSuccess rebinds from the server only while this is
    /// null or empty.
    /// </summary>
    private List<VehicleInclusion> _inclusionList;

    private InclusionShareBusiness _inclusionSB;

    /// <summary>
    /// Kept between clicks so CheckVisibleDiaglog can tell whether an inclusion dialog is already
    /// showing, which stops a second one from opening.
    /// </summary>
    private AppDialogFragment _dialogFragment;

    #endregion

    protected override int FragmentLayoutResId => Resource.Layout.inclusion_page_layout;

    protected override void BindControls(View rootView)
    {    
      // The pager lives in the host activity's layout, not in this fragment's view, so it is
      // looked up through Activity.
      _pager = Activity.FindViewById<ViewPager>(Resource.Id.view_pager);
      _tvPrice = rootView.FindViewById<TextView>(Resource.Id.tvCurrentPrice);
      _tvPrice.Text = "";
      _adapter = new InclusionAdapter(new List<VehicleInclusion>(), 2131427544);
      _rvInclusion = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvInclusions);
      _rvInclusion.LayoutType = RecyclerViewType.ListVertical;
      _rvInclusion.SetAdapter(_adapter);
      _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
    }

    protected override void InitializeFragment()
    {
      base.InitializeFragment();
      _inclusionSB = new InclusionShareBusiness(this);
      _adapter.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
    }

    public override async void OnStart()
    {
      base.OnStart();
      var inclusions = await DatabaseStorage.GetAll<VehicleInclusion>();
      BindInclusions(inclusions);
      await _inclusionSB.RequestInclusionList();
    }

    private void BindInclusions(List<VehicleInclusion> inclusions)
    {
      _inclusionList = _inclusionSB.SyncVehicleInclusion(inclusions);
      // A null sync result makes the null-conditional Count compare as false, so a null or empty
      // result leaves the current rows and price as they were.
      if (_inclusionList?.Count > 0)
      {
        // The list is cleared and refilled in place rather than replaced, so the adapter keeps the
        // same DataSource instance that the click handlers edit.
        _adapter.DataSource.Clear();
        _adapter.DataSource.AddRange(_inclusionList);
        _adapter.NotifyDataSetChanged();
        var totalCost = AppraisalInstance.Instance.UpdateTotalInclusionCost(_adapter.DataSource);
        _tvPrice.Text = totalCost.ToCurrency(AppStorage.GetValue("StorageKeySettingCurrencySymbol", ""));
      }
    }

    public override void OnResume()
    {
      base.OnResume();

      _btnNext.Click += BtnNextClick;
      // Rows are clickable when the user has taken part in the appraisal and is not
      // salesperson-only, or when a valuer opened it from pending. Otherwise rows get no click
      // handler.
      var isViewingPendingAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
      var isLocked = (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username)) && !isViewingPendingAppraisal;
      if (!isLocked)
      {
        _adapter.ItemClicked += InclusionItemClicked;
      }
    }

    public override void OnPause()
    {
      base.OnPause();

      _btnNext.Click -= BtnNextClick;
      // Removing a handler that was never added does nothing in C#, so this also holds when
      // OnResume left the list locked.
      _adapter.ItemClicked -= InclusionItemClicked;
    }

    protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
    {
      base.OnResponseSuccess(sender, e);
      switch (e.Tag)
      {
        case "ServiceVehicleInclusionTag":
          var responseObject = e.ResponseObject as VehicleInclusionListResponseObject;
          if (responseObject?.InclusionList != null && responseObject.InclusionList.Count > 0)
          {
            // The cache is replaced only when the server returns at least one inclusion. If a
            // cached list is already bound, the new list is only stored and shows on the next
            // OnStart.
            await DatabaseStorage.DeleteAll<VehicleInclusion>();
            await DatabaseStorage.InsertAll(responseObject.InclusionList);
            if (_inclusionList == null || _inclusionList.Count == 0)
            {
              BindInclusions(responseObject.InclusionList);
            }
          }
          break;
      }
    }

    private void BtnNextClick(object sender, EventArgs e)
    {
      _inclusionSB.SyncAppraisalnclusion(_adapter.DataSource);
      if (_pager != null && _pager.ChildCount > 0)
      {
        _pager.SetCurrentItem(1, true);
      }
    }

    private void InclusionItemClicked(object sender, ItemClickEventArgs<VehicleInclusion> e)
    {
      var view = sender as View;
      switch (view.Id)
      {
        case Resource.Id.cbIncluded:
          // The tick flips IsIncluded on the row object itself. The code then re-syncs the
          // appraisal and recomputes the total, so the price label follows each tick.
          e.Data.IsIncluded = !e.Data.IsIncluded;
          _adapter.NotifyItemChanged(e.Position);
          _inclusionSB.SyncAppraisalnclusion(_adapter.DataSource);
          var totalCost = AppraisalInstance.Instance.UpdateTotalInclusionCost(_adapter.DataSource);
          _tvPrice.Text = totalCost.ToCurrency(AppStorage.GetValue("StorageKeySettingCurrencySymbol", ""));
          break;
        case Resource.Id.btnProperty:
        case Resource.Id.viewClickableArea:
          _editingPosition = e.Position;
          if (!CheckVisibleDiaglog(_dialogFragment, "InclusionDialog"))
          {
            _dialogFragment = AppDialogFragment.InitInclusionFragment(e.Data);
            _dialogFragment.SetOnButtonClickListener(this);
            _dialogFragment.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            _dialogFragment.Show(ChildFragmentManager, "InclusionDialog");
          }
          break;
      }
    }

    public override void OnClick(IDialogInterface dialog, int which)
    {
      base.OnClick(dialog, which);
      if (which == (int)DialogButtonType.Positive)
      {
        var inclusionDialog = dialog as InclusionDialog;
        if (inclusionDialog == null)
        {
          return;
        }
        if (inclusionDialog.Inclusion != null)
        {
          // The edited inclusion from the dialog replaces the row at the remembered position. If
          // the dialog returns no inclusion, the row is kept but is still refreshed and re-synced.
          _adapter.DataSource.RemoveAt(_editingPosition);
          _adapter.DataSource.Insert(_editingPosition, inclusionDialog.Inclusion);
        }
        inclusionDialog.Dismiss();
        _adapter.NotifyItemChanged(_editingPosition);
        _inclusionSB.SyncAppraisalnclusion(_adapter.DataSource);
        var totalCost = AppraisalInstance.Instance.UpdateTotalInclusionCost(_adapter.DataSource);
        _tvPrice.Text = totalCost.ToCurrency(AppStorage.GetValue("StorageKeySettingCurrencySymbol", ""));
      }
    }
  }
}
