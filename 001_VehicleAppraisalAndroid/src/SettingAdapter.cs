/*
 * Binds the settings menu list, pairing MenuSettingItem data with SettingMenuViewHolder rows
 * through the unchanged base adapter behaviour.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingAdapter : BaseRecyclerAdapter<SettingMenuViewHolder, MenuSettingItem>
    {
        public SettingAdapter(List<MenuSettingItem> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }
    }
}
