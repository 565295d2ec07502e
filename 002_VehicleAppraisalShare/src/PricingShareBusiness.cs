/*
 * Gathers the pricing-screen operations: make lists read from local storage; service-history,
 * Redbook, Glass Guide and supplier requests sent through the screen's client; and the final
 * appraisal submission. Each request method only builds a query URL and awaits Screen.Client with
 * a tag, returning no data, so the tag is what identifies each reply. The Redbook and Glass Guide
 * lookups form a cascade in which each step passes every selection made before it. Supplier
 * selection state lives in AppraisalInstance.Instance.Suppliers, which
 * SyncSuppliersNotificationStatuses creates and ChangeSupplierNotificationStatus then edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Implements both the Redbook and Glass Guide interfaces, so one instance can back either
    /// pricing source.
    /// </summary>
    public class PricingShareBusiness : BaseShareBusiness<IScreen>, IRedbookShareBusiness, IGlassGuideShareBusiness
    {
        /// <summary>
        /// Submission helper built on the same screen in the constructor; SubmitAppraisal delegates
        /// to it.
        /// </summary>
        private readonly AppraisalSubmissionShareBusiness _appraisalSubmissionBusiness;

        public PricingShareBusiness(IScreen screen) : base(screen)
        {
            _appraisalSubmissionBusiness = new AppraisalSubmissionShareBusiness(screen);
        }

        public async Task<List<IDropDownItem>> GetRedbookMakeList()
        {
            // Makes come from local DatabaseStorage, not the service. ToList<IDropDownItem>()
            // relies on IEnumerable covariance, so RedbookMake must be a reference type
            // implementing IDropDownItem.
            return (await Screen.DatabaseStorage.GetAll<RedbookMake>()).ToList<IDropDownItem>();
        }

        public async Task<List<IDropDownItem>> GetGlassGuideMakeList()
        {
            return (await Screen.DatabaseStorage.GetAll<GlassGuideMake>()).ToList<IDropDownItem>();
        }

        #region Service history

        public async Task RequestServiceHistory()
        {
            // Without a current vehicle nothing is requested and no progress dialog appears.
            Vehicle vehicle = AppraisalInstance.Instance.Vehicle;
            if (vehicle == null)
            {
                return;
            }
            this.Screen.ShowProgressDialog();
            string vin = vehicle.VIN;

            // Registration is sent only when the VIN is empty; with a VIN present rego goes blank.
            // Example: VIN empty and rego ABC123 gives rego=ABC123&vin=.
            string regoNo = string.IsNullOrEmpty(vin) ? vehicle.RegistrationNumber : string.Empty;

            // Asks for up to 99 records from offset 0; nothing here requests further pages.
            string url = $"{ServiceConstants.ServiceHistoryUrl}?rego={regoNo}&vin={vin}&start=0&limit=99";
            // The tag is the literal "ServiceHistoryTag", so whatever handles the reply must use
            // that exact string.
            await this.Screen.Client.ExecuteGet<ServiceHistoryResponseObject>("ServiceHistoryTag", url);
        }

        #endregion

        #region Redbook services

        /// <summary>
        /// Searches Redbook with every selection from the cascade; start is the record offset and
        /// each page holds 25 records.
        /// </summary>
        public async Task RequestRedbook(RedbookSearchModel model, int start = 0)
        {
            this.Screen.ShowProgressDialog();
            string url = $"{ServiceConstants.ServiceRedbookUrl}?make={model.MakeId}&year={model.Year}" +
                         $"&family={model.Family}&badge={model.Badge}&series={model.Series}&bodyStyle={model.BodyStyle}" +
                         $"&bodyConfig={model.BodyConfig}&engine={model.EngineDescription}&transmission={model.Transmission}" +
                         $"&start={start}&limit=25";
            // Only the tag marks paging: start 0 uses ServiceRedbookTag for a fresh result set,
            // while any other value (for example 25 for the second page) uses
            // ServiceRedbookMoreTag, so the two replies can be told apart.
            if (start == 0)
            {
                await this.Screen.Client.ExecuteGet<RedbookResponseObject>(ServiceConstants.ServiceRedbookTag, url);
            }
            else
            {
                await this.Screen.Client.ExecuteGet<RedbookResponseObject>(ServiceConstants.ServiceRedbookMoreTag, url);
            }
        }

        /// <summary>
        /// First cascade step after the make is chosen; unlike RequestRedbook, the lookups show no
        /// progress dialog.
        /// </summary>
        public async Task RequestRedbookYears(int makeId)
        {
            string url = $"{ServiceConstants.ServiceRedbookYearsUrl}?make={makeId}";
            await this.Screen.Client.ExecuteGet<RedbookYearResponseObject>(ServiceConstants.ServiceRedbookYearsTag, url);
        }

        /// <summary>
        /// Each later lookup repeats all earlier selections and adds one: families need make and
        /// year, badges add family, and so on through series, body and engine to transmissions.
        /// </summary>
        public async Task RequestRedbookFamilies(int makeId, string year)
        {
            string url = $"{ServiceConstants.ServiceRedbookFamiliesUrl}?make={makeId}&year={year}";
            await this.Screen.Client.ExecuteGet<RedbookFamiliesResponseObject>(ServiceConstants.ServiceRedbookFamiliesTag, url);
        }

        public async Task RequestRedbookBadges(int makeId, string year, string family)
        {
            string url = $"{ServiceConstants.ServiceRedbookBadgesUrl}?make={makeId}&year={year}&family={family}";
            await this.Screen.Client.ExecuteGet<RedbookBadgesResponseObject>(ServiceConstants.ServiceRedbookBadgesTag, url);
        }

        public async Task RequestRedbookSeries(int makeId, string year, string family, string badge)
        {
            string url = $"{ServiceConstants.ServiceRedbookSeriesUrl}?make={makeId}&year={year}&family={family}&badge={badge}";
            await this.Screen.Client.ExecuteGet<RedbookSeriesResponseObject>(ServiceConstants.ServiceRedbookSeriesTag, url);
        }

        public async Task RequestRedbookBodies(int makeId, string year, string family, string badge, string series)
        {
            string url = $"{ServiceConstants.ServiceRedbookBodiesUrl}?make={makeId}&year={year}&family={family}&badge={badge}&series={series}";
            await this.Screen.Client.ExecuteGet<RedbookBodiesResponseObject>(ServiceConstants.ServiceRedbookBodiesTag, url);
        }

        public async Task RequestRedbookEngines(int makeId, string year, string family, string badge, string series, string bodyStyle, string bodyConfig)
        {
            string url = $"{ServiceConstants.ServiceRedbookEnginesUrl}?make={makeId}&year={year}" +
                $"&family={family}&badge={badge}&series={series}&bodyStyle={bodyStyle}&bodyConfig={bodyConfig}";
            await this.Screen.Client.ExecuteGet<RedbookEngineResponseObject>(ServiceConstants.ServiceRedbookEnginesTag, url);
        }

        /// <summary>
        /// Last cascade step; its parameters are exactly RequestRedbook's filters except
        /// transmission itself.
        /// </summary>
        public async Task RequestRedbookTransmissions(int makeId, string year, string family, string badge, string series, string bodyStyle, string bodyConfig, string engine)
        {
            string url = $"{ServiceConstants.ServiceRedbookTransmissionsUrl}?make={makeId}&year={year}" +
                $"&family={family}&badge={badge}&series={series}&bodyStyle={bodyStyle}&bodyConfig={bodyConfig}&engine={engine}";
            await this.Screen.Client.ExecuteGet<RedbookTransmissionsResponseObject>(ServiceConstants.ServiceRedbookTransmissionsTag, url);
        }

        #endregion

        #region Glassguide services

        /// <summary>
        /// Glass Guide counterpart of RequestRedbook, with the same 25-record paging and tag split,
        /// but fuelType and vehicleType are always sent empty and the body is the single
        /// BodyStyleCode.
        /// </summary>
        public async Task RequestGlassGuide(GlassGuideSearchModel model, int start = 0)
        {
            this.Screen.ShowProgressDialog();
            string url = $"{ServiceConstants.ServiceGlassGuideUrl}?make={model.MakeId}&family={model.Family}" +
                         $"&year={model.Year}&fuelType=&vehicleType=" +
                         $"&variant={model.Variant}&series={model.Series}&bodyStyle={model.BodyStyleCode}&engine={model.Engine}" +
                         $"&transmission={model.Transmission}&start={start}&limit=25";
            if (start == 0)
            {
                await this.Screen.Client.ExecuteGet<GlassGuideResponseObject>(ServiceConstants.ServiceGlassGuideTag, url);
            }
            else
            {
                await this.Screen.Client.ExecuteGet<GlassGuideResponseObject>(ServiceConstants.ServiceGlassGuideMoreTag, url);
            }
        }

        /// <summary>
        /// The Glass Guide cascade mirrors Redbook's and also shows no progress dialog.
        /// </summary>
        public async Task RequestGlassGuideYears(int makeId)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideYearsUrl}?make={makeId}";
            await this.Screen.Client.ExecuteGet<GlassGuideYearResponseObject>(ServiceConstants.ServiceGlassGuideYearsTag, url);
        }

        public async Task RequestGlassGuideFamilies(int makeId, string year)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideFamiliesUrl}?make={makeId}&year={year}";
            await this.Screen.Client.ExecuteGet<GlassGuideFamiliesResponseObject>(ServiceConstants.ServiceGlassGuideFamiliesTag, url);
        }

        public async Task RequestGlassGuideVariants(int makeId, string year, string family)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideVariantsUrl}?make={makeId}&year={year}&family={family}";
            await this.Screen.Client.ExecuteGet<GlassGuideVariantsResponseObject>(ServiceConstants.ServiceGlassGuideVariantsTag, url);
        }

        /// <summary>
        /// The badge argument is sent as the variant parameter here and in the later Glass Guide
        /// lookups.
        /// </summary>
        public async Task RequestGlassGuideSeries(int makeId, string year, string family, string badge)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideSeriesUrl}?make={makeId}&year={year}&family={family}&variant={badge}";
            await this.Screen.Client.ExecuteGet<GlassGuideSeriesResponseObject>(ServiceConstants.ServiceGlassGuideSeriesTag, url);
        }

        public async Task RequestGlassGuideBodies(int makeId, string year, string family, string badge, string series)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideBodiesUrl}?make={makeId}&year={year}&family={family}&variant={badge}&series={series}";
            await this.Screen.Client.ExecuteGet<GlassGuideBodiesResponseObject>(ServiceConstants.ServiceGlassGuideBodiesTag, url);
        }

        /// <summary>
        /// Lookups send the body as bodyStyleCode, while RequestGlassGuide sends the same value as
        /// bodyStyle.
        /// </summary>
        public async Task RequestGlassGuideEngines(int makeId, string year, string family, string badge, string series, string bodyStyleCode)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideEnginesUrl}?make={makeId}&year={year}" +
                $"&family={family}&variant={badge}&series={series}&bodyStyleCode={bodyStyleCode}";
            await this.Screen.Client.ExecuteGet<GlassGuideEnginesResponseObject>(ServiceConstants.ServiceGlassGuideEnginesTag, url);
        }

        public async Task RequestGlassGuideTransmissions(int makeId, string year, string family, string badge, string series, string bodyStyleCode, string engine)
        {
            string url = $"{ServiceConstants.ServiceGlassGuideTransmissionsUrl}?make={makeId}&year={year}" +
                $"&family={family}&variant={badge}&series={series}&bodyStyleCode={bodyStyleCode}&engine={engine}";
            await this.Screen.Client.ExecuteGet<GlassGuideTransmissionsResponseObject>(ServiceConstants.ServiceGlassGuideTransmissionsTag, url);
        }

        #endregion

        #region Supplier list

        /// <summary>
        /// Both include flags are fixed to false in the query; no caller can change them.
        /// </summary>
        public async Task RequestSupplierList()
        {
            string url = $"{ServiceConstants.ServiceAllSupplierUrl}?includeInactive=false&includeNotAllowNotification=false";
            await this.Screen.Client.ExecuteGet<AllSupplierResponseObject>(ServiceConstants.ServiceAllSupplierTag, url);
        }

        /// <summary>
        /// Keeps suppliers that allow notification and have no termination date, makes sure the
        /// shared Suppliers list exists, seeds it from notifySupplierUserNames when it is empty,
        /// then preselects every supplier that has a Sent entry. A null input returns null, but the
        /// Suppliers list is still created.
        /// </summary>
        public List<User> SyncSuppliersNotificationStatuses(List<User> suppliers, List<string> notifySupplierUserNames)
        {
            // Filter valid suppliers
            suppliers = suppliers?.FindAll(s => s.AllowNotification && !s.TerminationDate.HasValue);

            // Created even when no supplier passes the filter, so ChangeSupplierNotificationStatus
            // always finds a list to add to.
            if (AppraisalInstance.Instance.Suppliers == null)
            {
                AppraisalInstance.Instance.Suppliers = new List<AppraisalSupplierOffer>();
            }

            if (suppliers?.Count > 0)
            {
                var existNoficationStatuses = AppraisalInstance.Instance.Suppliers;
                // Seeding only into an empty list stops later calls from adding the names twice;
                // each name becomes an entry with Status Sent.
                if (!existNoficationStatuses.Any() && notifySupplierUserNames?.Count > 0)
                {
                    foreach (string userName in notifySupplierUserNames)
                    {
                        existNoficationStatuses.Add(new AppraisalSupplierOffer
                        {
                            SupplierName = userName,
                            Status = (int)NotificationStatus.Sent
                        });
                    }
                }

                if (existNoficationStatuses?.Count > 0)
                {
                    // Email is matched against SupplierName, and only Sent entries count, so
                    // Cancelled suppliers stay unselected; IsSelected is never cleared here.
                    // Example: emails a and b, empty list, names [a] gives one Sent entry for a,
                    // so only the first supplier is selected.
                    foreach (var supplier in suppliers)
                    {
                        if (existNoficationStatuses.Find(so => so.SupplierName == supplier.Email && so.Status == (int)NotificationStatus.Sent) != null)
                        {
                            supplier.IsSelected = true;
                        }
                    }
                }
            }
            return suppliers;
        }

        /// <summary>
        /// Reads the supplier's current IsSelected at position: selected reuses or adds an entry
        /// and sets it Sent, unselected marks an existing entry Cancelled. A null list or a
        /// position at or past Count does nothing. Expects Suppliers to exist already, as
        /// SyncSuppliersNotificationStatuses ensures.
        /// </summary>
        public void ChangeSupplierNotificationStatus(List<User> suppliers, int position)
        {
            if (suppliers?.Count > position)
            {
                var supplier = suppliers[position];
                var existNoficationStatuses = AppraisalInstance.Instance.Suppliers;
                if (supplier.IsSelected)
                {
                    var status = existNoficationStatuses.Find(so => so.SupplierName == supplier.Email);
                    if (status == null)
                    {
                        // A new entry starts with AppraisalStatus NotifiedWithoutOffer; an
                        // existing entry keeps its AppraisalStatus and only has Status changed.
                        status = new AppraisalSupplierOffer
                        {
                            SupplierName = supplier.Email,
                            AppraisalStatus = (int)OfferStatus.NotifiedWithoutOffer
                        };
                        existNoficationStatuses.Add(status);
                    }
                    status.Status = (int)NotificationStatus.Sent;
                }
                else
                {
                    // The entry is kept as Cancelled rather than removed, so reselecting reuses
                    // it; with no entry nothing changes.
                    var status = existNoficationStatuses.Find(so => so.SupplierName == supplier.Email);
                    if (status != null)
                        status.Status = (int)NotificationStatus.Cancelled;
                }
            }
        }

        #endregion

        public async Task SubmitAppraisal()
        {
            // Set before either branch so it is already in place while the save runs.
            Screen.AppInstance.ShouldNotReloadAfterSavingAppraisal = true;
            // Waiting for response from service to navigate next screen.
            if (AppraisalInstance.Instance.IsNewInApp)
            {
                // A missing LocationId is passed as -1.
                await this._appraisalSubmissionBusiness.SubmitNewAppraisal(AppraisalInstance.Instance.LocationId ?? -1);
            }
            else
            {
                // Only existing appraisals are flagged for mail notification before saving.
                AppraisalInstance.Instance.ExistingAppraisal.IsMailNotify = true;
                await this._appraisalSubmissionBusiness.SaveExistingAppraisal();
            }
        }
    }
}
