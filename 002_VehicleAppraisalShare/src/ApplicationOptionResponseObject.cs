/*
 * Converts a list of lexicon entries into ApplicationOption items. ApplicationOptionList holds no
 * state of its own and rebuilds its list from LexiconList each time it is read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class ApplicationOptionResponseObject : BaseResponseObject
    {
        public List<LexiconResponseObject> LexiconList { set; get; }

        /// <summary>
        /// A null or empty LexiconList returns null, not an empty list. Otherwise there is one
        /// option per entry in the same order, so three lexicon entries give three options.
        /// </summary>
        public List<ApplicationOption> ApplicationOptionList
        {
            get
            {
                if (this.LexiconList != null && this.LexiconList.Count > 0)
                {
                    var resultList = new List<ApplicationOption>();

                    foreach (var obj in this.LexiconList)
                    {
                        var result = new ApplicationOption();
                        // The option id comes from the outer entry's Id, not from the nested
                        // Lexicon.
                        result.OptionId = obj.Id;
                        // Only the first DmsDescriptions entry is read, so an entry with no
                        // descriptions makes the getter throw.
                        result.Description = obj.Lexicon.DmsDescriptions[0].Description;

                        resultList.Add(result);
                    }

                    return resultList;
                }

                return null;
            }
        }

        public ApplicationOptionResponseObject()
        {
        }
    }
}
