/*
 * Receives badges as plain strings and wraps each one in a RedbookBadge object when the list is
 * read.
 */
using System;
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class RedbookBadgesResponseObject : BaseResponseObject
    {
        public List<String> RedbookBadgeResponse { set; get; }

        /// <summary>
        /// Builds a new list on every call and never returns null. Null or empty input gives an
        /// empty list. Input ["A", "B"] gives two badges, A then B, and duplicates are kept.
        /// </summary>
        public List<RedbookBadge> RedbookBadgeList
        {
            get
            {
                var resultList = new List<RedbookBadge>();

                if (this.RedbookBadgeResponse != null && this.RedbookBadgeResponse.Count > 0)
                {
                    foreach (var obj in this.RedbookBadgeResponse)
                    {
                        var result = new RedbookBadge();
                        result.Badge = obj;

                        resultList.Add(result);
                    }
                }

                return resultList;
            }
        }

        public RedbookBadgesResponseObject()
        {
        }
    }
}
