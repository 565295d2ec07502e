/*
 * Filter set for fetching insights: a date range, three user names, status and location id lists,
 * a model and an optional make id.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RetrieveInsightsRequest
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string AppraiserUserName { get; set; }
        public string SalespersonUserName { get; set; }
        public string ValuerUserName { get; set; }
        public List<int> StatusIds { get; set; }
        public List<int> LocationIds { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Nullable, so a request can leave make unset, unlike the non-nullable dates.
        /// </summary>
        public int? MakeId { get; set; }
    }
}
