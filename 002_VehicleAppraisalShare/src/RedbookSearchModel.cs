/*
 * Two request shapes: a direct lookup by registration number and state with an IsRedBookSearch
 * flag, and a step-by-step search narrowed by make, year, family, badge, series, body, engine and
 * transmission.
 */
namespace VehicleAppraisal.Share
{
    public class RedBookDirectSearchModel
    {
        public string RegoNumber { get; set; }

        public string State { get; set; }

        public bool IsRedBookSearch { get; set; }
    }

    public class RedbookSearchModel
    {
        public int MakeId { get; set; }

        public string Year { get; set; }

        public string Family { get; set; }

        public string Badge { get; set; }

        public string Series { get; set; }

        public string BodyStyle { get; set; }

        public string BodyConfig { get; set; }

        public string EngineDescription { get; set; }

        public string EngineFuelType { get; set; }

        public string Transmission { get; set; }
    }
}
