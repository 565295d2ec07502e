/*
 * Candidate vehicle from a Redbook match, with make and family codes and names, build year and
 * month, and flags that mark the best match and the chosen one. Year and Month read 0 when unset.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class RedBookVehicle
    {
        public string RedBookCode { get; set; }

        public int MakeId { get; set; }

        public string MakeCode { get; set; }

        public string Make { get; set; }

        public string FamilyCode { get; set; }

        public string Family { get; set; }

        public int Year { get; set; }

        public int Month { get; set; }

        public string Description  { get; set; }

        public bool IsBestMatch { get; set; }

        public bool IsSelected { get; set; }

        public string Vin { get; set; }
    }
}
