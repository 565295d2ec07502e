/*
 * Binds one User to a list row showing the avatar, the name and an inactive label. LoadData first
 * resets every view to its default, then fills them from the user. The width limits read in the
 * constructor let a recycled row go back to its starting width after it was given a fixed width.
 */
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using FFImageLoading.Views;

namespace VehicleAppraisal.Android
{
    public class SettingUserItemViewHolder : BaseViewHolder<User>
    {
        #region Controllers

        private FFImageLoadingCircleView _ivAvatar;
        private AndroidTextView _tvName;
        private AndroidTextView _tvInactive;
        private int _nameMinWidth;
        private int _nameMaxWidth;

        #endregion

        #region Implementation

        public SettingUserItemViewHolder(View itemView) : base(itemView)
        {
            _ivAvatar = itemView.FindViewById<FFImageLoadingCircleView>(Resource.Id.img_avatar);
            _tvName = itemView.FindViewById<AndroidTextView>(Resource.Id.tv_name);
            // The layout's width limits are kept so LoadData can restore them on each bind.
            _nameMinWidth = _tvName.MinWidth;
            _nameMaxWidth = _tvName.MaxWidth;
            _tvInactive = itemView.FindViewById<AndroidTextView>(Resource.Id.tv_inactive);
        }

        public override void LoadData(User data)
        {
            // Every view is reset before the null check, so a recycled row never keeps the
            // previous user's name, width, label or avatar.
            _tvName.Text = string.Empty;
            _tvName.SetMinWidth(_nameMinWidth);
            _tvName.SetMaxWidth(_nameMaxWidth);
            SetInactiveTextView();
            _tvInactive.Visibility = ViewStates.Gone;
            _ivAvatar.SetImageResource(Resource.Drawable.NoImage);
            if (data != null)
            {
                // Falls back to the email when the full name is null or empty.
                _tvName.Text = !string.IsNullOrEmpty(data.FullName) ? data.FullName : data.Email;
                // A user counts as inactive only when the termination date is before today; a
                // termination date of today still shows as active.
                if (data.TerminationDate != null && data.TerminationDate < System.DateTime.Now.Date)
                {
                    _tvInactive.Visibility = ViewStates.Visible;
                    // Long names of 25 or more characters on inactive rows get a fixed pixel
                    // width, 130 on tablets and 330 on phones, so the name leaves room for the
                    // inactive label.
                    if (_tvName.Text.Length >= 25)
                    {
                        if (CompatibilityUtil.IsTablet(ItemView.Context))
                        {
                            _tvName.SetWidth(130);
                        }
                        else
                        {
                            _tvName.SetWidth(330);
                        }                        
                    }

                }
                // The NoImage drawable set above stays in place when there is no avatar URL.
                if (!string.IsNullOrEmpty(data.AvatarUrl))
                {
                    _ivAvatar.LoadImageUrl(data.AvatarUrl);
                }
            }
        }

        private void SetInactiveTextView()
        {
            _tvInactive.Text = StringResources.LabelInactive;
            _tvInactive.SetTextColor(global::Android.Graphics.Color.Gray);
            _tvInactive.SetBackgroundColor(global::Android.Graphics.Color.Argb(255, 247, 242, 246));
            // The text size is set in scaled pixels, the unit this TextView property uses.
            _tvInactive.TextSize = 8;
        }

        #endregion
    }
}
