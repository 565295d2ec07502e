/*
 * Holds search inputs: a make id, a Vin and a Rego string.
 */
namespace VehicleAppraisal.Share
{
    public class VinLinkSearchModel
    {
        public int MakeId { get; set; }

        public string Vin { get; set; }

        public string Rego { get; set; }
    }

}
