/*
 * Fetches a default country and a country's states; both return plain Tasks.
 */
using System.Threading.Tasks;

namespace VehicleAppraisal.Share.ShareBusiness
{
    public interface IAddressShareBusiness
    {
        Task GetDefaultCountry();
        Task GetStateByCountry(int countryId);
    }
}
