/*
 * Redbook lookup as a chain. The make list is returned directly, while each Request call adds one
 * selection to the previous call's arguments: year, family, badge, series, then bodyStyle with
 * bodyConfig together, then engine. Request calls return a plain Task with no result.
 */
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public interface IRedbookShareBusiness
    {
        Task<System.Collections.Generic.List<IDropDownItem>> GetRedbookMakeList();
        Task RequestRedbookYears (int makeId);
        Task RequestRedbookFamilies (int makeId, string year);
        Task RequestRedbookBadges (int makeId, string year, string family);
        Task RequestRedbookSeries (int makeId, string year, string family, string badge);
        Task RequestRedbookBodies (int makeId, string year, string family, string badge, string series);
        Task RequestRedbookEngines (int makeId, string year, string family, string badge, string series, string bodyStyle, string bodyConfig);
        Task RequestRedbookTransmissions (int makeId, string year, string family, string badge, string series, string bodyStyle, string bodyConfig, string engine);
    }
}
