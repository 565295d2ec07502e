/*
 * Glass Guide lookup as a chain. The make list is returned directly, while each Request call takes
 * the previous call's arguments plus one more selection: year, family, badge, series,
 * bodyStyleCode, then engine. The Request calls return a plain Task, so none of them hands back a
 * result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public interface IGlassGuideShareBusiness
    {
        Task<List<IDropDownItem>> GetGlassGuideMakeList();
        Task RequestGlassGuideYears (int makeId);
        Task RequestGlassGuideFamilies (int makeId, string year);
        Task RequestGlassGuideVariants (int makeId, string year, string family);
        Task RequestGlassGuideSeries (int makeId, string year, string family, string badge);
        Task RequestGlassGuideBodies (int makeId, string year, string family, string badge, string series);
        Task RequestGlassGuideEngines (int makeId, string year, string family, string badge, string series, string bodyStyleCode);
        Task RequestGlassGuideTransmissions (int makeId, string year, string family, string badge, string series, string bodyStyleCode, string engine);
    }
}
