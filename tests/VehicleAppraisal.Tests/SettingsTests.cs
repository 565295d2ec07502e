/*
 * Drives the admin and manager settings screens on the phone and checks what the server stores and
 * what shows after a reload. A reload is always NewPhoneData followed by Start, so the values must
 * come back from the server and not from the phone. Tests that change server data either post the
 * seeded values back in a finally block through Send, or run inside KeepingServerState, which
 * snapshots users, company settings and the named lists under Store.Sync and puts them back
 * afterwards. The theory at the end checks the validation of the user and supplier dialogs,
 * reusing the NewUser and NewSupplier field scripts, so that one bad field is the only cause of
 * the refusal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using VehicleAppraisal.Device;
using VehicleAppraisal.Server;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>The admin's settings screens, driven as a person uses them on the stand-in phone.</summary>
    [Collection(nameof(PhoneFixture))]
    public class SettingsTests
    {
        const string SysAdmin = "sid.sysadmin@harbourcity.example";
        const string Manager = "mark.manager@harbourcity.example";
        const string Sam = "sam.sales@harbourcity.example";
        const string Valuer = "valerie.valuer@harbourcity.example";

        readonly PhoneFixture _fixture;

        public SettingsTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            // Phone data is renewed per test; each Start then stores the sign-in it needs.
            _fixture.NewPhoneData();
        }

        /// <summary>Starts the app signed in as the user; an admin lands on the settings menu.</summary>
        Phone Start(string email)
        {
            // Every user here signs in under the company DEMO01.
            _fixture.StoreSignIn(email, "DEMO01");
            var (phone, _) = _fixture.StartApp();
            return phone;
        }

        static string Save(Phone phone)
        {
            // Relies on Save being the first row of the sub menu; the screen after tapping it is
            // returned so callers can look for the saved message or a field error.
            phone.Run("tap btn_sub_menu");
            return phone.Run("item popup 0");
        }

        /// <summary>Puts a settings group of DEMO01's first company back as seeded, so other tests see the seed.</summary>
        void Restore(string route, string json) => Send(SysAdmin, HttpMethod.Post, "CompanySettings/" + route, json).EnsureSuccessStatusCode();

        /// <summary>A call to the server's API as the user, as that user's own phone makes it.</summary>
        HttpResponseMessage Send(string email, HttpMethod method, string path, string json)
        {
            // The URLs name a fixed host; setting the fixture's server URL as the proxy is what
            // carries these requests to the test server.
            using var http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(_fixture.ServerUrl), UseProxy = true });
            // The dealer header is set before the token request, so both the token call and the
            // API call carry it.
            http.DefaultRequestHeaders.Add("DealerID", "DEMO01");
            // Password grant: the form body is posted to the token endpoint, the call blocks on
            // .Result, and access_token is read from the JSON reply.
            var token = (string)JObject.Parse(http.PostAsync("http://appraisal.example/DealerAppraisal/token",
                new StringContent($"grant_type=password&username={email}&password={PhoneFixture.Password}")).Result.Content.ReadAsStringAsync().Result)["access_token"];
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The content is always sent as JSON, whatever the method; the response is returned
            // unchecked so each caller decides whether to call EnsureSuccessStatusCode.
            return http.Send(new HttpRequestMessage(method, "http://appraisal.example/DealerAppraisal/api/" + path) { Content = new StringContent(json, Encoding.UTF8, "application/json") });
        }

        Store Store => _fixture.Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Runs a test, then puts the users, the company settings and the named lists back as they
        /// were before it (users in place, since signed-in sessions hold them).
        /// </summary>
        void KeepingServerState(Action test, params string[] lists)
        {
            JsonArray users;
            Dictionary<int, string> settings;
            Dictionary<string, string> saved;
            lock (Store.Sync)
            {
                // Users are deep-cloned and settings and lists serialized, so the snapshot cannot
                // change while the test edits the live objects.
                users = new JsonArray(Store.Users.Select(u => u.DeepClone()).ToArray());
                settings = Store.CompanySettings.ToDictionary(c => c.Key, c => c.Value.ToJsonString());
                // Only the lists named by the caller are saved and restored; other lists keep
                // whatever the test did to them.
                saved = lists.ToDictionary(name => name, name => SharedData.List(Store, name).ToJsonString());
            }
            try
            {
                test();
            }
            finally
            {
                lock (Store.Sync)
                {
                    // Users added during the test are removed. Each snapshot user is then looked
                    // up with First, which expects that user still to be in the store.
                    var ids = users.Select(u => (string)u["Id"]).ToList();
                    Store.Users.RemoveAll(u => !ids.Contains((string)u["Id"]));
                    foreach (var user in users.Select(u => u.AsObject()))
                    {
                        var current = Store.Users.First(u => (string)u["Id"] == (string)user["Id"]);
                        // Each user object is cleared and refilled in place, so references already
                        // held elsewhere see the restored values. The values are deep-cloned
                        // because a JsonNode can have only one parent, and the null check keeps
                        // null values as null.
                        current.Clear();
                        foreach (var (key, value) in user)
                            current[key] = value?.DeepClone();
                    }
                    // Settings are replaced whole for each company id in the snapshot; a company
                    // id added during the test is left as it is.
                    foreach (var (companyId, json) in settings)
                        Store.CompanySettings[companyId] = JsonNode.Parse(json).AsObject();
                    foreach (var (name, json) in saved)
                        Store.Lists[name] = JsonNode.Parse(json).AsArray();
                }
            }
        }

        JsonObject StoredUser(string email)
        {
            lock (Store.Sync)
                return Store.FindUserByEmail(email).DeepClone().AsObject();
        }

        /// <summary>
        /// ISO day format, used both to type into the date picker and to compare with stored dates.
        /// </summary>
        static string Day(DateTime date) => date.ToString("yyyy-MM-dd");

        /// <summary>Picks a date in a date field's picker, as a person does.</summary>
        static void PickDate(Phone phone, string field, DateTime date)
        {
            // Opens the field's picker, types the date into it and confirms with OK.
            phone.Run("tap " + field);
            phone.Run("type DatePicker " + Day(date));
            phone.Run("tap OK");
        }

        [Fact]
        public void GeneralSettingsAreSavedAndReloaded()
        {
            var phone = Start(SysAdmin);
            try
            {
                phone.Run("item rv_settings 5");
                // The toolbar Save refuses an empty State, as the leave dialog does.
                phone.Run("type txtState ");
                phone.Run("type txtOdometerUnit Miles");
                phone.Run("type tfCurrencySymbol EUR");
                Assert.Contains("EditText  \"\" error \"State is required.\"", Save(phone));
                phone.Run("type txtState NSW");
                phone.Run("type txtAppraisalExpiryDays 45");
                Assert.Contains("The settings have been saved.", Save(phone));

                // A reload: new phone data and a new start, so the fields come from the server.
                _fixture.NewPhoneData();
                var screen = Start(SysAdmin).Run("item rv_settings 5");

                Assert.Contains("et_txt_input  EditText  \"Miles\"", screen);
                Assert.Contains("input_text_field  EditText  \"EUR\"", screen);
                Assert.Contains("input_text_field  EditText  \"45\"", screen);
            }
            finally
            {
                // Posted in finally so the seeded values come back even when an assertion fails.
                Restore("SaveGeneralSettings", "[{\"CompanySettingId\":6,\"SettingValue\":\"1\"},{\"CompanySettingId\":7,\"SettingValue\":\"$\"},{\"CompanySettingId\":13,\"SettingValue\":\"30\"}]");
            }
        }

        [Fact]
        public void LookupsSwitchedOffDisableTheVehicleStepButtons()
        {
            var phone = Start(SysAdmin);
            try
            {
                phone.Run("item rv_settings 0");
                // One lookup is switched off and the other on, so the vehicle step must show one
                // button disabled and the other enabled.
                phone.Run("check setting_external_lookup_switch_redbook off");
                phone.Run("check setting_external_lookup_switch_vin_link on");
                Assert.Contains("The settings have been saved.", Save(phone));

                _fixture.NewPhoneData();
                var manager = Start(Manager);
                manager.Run("item recyclerView 0");
                var screen = manager.Run("select tabs 1");

                Assert.Contains("vehicle_id_btn_redbook  Button  \"Redbook\" (disabled)", screen);
                // Carriage returns are stripped and the match ends at a newline, so the line must
                // end right after the label; a disabled button would carry " (disabled)" after it.
                Assert.Contains("vehicle_id_btn_vinlink  Button  \"VinLink\"\n", screen.Replace("\r", ""));
            }
            finally
            {
                Restore("SaveAllExternalLookup", "[{\"Id\":5,\"SettingValue\":true},{\"Id\":7,\"SettingValue\":false}]");
            }
        }

        [Fact]
        public void InclusionIsAddedAfterItsNameIsGiven() => KeepingServerState(() =>
        {
            var phone = Start(SysAdmin);
            phone.Run("item rv_settings 1");
            phone.Run("tap btnAdd");

            // The positive button with no name is refused and the dialog stays open.
            Assert.Contains("error \"Inclusion is required.\"", phone.Run("tap btn_positive"));

            phone.Run("type tf_inclusion Roof racks");
            phone.Run("type tf_price 120");
            var screen = phone.Run("tap btn_positive");

            // On success the dialog closes and the new inclusion shows ticked in the list.
            Assert.DoesNotContain("SettingInclusionDialog", screen);
            Assert.Contains("RadioButton  \"Roof racks\" [x]", screen);
        }, "Inclusions");

        [Fact]
        public void OptionIsAddedInItsCategoryEditedAndDeactivated() => KeepingServerState(() =>
        {
            var phone = Start(SysAdmin);
            phone.Run("item rv_settings 2");
            phone.Run("tap setting_option_add_button");
            phone.Run("type tf_option Bull bar");

            // With a name but no category the option is refused.
            Assert.Contains("error \"Category is required.\"", phone.Run("tap btn_positive"));

            phone.Run("type tf_category Exterior");
            phone.Run("type tf_price 350");
            Assert.Contains("RadioButton  \"Bull bar\" [x]", phone.Run("tap btn_positive"));

            // Path into the nested lists: the first category's item list, row 3, where the new
            // option is expected to land.
            const string bullBar = "setting_option_list/0/setting_option_item_list/3/";
            phone.Run("tap " + bullBar + "setting_option_item_edit_button");
            phone.Run("type tf_option Steel bull bar");
            phone.Run("tap btn_positive");
            // An edited row shows its new name at once.
            phone.Run("tap setting_option_list/1/setting_option_item_list/0/setting_option_item_edit_button");
            phone.Run("type tf_option Heated leather seats");
            Assert.Contains("RadioButton  \"Heated leather seats\"", phone.Run("tap btn_positive"));
            // Unticking the checkbox deactivates the option; after the reload it shows unticked.
            phone.Run("tap " + bullBar + "setting_option_item_checkbox");
            Assert.Contains("The settings have been saved.", Save(phone));

            _fixture.NewPhoneData();
            Assert.Contains("RadioButton  \"Steel bull bar\" [ ]", Start(SysAdmin).Run("item rv_settings 2"));
        }, "OptionTypes");

        [Fact]
        public void OutlineImageIsReplacedAndRenamed() => KeepingServerState(() =>
        {
            var picture = Path.Combine(Path.GetTempPath(), "va-settings-green.png");
            // Writes the embedded picture bytes to a temp file that the phone's photo command can
            // load.
            File.WriteAllBytes(picture, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEElEQVR4nGNgWMCAHQ2kBADLDh4BjKv30wAAAABJRU5ErkJggg=="));
            var phone = Start(SysAdmin);
            phone.Run("item rv_settings 6");
            phone.Run("item rvImages 0");
            phone.Run("tap btnUploadPicture");
            phone.Run("photo " + picture);
            phone.Run("type tvDescription Front view");
            phone.Run("tap btnBack");
            Assert.Contains("The settings have been saved.", Save(phone));

            _fixture.NewPhoneData();
            phone = Start(SysAdmin);
            // After the reload the first image row must hold an 8x6 picture; carriage returns are
            // stripped because the match spans a newline.
            Assert.Contains("[0] -  LinearLayout\n        ivImage  FFImageLoadingView  (picture 8x6)", phone.Run("item rv_settings 6").Replace("\r", ""));
            Assert.Contains("input_text_field  EditText  \"Front view\"", phone.Run("item rvImages 0"));
        }, "ShadedOutlineStyles");

        [Fact]
        public void DamageCostIsSavedAndReloaded() => KeepingServerState(() =>
        {
            var phone = Start(SysAdmin);
            phone.Run("item rv_settings 7");
            // Path into the conditions: list 0, item row 1, its input field.
            phone.Run("type recyclerOptionCondition/0/recyclerViewConditionItem/1/input_text_field 275");
            Assert.Contains("The settings have been saved.", Save(phone));

            _fixture.NewPhoneData();
            var screen = Start(SysAdmin).Run("item rv_settings 7");

            // "[^\[]*" stops at the next "[", which starts the next row, so the input must be in
            // the Dent row itself; 275 comes back formatted as 275.00.
            Assert.Matches("\"Dent\"[^\\[]*input_text_field  EditText  \"275.00\"", screen);
        }, "ExteriorConditions");

        [Fact]
        public void SoftLockIsReleased() => KeepingServerState(() =>
        {
            var phone = Start(SysAdmin);
            var screen = phone.Run("item rv_settings 8");
            // The seeded lock on CZS16C is listed as the first row.
            Assert.Contains("Sam Sales - CZS16C", screen);

            phone.Run("tap rv_softlock/0/cb_soft_lock");
            // Deleting the ticked row releases that lock, and the list no longer shows the rego.
            screen = phone.Run("tap btn_delete");

            Assert.DoesNotContain("CZS16C", screen);
        }, "SoftLocks");

        [Fact]
        public void SoftLocksWithOneNoLongerHeldAreNotReleased() => KeepingServerState(() =>
        {
            // The valuer takes a lock through the API, so the list shows two locks.
            Send(Valuer, HttpMethod.Post, "SoftLocks", "{\"VehicleAppraisalId\":\"5e1d0a00-0000-4000-8000-000000000001\",\"RegoNumber\":\"AXQ10A\"}").EnsureSuccessStatusCode();
            var phone = Start(SysAdmin);
            var screen = phone.Run("item rv_settings 8");
            Assert.Contains("Valerie Valuer - AXQ10A", screen);
            // Sam opens his appraisal again on his phone: his lock is renewed under a new id.
            Send(Sam, HttpMethod.Post, "SoftLocks", "{\"VehicleAppraisalId\":\"5e1d0a00-0000-4000-8000-000000000003\",\"RegoNumber\":\"CZS16C\"}").EnsureSuccessStatusCode();

            // Both rows are ticked from the list loaded before the renewal, so one ticked id is no
            // longer held; the whole delete is refused and the valuer's lock stays too.
            phone.Run("tap rv_softlock/0/cb_soft_lock");
            phone.Run("tap rv_softlock/1/cb_soft_lock");
            phone.Run("tap btn_delete");
            // Going back and reopening reloads the list from the server.
            phone.Run("back");
            screen = phone.Run("item rv_settings 8");

            Assert.Contains("Valerie Valuer - AXQ10A", screen);
            Assert.Contains("Sam Sales - CZS16C", screen);
        }, "SoftLocks");

        [Fact]
        public void SupplierIsAddedEditedAndDeactivated() => KeepingServerState(() =>
        {
            var phone = Start(SysAdmin);
            phone.Run("item rv_settings 4");
            phone.Run("tap button_add");
            phone.Run("type tfId not-an-email");
            phone.Run("type tfName Pat Parts");
            phone.Run("type tfPassword Parts#2024");
            phone.Run("type tfConfirmPassword Parts#2024");
            phone.Run("type tfPhoneNumber 0400100020");

            // The dialog refuses the email before saving anything.
            Assert.Contains("error \"The email address is not valid.\"", phone.Run("tap btnPositive"));

            phone.Run("type tfId pat.parts@harbourcity.example");
            var screen = phone.Run("tap btnPositive");
            Assert.DoesNotContain("SupplierConfigDialog", screen);
            Assert.Contains("tv_name  AndroidTextView  \"Pat Parts\"", screen);

            phone.Run("tap Pat Parts");
            phone.Run("tap Button_SupplierConfig");
            // A refused edit is rolled back whole, Notification too.
            phone.Run("check switchNotification on");
            phone.Run("type tfPhoneNumber 12");
            Assert.Contains("The phone number 12 is not valid.", phone.Run("tap btnPositive"));
            phone.Run("tap OK");
            phone.Run("tap btnClose");
            Assert.Contains("switchNotification  Switch  \"Notification\" [ ]", phone.Run("tap Button_SupplierConfig"));
            phone.Run("type tfPhoneNumber 0400100021");
            // Commencement a month ago and termination today, both picked through the picker.
            PickDate(phone, "tfCommenceDate", DateTime.Today.AddMonths(-1));
            PickDate(phone, "tfTerminationDate", DateTime.Today);
            screen = phone.Run("tap btnPositive");

            Assert.Contains("TextView_PhoneNumber  AndroidTextView  \"0400100021\"", screen);
            Assert.Contains("TextView_TerminationDate  AndroidTextView  \"" + DateTime.Today.ToString("dd MMM yyyy") + "\"", screen);
            // The stored date is compared by its first ten characters, the yyyy-MM-dd part; a
            // missing date gives null and fails the check.
            Assert.Equal(Day(DateTime.Today), ((string)StoredUser("pat.parts@harbourcity.example")["TerminationDate"])?.Substring(0, 10));
            Assert.Equal("[5]", StoredUser("pat.parts@harbourcity.example")["RoleOptions"].ToJsonString());
        });

        [Fact]
        public void UserIsAddedEditedAndDeactivated() => KeepingServerState(() =>
        {
            var phone = Start(SysAdmin);
            Assert.Contains("tv_name  AndroidTextView  \"Valerie Valuer\"", phone.Run("item rv_settings 9"));
            phone.Run("tap button_add");
            foreach (var command in NewUser)
                phone.Run(command);
            // The valid script fills every field, then the id is overwritten with a bad one.
            phone.Run("type frag_user_config_tfId not-an-email");

            Assert.Contains("error \"The email address is not valid.\"", phone.Run("tap apcBTN_positive"));

            phone.Run("type frag_user_config_tfId nora.newhire@harbourcity.example");
            Assert.Contains("tv_name  AndroidTextView  \"Nora Newhire\"", phone.Run("tap apcBTN_positive"));

            phone.Run("tap Nora Newhire");
            // One tap unticks a ticked role; a refused edit is rolled back whole, roles and switches too.
            phone.Run("tap button_edit");
            Assert.Contains("frag_user_config_rbValuer  RadioButton  \"Valuer\" [ ]", phone.Run("tap frag_user_config_rbValuer"));
            phone.Run("tap frag_user_config_rbAppraiser");
            phone.Run("check frag_user_config_switchAllowViewPricingGuides off");
            phone.Run("type frag_user_config_tfPhoneNumber 12");
            Assert.Contains("The phone number 12 is not valid.", phone.Run("tap apcBTN_positive"));
            phone.Run("tap OK");
            phone.Run("tap apcBTN_negative");
            // After the cancelled edit the switch is back on, so the roles and switches were
            // rolled back together.
            Assert.Contains("frag_user_config_switchAllowViewPricingGuides  Switch  \"Allow View Pricing Guides\" [x]", phone.Run("tap button_edit"));
            // A number with spaces is accepted and shown as typed.
            phone.Run("type frag_user_config_tfPhoneNumber 0400 555 999");
            PickDate(phone, "frag_user_config_pickerCommenceDate", DateTime.Today.AddMonths(-1));
            PickDate(phone, "frag_user_config_pickerTerminationDate", DateTime.Today);
            var screen = phone.Run("tap apcBTN_positive");

            Assert.Contains("tv_user_phone_number_value  AndroidTextView  \"0400 555 999\"", screen);
            Assert.Contains("tv_user_termination_date_value  AndroidTextView  \"" + DateTime.Today.ToString("dd MMM yyyy") + "\"", screen);

            // An inactive user is left out of the list unless inactive users are asked for.
            _fixture.NewPhoneData();
            phone = Start(SysAdmin);
            // With termination today, the user is left out after the reload.
            Assert.DoesNotContain("Nora Newhire", phone.Run("item rv_settings 9"));
            Assert.Contains("Nora Newhire", phone.Run("check sw_include_inactive_user on"));
        });

        [Fact]
        public void NotificationSetupIsSavedAndReloaded() => KeepingServerState(() =>
        {
            var phone = Start(Manager);
            // A manager reaches the settings through the side menu, item 6.
            phone.Run("tap button_bars");
            phone.Run("item rvMenu 6");
            phone.Run("item rv_settings 10");
            // Tapping the second valuer's radio removes that valuer from the manager's
            // notifications, as the stored user confirms below.
            phone.Run("tap rvValuers/1/RadioButton_Checked");
            phone.Run("check switchSupplierNotification off");
            Assert.Contains("The settings have been saved.", Save(phone));

            _fixture.NewPhoneData();
            phone = Start(Manager);
            phone.Run("tap button_bars");
            phone.Run("item rvMenu 6");
            var screen = phone.Run("item rv_settings 10");

            Assert.Contains("switchSupplierNotification  Switch  \"Notify suppliers\" [ ]", screen);
            // With supplier notification off, the supplier list is not shown.
            Assert.DoesNotContain("rvSuppliers", screen);
            Assert.DoesNotContain("valerie.valuer@harbourcity.example", StoredUser(Manager)["ValuersNotifications"].ToJsonString());
            Assert.False((bool)StoredUser(Manager)["NotifySupplier"]);
        });

        /// <summary>A valid new user's fields, as typed into the user dialog.</summary>
        static readonly string[] NewUser =
        {
            "type frag_user_config_tfId nora.newhire@harbourcity.example",
            "type frag_user_config_tfName Nora Newhire",
            "type frag_user_config_tfPassword Newhire#1",
            "type frag_user_config_tfConfirmPassword Newhire#1",
            "type frag_user_config_tfPhoneNumber 0400 555 123",
            "type frag_user_config_tfDMSUserId NN01",
            "tap frag_user_config_rbValuer",
        };

        /// <summary>A valid new supplier's fields, as typed into the supplier dialog.</summary>
        static readonly string[] NewSupplier =
        {
            "type tfId pat.parts@harbourcity.example",
            "type tfName Pat Parts",
            "type tfPassword Parts#2024",
            "type tfConfirmPassword Parts#2024",
            "type tfPhoneNumber 0400100020",
        };

        // ---- The rules the jobs rest on ----

        /// <summary>The user and supplier dialogs refuse a bad e-mail, a weak password and an unmatched confirmation.</summary>
        [Theory]
        [InlineData("user", "tfId", "nora@", "The email address is not valid.")]
        [InlineData("user", "tfPassword", "newhire1", "The password must have at least 6 characters, including an uppercase letter, a lowercase letter, a number and a symbol.")]
        [InlineData("user", "tfConfirmPassword", "Newhire#2", "The passwords do not match.")]
        [InlineData("supplier", "tfId", "pat.parts", "The email address is not valid.")]
        [InlineData("supplier", "tfPassword", "parts2024", "The password must have at least 6 characters, including an uppercase letter, a lowercase letter, a number and a symbol.")]
        [InlineData("supplier", "tfConfirmPassword", "Parts#2025", "The passwords do not match.")]
        public void UserAndSupplierDialogsRefuseABadField(string dialog, string field, string value, string error)
        {
            var isUser = dialog == "user";
            var phone = Start(SysAdmin);
            phone.Run(isUser ? "item rv_settings 9" : "item rv_settings 4");
            phone.Run("tap button_add");
            // The valid script fills every field first, so the one field overwritten next is the
            // only cause of the refusal.
            foreach (var command in isUser ? NewUser : NewSupplier)
                phone.Run(command);
            // User dialog ids carry a prefix, supplier dialog ids do not.
            var id = (isUser ? "frag_user_config_" : "") + field;
            phone.Run($"type {id} {value}");

            var screen = phone.Run(isUser ? "tap apcBTN_positive" : "tap btnPositive");

            // The dialog stays open and shows the expected error on the field.
            Assert.Contains(isUser ? "== dialog UserConfigDialog" : "== dialog SupplierConfigDialog", screen);
            Assert.Contains($"error \"{error}\"", screen);
            // Nothing was stored, which is why this theory runs without KeepingServerState.
            Assert.Null(Store.FindUserByEmail(isUser ? "nora.newhire@harbourcity.example" : "pat.parts@harbourcity.example"));
        }
    }
}
