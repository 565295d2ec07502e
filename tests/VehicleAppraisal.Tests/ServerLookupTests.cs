using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using VehicleAppraisal.Server;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.DomainModel.Settings;
using VehicleAppraisal.Share.ShareBusiness;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// The stand-in backend's look-up, customer, staff, insight and settings calls, made through
    /// the shared library's share-business classes (or AppClient with the app's URLs) against the
    /// server started in-process, as in ServerTests (same collection: shared static state).
    /// </summary>
    [Collection(nameof(ServerTests))]
    public class ServerLookupTests : IAsyncLifetime
    {
        const string DefaultDomain = "http://appraisal.example/DealerAppraisal";
        const string Manager = "mark.manager@harbourcity.example";

        WebApplication _server;
        AppClient _client;
        TestScreen _screen;
        readonly List<(string Event, ServiceResponseEventArgs<BaseResponseObject> Args)> _events = new List<(string, ServiceResponseEventArgs<BaseResponseObject>)>();

        public async Task InitializeAsync()
        {
            ServiceConstants.ServiceDomain = DefaultDomain;
            AuthenticationInstance.Instance.RefreshToken = null;

            _server = Program.Build(null, "http://127.0.0.1:0");
            await _server.StartAsync();

            _client = new AppClient(new HttpClient(new HttpClientHandler { Proxy = new WebProxy(_server.Urls.First()), UseProxy = true }));
            _client.OnResponseSuccess += (s, e) => _events.Add(("success", e));
            _client.OnResponseFailed += (s, e) => _events.Add(("failed", e));
            _client.OnParseError += (s, e) => _events.Add(("parse", e));
            _screen = new TestScreen(_client);
        }

        public async Task DisposeAsync()
        {
            ServiceConstants.ServiceDomain = DefaultDomain;
            await _server.StopAsync();
            await _server.DisposeAsync();
        }

        async Task SignIn(string email, string dealerId = "DEMO01")
        {
            _client.SetDealerIdHeader(dealerId);
            var login = (LoginResponseObject)(await Call("success", () => _client.ExecutePost<LoginResponseObject>("ServiceLoginTag", ServiceConstants.ServiceLoginUrl, $"grant_type=password&username={email}&password=Password1"))).ResponseObject;
            _client.AddOauthTokenHeader(login.AccessToken);
        }

        /// <summary>Runs one call and returns its last event, which must be of the expected kind.</summary>
        async Task<ServiceResponseEventArgs<BaseResponseObject>> Call(string expected, Func<Task> send)
        {
            _events.Clear();
            await send();
            var (kind, args) = _events.Last();
            Assert.True(kind == expected, $"{args.Tag}: {kind} ({(int?)args.ResponseMessage?.StatusCode}) {args.ResponseString}");
            return args;
        }

        async Task<T> Get<T>(Func<Task> send) where T : BaseResponseObject =>
            Assert.IsType<T>((await Call("success", send)).ResponseObject);

        Task<T> Get<T>(string tag, string url) where T : BaseResponseObject => Get<T>(() => _client.ExecuteGet<T>(tag, url));

        [Fact]
        public async Task RedbookChainNarrowsByEveryChosenLevel()
        {
            await SignIn(Manager);
            var pricing = new PricingShareBusiness(_screen);

            var years = (await Get<RedbookYearResponseObject>(() => pricing.RequestRedbookYears(11))).RedbookYearResponse;
            Assert.Equal(new[] { 2020, 2019 }, years);
            var families = (await Get<RedbookFamiliesResponseObject>(() => pricing.RequestRedbookFamilies(11, "2019"))).RedbookFamiliesResponse;
            Assert.Equal(new[] { "CAMRY", "COROLLA" }, families.Select(f => f.FamilyCode));
            var badges = (await Get<RedbookBadgesResponseObject>(() => pricing.RequestRedbookBadges(11, "2019", "COROLLA"))).RedbookBadgeResponse;
            Assert.Equal(new[] { "Ascent Sport", "SX" }, badges);
            var series = (await Get<RedbookSeriesResponseObject>(() => pricing.RequestRedbookSeries(11, "2019", "COROLLA", "SX"))).RedbookSeriesResponse;
            var body = Assert.Single((await Get<RedbookBodiesResponseObject>(() => pricing.RequestRedbookBodies(11, "2019", "COROLLA", "SX", series.Single()))).RedbookBodyResponse);
            Assert.Equal("Hatchback", body.StyleDescription);

            // The vehicle step's engine list (objects), then transmissions and the paged search.
            var engines = (await Get<RedbookEngineResponseObject>("ServiceRedbookEnginesTag", $"{ServiceConstants.ServiceRedbookEnginesUrl}?make=14&year=2021&family=CX5&badge=&series=&bodyStyle=&bodyConfig=")).RedbookEnginesResponse;
            Assert.Equal("2.5i", Assert.Single(engines).EngineDescription);
            var gears = (await Get<RedbookTransmissionsResponseObject>(() => pricing.RequestRedbookTransmissions(11, "2020", "HILUX", "SR", "GUN126R", "Utility", "Double Cab", "2.8DT"))).TransmissionList;
            Assert.Equal(new[] { "Manual", "Sports Automatic" }, gears.Select(t => t.Transmission));

            var model = new RedbookSearchModel { MakeId = 11, Year = "", Family = "", Badge = "", Series = "", BodyStyle = "", BodyConfig = "", EngineDescription = "", Transmission = "" };
            Assert.Equal(5, (await Get<RedbookResponseObject>(() => pricing.RequestRedbook(model))).RedbookResponse.Count);
            model.Family = "HILUX";
            model.Transmission = "Sports Automatic";
            var found = Assert.Single((await Get<RedbookResponseObject>(() => pricing.RequestRedbook(model))).RedbookResponse);
            Assert.Equal("TOYO20HB", found.ModelPricingGuideCode);
            Assert.Empty((await Get<RedbookResponseObject>(() => pricing.RequestRedbook(model, 25))).RedbookResponse);

            var byCode = (await Get<RedBookResponse>("ServiceRedbookByCodeTag", $"{ServiceConstants.ServiceRedbookUrl}/Codes/FORD18RA")).Vehicle;
            Assert.Equal(3, byCode.DmsMakeCode);
            var missing = await Call("failed", () => _client.ExecuteGet<RedBookResponse>("ServiceRedbookByCodeTag", $"{ServiceConstants.ServiceRedbookUrl}/Codes/NOPE"));
            Assert.Equal(HttpStatusCode.NotFound, missing.ResponseMessage.StatusCode);
        }

        [Fact]
        public async Task GlassGuideChainNarrowsByCodes()
        {
            await SignIn(Manager);
            var pricing = new PricingShareBusiness(_screen);

            Assert.Equal(new[] { 2020, 2019 }, (await Get<GlassGuideYearResponseObject>(() => pricing.RequestGlassGuideYears(21))).GlassGuideYearResponse);
            Assert.Equal(new[] { "COROLLA" }, (await Get<GlassGuideFamiliesResponseObject>(() => pricing.RequestGlassGuideFamilies(21, "2019"))).GlassGuideFamiliesResponse);
            Assert.Equal(new[] { "ASCENT SPORT", "SX" }, (await Get<GlassGuideVariantsResponseObject>(() => pricing.RequestGlassGuideVariants(21, "2019", "COROLLA"))).GlassGuideVariantsResponse);
            var body = Assert.Single((await Get<GlassGuideBodiesResponseObject>(() => pricing.RequestGlassGuideBodies(21, "2020", "HILUX", "SR (4x4)", "GUN126R"))).GlassGuideBodiesResponse);
            Assert.Equal("DCUTE", body.BodyCode);
            var gears = (await Get<GlassGuideTransmissionsResponseObject>(() => pricing.RequestGlassGuideTransmissions(21, "2020", "HILUX", "SR (4x4)", "GUN126R", body.BodyCode, "2.8DT"))).GlassGuideTransmissionsResponse;
            Assert.Equal(new[] { "6M", "6A" }, gears.Select(t => t.TransmissionCode));

            var model = new GlassGuideSearchModel { MakeId = 21, Year = "2020", Family = "HILUX", Variant = "", Series = "", BodyStyleCode = body.BodyCode, Engine = "", Transmission = "6A" };
            var found = Assert.Single((await Get<GlassGuideResponseObject>(() => pricing.RequestGlassGuide(model))).GlassGuideRepsonse);
            Assert.Equal("HLX20B", found.Nvic);
        }

        [Fact]
        public async Task VehicleIdentificationFindsVehiclesRegosVinsAndHistory()
        {
            await SignIn(Manager);

            var byRego = (await Get<VehicleListResponseObject>("ServiceVehiclesTag", $"{ServiceConstants.ServiceVehiclesUrl}?rego=abc 1&vin=&start=0&limit=99")).VehicleList;
            Assert.Equal("JTNK4RBE303012345", Assert.Single(byRego).VIN);
            var dms = (await Get<VehicleResponseObject>("ServiceDMSVehicleSearchTag", $"{ServiceConstants.ServiceVehiclesUrl}/7002")).Vehicle;
            Assert.Equal("XYZ789", dms.RegistrationNumber);
            Assert.True((await Get<VehicleWarrantyResponseObject>("ServiceVehicleWarrantyTag", ServiceConstants.ServiceVehicleWarrantyUrl)).WarrantyList.Count > 1);

            // The MotorWeb look-up answers once the company switches it on (Settings > external lookup).
            var motorWebUrl = $"{ServiceConstants.ServiceVehiclesUrl}/motorweb?rego=ABC123&state=NSW";
            var off = await Call("failed", () => _client.ExecuteGet<MotorVehicleSearchResponse>("ServiceMotorwebSearchTag", motorWebUrl));
            Assert.Contains("MotorWeb", ((ErrorResponseObject)off.ResponseObject).ErrorDescription);
            var lookups = new List<SettingItem> { new SettingItem { Id = 19, CompanySettingId = AppSettingType.MotorWebLookup, SettingValue = true }, new SettingItem { Id = 15, CompanySettingId = AppSettingType.RedBookDirectLookup, SettingValue = true } };
            await Call("success", () => new SettingsShareBusiness(_screen).SaveExternalLookupSettings(lookups));
            var motor = Assert.Single((await Get<MotorVehicleSearchResponse>("ServiceMotorwebSearchTag", motorWebUrl)).Vehicles);
            Assert.Equal("Corolla", motor.Family);
            var direct = Assert.Single((await Get<RedBookVehicleSearchResponse>("ServiceRedBookDirectSearchTag", $"{ServiceConstants.ServiceVehiclesUrl}/redbook?rego=ABC123&state=VIC")).Vehicles);
            Assert.Equal("MAZD21CA", direct.RedBookCode);

            var decoded = Assert.Single((await Get<VinLinkSearchResponseObject>("ServiceVinLinkSearchTag", $"{ServiceConstants.ServiceVinLinkSearchUrl}?make=32&vin=MNAUMFF50JW765432&rego=&start=0&limit=25")).VinLinkList);
            Assert.Equal("Ranger", decoded.Model);
            var history = (await Get<ServiceHistoryResponseObject>("ServiceHistoryTag", $"{ServiceConstants.ServiceHistoryUrl}?rego=ABC123&vin=&start=0&limit=99")).ServiceHistoryList;
            Assert.Equal(3, history.Count);
            Assert.True(history[0].Date >= history[2].Date);

            var inProgress = await Get<VehicleValidateVinResponseObject>("ServiceAppraisalValidateInProgressTag", $"{ServiceConstants.ServiceAppraisalValidateInProgressUrl}?vin=JT000VIN4471000000");
            Assert.True(inProgress.Result);
            Assert.False((await Get<VehicleValidateVinResponseObject>("ServiceAppraisalValidateInProgressTag", $"{ServiceConstants.ServiceAppraisalValidateInProgressUrl}?vin=NOSUCHVIN")).Result);
        }

        [Fact]
        public async Task CarHistoryReportIsBuiltThenKeptForTheVin()
        {
            const string vin = "MNAUMFF50JW765432";
            await SignIn("sam.sales@harbourcity.example");
            var menu = new MenuShareBusiness(_screen);
            var refused = await Call("failed", () => menu.GetCarHistoryReport(vin));
            Assert.Equal(HttpStatusCode.Forbidden, refused.ResponseMessage.StatusCode);

            await SignIn("wendy.valuer@westside.example", "DEMO02");
            Assert.Null((await Get<PdfReportResponseObject>(() => menu.GetLocalCarHistoryReport(vin))).ReportData);
            var report = await Get<PdfReportResponseObject>(() => menu.GetCarHistoryReport(vin));
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(report.ReportData, 0, 4));
            Assert.Contains("Harbour Finance Ltd", Encoding.Latin1.GetString(report.ReportData));
            var local = await Get<PdfReportResponseObject>(() => menu.GetLocalCarHistoryReport(vin));
            Assert.Equal(report.FileName, local.FileName);
            Assert.Equal(report.ReportData, local.ReportData);
        }

        [Fact]
        public async Task CustomersAreSearchedCreatedAndUpdated()
        {
            await SignIn(Manager);

            var organisations = (await Get<CustomerListResponseObject>("ServiceOrganizationListTag", $"{ServiceConstants.ServiceCustomersUrl}?customerName=coastal&givenName=&surname=&phoneNumber=&emailAddress=&start=0&limit=99")).CustomerList;
            Assert.Equal(new[] { "Coastal Landscapes", "Coastal Plumbing Pty Ltd" }, organisations.Select(c => c.CustomerName));
            var people = (await Get<CustomerListResponseObject>("ServiceCustomerListTag", $"{ServiceConstants.ServiceCustomersUrl}?customerName=&givenName=&surname=wal&phoneNumber=0412&emailAddress=&start=0&limit=99")).CustomerList;
            Assert.Equal("Liam", Assert.Single(people).GivenName);
            Assert.Equal("Walker", (await Get<CustomerResponseObject>("ServiceDMSCustomerSearchTag", $"{ServiceConstants.ServiceCustomersUrl}/5001")).Customer.Surname);

            var organisation = new Customer
            {
                CustomerName = "Harbour Bakery",
                Contact = new Customer { GivenName = "Ivy", Surname = "Baker", PhoneList = new List<CustomerPhone> { new CustomerPhone { PhoneType = CustomerPhone.MobilePhone, PhoneNumber = "04xx" } } },
            };
            var invalid = await Call("failed", () => _client.ExecutePost<OrganizationCreateResponseObject>("ServiceOrganizationCreateTag", ServiceConstants.ServiceCustomersUrl, organisation));
            Assert.Single(((ErrorResponseObject)invalid.ResponseObject).ErrorModel.PhoneNumberInvalidError);
            organisation.Contact.PhoneList[0].PhoneNumber = "0433 222 111";
            var created = (await Get<OrganizationCreateResponseObject>(() => _client.ExecutePost<OrganizationCreateResponseObject>("ServiceOrganizationCreateTag", ServiceConstants.ServiceCustomersUrl, organisation))).Customer;
            Assert.True(created.CustomerId > 0 && created.Contact.CustomerId > 0 && created.Contact.CustomerId != created.CustomerId);

            created.Email = "orders@harbourbakery.example";
            await Get<CustomerCreateResponseObject>(() => _client.ExecutePut<CustomerCreateResponseObject>("ServiceCustomerUpdateTag", $"{ServiceConstants.ServiceCustomersUrl}/{created.CustomerId}", created));
            var reread = (await Get<CustomerResponseObject>("ServiceCustomerTag", $"{ServiceConstants.ServiceCustomersUrl}/{created.CustomerId}")).Customer;
            Assert.Equal("orders@harbourbakery.example", reread.Email);
        }

        [Fact]
        public async Task StaffPickersListTheDealersUsersByRole()
        {
            await SignIn(Manager);
            var setup = new NotificationSetupShareBusiness(_screen);

            var salespeople = (await Get<UserListResponseObject>("ServiceAllSalespeopleTag", $"{ServiceConstants.ServiceAllSalespeopleUrl}?includeInactive=false")).UserList;
            Assert.True(salespeople.Count > 1 && salespeople.All(u => u.IsSalesperson && u.Email.EndsWith("@harbourcity.example")));
            var appraisers = (await Get<UserListResponseObject>(() => setup.RequestAppraisers())).UserList;
            Assert.True(appraisers.Count > 1 && appraisers.All(u => u.IsAppraiser));
            var valuers = (await Get<UserListResponseObject>(() => setup.RequestValuers())).UserList;
            Assert.True(valuers.Count > 1 && valuers.All(u => u.IsValuer));
            var suppliers = (await Get<AllSupplierResponseObject>(() => setup.RequestSuppliers())).SupplierList;
            Assert.Equal("sue.supplier@harbourcity.example", Assert.Single(suppliers).Email);
        }

        [Fact]
        public async Task InsightsCountTheSeededAppraisalsForTheFilters()
        {
            await SignIn(Manager);
            var insights = new InsightsShareBusiness(_screen);
            DateTime from = new DateTime(2026, 11, 1), to = new DateTime(2026, 12, 31);
            var statuses = new List<int> { InsightStatus.StatusOpen, InsightStatus.StatusWon, InsightStatus.StatusLost };

            var all = (await Get<RetrieveInsightsResponseObject>(() => insights.RequestInsights(from, to, null, null, null, statuses))).Insights;
            Assert.True(all.Count > 1 && all.All(i => i.AppraisalDate.Date >= from && i.AppraisalDate.Date <= to));
            var sams = (await Get<RetrieveInsightsResponseObject>(() => insights.RequestInsights(from, to, "sam.sales@harbourcity.example", null, null, statuses))).Insights;
            Assert.True(sams.Count > 0 && sams.Count < all.Count && sams.All(i => i.Salesperson == "Sam Sales"));
            var won = (await Get<RetrieveInsightsResponseObject>(() => insights.RequestInsights(from, to, null, null, null, new List<int> { InsightStatus.StatusWon }))).Insights;
            Assert.Equal(all.Count(i => i.InsightStatusId == InsightStatus.StatusWon), won.Count);
            Assert.NotEmpty(won);

            var makes = (await Get<FilterDataResponseObject>(() => insights.GetMake())).FilterOptionList;
            var corolla = makes.First(m => m.Family == "Corolla");
            var corollas = (await Get<RetrieveInsightsResponseObject>(() => insights.RequestInsights(from, to, null, null, null, statuses, null, corolla.MakeId, corolla.Family))).Insights;
            Assert.Equal(all.Count(i => i.Family == "Corolla"), corollas.Count);

            var content = (await Get<GetInsightReportResponseObject>(() => insights.GetInsightReport(1, InsightStatus.StatusWon, InsightType.AllAppraisalsType, from, to))).ReportContentList;
            Assert.Equal(won.Count, content.Count);
            Assert.True((await Get<SendInsightsResponseObject>(() => insights.SendInsights(from, to, null, null, null, statuses))).IsSuccess);

            var schedules = (await Get<ReportSchedulesResponseObject>(() => new ReportScheduleShareBusiness(_screen).RequestSchedules())).ReportSchedules;
            Assert.Equal(new[] { "Daily won and lost", "Weekly valuer summary" }, schedules.Select(s => s.Name));
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, schedules[1].DaysOfWeek);
        }

        [Fact]
        public async Task SavedSettingsComeBackOnTheNextLoad()
        {
            await SignIn(Manager);
            var settings = new SettingsShareBusiness(_screen);

            var general = (await Get<GetSettingsResponseObject>(() => settings.RequestGeneralPageSettings())).SettingList;
            var odometer = general.Single(s => s.CompanySettingId == AppSettingType.OdometerUnit);
            var currency = general.Single(s => s.CompanySettingId == AppSettingType.CurrencySymbol);
            var allowCreate = general.Single(s => s.CompanySettingId == AppSettingType.AllowCreateCustomer);
            var expiry = general.Single(s => s.CompanySettingId == AppSettingType.ExpiryRetentionDaysExpiry);
            odometer.SettingValue = 2;
            currency.SettingValue = "€";
            allowCreate.SettingValue = false;
            expiry.SettingValue = "45";
            await Call("success", () => settings.SaveGeneralPageSettings(new List<SettingItem> { odometer, currency, allowCreate, expiry }));

            general = (await Get<GetSettingsResponseObject>(() => settings.RequestGeneralPageSettings())).SettingList;
            Assert.Equal("2", general.Single(s => s.CompanySettingId == AppSettingType.OdometerUnit).SettingValue);
            Assert.Equal("€", general.Single(s => s.CompanySettingId == AppSettingType.CurrencySymbol).SettingValue);
            Assert.Equal(false, general.Single(s => s.CompanySettingId == AppSettingType.AllowCreateCustomer).SettingValue);
            Assert.Equal("2", (await Get<GetSettingsResponseObject>("ServiceGetOdometerUnitTag", $"{ServiceConstants.ServiceSettingsGetOdometerUnitUrl}?companyId=0&locationId=0&getDms=True")).SettingItem.SettingValue);
            Assert.Equal(new[] { "45", "90" }, (await Get<ExpiryRetentionDaysResponseObject>("ServiceSettingsGetExpiryRetentionDaysTag", $"{ServiceConstants.ServiceSettingsGetExpiryRetentionDaysUrl}?companyId=0&locationId=0&getDms=True")).SettingList);

            // Single saves and the pricing page; the star value stays a double.
            var ppsr = new SettingItem { CompanySettingId = AppSettingType.PPSRIntegration, SettingValue = true };
            await Call("success", () => settings.SaveGeneralPageSettings(null, null, null, null, ppsr, null, null, null));
            var star = new SettingItem { Id = 8, SettingValue = 95.5 };
            var pricing = new List<SettingItem> { new SettingItem { Id = AppSettingType.GlassPricing, SettingValue = false } };
            await Call("success", () => settings.SavePricingSettings(pricing, star));
            Assert.Equal(95.5, (double)(await Get<GetSettingsResponseObject>("ServiceGetStarPriceTag", $"{ServiceConstants.ServiceSettingsGetStarPriceUrl}?companyId=0&locationId=0")).SettingItem.SettingValue);
            var guides = (await Get<GetSettingsResponseObject>("ServiceGetPricingGuideSourceTag", $"{ServiceConstants.ServiceSettingsGetPricingGuideSourceUrl}?companyId=0&locationId=0")).SettingList;
            Assert.Equal(false, guides.Single(s => s.Id == AppSettingType.GlassPricing).SettingValue);
            Assert.Equal(true, (await Get<GetSettingsResponseObject>("ServiceSettingsGetPPSRIntegrationTag", $"{ServiceConstants.ServiceSettingsGetPPSRIntegrationUrl}?companyId=0&locationId=0")).SettingItem.SettingValue);

            // Customer creation is now refused for this company.
            var refused = await Call("failed", () => _client.ExecutePost<CustomerCreateResponseObject>("ServiceCustomerCreateTag", ServiceConstants.ServiceCustomersUrl, new Customer { GivenName = "No", Surname = "Body" }));
            Assert.Equal(HttpStatusCode.BadRequest, refused.ResponseMessage.StatusCode);
        }

        [Fact]
        public async Task UsersAndSuppliersAreAddedAndEdited()
        {
            await SignIn(Manager);
            var users = new UserConfigShareBusiness(_screen);
            var user = new User { Email = "nina.new@harbourcity.example", FullName = "Nina New", PhoneNumber = "0400 555 666", Roles = new List<string> { "Salesperson" }, DefaultLocationId = 2, AllowNotification = true };

            var weak = await Call("failed", () => users.AddUser(user, "abc", "abc"));
            Assert.Single(((ErrorResponseObject)weak.ResponseObject).ErrorModel.InvalidPassword);
            var added = (await Get<UserResponseObject>(() => users.AddUser(user, "Secret1", "Secret1"))).User;
            Assert.Equal(new[] { 1, 2, 6 }, added.RoleOptions);
            Assert.Contains((await Get<UserListResponseObject>(() => users.RequestUserList())).UserList, u => u.UserId == added.UserId);

            added.TerminationDate = DateTime.Today.AddDays(-1);
            added.Roles.Add("Appraiser");
            var edited = (await Get<UserResponseObject>(() => users.EditUser(added, "", ""))).User;
            Assert.True(edited.IsAppraiser);
            Assert.DoesNotContain((await Get<UserListResponseObject>(() => users.RequestUserList())).UserList, u => u.UserId == added.UserId);
            Assert.Contains((await Get<UserListResponseObject>(() => users.RequestUserList(true))).UserList, u => u.UserId == added.UserId);

            var suppliers = new SupplierConfigShareBusiness(_screen);
            var supplier = new User { Email = "parts@wreckers.example", FullName = "City Wreckers", PhoneNumber = "02 9000 1234", Roles = new List<string> { "Supplier" }, DefaultLocationId = 1, AllowNotification = false };
            await Get<UserResponseObject>(() => suppliers.AddSupplier(supplier, "Secret1", "Secret1"));
            var listed = (await Get<AllSupplierResponseObject>(() => suppliers.RequestSupplierList())).SupplierList;
            Assert.Contains(listed, s => s.Email == "parts@wreckers.example" && s.RoleOptions.Contains(ApplicationOption.OptionSupplierView));
            await Call("success", () => _client.ExecutePost<LoginResponseObject>("ServiceLoginTag", ServiceConstants.ServiceLoginUrl, "grant_type=password&username=parts@wreckers.example&password=Secret1"));
        }

        [Fact]
        public async Task NotificationSetupIsSavedForTheSignedInUser()
        {
            await SignIn(Manager);
            var setup = new NotificationSetupShareBusiness(_screen);
            var appraisers = new List<string> { "sam.sales@harbourcity.example" };
            var valuers = new List<string> { "valerie.valuer@harbourcity.example", Manager };
            await Call("success", () => setup.SaveUserNotificationSettings(appraisers, valuers, new List<string>(), new AllowUserNotification { NotifyAppraiser = true, NotifyValuer = false, NotifySupplier = false }));

            var user = (await Get<GetUserInfoResponseObject>("ServiceGetUserInfoTag", ServiceConstants.ServiceGetUserInfoUrl)).User;
            Assert.Equal(appraisers, user.AppraiserNotifications);
            Assert.Equal(valuers, user.ValuersNotifications);
            Assert.Empty(user.SupplierNotifications);
            Assert.True(user.NotifyAppraiser && !user.NotifyValuer && !user.NotifySupplier);

            var foreign = await Call("failed", () => _client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveValuerNotificationTag", ServiceConstants.ServiceSettingsSaveValuerNotificationUrl, new List<string> { "wendy.valuer@westside.example" }));
            Assert.Contains("wendy.valuer@westside.example", ((ErrorResponseObject)foreign.ResponseObject).ErrorDescription);
        }
    }
}
