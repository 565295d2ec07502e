/*
 * Drives the phone app by text commands against the fixture's server to check the first steps of a
 * new appraisal: the customer page, the vehicle page with its searches and look-up dialogs, the
 * warranty and encumbrance pages, and the save. Each Phone.Run call returns a text dump of the
 * screen it leads to, so assertions look for fragment names, widget ids and quoted field values in
 * that dump. Searches answer after a pause, so checks that follow typing poll with WaitFor instead
 * of reading one dump. Tests that change server data, either in the Store under its lock or
 * through the company settings API as a system administrator, put it back in a finally block,
 * because the tests of the PhoneFixture collection share one fixture and its server.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using VehicleAppraisal.Device;
using VehicleAppraisal.Server;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>A new appraisal's customer and vehicle steps, driven as a person uses the phone.</summary>
    [Collection(nameof(PhoneFixture))]
    public class IdentificationTests
    {
        /// <summary>
        /// Shared by the test classes of the PhoneFixture collection, so server data changed by one
        /// test is still there for the next unless it is put back.
        /// </summary>
        readonly PhoneFixture _fixture;

        public IdentificationTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new instance for each test, so this runs before every test's steps;
            // it is also called in the middle of a test that starts over.
            _fixture.NewPhoneData();
        }

        /// <summary>Signs in and starts a new appraisal from the landing tile.</summary>
        Phone StartNewAppraisal(string email = "valerie.valuer@harbourcity.example", string dealerId = "DEMO01")
        {
            // Only the phone from the tuple is used.
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, email, dealerId);
            // The dump names the shown fragment after "/ ", so the test stops here if the tile
            // does not open the identification page.
            Assert.Contains("/ VehicleIdentificationFragment", phone.Run("tap New Appraisal"));
            return phone;
        }

        /// <summary>Fills the required customer fields and moves to the vehicle page.</summary>
        static void FillCustomerAndOpenVehicle(Phone phone)
        {
            // Given name, surname and phone number are filled; the move to tab 1 is then checked
            // by finding the rego field in the dump it returns.
            phone.Run("type txtGivenName Jane");
            phone.Run("type txtSurname Citizen");
            phone.Run("type txtPhoneNumber 0400111222");
            Assert.Contains("vehicle_id_txt_registration_number", phone.Run("select tabs 1"));
        }

        /// <summary>
        /// Looks at the screen until it shows the text: search fields wait for a pause in typing
        /// before they ask the server, as a person waits before reading the list.
        /// </summary>
        static string WaitFor(Phone phone, string text, int seconds = 15)
        {
            var watch = Stopwatch.StartNew();
            string screen;
            // The screen is read again on each pass before the time is checked, and the loop
            // sleeps 300 ms between reads, so the default 15 seconds allows about 50 reads.
            while (!(screen = phone.Run("screen")).Contains(text) && watch.Elapsed < TimeSpan.FromSeconds(seconds))
                Thread.Sleep(300);
            // On time-out the last dump is still returned, not an error, so the caller's
            // Assert.Contains fails and shows what was on screen.
            return screen;
        }

        /// <summary>Types into a drop-down field and picks the first match once the list shows.</summary>
        static string Pick(Phone phone, string field, string text)
        {
            // Only a prefix is typed and row 0 is taken, so the prefix has to put the wanted entry
            // first in the list.
            phone.Run("type " + field + " " + text);
            Assert.Contains("== popup", WaitFor(phone, "== popup"));
            return phone.Run("item popup 0");
        }

        /// <summary>Changes company settings as the dealer's system administrator does.</summary>
        void SaveSettings(string route, string json)
        {
            // Every request goes through the fixture's server address as a proxy, so the example
            // host in the URLs below is answered by the test server.
            using var http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(_fixture.ServerUrl), UseProxy = true });
            // The header picks the dealer whose token and settings are used; this helper always
            // changes DEMO01's settings.
            http.DefaultRequestHeaders.Add("DealerID", "DEMO01");
            // A password grant signs in the system administrator with the fixture's shared
            // password; .Result blocks, as this helper and its callers are synchronous.
            var token = (string)JObject.Parse(http.PostAsync("http://appraisal.example/DealerAppraisal/token",
                new StringContent("grant_type=password&username=sid.sysadmin@harbourcity.example&password=" + PhoneFixture.Password)).Result.Content.ReadAsStringAsync().Result)["access_token"];
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // A failed save throws here, so a test never goes on under settings it did not get.
            http.PostAsync("http://appraisal.example/DealerAppraisal/api/CompanySettings/" + route, new StringContent(json, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        /// <summary>A customer typed in by hand, and a vehicle entered by hand (no owner to replace them).</summary>
        static void FillNewCustomerAndManualVehicle(Phone phone)
        {
            // The rego NEW001 is typed but no list row is picked for it, so nothing loads a stored
            // vehicle or its owner over these typed fields.
            phone.Run("type txtGivenName Nora");
            phone.Run("type txtSurname Newcombe");
            phone.Run("type txtPhoneNumber 0400999888");
            phone.Run("select tabs 1");
            phone.Run("type vehicle_id_txt_registration_number NEW001");
            // Make, vehicle type and body style are drop-downs, so each gets a prefix and its
            // first matching row through Pick.
            Pick(phone, "vehicle_id_txt_make", "Hold");
            phone.Run("type vehicle_id_txt_description 2015 Holden Commodore VF Evoke");
            phone.Run("type vehicle_id_txt_mileage 120000");
            Pick(phone, "vehicle_id_txt_vehicle_type", "Pass");
            Pick(phone, "vehicle_id_txt_body_style", "Sed");
        }

        static void PickRego(Phone phone, string rego)
        {
            // The same steps as Pick, for the rego field; the dump from choosing the row is
            // dropped, and callers then wait for a value the vehicle load brings in.
            phone.Run("type vehicle_id_txt_registration_number " + rego);
            Assert.Contains("== popup", WaitFor(phone, "== popup"));
            phone.Run("item popup 0");
        }

        [Fact]
        public void RegoSearchFillsTheVehiclePage()
        {
            var phone = StartNewAppraisal();
            // Nothing typed yet: back leaves without asking to discard.
            Assert.Contains("/ LandingFragment", phone.Run("back"));
            // The tile is tapped again to start over after the back step above.
            phone.Run("tap New Appraisal");
            FillCustomerAndOpenVehicle(phone);
            // Only the dealer's own vehicles are listed (DEMO04 has PG012, PG112 and PG120).
            phone.Run("type vehicle_id_txt_registration_number 12");
            // Typing "12" would also match the other dealer's PG012, so its absence from the list
            // shows the search keeps to the signed-in dealer.
            Assert.DoesNotContain("PG012", WaitFor(phone, "== popup"));

            PickRego(phone, "ABC123");

            // The vehicle's details arrive after the pick, so the test waits for the VIN before
            // reading the other fields.
            var screen = WaitFor(phone, "\"JTNK4RBE303012345\"");
            Assert.Contains("et_input  EditText  \"JTNK4RBE303012345\"", screen);
            Assert.Contains("\"2019 Toyota Corolla SX ZWE211R Auto MY19\"", screen);
            // The date is shown as month and year; the next pick checks that it is not kept for a
            // vehicle without one.
            Assert.Contains("etInput  EditText  \"07/2019\"", screen);
            // Another vehicle picked shows its own dates: AXQ10A has none.
            PickRego(phone, "AXQ10A");
            Assert.DoesNotContain("\"07/2019\"", WaitFor(phone, "\"2012 Toyota Corolla Ascent Sport Hatchback\""));

            // A vehicle whose third-party owner id is 0 loads its owner by its own id.
            var store = _fixture.Server.Services.GetRequiredService<Store>();
            // Edits the seeded vehicle in the server's Store directly, under the same Sync lock
            // the request handlers take.
            void SetThirdPartyOwner(int id)
            {
                lock (store.Sync)
                    SharedData.List(store, "Vehicles").First(v => (string)v["RegoNumber"] == "ABC123")["ThirdPartyOwnerCustomerId"] = id;
            }
            // 5001 is the seeded value put back in finally, so later tests in the collection see
            // the usual owner.
            SetThirdPartyOwner(0);
            try
            {
                phone = StartNewAppraisal();
                // The customer page is left empty: the move to the vehicle tab is allowed, and the
                // owner loaded by the pick fills the customer page.
                phone.Run("select tabs 1");
                PickRego(phone, "ABC123");
                WaitFor(phone, "\"JTNK4RBE303012345\"");
                // The owner's given name on tab 0 shows the owner was found while the third-party
                // id was 0.
                Assert.Contains("input_text_field  EditText  \"Liam\"", phone.Run("select tabs 0"));
            }
            finally
            {
                SetThirdPartyOwner(5001);
            }
        }

        [Fact]
        public void RedbookMakeAsksForItsYears()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);
            // The year field starts disabled and opens only once a make has been chosen.
            Assert.Contains("== dialog RedBookFormDialog", phone.Run("tap vehicle_id_btn_redbook"));
            Assert.Contains("tfYear  AutoCompleteTextField (disabled)", phone.Run("screen"));

            phone.Run("type tfMake Toy");
            Assert.Contains("[0] Toyota", WaitFor(phone, "[0] Toyota"));
            phone.Run("item popup 0");

            // The years of make 11 came back, so the year field opens.
            Assert.Contains("tfYear  AutoCompleteTextField\n", WaitFor(phone, "tfYear  AutoCompleteTextField\n").Replace("\r", ""));
        }

        [Fact]
        public void CustomerSearchPicksAnExistingCustomer()
        {
            var phone = StartNewAppraisal();
            phone.Run("type txtGivenName Liam");
            Assert.Contains("== dialog SearchCustomerFormDialog", phone.Run("tap txtGivenName/iv_button_right_text_field"));

            // The search with the typed given name opens the grid of matching customers.
            var grid = phone.Run("tap btn_positive");
            Assert.Contains("== dialog SearchCustomerGridDialog", grid);
            var lines = grid.Replace("\r", "").Split('\n');
            // A row spans several dump lines: its index is read from the nearest line above the
            // name that starts with "[", so "[2] ..." gives item 2.
            var walker = Array.FindIndex(lines, l => l.Contains("\"Liam Walker\""));
            var item = lines[Array.FindLastIndex(lines, walker, l => l.TrimStart().StartsWith("["))].Trim();
            phone.Run("item rvCustomer " + item.Substring(1, item.IndexOf(']') - 1));
            // Confirming the grid copies the chosen customer's surname, email and address into the
            // page.
            var screen = phone.Run("tap btn_positive");

            Assert.Contains("\"Walker\"", screen);
            Assert.Contains("\"liam.walker@example.com\"", screen);
            Assert.Contains("\"12 Harbour Street, Pyrmont, NSW, 2009, Australia\"", screen);
            // The stored number, "0412 345 678", moves on; letters in it are refused.
            Assert.Contains("lblBodyStyle", phone.Run("tap btnNext"));
            // A vehicle's owner then replaces the customer with only its own organisation and address.
            PickRego(phone, "XYZ");
            // After the first pick the earlier customer's street is gone from tab 0; the second
            // pick's owner then replaces the first owner's organisation.
            Assert.DoesNotContain("12 Harbour Street", phone.Run("select tabs 0"));
            phone.Run("select tabs 1");
            PickRego(phone, "ABC");
            Assert.DoesNotContain("Coastal Plumbing", phone.Run("select tabs 0"));
            // A letter in the number must block the same move the stored number passed.
            phone.Run("type txtPhoneNumber 04x22");
            Assert.Contains("error \"The phone number is not valid.\"", phone.Run("tap btnNext"));
        }

        [Fact]
        public void SalespersonSavesTheNewAppraisal()
        {
            // XYZ789's owner is an organisation: it and its contact person are updated on the save.
            var phone = StartNewAppraisal("sally.salesonly@harbourcity.example");
            FillCustomerAndOpenVehicle(phone);
            PickRego(phone, "XYZ789");
            // Waits for the vehicle's VIN so the vehicle and its owner are loaded before leaving
            // the page.
            WaitFor(phone, "\"MNAUMFF50JW765432\"");
            // Tabs 2 and 3 are visited in order before the encumbrance answer No is chosen.
            phone.Run("select tabs 2");
            phone.Run("select tabs 3");
            phone.Run("tap rbNo");

            // The salesperson is required before saving.
            Assert.Contains("tvInput  EditText  \"Sally Salesonly\"", phone.Run("select tabs 3"));

            // Row 0 of the salesperson picker is chosen before saving.
            phone.Run("tap ddSalesperson/tvInput");
            phone.Run("item popup 0");
            phone.Run("tap btnNext");
            // The save is a server round trip, so the message is waited for.
            var screen = WaitFor(phone, "The appraisal has been created.");

            Assert.Contains("The appraisal has been created.", screen);
            Assert.Contains("/ LandingFragment", phone.Run("tap OK"));
            phone.Run("tap Retrieve Appraisal");
            // The retrieve page lists the saved rego on its tab 1, from which the appraisal is
            // reopened.
            Assert.Contains("\"XYZ789\"", phone.Run("select tabs 1"));
            // Reopened, its encumbrance page has the saved answer checked.
            phone.Run("item recyclerViewResult 0");
            Assert.Contains("rbNo  RadioButton  \"No\" [x]", phone.Run("select tabs 3"));
            var customer = phone.Run("select tabs 0");
            // The organisation and its contact's given name are read back from the reopened
            // appraisal, so they were saved with it.
            Assert.Contains("\"Coastal Plumbing Pty Ltd\"", customer);
            Assert.Contains("\"Noah\"", customer);
        }

        [Fact]
        public void EncumbranceNeedsASalespersonFromThePicker()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);
            PickRego(phone, "ABC123");
            WaitFor(phone, "\"JTNK4RBE303012345\"");
            phone.Run("select tabs 2");
            // The step bar's jump past the encumbrance page is refused too.
            Assert.Contains("/ VehicleIdentificationFragment", phone.Run("item step_view/rvSteps 7"));
            var page = phone.Run("select tabs 3");
            Assert.Contains("error \"Salesperson is required.\"", page);
            Assert.Contains("TextView_Name  TextView  \"Sam Sales\"", page);
            // The list of names is not empty, so the error comes from no name having been picked.
            Assert.DoesNotContain("No appraisers found.", page);

            // Next is refused for the same reason.
            Assert.Contains("error \"Salesperson is required.\"", phone.Run("tap btnNext"));

            // The wanted name is row 1 of the picker, so the test picks index 1.
            var picker = phone.Run("tap ddSalesperson/tvInput");
            Assert.Contains("[1] Sam Sales", picker);
            Assert.Contains("tvInput  EditText  \"Sam Sales\"", phone.Run("item popup 1"));
            phone.Run("select tabs 2");
            // With the salesperson set, the same jump now reaches the review page.
            Assert.Contains("/ ReviewFragment", phone.Run("item step_view/rvSteps 7"));
        }

        [Fact]
        public void ShortVinIsRefused()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);

            // Nine characters are typed; typing into another field ends the VIN entry and shows
            // the length error.
            phone.Run("type vehicle_id_txt_vin JTNK4RBE3");
            var screen = phone.Run("type vehicle_id_txt_description Test");

            Assert.Contains("The VIN must be 17 characters.", screen);
        }

        // ---- Job 1: the vehicle by VIN (typed and scanned), by plate and by hand ----

        [Fact]
        public void TypedVinIsPickedFromTheList()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);

            // The full VIN is still picked from the list, and the picked vehicle's rego then fills
            // its field.
            Pick(phone, "vehicle_id_txt_vin", "MNAUMFF50JW765432");

            var screen = WaitFor(phone, "\"XYZ789\"");
            Assert.Contains("et_input  EditText  \"XYZ789\"", screen);
            Assert.Contains("\"2018 Ford Ranger XLT PX MkIII Auto 4x4 Double Cab\"", screen);
        }

        [Fact]
        public void ScannedVinIsLookedUp()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);

            // The scan command feeds a VIN to the barcode button's reader; the list row shows rego
            // and VIN joined by " - ".
            phone.Run("tap vehicle_id_btn_barcode");
            phone.Run("scan JTNK4RBE303012345");
            Assert.Contains("[0] ABC123 - JTNK4RBE303012345", WaitFor(phone, "== popup"));
            phone.Run("item popup 0");

            Assert.Contains("\"2019 Toyota Corolla SX ZWE211R Auto MY19\"", WaitFor(phone, "Corolla SX"));
        }

        [Fact]
        public void PlateIsLookedUpInRedbookDirect()
        {
            // Westside (DEMO02) has the RedBook direct rego look-up switched on.
            var phone = StartNewAppraisal("wendy.valuer@westside.example", "DEMO02");
            FillCustomerAndOpenVehicle(phone);
            // The rego is typed before the search dialog opens, and the state is typed inside the
            // dialog.
            phone.Run("type vehicle_id_txt_registration_number ABC123");
            // Two vehicles carry ABC123 in Victoria: they are listed to pick from.
            phone.Run("tap vehicle_id_btn_rego_search");
            phone.Run("type autocomplete_state VIC");
            // VIC gives more than one vehicle, so a grid dialog opens; it is closed without a
            // pick.
            Assert.Contains("== dialog RedBookDirectGridDialog", phone.Run("tap btn_positive"));
            phone.Run("tap iv_close");

            var dialog = phone.Run("tap vehicle_id_btn_rego_search");
            // On the second open the radio button is checked and disabled, so the direct search is
            // the only kind offered.
            Assert.Contains("rd_btn_redbook  RadioButton  \"Redbook\" [x] (disabled)", dialog);
            phone.Run("type autocomplete_state NSW");
            // NSW gives one vehicle, which fills the page with no dialog left open.
            var screen = phone.Run("tap btn_positive");

            Assert.DoesNotContain("== dialog", screen);
            Assert.Contains("et_input  EditText  \"JTNK4RBE303012345\"", screen);
            Assert.Contains("\"2019 Toyota Corolla SX ZWE211R Auto MY19\"", screen);

            // A vehicle picked from the list brings its own VIN, not the first hit's.
            _fixture.NewPhoneData();
            phone = StartNewAppraisal("wendy.valuer@westside.example", "DEMO02");
            FillCustomerAndOpenVehicle(phone);
            phone.Run("type vehicle_id_txt_registration_number ABC123");
            phone.Run("tap vehicle_id_btn_rego_search");
            phone.Run("type autocomplete_state VIC");
            phone.Run("tap btn_positive");
            // Row 1 is the second VIC vehicle; its own VIN must reach the VIN field.
            phone.Run("item rv_red_book 1");
            Assert.Contains("et_input  EditText  \"MR0FA3CD100123456\"", phone.Run("tap btn_ok"));
        }

        [Fact]
        public void VehicleEnteredByHandMovesOnToTheWarranty()
        {
            var phone = StartNewAppraisal();
            FillNewCustomerAndManualVehicle(phone);

            // The vehicle page's Next goes to the warranty page, whose list is empty for this
            // vehicle.
            Assert.Contains("lblEmpty  AndroidTextView  \"No warranties.\"", phone.Run("tap vehicle_id_btn_next"));
        }

        // ---- Job 2: Redbook, Glass's Guide and VinLink fill the vehicle page ----

        [Fact]
        public void RedbookFormGridAndPickFillTheVehiclePage()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);
            phone.Run("tap vehicle_id_btn_redbook");
            // Make, year and family are chosen in that order, each by prefix and its first list
            // row.
            Pick(phone, "tfMake", "Toy");
            Pick(phone, "tfYear", "2019");
            Pick(phone, "tfFamily", "Cor");

            var grid = phone.Run("tap btnDialogPositive");
            Assert.Contains("== dialog RedBookGridDialog", grid);
            Assert.Contains("\"2019 Toyota Corolla Ascent Sport ZWE211R Auto MY19\"", grid);
            // Row 1 of the grid is chosen, so the page shows its description, not row 0's, with
            // its make and body style.
            phone.Run("item rv_redbook 1");
            var screen = phone.Run("tap btn_positive");

            Assert.Contains("input_text_field  EditText  \"2019 Toyota Corolla SX ZWE211R Auto MY19\"", screen);
            Assert.Contains("et_txt_input  EditText  \"Toyota\"", screen);
            Assert.Contains("et_txt_input  EditText  \"Hatchback\"", screen);
        }

        [Fact]
        public void GlassGuidePickFillsTheVehiclePage()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);
            phone.Run("tap vehicle_id_btn_glass");
            Pick(phone, "glassguide_make_field", "Toy");
            Pick(phone, "glassguide_year_field", "2020");
            Pick(phone, "glassguide_family_field", "HIL");

            Assert.Contains("== dialog GlassGuideGridDialog", phone.Run("tap button_positive"));
            phone.Run("item rv_glass_guide 1");
            var screen = phone.Run("tap btn_positive");

            Assert.Contains("\"HILUX SR (4x4) GUN126R DUAL CAB UTILITY 2.8DT 6A\"", screen);
            Assert.Contains("et_txt_input  EditText  \"Toyota\"", screen);
            Assert.Contains("et_txt_input  EditText  \"Utility\"", screen);
            Assert.Contains("et_txt_input  EditText  \"Light Commercial\"", screen);
            // A regular expression is used because the dump puts the field, its layout and its
            // input on separate indented lines; the capacity must come from the picked row.
            Assert.Matches("vehicle_id_txt_engine_capacity  AndroidTextField\\s+layout_text_field  View\\s+input_text_field  EditText  \"2755\"", screen);
        }

        [Fact]
        public void VinLinkDecodesTheVinOnceSwitchedOn()
        {
            // Setting 7 is switched on for this test only; finally switches it off again for the
            // tests after it.
            SaveSettings("SaveAllExternalLookup", "[{\"Id\":7,\"SettingValue\":true}]");
            try
            {
                var phone = StartNewAppraisal();
                FillCustomerAndOpenVehicle(phone);
                phone.Run("tap vehicle_id_btn_vinlink");
                Pick(phone, "tfMake", "Toy");
                phone.Run("type txtVin MR0FA3CD100123456");
                // Confirming the dialog fills description, VIN, make, transmission and body type
                // from one decoded answer.
                var screen = phone.Run("tap btnPositive");

                Assert.Contains("\"Toyota Hilux GUN126 Double Cab 2.8DT\"", screen);
                Assert.Contains("et_input  EditText  \"MR0FA3CD100123456\"", screen);
                Assert.Contains("et_txt_input  EditText  \"Toyota\"", screen);
                Assert.Contains("input_text_field  EditText  \"Automatic\"", screen);
                Assert.Contains("et_txt_input  EditText  \"Utility\"", screen);
            }
            finally
            {
                SaveSettings("SaveAllExternalLookup", "[{\"Id\":7,\"SettingValue\":false}]");
            }
        }

        // ---- Job 3: warranty ----

        [Fact]
        public void WarrantyIsAddedOnceItsFieldsAreGiven()
        {
            var phone = StartNewAppraisal();
            FillCustomerAndOpenVehicle(phone);
            PickRego(phone, "ABC123");
            WaitFor(phone, "\"JTNK4RBE303012345\"");
            phone.Run("select tabs 2");
            phone.Run("tap ivAddItem");
            // With no code given, adding is refused with the required-field error.
            Assert.Contains("error \"Warranty code is required.\"", phone.Run("tap btn_positive"));

            Pick(phone, "atxt_warranty_code_value", "TFW");
            // The kilometres are typed plain and listed with a thousands separator.
            phone.Run("type txt_expiry_km_value 100000");
            phone.Run("tap dtxt_warranty_expiry_date");
            // The date picker takes an ISO date, and OK closes it.
            phone.Run("type DatePicker 2027-06-30");
            phone.Run("tap OK");
            var screen = phone.Run("tap btn_positive");

            Assert.Contains("tvWarrantyCode  AndroidTextView  \"TFW\"", screen);
            Assert.Contains("tvExpiryKm  AndroidTextView  \"100,000\"", screen);
            // A refused edit that is then closed leaves the warranty as it was.
            phone.Run("item rvWarrantyList 0");
            phone.Run("type txt_expiry_km_value 77777");
            phone.Run("type txt_description_value ");
            Assert.Contains("error \"Description is required.\"", phone.Run("tap btn_positive"));
            phone.Run("tap btn_close");
            phone.Run("select tabs 1");
            // Leaving tab 2 and opening it again shows the list as it was kept, not as it was last
            // typed.
            Assert.Contains("tvExpiryKm  AndroidTextView  \"100,000\"", phone.Run("select tabs 2"));
            // With a valid warranty listed, Next moves on to the encumbrance page.
            Assert.Contains("rgEncumbrance  RadioGroup", phone.Run("tap btnNext"));
        }

        /// <summary>Opens a seeded appraisal by its rego and taps Service History on its Price page.</summary>
        string OpenServiceHistory(string rego)
        {
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, "valerie.valuer@harbourcity.example");
            phone.Run("tap Retrieve Appraisal");
            // The search is by registration, and the search tap lands on the found appraisal's
            // price page.
            phone.Run("check RadioButtonRegistration on");
            phone.Run("type txt_searchText/input_text_field " + rego);
            Assert.Contains("/ PriceFragment", phone.Run("tap button_search"));
            return phone.Run("tap btnServiceHistory");
        }

        [Fact]
        public void ServiceHistoryListsTheVehiclesJobsWithTheirDetails()
        {
            var dialog = OpenServiceHistory("EYR22E");

            Assert.Contains("== dialog ServiceHistoryDialog", dialog);
            // The date is written in the machine's short date format, as the dialog shows it; line
            // ends are made \n so the block matches on any platform.
            Assert.Contains("    tvDate  AndroidTextView  \"" + new DateTime(2020, 4, 6).ToShortDateString() + "\"\n"
                + "    tvNumber  AndroidTextView  \"39015\"\n    tvDescription  AndroidTextView  \"Clutch kit replaced\"\n"
                + "    tvOdometer  AndroidTextView  \"91,880\"\n    tvTotalAmount  AndroidTextView  \"1,385.50\"", dialog.Replace("\r\n", "\n"));
        }

        [Fact]
        public void ServiceHistoryWithNoJobsShowsTheEmptyRow()
        {
            // A vehicle with no jobs shows the empty message instead of rows.
            Assert.Contains("lblMessage  AndroidTextView  \"No records found.\"", OpenServiceHistory("AXQ10A"));
        }

        // ---- Job 4: a new customer and organisation with an address; the permission ----

        [Fact]
        public void NewCustomerWithOrganisationAndAddressIsCreated()
        {
            var phone = StartNewAppraisal("sally.salesonly@harbourcity.example");
            // The organisation is typed first; the address dialog joins its fields into one line,
            // shown once it is confirmed.
            phone.Run("type txtOrganisationName Newcombe Logistics");
            Assert.Contains("== dialog StreetAddressDialog", phone.Run("tap txtAddress"));
            phone.Run("type txtStreetNumber 5");
            phone.Run("type txtStreetLine1 Quay Street");
            phone.Run("type txtCity Sydney");
            phone.Run("type txtZIP 2000");
            Pick(phone, "txtState", "NSW");
            Assert.Contains("\"5 Quay Street, Sydney, NSW, 2000, Australia\"", phone.Run("tap btn_positive"));
            FillNewCustomerAndManualVehicle(phone);
            phone.Run("select tabs 2");
            phone.Run("select tabs 3");
            phone.Run("tap rbNo");
            // This save must create both the organisation and the person.
            phone.Run("tap btnNext");

            Assert.Contains("The appraisal has been created.", WaitFor(phone, "The appraisal has been created."));
            var store = _fixture.Server.Services.GetRequiredService<Store>();
            // The Store is read under its lock, and each customer is turned into JSON text to look
            // for substrings.
            lock (store.Sync)
            {
                var customers = SharedData.List(store, "Customers").Select(c => c.ToJsonString()).ToList();
                Assert.Contains(customers, c => c.Contains("Newcombe Logistics"));
                // The given name and the street are looked for in the same record, so the address
                // was saved with the person.
                Assert.Contains(customers, c => c.Contains("Nora") && c.Contains("Quay Street"));
            }
        }

        [Fact]
        public void CustomerCreationForbiddenBySettingHolds()
        {
            // Setting 12 off must stop the save from creating a customer; finally turns it back
            // on.
            SaveSettings("SaveGeneralSettings", "[{\"CompanySettingId\":12,\"SettingValue\":false}]");
            try
            {
                var phone = StartNewAppraisal("sally.salesonly@harbourcity.example");
                FillNewCustomerAndManualVehicle(phone);
                phone.Run("select tabs 2");
                phone.Run("select tabs 3");
                phone.Run("tap rbNo");
                phone.Run("tap btnNext");

                // An alert shows instead of the created message, and the customer field is still
                // on screen.
                var screen = WaitFor(phone, "== dialog AppAlertDialog");
                Assert.Contains("txtGivenName", screen);
                Assert.DoesNotContain("The appraisal has been created.", screen);
            }
            finally
            {
                SaveSettings("SaveGeneralSettings", "[{\"CompanySettingId\":12,\"SettingValue\":true}]");
            }
        }

        // ---- Job 5: the PPSR (car history) check ----

        [Fact]
        public void CarHistoryReportOpensForTheVin()
        {
            // Westside (DEMO02) has PPSR integration on.
            var phone = StartNewAppraisal("wendy.valuer@westside.example", "DEMO02");
            FillCustomerAndOpenVehicle(phone);
            // Harbour City's vehicle is not in Westside's list: its VIN is typed in full.
            phone.Run("type vehicle_id_txt_vin MNAUMFF50JW765432");
            phone.Run("select tabs 2");
            phone.Run("select tabs 3");
            // The encumbrance page's sub-menu offers the report as its first row.
            Assert.Contains("[0] Car History Report", phone.Run("tap btn_sub_menu"));

            // Either dump is accepted, since whether a report is kept depends on earlier checks of
            // this VIN against the shared server.
            var screen = phone.Run("item popup 0");
            // A report kept from an earlier check of this VIN is offered first: open it.
            if (screen.Contains("== dialog AppAlertDialog"))
                screen = phone.Run("tap Yes");

            Assert.Contains("/ PdfFragment", screen);
            // The PDF page names the report by the VIN.
            Assert.Contains("CarHistory_MNAUMFF50JW765432", screen);
            // Back from the report returns to the encumbrance page it was opened from.
            Assert.Contains("ddSalesperson", phone.Run("back"));
            // And to the warranty page, with the kept report or a new one.
            phone.Run("select tabs 2");
            // Both answers, reopening the kept report or asking for a new one, must open the PDF
            // page, and back must return to the warranty page each time.
            foreach (var answer in new[] { "Yes", "No" })
            {
                phone.Run("tap btn_sub_menu");
                phone.Run("item popup 0");
                Assert.Contains("/ PdfFragment", phone.Run("tap " + answer));
                Assert.Contains("\"No warranties.\"", phone.Run("back"));
            }
        }
    }
}
