/*
 * One workshop service history line for a vehicle: repair order and job, operation, description,
 * workshop, customer type, odometer and invoice. The values are read from JSON keys that are
 * shortened forms of the property names, such as "RepairOrderNo" and "InvoiceAmt".
 */
using System;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ServiceHistory
    {
        /// <summary>
        /// The order number, invoice number and odometer are doubles, so whole numbers from JSON
        /// still bind, as floating point values.
        /// </summary>
        [JsonProperty("RepairOrderId")]
        public double RepairOrderId { get; set; }

        [JsonProperty("Date")]
        public DateTime Date { get; set; }

        [JsonProperty("RepairOrderNo")]
        public double RepairOrderNumber { get; set; }

        [JsonProperty("JobSequenceNo")]
        public int JobSequenceNumber { get; set; }

        [JsonProperty("OperationCode")]
        public string OperationCode { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("Workshop")]
        public int Workshop { get; set; }

        [JsonProperty("CustomerType")]
        public int CustomerType { get; set; }

        [JsonProperty("Odometer")]
        public double Odometer { get; set; }

        [JsonProperty("InvoiceNo")]
        public double InvoiceNumber { get; set; }

        [JsonProperty("InvoiceAmt")]
        public double InvoiceAmt { get; set; }
    }
}
