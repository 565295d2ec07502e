/*
 * Receives model years as integers and wraps each one in a RedbookYear object, rebuilt on every
 * read.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookYearResponseObject : BaseResponseObject
    {
        public List<Int32> RedbookYearResponse { set; get; }

        /// <summary>
        /// Null or empty input returns an empty list rather than null. Input [2019, 2020] returns
        /// two RedbookYear objects with Year 2019 and Year 2020, in that order.
        /// </summary>
        public List<RedbookYear> RedbookYearList
        {
            get
            {
                var resultList = new List<RedbookYear>();

                if (this.RedbookYearResponse != null && this.RedbookYearResponse.Count > 0)
                {
                    foreach (var obj in this.RedbookYearResponse)
                    {
                        var result = new RedbookYear();
                        result.Year = obj;

                        resultList.Add(result);
                    }
                }

                return resultList;
            }
        }

        public RedbookYearResponseObject()
        {
        }
    }
}
