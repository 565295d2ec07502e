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
using VehicleAppraisal.Share.DomainModel.Vehicle;
using VehicleAppraisal.Share.Enumerations;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// The appraisal calls of the stand-in backend (search, history, soft locks, submission,
    /// images, reports, supplier offers, pricing), sent by AppClient with the URLs the share
    /// business builds, against the seeded appraisals. Same collection as ServerTests: the app's
    /// shared state is touched.
    /// </summary>
    [Collection(nameof(ServerTests))]
    public class ServerAppraisalTests : IAsyncLifetime
    {
        const string DefaultDomain = "http://appraisal.example/DealerAppraisal";
        const string Valuer = "valerie.valuer@harbourcity.example";
        const string Manager = "mark.manager@harbourcity.example";
        const string Supplier = "sue.supplier@harbourcity.example";
        /// <summary>Seeded: Valerie's Corolla with one exterior condition; #3 is locked by Sam; #5 is DMS appraisal 5001.</summary>
        const string First = "5e1d0a00-0000-4000-8000-000000000001";
        const string LockedBySam = "5e1d0a00-0000-4000-8000-000000000003";

        WebApplication _server;
        HttpClient _http;
        AppClient _client;
        readonly List<(string Event, ServiceResponseEventArgs<BaseResponseObject> Args)> _events = new List<(string, ServiceResponseEventArgs<BaseResponseObject>)>();

        public async Task InitializeAsync()
        {
            ServiceConstants.ServiceDomain = DefaultDomain;
            AuthenticationInstance.Instance.RefreshToken = null;

            _server = Program.Build(null, "http://127.0.0.1:0");
            await _server.StartAsync();

            _http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(_server.Urls.First()), UseProxy = true });
            _client = new AppClient(_http);
            _client.OnResponseSuccess += (s, e) => _events.Add(("success", e));
            _client.OnResponseFailed += (s, e) => _events.Add(("failed", e));
            _client.OnParseError += (s, e) => _events.Add(("parse", e));
        }

        public async Task DisposeAsync()
        {
            AuthenticationInstance.Instance.RefreshToken = null;
            ServiceConstants.ServiceDomain = DefaultDomain;
            await _server.StopAsync();
            await _server.DisposeAsync();
        }

        async Task<ServiceResponseEventArgs<BaseResponseObject>> Call(string expected, Func<Task> send)
        {
            _events.Clear();
            await send();
            var (kind, args) = _events.Last();
            Assert.True(kind == expected, $"{args.Tag}: {kind} ({(int?)args.ResponseMessage?.StatusCode}) {args.ResponseString}");
            return args;
        }

        async Task<T> Get<T>(string tag, string url) where T : BaseResponseObject =>
            await Result<T>(() => _client.ExecuteGet<T>(tag, url));

        async Task<T> Result<T>(Func<Task> send) where T : BaseResponseObject =>
            Assert.IsType<T>((await Call("success", send)).ResponseObject);

        async Task<ErrorResponseObject> Fails(HttpStatusCode status, Func<Task> send)
        {
            var failed = await Call("failed", send);
            Assert.Equal(status, failed.ResponseMessage.StatusCode);
            var error = Assert.IsType<ErrorResponseObject>(failed.ResponseObject);
            Assert.False(string.IsNullOrEmpty(error.ErrorDescription));
            return error;
        }

        async Task SignIn(string email)
        {
            _client.SetDealerIdHeader("DEMO01");
            var login = await Result<LoginResponseObject>(() => _client.ExecutePost<LoginResponseObject>("ServiceLoginTag", ServiceConstants.ServiceLoginUrl, $"grant_type=password&username={email}&password=Password1"));
            _client.AddOauthTokenHeader(login.AccessToken);
        }

        static string SearchUrl(string text, bool name, bool vin, bool rego, bool won, bool lost, int start) =>
            $"{ServiceConstants.ServiceAppraisalsUrl}?includeCustomerName={name}&includeVin={vin}&includeRegoNumber={rego}&includeWon={won}&includeLost={lost}&searchString={text}&appraisalOnly=false&currentUserOnly=true&start={start}&limit=99";

        Task<Appraisal> Open(string id, string tag = "ServiceGetAppraisalsTag") =>
            Get<AppraisalResponseObject>(tag, $"{ServiceConstants.ServiceAppraisalsUrl}/{id}").ContinueWith(t => t.Result.Appraisal);

        [Fact]
        public async Task SearchRecentPendingAndRetrieveFilterTheDealersAppraisals()
        {
            await SignIn(Valuer);

            var recent = (await Get<AppraisalSearchResponseObject>("ServiceAppraisalSearchRecentTag", $"{ServiceConstants.ServiceAppraisalsUrl}?includeCustomerName=false&includeVin=false&includeRegoNumber=false&includeWon=false&includeLost=false&searchString=&appraisalOnly=true&currentUserOnly=True&notYetValueOnly=False&start=0&limit=99")).AppraisalResultList;
            Assert.True(recent.Count > 1 && recent.All(r => r.IsInProgress && r.IsAppraisal));
            Assert.True(recent.Select(r => r.AppraisalCreation).SequenceEqual(recent.Select(r => r.AppraisalCreation).OrderByDescending(d => d)));
            var pending = (await Get<AppraisalSearchResponseObject>("ServiceAppraisalSearchPendingTag", $"{ServiceConstants.ServiceAppraisalsUrl}?includeCustomerName=false&includeVin=false&includeRegoNumber=false&includeWon=false&includeLost=false&searchString=&appraisalOnly=true&currentUserOnly=False&notYetValueOnly=True&start=0&limit=99")).AppraisalResultList;
            Assert.True(pending.Count > 0 && pending.All(r => r.OfferValue == null && r.LocationId <= 3));

            // VIN text with won and lost included, paged by start.
            var all = (await Get<AppraisalSearchResponseObject>("ServiceAppraisalSearchTag", SearchUrl("JT0", false, true, false, true, true, 0))).AppraisalResultList;
            Assert.Contains(all, r => r.IsWon);
            var page = (await Get<AppraisalSearchResponseObject>("ServiceAppraisalSearchTag", SearchUrl("JT0", false, true, false, true, true, 2))).AppraisalResultList;
            Assert.Equal(all.Skip(2).Select(r => r.VehicleAppraisalId), page.Select(r => r.VehicleAppraisalId));

            var hit = Assert.Single((await Get<AppraisalSearchResponseObject>("ServiceAppraisalSearchTag", SearchUrl(recent[0].RegoNo, false, false, true, false, false, 0))).AppraisalResultList);
            var appraisal = await Open(hit.VehicleAppraisalId, "ServiceGetSearchAppraisalsTag");
            Assert.Equal(hit.RegoNo, appraisal.Vehicle.RegistrationNumber);
            Assert.Equal(5001, (await Open("5001", "ServiceDMSAppraisalSearchTag")).ThirdPartyAppraisalId);

            await Fails(HttpStatusCode.NotFound, () => _client.ExecuteGet<AppraisalResponseObject>("ServiceGetAppraisalsTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{Guid.NewGuid()}"));
        }

        [Fact]
        public async Task HistoryFindsAppraisalsByRegoAndByRedbookMakeAndFamily()
        {
            await SignIn(Manager);
            var first = await Open(First);

            var history = (await Get<AppraisalSearchResponseObject>("ServiceAppraisalHistoryTag", $"{ServiceConstants.ServiceAppraisalGetByRegoOrVinUrl}?regoKey={first.Vehicle.RegistrationNumber}&vinKey=")).AppraisalResultList;
            Assert.Equal(First, Assert.Single(history).VehicleAppraisalId);

            var corollas = (await Get<AppraisalSearchResponseObject>("ServiceSearchAppraisalByMakeFamilyTag", $"{ServiceConstants.ServiceAppraisalGetByMakeFamilyUrl}?makeId=11&family=Corolla")).AppraisalResultList;
            Assert.True(corollas.Count > 1 && corollas.All(r => r.VehicleDescription.Contains("Toyota Corolla")));
        }

        [Fact]
        public async Task SoftLocksAreHeldPerUserAndManaged()
        {
            await SignIn(Valuer);
            var locked = await Open(LockedBySam);
            Assert.True(locked.IsLocked);
            Assert.Equal("Sam Sales", locked.LockedByFullName);
            await Fails(HttpStatusCode.Conflict, () => _client.ExecutePost<SoftLockResponseObject>("ServiceSoftLockCreateTag", ServiceConstants.ServiceSoftLocksUrl, new AppraisalSoftLock { VehicleAppraisalId = new Guid(LockedBySam), DeviceId = "dev-1" }));

            var mine = new AppraisalSoftLock { VehicleAppraisalId = new Guid(First), RegoNumber = "X", DeviceId = "dev-1", CreationTimestamp = DateTime.Now };
            await Call("success", () => _client.ExecutePost<SoftLockResponseObject>("ServiceSoftLockCreateTag", ServiceConstants.ServiceSoftLocksUrl, mine));
            Assert.False((await Get<AppraisalResponseObject>("ServiceGetRecentAppraisalsTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}?deviceId=dev-1")).Appraisal.IsLocked);
            Assert.True((await Get<AppraisalResponseObject>("ServiceGetRecentAppraisalsTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}?deviceId=dev-2")).Appraisal.IsLocked);

            var list = (await Get<AppraisalSoftLockListResponseObject>("ServiceGetSoftLockTag", ServiceConstants.ServiceSoftLocksUrl)).AppraisalSoftLockList;
            Assert.Equal(new[] { "Valerie Valuer", "Sam Sales" }, list.Select(l => l.UserFullName));
            Assert.False((await Result<SoftLockValidateDeleteResponseObject>(() => _client.ExecutePost<SoftLockValidateDeleteResponseObject>("ServiceSoftLockValidateDeleteTag", ServiceConstants.ServiceSoftLockValidateDeleteUrl, mine))).hasDeleted);

            // Lock Manager removes Sam's lock; Valerie releases her own.
            var left = await Result<AppraisalSoftLockListResponseObject>(() => _client.ExecutePut<AppraisalSoftLockListResponseObject>("ServiceDeleteSoftLockTag", ServiceConstants.ServiceSoftLocksUrl, new List<int> { list[1].Id }));
            Assert.Equal("Valerie Valuer", Assert.Single(left.AppraisalSoftLockList).UserFullName);
            Assert.False((await Open(LockedBySam)).IsLocked);
            await _client.ExecuteDelete($"{ServiceConstants.ServiceSoftLocksUrl}/{First}");
            Assert.True((await Result<SoftLockValidateDeleteResponseObject>(() => _client.ExecutePost<SoftLockValidateDeleteResponseObject>("ServiceSoftLockValidateDeleteTag", ServiceConstants.ServiceSoftLockValidateDeleteUrl, mine))).hasDeleted);
        }

        [Fact]
        public async Task SubmissionCreatesAndUpdatesAnAppraisal()
        {
            await SignIn(Valuer);
            var vehicle = (await Result<VehicleCreateResponseObject>(() => _client.ExecutePost<VehicleCreateResponseObject>("ServiceVehicleCreateTag", ServiceConstants.ServiceVehiclesUrl,
                new Vehicle { RegistrationNumber = "NEW123", VIN = "JTNK4RBE303099999", Make = 1, Family = "Corolla", ModelYear = "2019", OwnerCustomerId = 801 }))).Vehicle;
            Assert.True(vehicle.VehicleId > 0);

            var draft = new Appraisal
            {
                Status = 1, VehicleId = vehicle.VehicleId, OwnerCustomerId = 801, LocationId = 4, AppraisalPrice = 15000, InsightStatus = 1,
                ExteriorConditions = new List<AppraisalExteriorCondition> { new AppraisalExteriorCondition { BodyStyleId = 1, ExteriorConditionId = 2, MarginLeftPercentage = 10, MarginTopPercentage = 20, ConditionValue = 250 } },
            };
            await Fails(HttpStatusCode.BadRequest, () => _client.ExecutePost<AppraisalCreateResponseObject>("ServiceAppraisalCreateTag", ServiceConstants.ServiceAppraisalsUrl, draft));
            draft.LocationId = 2;
            var created = (await Result<AppraisalCreateResponseObject>(() => _client.ExecutePost<AppraisalCreateResponseObject>("ServiceAppraisalCreateTag", ServiceConstants.ServiceAppraisalsUrl, draft))).Appraisal;
            Assert.True(Guid.TryParse(created.AppraisalId, out _));
            Assert.Equal("NEW123", created.Vehicle.RegistrationNumber);
            Assert.True(created.ExteriorConditions.Single().ConditionId > 0);
            Assert.Equal(Valuer, created.CreationUserName);

            created.Status = null;
            created.InsightStatus = 2;
            created.OfferPrice = 14000;
            var updated = (await Result<AppraisalUpdateResponseObject>(() => _client.ExecutePut<AppraisalUpdateResponseObject>("ServiceAppraisalUpdateTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{created.AppraisalId}", created))).Appraisal;
            Assert.Equal(2, updated.Status);
            Assert.Equal(created.ExteriorConditions[0].ConditionId, updated.ExteriorConditions.Single().ConditionId);
            Assert.Contains(updated.AppraisalId, (await Get<AppraisalSearchResponseObject>("ServiceAppraisalSearchTag", SearchUrl("NEW123", false, false, true, true, false, 0))).AppraisalResultList.Select(r => r.VehicleAppraisalId));

            // Another valuer may not value an appraisal Valerie valued.
            await SignIn(Manager);
            var error = await Fails(HttpStatusCode.BadRequest, () => _client.ExecuteGet<AppraisalValidateValuerResponseObject>("ServiceAppraisalForValuerTag", $"{ServiceConstants.ServiceAppraisalForValuerUrl}/{First}"));
            Assert.Contains("Valerie Valuer", error.ErrorDescription);
        }

        [Fact]
        public async Task ImagesAreStoredAndServedAtTheirUri()
        {
            await SignIn(Valuer);
            var photo = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4 };
            var image = (await Result<AppraisalImageCreateResponseObject>(() => _client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}/Images",
                new AppraisalImage { AppraisalId = First, ShadedOutlineStyleId = "1-01", ImageString = Convert.ToBase64String(photo) }))).Image;
            Assert.StartsWith(DefaultDomain + "/Images/", image.ImageUrl);
            Assert.Equal(photo, await _http.GetByteArrayAsync(image.ImageUrl));

            image.HeroImage = true;
            image.ImageString = null;
            await Call("success", () => _client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}/Images", image));
            var appraisal = await Open(First);
            Assert.Equal(image.ImageUrl, appraisal.VehicleHeroImageUrl);

            var condition = appraisal.ExteriorConditions[0];
            var damage = (await Result<AppraisalImageCreateResponseObject>(() => _client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}/ExteriorConditions/{condition.ConditionId}/Images",
                new AppraisalConditionImage { ConditionId = condition.ConditionId, ImageString = Convert.ToBase64String(photo) }))).Image;
            Assert.Equal(damage.ImageUrl, (await Open(First)).ExteriorConditions[0].ExteriorConditionImages.Single().ImageUrl);
            await Fails(HttpStatusCode.NotFound, () => _client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}/InteriorConditions/999/Images", new AppraisalConditionImage()));

            await _client.ExecuteDelete($"{ServiceConstants.ServiceAppraisalsUrl}/{First}/Images/{image.ImageId}");
            Assert.Empty((await Open(First)).Images);
            Assert.Equal(HttpStatusCode.NotFound, (await _http.GetAsync(image.ImageUrl)).StatusCode);
        }

        [Fact]
        public async Task ReportsArePdfsBuiltFromTheAppraisal()
        {
            await SignIn(Valuer);
            var report = await Get<PdfReportResponseObject>("ServiceAppraisalPrintPdfTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}/PrintPDF/{false}");
            var text = Encoding.Latin1.GetString(report.ReportData);
            Assert.StartsWith("%PDF-", text);
            Assert.Contains("Trade value", text);
            Assert.Equal(report.ReportData, await _http.GetByteArrayAsync(ServiceConstants.ServiceReportUrl + report.Url));
            var customer = await Get<PdfReportResponseObject>("ServiceAppraisalPrintPdfTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{First}/PrintPDF/{true}");
            Assert.DoesNotContain("Trade value", Encoding.Latin1.GetString(customer.ReportData));

            Assert.True((await Result<SendPdfResponseObject>(() => _client.ExecutePost<SendPdfResponseObject>("ServiceAppraisalSendPdfTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{new Guid(First)}/SendPDF/"))).IsSuccess);
            await Fails(HttpStatusCode.NotFound, () => _client.ExecutePost<SendPdfResponseObject>("ServiceSendCarHistoryReportTag", $"{ServiceConstants.ServiceSendCarHistoryReportUrl}/JTNK4RBE303012345"));
        }

        [Fact]
        public async Task SuppliersSeeTheirOffersAndAnswerThem()
        {
            await SignIn(Supplier);
            var open = (await Get<SupplierOfferListResponseObject>("ServiceSupplierOfferListTag", $"{ServiceConstants.ServiceSupplierOfferListUrl}?isFollowing={false}&isGroup=true&start=0&limit=99")).SupplierOfferList;
            Assert.True(open.Count > 1 && open.All(o => o.SupplierName == Supplier && o.VehicleAppraisal?.Vehicle != null && (o.AppraisalStatus == 0 || o.AppraisalStatus == 10)));
            var following = (await Get<SupplierOfferListResponseObject>("ServiceSupplierOfferFollowingTag", $"{ServiceConstants.ServiceSupplierOfferListUrl}?isFollowing={true}&isGroup=true&start=0&limit=99")).SupplierOfferList;
            Assert.True(following.Count > 0 && following.All(o => o.AppraisalStatus >= 1 && o.AppraisalStatus <= 9));

            var offer = open[0];
            offer.AppraisalStatus = 2;
            offer.VehicleAppraisal = null;
            await Fails(HttpStatusCode.BadRequest, () => _client.ExecutePut<SupplierOfferResponseObject>("ServiceSupplierOfferSubmitTag", $"{ServiceConstants.ServiceSupplierOfferListUrl}/{offer.SupplierId}", offer));
            offer.OfferPrice = 9999;
            await Call("success", () => _client.ExecutePut<SupplierOfferResponseObject>("ServiceSupplierOfferSubmitTag", $"{ServiceConstants.ServiceSupplierOfferListUrl}/{offer.SupplierId}", offer));

            await SignIn(Manager);
            var offers = (await Get<SupplierOfferListResponseObject>("ServiceSupplierOfferListTag", $"{ServiceConstants.ServiceAppraisalsUrl}/{offer.AppraisalId}/SupplierOffers")).SupplierOfferList;
            Assert.Equal(9999, Assert.Single(offers, o => o.SupplierName == Supplier).OfferPrice);
        }

        [Fact]
        public async Task VehiclePricingPicksArePricedFromTheGuides()
        {
            await SignIn(Valuer);
            // Seeded: the 2018 Camry is priced from Redbook model 3, and its base value follows.
            var camry = await Open(LockedBySam);
            var redbook = Assert.Single(camry.Vehicle.VehicleModelPricingMappings, m => m.VehiclePricingGuideSourceId == VehiclePricingGuideSource.Redbook);
            Assert.Equal(20500m, redbook.BelowPrice);
            Assert.Equal(20500.0, camry.BaseValue);

            var vehicle = camry.Vehicle;
            vehicle.VehicleModelPricingMappings.Add(new VehicleModelPricingMapping { VehiclePricingGuideSourceId = VehiclePricingGuideSource.GlassGuide, ModelPricingGuideKey = 1 });
            var saved = (await Result<VehicleCreateResponseObject>(() => _client.ExecutePut<VehicleCreateResponseObject>("ServiceVehicleUpdateTag", $"{ServiceConstants.ServiceVehiclesUrl}/{vehicle.VehicleId}", vehicle))).Vehicle;
            var glass = Assert.Single(saved.VehicleModelPricingMappings, m => m.VehiclePricingGuideSourceId == VehiclePricingGuideSource.GlassGuide);
            Assert.Equal((16500m, 19500m), (glass.BelowPrice, glass.AbovePrice));
            Assert.True(glass.Id > 0 && glass.Id != redbook.Id);
            Assert.Equal(redbook.Id, saved.VehicleModelPricingMappings.Single(m => m.VehiclePricingGuideSourceId == VehiclePricingGuideSource.Redbook).Id);

            await Fails(HttpStatusCode.NotFound, () => _client.ExecutePut<VehicleCreateResponseObject>("ServiceVehicleUpdateTag", $"{ServiceConstants.ServiceVehiclesUrl}/99999", vehicle));
        }
    }
}
