/*
 * Holds one settings menu row: the title view is found once when the holder is created, and each
 * bind writes the item's Title into it.
 */
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingMenuViewHolder : BaseViewHolder<MenuSettingItem>
    {
        #region Constructors
        public SettingMenuViewHolder(View itemView) : base(itemView)
        {
            _lblTitle = itemView.FindViewById<AndroidTextView>(Resource.Id.tv_title);
        }
        #endregion Constructors

        #region Public Methods    
        public override void LoadData(MenuSettingItem data)
        {
            _lblTitle.Text = data.Title;
        }
        #endregion Public Methods

        #region Fields
        private AndroidTextView _lblTitle;
        #endregion Fields
    }
}
