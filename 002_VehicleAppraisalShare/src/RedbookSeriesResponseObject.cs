/*
 * Receives series names as plain strings and wraps each one in a RedbookSeries object when the
 * list is read.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookSeriesResponseObject : BaseResponseObject
    {
        public List<String> RedbookSeriesResponse { set; get; }

        /// <summary>
        /// A fresh list is built on every call and is empty, never null, when the input is null or
        /// empty. Input ["X", "Y", "X"] gives three RedbookSeries objects in that order.
        /// </summary>
        public List<RedbookSeries> RedbookSeriesList
        {
            get
            {
                var resultList = new List<RedbookSeries>();

                if (this.RedbookSeriesResponse != null && this.RedbookSeriesResponse.Count > 0)
                {
                    foreach (var obj in this.RedbookSeriesResponse)
                    {
                        var result = new RedbookSeries();
                        result.Series = obj;

                        resultList.Add(result);
                    }
                }

                return resultList;
            }
        }

        public RedbookSeriesResponseObject()
        {
        }
    }
}
