/*
 * Holds companies and exposes them as drop-down items.
 */
using System.Collections.Generic;
using System.Linq;

namespace VehicleAppraisal.Share
{
    public class CompanyListResponseObject : BaseResponseObject
    {
        public List<Company> CompanyList { get; set; }

		/// <summary>
		/// Returns a new list that views each Company as an IDropDownItem. Returns null when
		/// CompanyList is null or empty.
		/// </summary>
		public List<IDropDownItem> GetCompanyStringList()
		{
			if (this.CompanyList != null && this.CompanyList.Count > 0)
			{
                return CompanyList.ToList<IDropDownItem>();
			}

			return null;
		}

		public CompanyListResponseObject()
        {
        }
    }
}
