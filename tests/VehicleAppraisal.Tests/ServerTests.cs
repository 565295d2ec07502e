using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using VehicleAppraisal.Server;
using VehicleAppraisal.Share;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// The stand-in backend (stubs/Server) started in-process on a free port, reached by AppClient
    /// through it as the HTTP proxy, so the app's own URLs are sent unchanged. The app's shared
    /// state (service domain, refresh token) is touched, so this collection runs on its own.
    /// </summary>
    [CollectionDefinition(nameof(ServerTests), DisableParallelization = true)]
    public class ServerTestsCollection
    {
    }

    [Collection(nameof(ServerTests))]
    public class ServerTests : IAsyncLifetime
    {
        const string DefaultDomain = "http://appraisal.example/DealerAppraisal";
        const string Password = "Password1";
        const string Manager = "mark.manager@harbourcity.example";

        WebApplication _server;
        AppClient _client;
        readonly List<(string Event, ServiceResponseEventArgs<BaseResponseObject> Args)> _events = new List<(string, ServiceResponseEventArgs<BaseResponseObject>)>();

        public async Task InitializeAsync()
        {
            ServiceConstants.ServiceDomain = DefaultDomain;
            AuthenticationInstance.Instance.RefreshToken = null;

            _server = Program.Build(null, "http://127.0.0.1:0");
            await _server.StartAsync();

            var proxy = new WebProxy(_server.Urls.First());
            _client = new AppClient(new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = true }));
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

        /// <summary>Runs one call and returns its single event, which must be of the expected kind.</summary>
        async Task<ServiceResponseEventArgs<BaseResponseObject>> Call(string expected, Func<Task> send)
        {
            _events.Clear();
            await send();
            var (kind, args) = _events.Last();
            Assert.True(kind == expected, $"{args.Tag}: {kind} ({(int?)args.ResponseMessage?.StatusCode}) {args.ResponseString}");
            return args;
        }

        Task<ServiceResponseEventArgs<BaseResponseObject>> Login(string expected, string email, string password, string dealerId = "DEMO01")
        {
            _client.SetDealerIdHeader(dealerId);
            return Call(expected, () => _client.ExecutePost<LoginResponseObject>("ServiceLoginTag", ServiceConstants.ServiceLoginUrl, $"grant_type=password&username={email}&password={password}"));
        }

        async Task<LoginResponseObject> SignIn(string email, string dealerId = "DEMO01")
        {
            var login = (LoginResponseObject)(await Login("success", email, Password, dealerId)).ResponseObject;
            _client.AddOauthTokenHeader(login.AccessToken);
            return login;
        }

        [Fact]
        public async Task DealerVerifyKnowsTheSeededDealersOnly()
        {
            // Verify sends the dealer id to the service host, as DealerConfigurationShareBusiness does.
            ServiceConstants.ServiceDomain = "http://appraisal-service.example/DealerAppraisal";

            var known = await Call("success", () => _client.ExecutePost<VerifyDealerIdResponse>("ServiceDealerConfigurationVerifyTag", ServiceConstants.ServiceDealerConfigurationUrl, new VerifyDealerIdRequest { DealerId = "demo02" }));
            Assert.IsType<VerifyDealerIdResponse>(known.ResponseObject);
            Assert.Contains("\"ServiceDomain\":\"http://westside.appraisal-service.example/DealerAppraisal\"", known.ResponseString);

            var unknown = await Call("failed", () => _client.ExecutePost<VerifyDealerIdResponse>("ServiceDealerConfigurationVerifyTag", ServiceConstants.ServiceDealerConfigurationUrl, new VerifyDealerIdRequest { DealerId = "NOPE42" }));
            var error = Assert.IsType<ErrorResponseObject>(unknown.ResponseObject);
            Assert.Equal(HttpStatusCode.BadRequest, unknown.ResponseMessage.StatusCode);
            Assert.Contains("NOPE42", Assert.Single(error.ErrorModel.DealerIdError));
        }

        [Fact]
        public async Task TokenChecksThePasswordAndIsRequiredByApiCalls()
        {
            var bad = await Login("failed", "sam.sales@harbourcity.example", "wrong");
            var error = Assert.IsType<ErrorResponseObject>(bad.ResponseObject);
            Assert.Equal(HttpStatusCode.BadRequest, bad.ResponseMessage.StatusCode);
            Assert.Equal("invalid_grant", error.Error);
            Assert.False(string.IsNullOrEmpty(error.ErrorDescription));

            // A user of another dealer cannot sign in with this dealer's id.
            await Login("failed", "wendy.valuer@westside.example", Password, "DEMO01");

            var noToken = await Call("failed", () => _client.ExecuteGet<GetUserInfoResponseObject>("ServiceGetUserInfoTag", ServiceConstants.ServiceGetUserInfoUrl));
            Assert.Equal(HttpStatusCode.Unauthorized, noToken.ResponseMessage.StatusCode);
            Assert.False(string.IsNullOrEmpty(((ErrorResponseObject)noToken.ResponseObject).ErrorDescription));

            var login = await SignIn("sam.sales@harbourcity.example");
            Assert.False(string.IsNullOrEmpty(login.RefreshToken));
            Assert.True(login.ExpiredTime > DateTime.Now);
            var info = await Call("success", () => _client.ExecuteGet<GetUserInfoResponseObject>("ServiceGetUserInfoTag", ServiceConstants.ServiceGetUserInfoUrl));
            Assert.Equal("sam.sales@harbourcity.example", ((GetUserInfoResponseObject)info.ResponseObject).User.Username);

            // A refused token is renewed by the client with the refresh token, and the call retried.
            AuthenticationInstance.Instance.RefreshToken = login.RefreshToken;
            _client.AddOauthTokenHeader("not-a-token");
            _events.Clear();
            await _client.ExecuteGet<ValidateTokenResponseObject>("ServiceValidateKeyTag", ServiceConstants.ServiceValidateKeyUrl);
            Assert.Equal(new[] { "ServiceServiceRefreshTokenTag", "ServiceValidateKeyTag" }, _events.Select(e => e.Args.Tag));
            Assert.Equal("Sam Sales", ((ValidateTokenResponseObject)_events.Last().Args.ResponseObject).User.FullName);
            Assert.NotEqual(login.RefreshToken, AuthenticationInstance.Instance.RefreshToken);

            // The swapped refresh token is used up.
            var reused = await Call("failed", () => _client.ExecutePost<LoginResponseObject>("ServiceLoginTag", ServiceConstants.ServiceLoginUrl, $"grant_type=refresh_token&refresh_token={login.RefreshToken}"));
            Assert.Equal("invalid_grant", ((ErrorResponseObject)reused.ResponseObject).Error);
        }

        [Fact]
        public async Task AccountCallsActForTheTokensUser()
        {
            var store = _server.Services.GetRequiredService<Store>();
            const string email = "sally.salesonly@harbourcity.example";

            await SignIn(Manager);
            var user = ((GetUserInfoResponseObject)(await Call("success", () => _client.ExecuteGet<GetUserInfoResponseObject>("ServiceGetUserInfoTag", ServiceConstants.ServiceGetUserInfoUrl))).ResponseObject).User;
            Assert.True(user.IsAdmin && user.IsValuer && user.IsReportManager);
            Assert.Contains(ApplicationOption.OptionSettings, user.RoleOptions);

            var access = await Call("success", () => _client.ExecuteGet<VerifyDealerAccessResponseObject>("ServiceVerifyDealerAccessTag", $"{ServiceConstants.ServiceVerifyDealerAccessUrl}?dealerId=DEMO01"));
            Assert.True(((VerifyDealerAccessResponseObject)access.ResponseObject).IsValidAccess);
            access = await Call("success", () => _client.ExecuteGet<VerifyDealerAccessResponseObject>("ServiceVerifyDealerAccessTag", $"{ServiceConstants.ServiceVerifyDealerAccessUrl}?dealerId=DEMO02"));
            Assert.False(((VerifyDealerAccessResponseObject)access.ResponseObject).IsValidAccess);

            // Change password: the old one must match.
            var wrongOld = await Call("failed", () => _client.ExecutePost<ChangePasswordResponseObject>("ServiceChangePasswordTag", ServiceConstants.ServiceChangePasswordUrl, new ChangePasswordRequest { OldPassword = "nope", NewPassword = "Changed1", ConfirmNewPassword = "Changed1" }));
            Assert.Single(((ErrorResponseObject)wrongOld.ResponseObject).ErrorModel.ChangePasswordError);
            var changed = await Call("success", () => _client.ExecutePost<ChangePasswordResponseObject>("ServiceChangePasswordTag", ServiceConstants.ServiceChangePasswordUrl, new ChangePasswordRequest { OldPassword = Password, NewPassword = "Changed1", ConfirmNewPassword = "Changed1" }));
            Assert.True(changed.ResponseObject.IsSuccess);
            await Login("failed", Manager, Password);
            await Login("success", Manager, "Changed1");

            // Forgot password: known e-mail only; the code it issues resets the password.
            _client.RemoveOauthTokenHeader();
            var unknown = await Call("failed", () => _client.ExecutePost<ForgotPasswordResponseObject>("ServiceForgotPasswordTag", ServiceConstants.ServiceForgotPasswordUrl, new ForgotPasswordRequest { Email = "nobody@harbourcity.example" }));
            Assert.Contains("nobody@harbourcity.example", ((ErrorResponseObject)unknown.ResponseObject).ErrorDescription);
            await Call("success", () => _client.ExecutePost<ForgotPasswordResponseObject>("ServiceForgotPasswordTag", ServiceConstants.ServiceForgotPasswordUrl, new ForgotPasswordRequest { Email = email }));
            var code = store.ResetCodes[email].Code;

            var badCode = await Call("failed", () => _client.ExecutePost<ResetPasswordResponseObject>("ServiceResetPasswordTag", ServiceConstants.ServiceResetPasswordUrl, new ResetPasswordRequest { Email = email, Code = "x" + code, NewPassword = "Reset123", ConfirmNewPassword = "Reset123" }));
            Assert.Single(((ErrorResponseObject)badCode.ResponseObject).ErrorModel.ResetPasswordCode);
            var mismatch = await Call("failed", () => _client.ExecutePost<ResetPasswordResponseObject>("ServiceResetPasswordTag", ServiceConstants.ServiceResetPasswordUrl, new ResetPasswordRequest { Email = email, Code = code, NewPassword = "Reset123", ConfirmNewPassword = "Reset124" }));
            Assert.Single(((ErrorResponseObject)mismatch.ResponseObject).ErrorModel.ConfirmPasswordError);
            await Call("success", () => _client.ExecutePost<ResetPasswordResponseObject>("ServiceResetPasswordTag", ServiceConstants.ServiceResetPasswordUrl, new ResetPasswordRequest { Email = email, Code = code, NewPassword = "Reset123", ConfirmNewPassword = "Reset123" }));
            await Login("success", email, "Reset123");
        }

        [Fact]
        public async Task LandingDataComesFromTheSeedForTheUsersDealer()
        {
            await SignIn(Manager);

            async Task<T> Get<T>(string tag, string url) where T : BaseResponseObject =>
                Assert.IsType<T>((await Call("success", () => _client.ExecuteGet<T>(tag, url))).ResponseObject);

            var options = (await Get<ApplicationOptionResponseObject>("ServiceApplicationOptionTag", ServiceConstants.ServiceApplicationOptionUrl)).ApplicationOptionList;
            Assert.Equal("Settings", options.Single(o => o.OptionId == ApplicationOption.OptionSettings).Description);
            Assert.Equal(new[] { 1, 2 }, (await Get<CompanyListResponseObject>("ServiceCompaniesTag", ServiceConstants.ServiceCompaniesUrl)).CompanyList.Select(c => c.CompanyId));
            var locations = (await Get<LocationsResponseObject>("ServiceLocationsTag", ServiceConstants.ServiceLocationsUrl)).LocationList;
            Assert.True(locations.Count > 1 && locations.All(l => l.CompanyId == 1 || l.CompanyId == 2));

            var countries = (await Get<CountryListResponseObject>("ServiceCountryListTag", ServiceConstants.ServiceCountryUrl)).CountryList;
            Assert.Equal("Australia", countries.Single(c => c.CountryId == Country.AustraliaCountryId).Description);
            Assert.Equal(Country.AustraliaCountryId, (await Get<CountryResponseObject>("ServiceCountryTag", ServiceConstants.ServiceDefaultCountryUrl)).Lexicon.Id);
            var states = (await Get<StateListResponseObject>("ServiceStateListTag", $"{ServiceConstants.ServiceStateListUrl}/2")).States;
            Assert.True(states.Count > 1 && states.All(s => s.CountryId == 2));

            Assert.True((await Get<VehicleMakeResponseObject>("ServiceVehicleMakeTag", ServiceConstants.ServiceVehicleMakeUrl)).MakeList.Count > 1);
            Assert.True((await Get<VehicleBodyStyleResponseObject>("ServiceVehicleBodyStyleTag", ServiceConstants.ServiceVehicleBodyStyleUrl)).VehicleBodyStyleList.Count > 1);
            Assert.True((await Get<VehicleTypeResponseObject>("ServiceVehicleTypeTag", ServiceConstants.ServiceVehicleTypeUrl)).VehicleTypeList.Count > 1);
            Assert.True((await Get<VehicleConditionResponseObject>("ServiceVehicleConditionTag", ServiceConstants.ServiceVehicleConditionUrl)).VehicleConditionList.Count > 1);
            Assert.True((await Get<VehicleExteriorConditionResponseObject>("ServiceExteriorConditionTag", ServiceConstants.ServiceVehicleExteriorConditionUrl)).ExteriorConditions.All(c => c.DefaultCost > 0));
            Assert.True((await Get<RedbookMakeResponseObject>("ServiceRedbookMakesTag", ServiceConstants.ServiceRedbookMakesUrl)).RedbookMakeResponse.Count > 1);
            Assert.True((await Get<GlassGuideMakeResponseObject>("ServiceGlassGuideMakesTag", ServiceConstants.ServiceGlassGuideMakesUrl)).GlassGuideMakeResponse.Count > 1);
            Assert.True((await Get<VinLinkMakeResponseObject>("ServiceVinLinkMakeTag", ServiceConstants.ServiceVinLinkMakeUrl)).MakeList.Count > 1);

            var optionTypes = (await Get<VehicleOptionTypeResponseObject>("ServiceOptionTypeListTag", $"{ServiceConstants.ServiceOptionTypeListUrl}?companyId=&locationId=&categoryId=2")).VehicleOptionTypeList;
            Assert.True(optionTypes.Count > 1 && optionTypes.All(o => o.CompanyId == 1 && o.VehicleOptionTypeCategoryId == 2));
            var styles = (await Get<VehicleShadedOutlineStyleResponseObject>("ServiceVehicleShadedOutlineStyleTag", $"{ServiceConstants.ServiceVehicleShadedOutlineStyleUrl}?companyId=&locationId=&start=1&limit=3")).ShadedOutlineStyleList;
            Assert.Equal(new[] { "1-02", "1-03", "1-04" }, styles.Select(s => s.Id));

            // Settings as the landing screen stores them: bools, a double star value, general items by CompanySettingId.
            var lookups = (await Get<GetSettingsResponseObject>("ServiceGetExternalLookupTag", $"{ServiceConstants.ServiceSettingsGetExternalLookupUrl}?companyId=0&locationId=0")).SettingList;
            Assert.True(lookups.Count > 1 && lookups.All(s => s.SettingValue is bool && s.CompanyId == 1));
            Assert.Equal(100.0, (double)(await Get<GetSettingsResponseObject>("ServiceGetStarPriceTag", $"{ServiceConstants.ServiceSettingsGetStarPriceUrl}?companyId=0&locationId=0")).SettingItem.SettingValue);
            var general = (await Get<GetSettingsResponseObject>("ServiceSettingsGetGeneralSettingsTag", $"{ServiceConstants.ServiceSettingsGetGeneralSettingsUrl}?companyId=0&locationId=0")).SettingList;
            Assert.Equal("$", general.Single(s => s.CompanySettingId == 7).SettingValue);

            // Another dealer's user gets that dealer's companies and settings.
            await SignIn("wendy.valuer@westside.example", "DEMO02");
            Assert.Equal(new[] { 3 }, (await Get<CompanyListResponseObject>("ServiceCompaniesTag", ServiceConstants.ServiceCompaniesUrl)).CompanyList.Select(c => c.CompanyId));
            Assert.Equal(80.0, (double)(await Get<GetSettingsResponseObject>("ServiceGetStarPriceTag", $"{ServiceConstants.ServiceSettingsGetStarPriceUrl}?companyId=0&locationId=0")).SettingItem.SettingValue);
            var pricing = (await Get<GetSettingsResponseObject>("ServiceGetPricingGuideSourceTag", $"{ServiceConstants.ServiceSettingsGetPricingGuideSourceUrl}?companyId=0&locationId=0")).SettingList;
            Assert.False((bool)pricing.Single(s => s.Id == SettingItem.SettingGlassGuidePricing).SettingValue);
        }
    }
}
