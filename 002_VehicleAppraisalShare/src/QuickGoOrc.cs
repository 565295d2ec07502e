/*
 * Drop-down item that wraps one text value and shows it as its title.
 */
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    public class QuickGoOrc : IDropDownItem
    {
        public string ContentText { get; set; }

        public string GetDropDownTitle()
        {
            return ContentText;
        }
    }
}
