/*
 * Binds one inclusion row: a radio button that shows the description and is checked only when the
 * status is active, plus an edit button. Click handlers are attached once in the constructor and
 * pass on whichever item was bound last, so a recycled holder reports its current item. The holder
 * never changes the item itself; the callback owner updates it and redraws.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleInclusionStatus = VehicleAppraisal.Share.StatusInt;
using View = Android.Views.View;

namespace VehicleAppraisal.Android
{
    public class SettingInclusionItemViewHolder : BaseViewHolder<VehicleInclusion>
    {
        #region Local variables
        /// <summary>
        /// Replaced on each LoadData; before the first bind it is null, and a click would pass null
        /// to the callbacks.
        /// </summary>
        VehicleInclusion _data;
        RadioButton _btnCheck;
        ImageButton _btnEdit;
        #endregion

        #region Events
        public Action<VehicleInclusion> OnCheckChanged;
        public Action<VehicleInclusion> OnEditClick;
        #endregion

        #region Constructor
        public SettingInclusionItemViewHolder(View itemView) : base(itemView)
        {
            _btnCheck = itemView.FindViewById<RadioButton>(Resource.Id.btnCheck);
            _btnEdit = itemView.FindViewById<ImageButton>(Resource.Id.btnEdit);
            // Click is used rather than a checked-change event, so setting Checked in LoadData
            // does not fire the callback.
            _btnCheck.Click += BtnCheckChanged;
            _btnEdit.Click += BtnEditClick;
        }
        #endregion

        #region Load View
        /// <summary>
        /// Method to load the data to display to the recycle view. You should 
        /// override this method as this will be provided based on your define 
        /// data source model.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void LoadData(VehicleInclusion data)
        {
            _data = data;
            _btnCheck.Text = data.Description;

            if (data.Status == ((int)VehicleInclusionStatus.Active))
            {
                _btnCheck.Checked = true;
            }
            else
            {
                _btnCheck.Checked = false;
            }
        }
        #endregion

        #region Clicks
        void BtnCheckChanged(object sender, EventArgs e)
        {
            // Callbacks are optional; with none assigned a click does nothing here.
            OnCheckChanged?.Invoke(_data);
        }

        void BtnEditClick(object sender, EventArgs e)
        {
            OnEditClick?.Invoke(_data);
        }
        #endregion
    }
}
