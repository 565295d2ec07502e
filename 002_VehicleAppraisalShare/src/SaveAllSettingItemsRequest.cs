/*
 * Is itself a list of setting items, so it serialises as a bare JSON array.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class SaveAllSettingItemsRequest : List<SettingItem>
    {
    }
}
