/*
 * Converts lexicon entries into VehicleFuelType items. The list is rebuilt from LexiconList every
 * time VehicleFuelTypeList is read.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public class VehicleFuelTypeResponseObject : BaseResponseObject
    {
        public List<LexiconResponseObject> LexiconList { set; get; }

        /// <summary>
        /// A null or empty LexiconList returns null, not an empty list. Otherwise there is one fuel
        /// type per entry, in order.
        /// </summary>
        public List<VehicleFuelType> VehicleFuelTypeList
        {
            get
            {
                if (this.LexiconList != null && this.LexiconList.Count > 0)
                {
                    var resultList = new List<VehicleFuelType>();

                    foreach (var obj in this.LexiconList)
                    {
                        var result = new VehicleFuelType();
                        // The Id comes from the nested Lexicon, whereas
                        // ApplicationOptionResponseObject reads the outer entry's Id.
                        result.Id = obj.Lexicon.Id;
                        // Only the first description is used, and an entry with an empty
                        // DmsDescriptions list makes the getter throw.
                        result.Description = obj.Lexicon.DmsDescriptions[0].Description;

                        resultList.Add(result);
                    }

                    return resultList;
                }

                return null;
            }
        }

        public VehicleFuelTypeResponseObject()
        {
        }
    }
}
