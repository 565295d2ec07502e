using System.Collections.Generic;
using System.Threading.Tasks;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Image and inclusion settings requests for the settings screen currently shown; like
    /// RestfulApi, they run through that screen's SettingsShareBusiness.
    /// </summary>
    public static class AppManager
    {
        #region Images
        public static Task RequestShadedOutlineStyle()
        {
            return RestfulApi.CurrentSettings.RequestShadedOutlineStyle();
        }

        /// <summary>
        /// Only images flagged IsEdit are sent; the list is fetched again afterwards.
        /// </summary>
        public static Task UpdateShadedOutlineStyle(List<VehicleShadedOutlineStyle> imageList)
        {
            return RestfulApi.CurrentSettings.UpdateShadedOutlineStyle(imageList);
        }
        #endregion

        #region Inclusions
        public static Task RequestVehicleInclusions()
        {
            return RestfulApi.CurrentSettings.RequestVehicleInclusions();
        }

        /// <summary>
        /// Only inclusions flagged IsEdit are sent; the list is fetched again afterwards.
        /// </summary>
        public static Task UpdateVehicleInclusionList(List<VehicleInclusion> inclusionList)
        {
            return RestfulApi.CurrentSettings.UpdateVehicleInclusionList(inclusionList);
        }
        #endregion
    }
}
