/*
 * Drives the app's start through the shared PhoneFixture. Each test resets phone data, may store a
 * sign-in, calls StartApp, and then checks the returned screen text for the fragment or button
 * that is shown.
 */
using Android.App;
using VehicleAppraisal.Android.Implementations.Storage;
using VehicleAppraisal.Share;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>The splash's decision at start-up, driven as the stand-in phone starts the app.</summary>
    [Collection(nameof(PhoneFixture))]
    public class SplashTests
    {
        readonly PhoneFixture _fixture;

        public SplashTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new instance for every test, so this reset runs before each one and a
            // stored sign-in never carries over between tests.
            _fixture.NewPhoneData();
        }

        [Fact]
        public void FirstStartShowsStartButtonThatLeadsToLogin()
        {
            var (phone, screen) = _fixture.StartApp();

            Assert.Contains("/ SplashFragment", screen);
            Assert.Contains("btn_start  Button  \"Start\"", screen);
            // Tapping returns the next screen's text, which must be the login fragment.
            Assert.Contains("/ LoginFragment", phone.Run("tap btn_start"));
        }

        [Fact]
        public void RefusedKeyForgetsTheUserAndGoesToLogin()
        {
            // The stored token is one the test expects the server to refuse.
            _fixture.StoreSignIn("valerie.valuer@harbourcity.example", "DEMO01", token: "expired-key");

            var (_, screen) = _fixture.StartApp();

            Assert.Contains("/ LoginFragment", screen);
            // Fresh preferences are read to prove the authentication key entry was removed, not
            // only that login is shown.
            Assert.False(new ApplicationPreferences(Application.Context).Contains(AppConstants.StorageKeyAuthenticationKey));
        }

        [Fact]
        public void NoServerShowsStart()
        {
            _fixture.StoreSignIn("valerie.valuer@harbourcity.example", "DEMO01");
            var storage = new ApplicationPreferences(Application.Context);
            // The service domain points at a local address where no server is expected to answer,
            // and start must then fall back to the splash's Start button.
            storage.SetValue(AppConstants.StorageKeyServiceDomain, "http://127.0.0.1:9/DealerAppraisal");

            var (_, screen) = _fixture.StartApp();

            Assert.Contains("btn_start", screen);
        }
    }
}
