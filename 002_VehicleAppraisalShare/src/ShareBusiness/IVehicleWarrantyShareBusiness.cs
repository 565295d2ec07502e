/*
 * Asynchronously supplies the warranty list as a list of VehicleWarranty items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share.ShareBusiness
{
    public interface IVehicleWarrantyShareBusiness
    {
        Task<List<VehicleWarranty>> GetWarrantyList();
    }
}
