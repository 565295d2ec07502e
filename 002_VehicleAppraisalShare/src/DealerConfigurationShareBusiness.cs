/*
 * Handles dealer setup. Verify checks a dealer id against the service. Store saves an accepted id
 * and service domain after wiping cached data. Store clears the database tables and sets every
 * StorageKeyInit flag to false before writing the new values, so no reference data is marked as
 * loaded for the new dealer. The dealer id is saved under StorageKeyDealerId, which
 * RetrieveDealerId and the forgot-password flow read back. It is also set as a request header on
 * AppClient.Instance.
 */
using System;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    public class DealerConfigurationShareBusiness : BaseShareBusiness<IDealerConfigurationScreen>
    {
        public DealerConfigurationShareBusiness(IDealerConfigurationScreen screen) : base(screen)
        {
        }

        /// <summary>
        /// A blank or whitespace-only id is reported and nothing is sent. Otherwise the service
        /// domain is overwritten with a fixed value and saved under StorageKeyServiceDomain before
        /// the post. The id is trimmed for the request, but UpdateServiceDomain receives the
        /// untrimmed value and runs only after the post has been awaited.
        /// </summary>
        public async Task Verify(string dealerId)
        {
            if (string.IsNullOrWhiteSpace(dealerId))
            {
                Screen.ShowDealerIdError(StringResources.ErrorDealerIdRequired);
                return;
            }

            Screen.ShowProgressDialog();
            ServiceConstants.ServiceDomain = "http://appraisal-service.example/DealerAppraisal";
            Screen.AppStorage.SetValue("StorageKeyServiceDomain", ServiceConstants.ServiceDomain);

            VerifyDealerIdRequest request = new VerifyDealerIdRequest
            {
                DealerId = dealerId.Trim()
            };

            await Screen.Client.ExecutePost<VerifyDealerIdResponse>("ServiceDealerConfigurationVerifyTag", ServiceConstants.ServiceDealerConfigurationUrl, request);
            UpdateServiceDomain(dealerId);
        }

        /// <summary>
        /// The reset is awaited before the new values are written, so the tables are empty by the
        /// time the dealer id changes. The header update means later requests through
        /// AppClient.Instance carry the new dealer id.
        /// </summary>
        public async Task Store(string dealerId, string serviceDomain)
        {
            await ResetCacheAndSettings();

            Screen.AppStorage.SetValue("StorageKeyDealerId", dealerId);
            Screen.AppStorage.SetValue("StorageKeyServiceDomain", serviceDomain);

            // Update DealerId to Header
            AppClient.Instance.SetDealerIdHeader(dealerId);
        }

        /// <summary>
        /// Empties every local table and sets each StorageKeyInit flag to false. Any reference data
        /// cached under a new flag needs its own line here, or it would survive a dealer change.
        /// </summary>
        private async Task ResetCacheAndSettings()
        {
            await Screen.DatabaseStorage.ResetTables();
            Screen.AppStorage.SetValue("StorageKeyInitCompanyList", false);
            Screen.AppStorage.SetValue("StorageKeyInitRedBookMake", false);
            Screen.AppStorage.SetValue("StorageKeyInitGlassGuideMake", false);
            Screen.AppStorage.SetValue("StorageKeyInitVehicleMake", false);
            Screen.AppStorage.SetValue("StorageKeyInitVehicleBodyStyle", false);
            Screen.AppStorage.SetValue("StorageKeyInitVehicleType", false);
            Screen.AppStorage.SetValue("StorageKeyInitVehicleCondition", false);
            Screen.AppStorage.SetValue("StorageKeyInitWeatherCondition", false);
            Screen.AppStorage.SetValue("StorageKeyInitUpholsteryType", false);
            Screen.AppStorage.SetValue("StorageKeyInitOverallCondition", false);
            Screen.AppStorage.SetValue("StorageKeyInitFloormatCondition", false);
            Screen.AppStorage.SetValue("StorageKeyInitParcelShelf", false);
            Screen.AppStorage.SetValue("StorageKeyInitExteriorCondition", false);
            Screen.AppStorage.SetValue("StorageKeyInitExteriorBodyStyle", false);
            Screen.AppStorage.SetValue("StorageKeyInitInteriorCondition", false);
            Screen.AppStorage.SetValue("StorageKeyInitInteriorNoOfSeats", false);
            Screen.AppStorage.SetValue("StorageKeyInitLocations", false);
            Screen.AppStorage.SetValue("StorageKeyInitShadedOutlineStyle", false);
            Screen.AppStorage.SetValue("StorageKeyInitTyreCategory", false);
            Screen.AppStorage.SetValue("StorageKeyInitInclusions", false);
            Screen.AppStorage.SetValue("StorageKeyInitOptionTypeCategory", false);
            Screen.AppStorage.SetValue("StorageKeyInitOptionType", false);
            Screen.AppStorage.SetValue("StorageKeyInitCountry", false);
            Screen.AppStorage.SetValue("StorageKeyInitVinLinkMake", false);
            Screen.AppStorage.SetValue("StorageKeyInitSettings", false);
        }

        /// <summary>
        /// Returns an empty string when no dealer id has been stored.
        /// </summary>
        public string RetrieveDealerId()
        {
            return Screen.AppStorage.GetValue("StorageKeyDealerId", string.Empty);
        }
    }
}
