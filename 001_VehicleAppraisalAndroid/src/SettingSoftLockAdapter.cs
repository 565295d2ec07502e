/*
 * Recycler adapter for soft-lock rows that gives its OnCheckChanged callback to each view holder
 * the base creates.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingSoftLockAdapter : BaseRecyclerAdapter<SettingSoftLockItemViewHolder, AppraisalSoftLock>
    {
        #region Constructors
        public SettingSoftLockAdapter(List<AppraisalSoftLock> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
        #endregion Constructors

        #region Properties
        public Action<AppraisalSoftLock> OnCheckChanged;
        #endregion Properties

        #region Public Methods
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var viewHolder = base.OnCreateViewHolder(parent, viewType) as SettingSoftLockItemViewHolder;
            // The callback is copied when the holder is created, so it must be set before the
            // first rows appear. Replacing it later leaves existing holders with the old one.
            viewHolder.OnCheckChanged = OnCheckChanged;

            return viewHolder;
        }
        #endregion Public Methods
    }
}
