/*
 * Vehicle details returned by a motor vehicle search, covering make, model, colours, registration,
 * compliance, body, engine and pricing guide keys. No property has a JsonProperty attribute, so
 * JSON keys must match the property names exactly.
 */
using Newtonsoft.Json;
using System;

namespace VehicleAppraisal.Share
{
    public class MotorVehicleSearch
    {
        #region Properties
        public int MakeId { get; set; }

        public string Make { get; set; }

        public string RedbookCode { get; set; }

        public string Family { get; set; }

        public string ModelCode { get; set; }

        public string Model { get; set; }
		
	/// <summary>
	/// ModelYear and Month are nullable, so an unknown build year stays null, whereas MakeId,
	/// BodyStyleId and Seats are plain ints that read 0 when absent.
	/// </summary>
	public int? ModelYear { get; set; }
		
	public int? Month { get; set; }

        public string ExteriorColor { get; set; }

        public string InteriorColor { get; set; }

        public DateTime? RegistrationExpiryDate { get; set; }

        public DateTime? ComplianceDate { get; set; }

        public int BodyStyleId { get; set; }

        public string BodyStyleDescription { get; set; }

        public int? VehicleTypeId { get; set; }

        public string VehicleTypeDescription { get; set; }

        public string Transmission { get; set; }

        public string EngineNo { get; set; }

        public string Engine { get; set; }

        public string EngineCapacity { get; set; }

        public int Seats { get; set; }

        public string Description { get; set; }

		public string Vin { get; set; }

        public string Rego { get; set; }

        public string State { get; set; }

        public int? ModelPricingGuideKey { get; set; }

        public int? VehiclePricingGuideCode { get; set; }

		#endregion

	}
}
