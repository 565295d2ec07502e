/*
 * Holds one appraisal insight row: vehicle, customer and staff names, offer and valuation amounts,
 * and dates, as plain settable properties with no behaviour. The money fields, Stars, Duration and
 * BuildDate are nullable, so a missing value stays null rather than becoming zero. AppraisalDate
 * and LastUpdateTimestamp are not nullable and read DateTime.MinValue when unset.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class AppraisalInsight
    {
        public Guid Id { get; set; }

        public DateTime LastUpdateTimestamp { get; set; }

        public int InsightStatusId { get; set; }

        public string VehicleDescription { get; set; }

        public string CustomerName { get; set; }

        public string Mobile { get; set; }

        public string Appraiser { get; set; }

        public string Salesperson { get; set; }

        public string Valuer { get; set; }

        public decimal? CustomerOfferPrice { get; set; }

        public decimal? BaseValue { get; set; }

        public decimal? ReconditionEstimateCost { get; set; }

        public int? Stars { get; set; }

        public DateTime AppraisalDate { get; set; }

        public string Rego { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public string Family { get; set; }

        public int? Duration { get; set; }

        public int VehicleAppraisalInsightStatusId { get; set; }

        public DateTime? BuildDate { get; set; }
    }
}
