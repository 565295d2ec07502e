/*
 * Turns a search hit, a found vehicle or a found customer into follow-up requests and navigation,
 * and runs the appraisal text search. Each request method shows progress and awaits Screen.Client
 * with its own tag; the appraisal, customer and vehicle lookups each have a local and a DMS
 * variant that use the same URL and differ only in tag. The two Handle...Result methods reset
 * AppraisalInstance, then either request the owner's data or navigate to vehicle identification.
 */
using System;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    public class SearchShareBusiness : BaseShareBusiness<IScreen>
    {
        /// <summary>
        /// Both constructors behave the same; the screen's runtime type, not the constructor used,
        /// decides how errors are shown.
        /// </summary>
        public SearchShareBusiness(ISearchScreen screen) : base(screen)
        {
        }

        public SearchShareBusiness(IScreen screen) : base(screen)
        {
        }

        private void ShowSearchErrorMessage(string text)
        {
            // Search screens show the message inline; any other screen gets an error dialog.
            if (this.Screen is ISearchScreen searchScreen)
            {
                searchScreen.ShowSearchError(text);
            }
            else
            {
                Screen.ShowErrorDialog(text);
            }
        }

        /// <summary>
        /// Picks what to load by priority: an appraisal id loads that appraisal; otherwise a
        /// third-party appraisal loads the DMS vehicle and DMS customer; otherwise a vehicle and
        /// then a customer. Requests run one after another, and a null id compares false against 0,
        /// so it is skipped.
        /// </summary>
        public async Task HandleResultItemClick(AppraisalSearchResult resultItem, string deviceId = null)
        {
            if (!string.IsNullOrEmpty(resultItem.VehicleAppraisalId))
            {
                await this.RequestAppraisal(resultItem.VehicleAppraisalId, deviceId);
            }
            else
            {
                if (resultItem.ThirdPartyAppraisalId > 0)
                {
                    if (resultItem.ThirdPartyVehicleId > 0)
                    {
                        await this.RequestDMSVehicle(resultItem.ThirdPartyVehicleId.Value);
                    }
                    if (resultItem.ThirdPartyCustomerId > 0)
                    {
                        await this.RequestDMSCustomer(resultItem.ThirdPartyCustomerId.Value);
                    }
                }
                else
                {
                    // The local vehicle is used only when its id differs from the third-party one;
                    // VehicleId 7 with ThirdPartyVehicleId 7 loads the DMS vehicle instead.
                    if (resultItem.VehicleId > 0 && resultItem.VehicleId != resultItem.ThirdPartyVehicleId)
                    {
                        await this.RequestVehicle(resultItem.VehicleId.Value);
                    }
                    else if (resultItem.ThirdPartyVehicleId > 0)
                    {
                        await this.RequestDMSVehicle(resultItem.ThirdPartyVehicleId.Value);
                    }
                    // A DMS customer takes precedence over the local owner; only one customer is
                    // requested.
                    if (resultItem.ThirdPartyCustomerId > 0)
                    {
                        await this.RequestDMSCustomer(resultItem.ThirdPartyCustomerId.Value);
                    }
                    else
                    {
                        if (resultItem.OwnerCustomerId > 0)
                        {
                            await this.RequestCustomer(resultItem.OwnerCustomerId.Value);
                        }
                    }
                }
            }
        }

        public async Task HandleSearchVehicleResult(Vehicle vehicle)
        {
            // Init resets the shared appraisal before the vehicle is attached.
            AppraisalInstance.Instance.Init();
            AppraisalInstance.Instance.Vehicle = vehicle;
            // The local owner comes before the third-party owner; with neither, progress is
            // dismissed and the flow goes straight to vehicle identification.
            if (vehicle.OwnerCustomerId.HasValue && vehicle.OwnerCustomerId.Value > 0)
            {
                await this.RequestCustomer(vehicle.OwnerCustomerId.Value);
            }
            else if (vehicle.ThirdPartyOwnerCustomerId.HasValue && vehicle.ThirdPartyOwnerCustomerId.Value > 0)
            {
                await this.RequestDMSCustomer(vehicle.ThirdPartyOwnerCustomerId.Value);
            }
            else
            {
                this.Screen.DismissProgressDialog();
                this.Screen.Navigator.Navigate(this.Screen.InitScreen(ScreenType.VehicleIdentification), true);
            }
        }

        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. The vehicle is read
        /// before Init(customer) and assigned back after, so it survives the reset.
        /// </summary>
        public async void HandleSearchCustomerResult(Customer customer, int dmsAppraisalId = 0, string deviceId = null)
        {
            this.Screen.DismissProgressDialog();
            var vehicle = AppraisalInstance.Instance.Vehicle;
            AppraisalInstance.Instance.Init(customer);
            AppraisalInstance.Instance.Vehicle = vehicle;
            // A positive dmsAppraisalId loads that appraisal instead of navigating.
            if (dmsAppraisalId > 0)
            {
                await RequestDMSAppraisal(dmsAppraisalId, deviceId);
            }
            else
            {
                this.Screen.Navigator.Navigate(this.Screen.InitScreen(ScreenType.VehicleIdentification), true);
            }
        }

        #region Search appraisal

        public async Task SearchAppraisal(string searchText, bool includeCustomerName, bool includeVin, bool includeRegoNumber,
            bool includeWon, bool includeLost, int start = 0)
        {
            if (!string.IsNullOrEmpty(searchText))
            {
                // Won or lost filters need at least one field to search in: includeWon true with
                // name, VIN and rego all false shows ErrorSearchCheckRequired and sends nothing.
                if ((includeWon || includeLost) && !includeCustomerName && !includeVin && !includeRegoNumber)
                {
                    ShowSearchErrorMessage(StringResources.ErrorSearchCheckRequired);
                }
                else
                {
                    this.Screen.ShowProgressDialog();
                    // Only searchText is escaped with Uri.EscapeDataString, so spaces or & in it
                    // cannot split the query; currentUserOnly is fixed to true, with up to 99
                    // results from start.
                    string url = $"{ServiceConstants.ServiceAppraisalsUrl}?includeCustomerName={includeCustomerName}&includeVin={includeVin}" +
                     $"&includeRegoNumber={includeRegoNumber}&includeWon={includeWon}&includeLost={includeLost}&searchString={Uri.EscapeDataString(searchText)}" +
                     $"&appraisalOnly=false&currentUserOnly=true&start={start}&limit=99";

                    await this.Screen.Client.ExecuteGet<AppraisalSearchResponseObject>(ServiceConstants.ServiceAppraisalSearchTag, url);
                }
            }
            else
            {
                ShowSearchErrorMessage(StringResources.ErrorSearchTextRequired);
            }
        }

        public async Task RequestAppraisal(string id, string deviceId)
        {
            this.Screen.ShowProgressDialog();
            // A null deviceId drops the parameter entirely rather than sending it empty.
            string url = deviceId != null ? $"{ServiceConstants.ServiceAppraisalsUrl}/{id}?deviceId={deviceId}"
                : $"{ServiceConstants.ServiceAppraisalsUrl}/{id}";

            await this.Screen.Client.ExecuteGet<AppraisalResponseObject>(ServiceConstants.ServiceGetSearchAppraisalsTag, url);
        }

        public async Task RequestDMSAppraisal(int id, string deviceId)
        {
            this.Screen.ShowProgressDialog();
            string url = deviceId != null ? $"{ServiceConstants.ServiceAppraisalsUrl}/{id}?deviceId={deviceId}"
                : $"{ServiceConstants.ServiceAppraisalsUrl}/{id}";
            // Same URL as RequestAppraisal but with an int id and the DMS tag.
            await this.Screen.Client.ExecuteGet<AppraisalResponseObject>(ServiceConstants.ServiceDMSAppraisalSearchTag, url);
        }

        #endregion

        #region Search customer

        public async Task RequestCustomer(int id)
        {
            this.Screen.ShowProgressDialog();
            string url = $"{ServiceConstants.ServiceCustomersUrl}/{id}";
            await this.Screen.Client.ExecuteGet<CustomerResponseObject>(ServiceConstants.ServiceSearchCustomerTag, url);
        }

        public async Task RequestDMSCustomer(int id)
        {
            this.Screen.ShowProgressDialog();
            string url = $"{ServiceConstants.ServiceCustomersUrl}/{id}";
            // Same URL as RequestCustomer; only the tag lets the two replies be told apart.
            await this.Screen.Client.ExecuteGet<CustomerResponseObject>(ServiceConstants.ServiceDMSCustomerSearchTag, url);
        }

        #endregion Search customer


        #region Search vehicle

        public async Task RequestVehicle(int id)
        {
            this.Screen.ShowProgressDialog();
            string url = $"{ServiceConstants.ServiceVehiclesUrl}/{id}";
            await this.Screen.Client.ExecuteGet<VehicleResponseObject>(ServiceConstants.ServiceSearchVehicleTag, url);
        }

        public async Task RequestDMSVehicle(int id)
        {
            this.Screen.ShowProgressDialog();
            string url = $"{ServiceConstants.ServiceVehiclesUrl}/{id}";
            // Same URL as RequestVehicle; only the DMS tag differs.
            await this.Screen.Client.ExecuteGet<VehicleResponseObject>(ServiceConstants.ServiceDMSVehicleSearchTag, url);
        }

        #endregion
    }
}
