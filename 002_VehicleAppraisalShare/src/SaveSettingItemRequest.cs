/*
 * Sends a single setting item unchanged under a request-specific type name.
 */
namespace VehicleAppraisal.Share
{
    public class SaveSettingItemRequest : SettingItem
    {

    }
}
