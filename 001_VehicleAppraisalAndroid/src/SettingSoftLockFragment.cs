/*
 * Lists appraisal soft locks from the service, keeps a copy in the local database, and deletes the
 * ones the user has marked. On opening it requests the list. A reply with a list replaces the
 * stored table, while a reply without one, or a failed request, falls back to whatever the
 * database holds. Either way the adapter is refilled from _softLockList. Tapping a row flips its
 * Status between 1 and 2, and the delete button sends the ids of rows whose Status is 1, then
 * removes those rows and rewrites the stored table.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SettingSoftLockFragment : BaseSettingsFragment
    {
        #region Constructors     

        #endregion Constructors

        #region Properties
        protected override int FragmentLayoutResId
        {
            get => Resource.Layout.fragment_setting_softlock;
        }
        #endregion Properties

        #region Public Methods

        #endregion Public Methods

        #region Private Methods
        protected override void BindControls(View rootView)
        {
            _btnDelete = rootView.FindViewById<Button>(Resource.Id.btn_delete);
            _rvSoftLock = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_softlock);

            if (CompatibilityUtil.IsTablet(Context))
            {
                // Tablets use a fixed three-column grid.
                _rvSoftLock.SpanCount = 3;
                _rvSoftLock.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvSoftLock.LayoutType = RecyclerViewType.ListVertical;
            }

            _btnDelete.Text = StringResources.ButtonDeleteLock;

            var title = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_title);
            title.Text = StringResources.TitleSettingsLockManager;
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.SettingsLockManager, false);

            // The callback is set before SetAdapter, so every holder the adapter creates receives
            // it.
            _adapter = new SettingSoftLockAdapter(new List<AppraisalSoftLock>(), Resource.Layout.item_softlock)
            {
                OnCheckChanged = OnCheckChanged
            };

            _rvSoftLock.SetAdapter(_adapter);

            // The reply comes back under ServiceGetSoftLockTag in OnResponseSuccess or
            // OnResponseFailed.
            await _requestService.RequestAppraisalSoftLocks();
        }

        public override void OnResume()
        {
            base.OnResume();

            _btnDelete.Click += BtnDeleteClick;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnDelete.Click -= BtnDeleteClick;
        }

        /// <summary>
        /// Only the soft-lock tag is handled here; all other tags go to the base.
        /// </summary>
        protected async override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            if (tag == "ServiceGetSoftLockTag")
            {
                var responseObject = e.ResponseObject as AppraisalSoftLockListResponseObject;

                if (responseObject?.AppraisalSoftLockList != null)
                {
                    _softLockList = responseObject.AppraisalSoftLockList;

                    // The table is emptied and then refilled, so the stored copy matches the reply
                    // exactly. For example, a reply of two locks leaves exactly those two rows.
                    await DatabaseStorage.DeleteAll<AppraisalSoftLock>();
                    await DatabaseStorage.InsertAll(_softLockList);
                }
                else
                {
                    _softLockList = await DatabaseStorage.GetAll<AppraisalSoftLock>();
                }

                DismissProgressDialog();
                LoadSoftLocks();
            }
            else
            {
                base.OnResponseSuccess(sender, e);
            }
        }

        /// <summary>
        /// A failed request still shows the last stored list, which may be empty.
        /// </summary>
        protected override async void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            if (tag == "ServiceGetSoftLockTag")
            {
                _softLockList = await DatabaseStorage.GetAll<AppraisalSoftLock>();

                DismissProgressDialog();
                LoadSoftLocks();
            }
            else
            {
                base.OnResponseFailed(sender, e);
            }
        }

        /// <summary>
        /// A null list leaves the adapter as it is. The adapter's list receives the same item
        /// objects as _softLockList, so status flips made through the rows are what
        /// DeleteAppraisalSoftLocks reads.
        /// </summary>
        private void LoadSoftLocks()
        {
            if (_softLockList != null)
            {
                _adapter.DataSource.Clear();
                _adapter.DataSource.AddRange(_softLockList);
                _adapter.NotifyDataSetChanged();
            }
        }

        private void BtnDeleteClick(object sender, System.EventArgs e)
        {
            DeleteAppraisalSoftLocks();
        }

        /// <summary>
        /// Collects items whose Status is 1. For example, statuses 1, 2, 1 send the first and third
        /// ids and keep the second. When no item is marked, no request is made.
        /// </summary>
        private async void DeleteAppraisalSoftLocks()
        {
            if (_softLockList != null && _softLockList.Count > 0)
            {
                var idDeleteList = new List<int>();
                var deletedSoftLocks = new List<AppraisalSoftLock>();

                foreach (var item in _softLockList)
                {
                    if (item.Status == 1)
                    {
                        idDeleteList.Add(item.Id);
                        deletedSoftLocks.Add(item);
                    }
                }

                if (idDeleteList.Count >= 1)
                {
                    // Local removal happens after this awaited call returns.
                    await _requestService.DeleteAppraisalSoftLocks(idDeleteList);

                    foreach (var item in deletedSoftLocks)
                    {
                        _softLockList.Remove(item);
                    }

                    ResetSoftLock();
                }
            }
        }

        /// <summary>
        /// Rewrites the table from the trimmed list, then refreshes the rows.
        /// </summary>
        private async void ResetSoftLock()
        {
            await DatabaseStorage.DeleteAll<AppraisalSoftLock>();
            await DatabaseStorage.InsertAll(_softLockList);

            DismissProgressDialog();
            LoadSoftLocks();
        }

        /// <summary>
        /// Marks the item as edited and flips Status: 1 becomes 2 and any other value becomes 1, so
        /// a lock loaded with 0 becomes 1. NotifyDataSetChanged rebinds every row, so each radio
        /// button shows the new status.
        /// </summary>
        private void OnCheckChanged(AppraisalSoftLock softLock)
        {
            softLock.IsEdit = true;
            if (softLock.Status == 1)
            {
                softLock.Status = 2;
            }
            else
            {
                softLock.Status = 1;
            }

            _adapter.NotifyDataSetChanged();
        }

        protected override bool HasChanges()
        {
            return false;
        }
        #endregion Private Methods

        #region Fields
        private Button _btnDelete;
        private AndroidRecyclerView _rvSoftLock;

        private SettingSoftLockAdapter _adapter;
        private List<AppraisalSoftLock> _softLockList;
        private SettingsShareBusiness _requestService => ra;
        #endregion Fields
    }
}
