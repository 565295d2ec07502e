/*
 * Describes a company record bound from JSON, where Id binds to CompanyId. It can appear in a
 * drop-down list, which shows CompanyName as its title.
 */
namespace VehicleAppraisal.Share
{
    public class Company :IDropDownItem
    {
        [Newtonsoft.Json.JsonProperty("Id")]
        public int CompanyId { get; set; }

        [Newtonsoft.Json.JsonProperty("CompanyName")]
        public string CompanyName { get; set; }

        [Newtonsoft.Json.JsonProperty("StatusId")]
        public int StatusId { get; set; }

        [Newtonsoft.Json.JsonProperty("CreationUserName")]
        public string CreationUserName { get; set; }

        public string GetDropDownTitle()
        {
            return CompanyName;
        }
    }

}
