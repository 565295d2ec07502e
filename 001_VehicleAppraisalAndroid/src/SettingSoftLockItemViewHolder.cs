/*
 * Binds one soft lock to a radio button. Its two-line text shows the user, rego number, creation
 * time and device type, and it is checked when Status is 1. A click only reports the bound item
 * through OnCheckChanged; the checked state shown comes from Status at the next bind.
 */
using System;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingSoftLockItemViewHolder : BaseViewHolder<AppraisalSoftLock>
    {
        #region Constructors
        public SettingSoftLockItemViewHolder(View itemView) : base(itemView)
        {
            _btnCheck = itemView.FindViewById<RadioButton>(Resource.Id.cb_soft_lock);
            // Subscribed once per holder. Because holders are recycled, the click reports
            // whichever item _data holds from the latest LoadData.
            _btnCheck.Click += BtnCheckChanged;
            _btnCheck.SetLines(2);
        }
        #endregion Constructors

        #region Properties
        public Action<AppraisalSoftLock> OnCheckChanged;
        #endregion Properties

        #region Public Methods    
        public override void LoadData(AppraisalSoftLock data)
        {
            _data = data;
            _btnCheck.Text = $"{data.UserFullName} - {data.RegoNumber}{Environment.NewLine}{data.CreationTimestamp} - {DeviceUtil.GetDeviceType(data.DeviceType)}";

            if (data.Status == 1)
            {
                _btnCheck.Checked = true;
            }
            else 
            {
                _btnCheck.Checked = false;
            }
        }
        #endregion Public Methods
        private void BtnCheckChanged(object sender, EventArgs e)
        {
            OnCheckChanged?.Invoke(_data);
        }

        #region Fields
        private AppraisalSoftLock _data;
        private RadioButton _btnCheck;
        #endregion Fields
    }
}
