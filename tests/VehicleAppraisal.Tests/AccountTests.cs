/*
 * Drives the Android app through the shared PhoneFixture against a server whose Store holds the
 * seeded users, then checks both what the screens show and what ends up in the phone's preferences
 * or in the server's store. Steps go to phone.Run as text commands, and the asserts search the
 * text it returns. A test that changes a seeded user's password puts it back afterwards, because
 * the fixture and its store are shared through the collection and later tests sign in with
 * PhoneFixture.Password.
 */
using Android.App;
using Microsoft.Extensions.DependencyInjection;
using Plugin.FirebasePushNotification;
using VehicleAppraisal.Android.Implementations.Storage;
using VehicleAppraisal.Server;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>The account jobs from the app's start: dealer set-up, login, passwords, landing, menu, sign-out.</summary>
    [Collection(nameof(PhoneFixture))]
    public class AccountTests
    {
        const string Valuer = "valerie.valuer@harbourcity.example";
        const string Manager = "mark.manager@harbourcity.example";

        readonly PhoneFixture _fixture;

        /// <summary>
        /// xUnit creates this class again for every test, so NewPhoneData is called at the start of
        /// each test, while the fixture it is called on is shared by the whole collection.
        /// </summary>
        public AccountTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            _fixture.NewPhoneData();
        }

        /// <summary>
        /// The tests reach the server's Store through its service provider and take Store.Sync
        /// around every read or write, the same lock the server's handlers hold.
        /// </summary>
        Store Store => _fixture.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// A new ApplicationPreferences over the application context on every access; the asserts
        /// read the app's stored keys through it.
        /// </summary>
        static ApplicationPreferences Storage => new ApplicationPreferences(Application.Context);

        /// <summary>Sets a seeded user's password back, so the other tests can sign in with it.</summary>
        void RestorePassword(string email)
        {
            // Runs under Store.Sync, so the write cannot interleave with a handler that is still
            // changing users.
            lock (Store.Sync)
                Store.FindUserByEmail(email)["Password"] = PhoneFixture.Password;
        }

        /// <summary>
        /// Lets a test confirm that a new password reached the server's record, not only that a
        /// success message appeared.
        /// </summary>
        string StoredPassword(string email)
        {
            lock (Store.Sync)
                return (string)Store.FindUserByEmail(email)["Password"];
        }

        [Fact]
        public void DealerSetupVerifiesAndStoresTheId()
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap btn_start");
            phone.Run("tap ib_dealer_setting");
            phone.Run("type txtDealerId DEMO02");

            // Saving a known dealer id moves on to the login screen and keeps the id under
            // StorageKeyDealerId.
            Assert.Contains("/ LoginFragment", phone.Run("tap btnSave"));
            Assert.Equal("DEMO02", Storage.GetValue("StorageKeyDealerId", ""));
        }

        /// <summary>
        /// There is one user for each landing screen: a valuer and a supplier of DEMO01, and an
        /// administrator of DEMO02, each expected to open a different first screen.
        /// </summary>
        [Theory]
        [InlineData(Valuer, "DEMO01", "/ LandingFragment")]
        [InlineData("sue.supplier@harbourcity.example", "DEMO01", "/ SupplierViewFragment")]
        [InlineData("alex.admin@westside.example", "DEMO02", "/ SettingFragment")]
        public void LoginReachesTheRoleScreenAndRestartGoesStraightBackIn(string email, string dealerId, string screen)
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap btn_start");
            phone.Run("tap ib_dealer_setting");
            phone.Run("type txtDealerId " + dealerId);
            phone.Run("tap btnSave");
            phone.Run("type edt_user_id " + email);
            phone.Run("type edt_password " + PhoneFixture.Password);
            // Remember-username is ticked so that the username is stored and the relaunch at the
            // end can return to the role's screen.
            phone.Run("check chk_remember_username on");

            Assert.Contains(screen, phone.Run("tap btn_login"));
            Assert.Equal(email, Storage.GetValue("StorageKeyUsername", ""));
            // A second StartApp acts as relaunching the app, and its Screen must already be the
            // role's screen with no login steps.
            Assert.Contains(screen, _fixture.StartApp().Screen);
        }

        [Fact]
        public void PasswordWithAmpersandAndPlusSignsIn()
        {
            // & and + have a meaning in a form-encoded body, and the token request is one (see
            // AppClientTests), so this password only signs in if the app encodes it.
            const string email = "sally.salesonly@harbourcity.example";
            lock (Store.Sync)
                Store.FindUserByEmail(email)["Password"] = "Pass&word+1";
            // The password is restored in finally so that a failing assert does not leave this
            // user with the changed password for later tests.
            try
            {
                var (phone, _) = _fixture.StartApp();
                phone.Run("tap btn_start");
                phone.Run("tap ib_dealer_setting");
                phone.Run("type txtDealerId DEMO01");
                phone.Run("tap btnSave");
                phone.Run("type edt_user_id " + email);
                phone.Run("type edt_password Pass&word+1");

                Assert.Contains("/ LandingFragment", phone.Run("tap btn_login"));
            }
            finally
            {
                RestorePassword(email);
            }
        }

        [Fact]
        public void LandingShowsTheUsersOptionsLoadedFromTheServer()
        {
            // The options are loaded from the server at sign-in. The asserts look for the entry
            // marked [3] on the landing screen, the QuickGo title and the dealer label built from
            // the stored DEMO01, and then for the stored flag that records the options were
            // loaded.
            var (phone, _) = _fixture.StartApp();

            var screen = _fixture.SignIn(phone, Valuer);

            Assert.Contains("[3] -  LinearLayout", screen);
            Assert.Contains("tvTitle  TextView  \"QuickGo\"", screen);
            Assert.Contains("tvDealerId  AndroidTextView  \"Dealer ID: DEMO01\"", screen);
            Assert.True(Storage.GetValue("StorageKeyInitApplicationOption", false));
        }

        [Fact]
        public void ForgotPasswordThenResetWithTheIssuedCodeSignsInWithTheNewPassword()
        {
            const string email = "sally.salesonly@harbourcity.example";
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap btn_start");
            phone.Run("tap ib_dealer_setting");
            phone.Run("type txtDealerId DEMO01");
            phone.Run("tap btnSave");
            phone.Run("tap tv_forgot_password");
            phone.Run("type txtUserId " + email);
            Assert.Contains("A password reset code has been sent", phone.Run("tap btnSendPassword"));
            phone.Run("tap OK");
            string code;
            // The issued code is taken straight from the server's ResetCodes, under the lock.
            lock (Store.Sync)
                code = Store.ResetCodes[email].Code;
            try
            {
                // Prefixing x gives a code that cannot match, so the first save must be refused
                // with "Invalid code." before the real code is tried.
                phone.Run("type txtCurrentPassword x" + code);
                phone.Run("type txtNewPassword Newpass77");
                phone.Run("type txtConfirmPassword Newpass77");
                Assert.Contains("Invalid code.", phone.Run("tap btnSave"));
                phone.Run("tap OK");
                phone.Run("type txtCurrentPassword " + code);
                phone.Run("type txtNewPassword Newpass77");
                phone.Run("type txtConfirmPassword Newpass77");
                Assert.Contains("Your password has been changed.", phone.Run("tap btnSave"));

                // OK after the success message must sign the user in with the new password, and
                // the store must hold that password.
                Assert.Contains("/ LandingFragment", phone.Run("tap OK"));
                Assert.Equal("Newpass77", StoredPassword(email));
            }
            finally
            {
                RestorePassword(email);
            }
        }

        [Fact]
        public void ChangePasswordFromTheMenuShowsTheServersErrorThenChangesIt()
        {
            const string email = "sam.sales@harbourcity.example";
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, email);
            phone.Run("tap button_bars");
            Assert.Contains("/ ChangePasswordFragment", phone.Run("tap Change Password"));
            phone.Run("type txtCurrentPassword Wrong111");
            phone.Run("type txtNewPassword Secret22");
            phone.Run("type txtConfirmPassword Secret22");
            try
            {
                // The wrong current password is rejected by the server, and its message appears
                // quoted in the dialog.
                Assert.Contains("\"Incorrect password.\"", phone.Run("tap btnSave"));
                phone.Run("tap OK");
                // Only the current password is typed again; the new and confirmation fields still
                // hold Secret22 from before.
                phone.Run("type txtCurrentPassword " + PhoneFixture.Password);
                Assert.Contains("Your password has been changed.", phone.Run("tap btnSave"));

                Assert.Contains("/ LandingFragment", phone.Run("tap OK"));
                Assert.Equal("Secret22", StoredPassword(email));
            }
            finally
            {
                RestorePassword(email);
            }
        }

        [Fact]
        public void MenuDrawerListsTheUsersOptionsAndOpensEachScreen()
        {
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, Manager);
            (phone, _) = _fixture.StartApp();

            var menu = phone.Run("tap button_bars");
            Assert.Contains("tvEmail  AndroidTextView  \"" + Manager + "\"", menu);
            Assert.Contains("tvTitle  TextView  \"Report Schedule\"", menu);
            Assert.Contains("tvTitle  TextView  \"Log Out\"", menu);

            var expected = new[] { "VehicleIdentificationFragment", "RetrieveFragment", "InsightsFragment", "QuickGo", "SupplierViewFragment",
                "ChangePasswordFragment", "SettingFragment", "ReportScheduleFragment", "NotificationSetupFragment" };
            // Each item is opened from a fresh launch, because opening one leaves the menu. Item i
            // of rvMenu must open expected[i], so the order of this array is the order of the
            // menu.
            for (int i = 0; i < expected.Length; i++)
            {
                (phone, _) = _fixture.StartApp();
                phone.Run("tap button_bars");
                Assert.Contains("/ " + expected[i], phone.Run("item rvMenu " + i));
            }
        }

        [Fact]
        public void SignOutFromTheMenuForgetsTheKeyAndTheTopics()
        {
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, Valuer);
            // Topics must be subscribed at this point, or the Empty check at the end would prove
            // nothing.
            Assert.NotEmpty(CrossFirebasePushNotification.Current.SubscribedTopics);
            phone.Run("tap Retrieve Appraisal");
            phone.Run("type txt_searchText/input_text_field GXQ28G");
            phone.Run("tap button_search");
            phone.Run("tap btn_sub_menu");
            // Sign-out is tried from inside an open appraisal: item 4 of its sub-menu first asks
            // whether to discard the changes.
            Assert.Contains("Discard your changes to this appraisal?", phone.Run("item popup 4"));

            var login = phone.Run("tap Yes");
            Assert.Contains("/ LoginFragment", login);
            // Yes must reach the login screen with no app error, remove the stored authentication
            // key and leave no subscribed topics.
            Assert.DoesNotContain("app error", login);
            Assert.False(Storage.Contains("StorageKeyAuthenticationKey"));
            Assert.Empty(CrossFirebasePushNotification.Current.SubscribedTopics);
        }

        [Fact]
        public void MistakesShowTheirErrors()
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap btn_start");

            // Dealer set-up: an empty id, then one the server does not know.
            phone.Run("tap ib_dealer_setting");
            // An empty id is caught on the phone with a field error; an unknown id is refused by
            // the server in a dialog.
            Assert.Contains("error \"Dealer ID is required.\"", phone.Run("tap btnSave"));
            phone.Run("type txtDealerId NOPE99");
            Assert.Contains("\"Dealer ID NOPE99 is not registered.\"", phone.Run("tap btnSave"));
            phone.Run("tap OK");
            // A dealer id the server rejected must not be stored.
            Assert.False(Storage.Contains("StorageKeyDealerId"));
            // DEMO03 is accepted. The login checks that follow use nick, whose dealer access is
            // refused only once the password is right.
            phone.Run("type txtDealerId DEMO03");
            phone.Run("tap btnSave");

            // Login: empty fields, a wrong password, then a dealer whose app access is off.
            Assert.Contains("error \"User ID is required.\"", phone.Run("tap btn_login"));
            phone.Run("type edt_user_id nick.north@northerntrucks.example");
            Assert.Contains("error \"Password is required.\"", phone.Run("tap btn_login"));
            phone.Run("type edt_password wrong");
            var screen = phone.Run("tap btn_login");
            Assert.Contains("\"The user name or password is incorrect.\"", screen);
            Assert.Contains("/ LoginFragment", screen);
            phone.Run("tap OK");
            phone.Run("type edt_password " + PhoneFixture.Password);
            Assert.Contains("\"You do not have access to this dealer.\"", phone.Run("tap btn_login"));
            phone.Run("tap OK");

            // Forgot password: a user id that is not an e-mail address.
            phone.Run("tap tv_forgot_password");
            phone.Run("type txtUserId valerie.valuer");
            Assert.Contains("error \"The email address is not valid.\"", phone.Run("tap btnSendPassword"));

            // A password reset signs in only where login would.
            const string nick = "nick.north@northerntrucks.example";
            phone.Run("type txtUserId " + nick);
            phone.Run("tap btnSendPassword");
            phone.Run("tap OK");
            string code;
            lock (Store.Sync)
                code = Store.ResetCodes[nick].Code;
            phone.Run("type txtCurrentPassword " + code);
            phone.Run("type txtNewPassword Newpass77");
            phone.Run("type txtConfirmPassword Newpass77");
            phone.Run("tap btnSave");
            screen = phone.Run("tap OK");
            // The password is restored before the assert, so the seeded password is back even when
            // the assert fails.
            RestorePassword(nick);
            Assert.Contains("\"You do not have access to this dealer.\"", screen);
        }
    }
}
