/*
 * Serves the warranty list for vehicle identification from locally stored data, read through
 * LocalStorageHelper under the warranty service tag, with no network request made here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    public class VehicleIdentificationShareBusiness : BaseShareBusiness<IScreen>, IVehicleWarrantyShareBusiness
    {
        public VehicleIdentificationShareBusiness(IScreen screen) : base(screen) { }

        public async Task<List<VehicleWarranty>> GetWarrantyList()
        {
            return await LocalStorageHelper.GetLocalData<VehicleWarranty>(Screen, "ServiceVehicleWarrantyTag");
        }
    }
}
