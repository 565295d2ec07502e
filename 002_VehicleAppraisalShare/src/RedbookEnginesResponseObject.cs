/*
 * Receives engines as plain strings and exposes them as RedbookEngine objects, which are built
 * each time the list is read.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookEnginesResponseObject : BaseResponseObject
    {
        public List<String> RedbookEnginesResponse { set; get; }
        /// <summary>
        /// Never returns null, because null or empty input yields an empty list. Otherwise there is
        /// one RedbookEngine per string, in the same order, with duplicates kept.
        /// </summary>
        public List<RedbookEngine> RedbookEngineList
        {
            get
            {
                var resultList = new List<RedbookEngine>();

                if (this.RedbookEnginesResponse != null && this.RedbookEnginesResponse.Count > 0)
                {
                    foreach (var obj in this.RedbookEnginesResponse)
                    {
                        var result = new RedbookEngine();
                        result.Engine = obj;

                        resultList.Add(result);
                    }
                }

                return resultList;
            }
        }
    }
}
