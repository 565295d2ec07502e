using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using VehicleAppraisal.Android.Implementations.Storage;
using VehicleAppraisal.Device;
using VehicleAppraisal.Share;
using Xunit;

// The app keeps its state in statics (the shared HttpClient, AppraisalInstance, the service
// domain), as one process on a phone does, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VehicleAppraisal.Tests
{
    [CollectionDefinition(nameof(PhoneFixture))]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }

    /// <summary>
    /// The stand-in backend on a free port, reached through the HTTP proxy setting the way the README
    /// starts the app; addresses on 127.0.0.1 bypass it, so a test can point the app at a closed port.
    /// </summary>
    public class PhoneFixture : IDisposable
    {
        public const string Password = "Password1";

        public PhoneFixture()
        {
            Server = VehicleAppraisal.Server.Program.Build(null, "http://127.0.0.1:0");
            Server.StartAsync().GetAwaiter().GetResult();
            ServerUrl = Server.Urls.First();
            HttpClient.DefaultProxy = new WebProxy(ServerUrl) { BypassList = new[] { @"127\.0\.0\.1" } };
        }

        public WebApplication Server { get; }

        public string ServerUrl { get; }

        /// <summary>Closes any running app and gives the next one an empty data folder.</summary>
        public void NewPhoneData()
        {
            DeviceHost.Reset();
            DeviceHost.DataFolder = Path.Combine(Path.GetTempPath(), "va-phone-" + Guid.NewGuid().ToString("N"));
            AppClient.Instance.RemoveOauthTokenHeader();
            ServiceConstants.ServiceDomain = "http://appraisal.example/DealerAppraisal";
        }

        /// <summary>Starts the app on the stand-in phone as a tap on its icon does.</summary>
        public (Phone Phone, string Screen) StartApp()
        {
            DeviceHost.Reset();
            // A new process starts without the error dialog that an earlier run left open.
            typeof(VehicleAppraisal.Android.AppDialogFragment).GetField("_isOpeningErrorDialog", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            var phone = new Phone { IdleTimeout = TimeSpan.FromSeconds(20) };
            return (phone, phone.Start());
        }

        /// <summary>
        /// Signs in through the screens as a person does, from the splash or the login screen: the
        /// dealer's id in the dealer set-up, then the user's e-mail and password. Returns the screen after.
        /// </summary>
        public string SignIn(Phone phone, string email, string dealerId = "DEMO01")
        {
            if (phone.Run("screen").Contains("btn_start"))
                phone.Run("tap btn_start");
            phone.Run("tap ib_dealer_setting");
            phone.Run("type txtDealerId " + dealerId);
            phone.Run("tap btnSave");
            phone.Run("type edt_user_id " + email);
            phone.Run("type edt_password " + Password);
            return phone.Run("tap btn_login");
        }

        /// <summary>What a signed-in app leaves in its storage: the dealer, the key and the user's JSON.</summary>
        public void StoreSignIn(string email, string dealerId, string token = null)
        {
            using var http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(ServerUrl), UseProxy = true });
            http.DefaultRequestHeaders.Add("DealerID", dealerId);
            token ??= (string)JObject.Parse(http.PostAsync("http://appraisal.example/DealerAppraisal/token",
                new StringContent($"grant_type=password&username={email}&password={Password}")).Result.Content.ReadAsStringAsync().Result)["access_token"];
            using var request = new HttpRequestMessage(HttpMethod.Get, "http://appraisal.example/DealerAppraisal/api/Account/UserInfo");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var userJson = http.Send(request).Content.ReadAsStringAsync().Result;
            if (!userJson.Contains("\"UserId\""))
            {
                // A refused key still leaves the user cached from an earlier sign-in.
                userJson = $"{{\"UserId\":\"cached\",\"Email\":\"{email}\",\"Roles\":[\"Valuer\"]}}";
            }
            var storage = new ApplicationPreferences(Application.Context);
            storage.SetValue(AppConstants.StorageKeyDealerId, dealerId);
            storage.SetValue(AppConstants.StorageKeyAuthenticationKey, token);
            storage.SetValue(AppConstants.StorageKeyUserJson, userJson);
        }

        public void Dispose()
        {
            DeviceHost.Reset();
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }
}
