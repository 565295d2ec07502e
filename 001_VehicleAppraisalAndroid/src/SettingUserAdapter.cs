/*
 * Binds User rows to SettingUserItemViewHolder through BaseRecyclerAdapter, passing the starting
 * list and the item layout id to the base.
 */
using System.Collections.Generic;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingUserAdapter : BaseRecyclerAdapter<SettingUserItemViewHolder, User>
    {
        #region Implementation

        public SettingUserAdapter(List<User> dataSource, int id) : base(dataSource, id)
        {
        }

        #endregion
    }
}
