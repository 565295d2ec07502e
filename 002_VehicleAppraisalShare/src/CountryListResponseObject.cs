/*
 * Wraps lexicon entries and projects them on demand into country items, each taking the entry's id
 * and its first description.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class CountryListResponseObject : BaseResponseObject
    {
        public List<LexiconResponseObject> LexiconList { get; set; }

        public List<Country> CountryList
        {
            get
            {
                // Returns null, not an empty list, when LexiconList is null or empty; otherwise a
                // fresh list is built on every read.
                if (LexiconList != null && LexiconList.Count > 0)
                {
                    List<Country> o = new List<Country>();
                    foreach (LexiconResponseObject item in LexiconList)
                    {
                        Country p = new Country();
                        p.CountryId = item.Id;
                        // Only the first description is used, so each entry needs at least one
                        // item in DmsDescriptions.
                        p.Description = item.Lexicon.DmsDescriptions[0].Description;
                        o.Add(p);
                    }
                    return o;
                }
                else
                    return null;
            }
        }
    }
}
