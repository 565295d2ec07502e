/*
 * Lists users with a name and a radio button, and reports taps on the button through a callback.
 * The adapter copies its OnCheckChanged callback and Editable flag into each holder when the
 * holder is created. Each holder then fills its row from one User and passes that User back when
 * its button is clicked.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class UserAdapter : BaseRecyclerAdapter<UserItemViewHolder, User>
    {
        /// <summary>
        /// Set this before the list creates its holders. Each holder keeps its own copy of the
        /// delegate, so reassigning it later does not reach holders that already exist.
        /// </summary>
        public Action<User> OnCheckChanged { get; set; }

        public bool Editable { get; }

        public UserAdapter(List<User> dataSource, int itemLayoutResId, bool editable = true)
            : base(dataSource, itemLayoutResId)
        {
            Editable = editable;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var viewHolder = base.OnCreateViewHolder(parent, viewType) as UserItemViewHolder;

            // Editable is fixed at construction, so every holder gets the same value.
            viewHolder.Editable = Editable;

            viewHolder.OnCheckChanged = OnCheckChanged;

            return viewHolder;
        }
    }

    public class UserItemViewHolder : BaseViewHolder<User>
    {
        readonly global::Android.Widget.RadioButton _rbChecked;
        readonly FFImageLoadingCircleView _ivAvatar;
        readonly global::Android.Widget.TextView _lblName;

        User _data;

        public Action<User> OnCheckChanged { get; set; }
        public bool Editable
        {
            // There is no separate flag: the radio button's Enabled state is the stored value.
            get { return _rbChecked.Enabled; }
            set { _rbChecked.Enabled = value; }
        }

        public UserItemViewHolder(View itemView)
            : base(itemView)
        {
            _rbChecked = itemView.FindViewById<global::Android.Widget.RadioButton>(Resource.Id.RadioButton_Checked);
            // The handler is attached once for the holder's life, so rebinding does not stack
            // handlers. Click fires only on a user tap, so setting Checked in LoadData does not
            // invoke the callback.
            _rbChecked.Click += BtnCheckChanged;
            _ivAvatar = itemView.FindViewById<FFImageLoadingCircleView>(Resource.Id.ImageView_Avatar);
            _lblName = itemView.FindViewById<global::Android.Widget.TextView>(Resource.Id.TextView_Name);
        }

        public override void LoadData(User data)
        {
            // A null item is skipped, so the row keeps its previous text and check state, and
            // _data still refers to the last bound user.
            if (data != null)
            {
                _data = data;

                // Falls back to Email when FullName is null or empty.
                _lblName.Text = string.IsNullOrEmpty(data.FullName) ? data.Email : data.FullName;
                _rbChecked.Checked = data.IsSelected;
            }
        }

        void BtnCheckChanged(object sender, EventArgs e)
        {
            // Passes the bound User rather than the new checked state. This holder never changes
            // IsSelected itself.
            OnCheckChanged?.Invoke(_data);
        }
    }
}
