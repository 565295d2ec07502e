/*
 * Drives the app on a phone from the fixture to check that appraisals can be found and opened:
 * text search with paging, make and family search, recent and pending tabs, a supplier's lists,
 * rego history, QuickGo by barcode scan or by reading a photo, and the refusals for bad input and
 * locked appraisals. The constructor renews the phone data, stores the valuer's sign-in and
 * records the soft lock ids that already exist. Dispose then removes every lock added since, so
 * appraisals opened here are not left locked for later tests. Every read or write of the store's
 * lists happens under Store.Sync, since the server works on the same data while the app calls it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Android.App;
using VehicleAppraisal.Device;
using VehicleAppraisal.Server;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>Finding and opening appraisals from the app's start, as a signed-in valuer or supplier.</summary>
    [Collection(nameof(PhoneFixture))]
    public class RetrieveTests : IDisposable
    {
        const string Valuer = "valerie.valuer@harbourcity.example";
        /// <summary>
        /// Appraisal that MistakesAndLocksAreRefused makes sure is soft-locked by another user; the
        /// lock row it adds carries rego CZS16C, the rego searched for there.
        /// </summary>
        const string LockedBySam = "5e1d0a00-0000-4000-8000-000000000003";

        readonly PhoneFixture _fixture;
        /// <summary>
        /// Ids of the soft locks present when this test instance was built; Dispose keeps these and
        /// removes the rest.
        /// </summary>
        readonly int[] _locksBefore;

        public RetrieveTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            // Phone data is renewed before the sign-in is stored; tests that need another user
            // call StoreSignIn again before StartApp.
            _fixture.NewPhoneData();
            _fixture.StoreSignIn(Valuer, "DEMO01");
            lock (Store.Sync)
            {
                // Taken under the store's lock because the server may change the same list while
                // it handles the app's calls.
                _locksBefore = SharedData.List(Store, "SoftLocks").Select(l => (int)l["Id"]).ToArray();
            }
        }

        /// <summary>
        /// Resolved from the fixture's server on each use, so the tests see the same store the app
        /// talks to.
        /// </summary>
        Store Store => _fixture.Server.Services.GetRequiredService<Store>();

        /// <summary>Opening an appraisal takes a soft lock; the ones these tests took are released for the next tests.</summary>
        public void Dispose()
        {
            lock (Store.Sync)
            {
                var locks = SharedData.List(Store, "SoftLocks");
                // ToList copies the matches first, because removing from the list while
                // enumerating it would throw. A lock whose id was in the snapshot stays, even if a
                // test changed its other fields.
                foreach (var taken in locks.Where(l => !_locksBefore.Contains((int)l["Id"])).ToList())
                    locks.Remove(taken);
            }
        }

        /// <summary>Search fields and drop-downs wait for a pause in typing; looks at the screen until it shows the text.</summary>
        static string WaitFor(Phone phone, string text, int seconds = 15)
        {
            var watch = Stopwatch.StartNew();
            string screen;
            // Polls every 300 ms. When time runs out it returns the last screen without failing,
            // so the caller's own assertion prints what was shown. With zero seconds the screen is
            // still read once before the loop ends.
            while (!(screen = phone.Run("screen")).Contains(text) && watch.Elapsed < TimeSpan.FromSeconds(seconds))
                Thread.Sleep(300);
            return screen;
        }

        /// <summary>Taps the toolbar's sub menu and the item with that text.</summary>
        static string Menu(Phone phone, string text)
        {
            var menu = phone.Run("tap btn_sub_menu");
            // Menu rows read as "[n] text", and n is captured: a "[2] Save" row gives 2, so popup
            // item 2 is tapped. The text is escaped so names holding regex characters still match
            // literally. If no row matches, the assertion fails and prints the menu.
            var item = Regex.Match(menu, @"\[(\d+)\] " + Regex.Escape(text));
            Assert.True(item.Success, menu);
            return phone.Run("item popup " + item.Groups[1].Value);
        }

        /// <summary>Asserts the screen shows the text, and prints the whole screen when it does not.</summary>
        static void Shows(string screen, string text) => Assert.True(screen.Contains(text), "not shown: " + text + "\n" + screen);

        /// <summary>
        /// CallerFilePath gives this source file's path, so the picture is looked for in the test
        /// code's folder whatever the working directory is.
        /// </summary>
        internal static string Plate(string file = "plate.png", [CallerFilePath] string source = "") => Path.Combine(Path.GetDirectoryName(source), file);

        [Fact]
        public void SearchListsMatchesAndTappingOneOpensIt()
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap Retrieve Appraisal");
            phone.Run("type txt_searchText/input_text_field XQ");

            var screen = phone.Run("tap button_search");
            Shows(screen, "\"AXQ10A\"");
            Shows(screen, "\"GXQ28G\"");

            // Row 1 is the second result, GXQ28G; opening it must also add a soft lock for that
            // rego under the signed-in valuer, which Dispose later removes.
            Shows(phone.Run("item rvSearchResult 1"), "/ PriceFragment");
            lock (Store.Sync)
            {
                Assert.Contains(SharedData.List(Store, "SoftLocks"), l => (string)l["RegoNumber"] == "GXQ28G" && (string)l["UserName"] == Valuer);
            }
        }

        /// <summary>
        /// Paging: DEMO04's valuer has 120 "PG" appraisals; the first page holds 99 (a full page), so
        /// showing its last row asks for the rows from 99 on, which are appended; that short page ends paging.
        /// </summary>
        [Fact]
        public void SearchPagesOnWhenTheLastRowOfAFullPageShows()
        {
            _fixture.StoreSignIn("paula.pager@pagingpoint.example", "DEMO04");
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap Retrieve Appraisal");
            phone.Run("type txt_searchText/input_text_field PG");

            var screen = phone.Run("tap button_search");
            // Each listed row starts with "[n] ", so 120 rows means both pages were loaded: 99
            // from the first and 21 from the second. Row 98 holding PG099 and row 119 holding
            // PG120 show the second page was appended in order.
            Assert.Equal(120, Regex.Matches(screen, @"\[\d+\] ").Count);
            Shows(screen, "[98] ");
            Shows(screen, "\"PG099\"");
            Shows(screen, "[119] ");
            Shows(screen, "\"PG120\"");
        }

        [Fact]
        public void MakeAndFamilySearchFromTheToolbarListsThatFamily()
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap New Appraisal");
            // The sub menu offering Search Appraisal is reached from the second tab of a new
            // appraisal.
            phone.Run("select tabs 1");

            var dialog = Menu(phone, "Search Appraisal");
            Shows(dialog, "== dialog SearchAppraisalDialog");
            Shows(dialog, "\"BYR13B\"");

            phone.Run("type tfMake Maz");
            WaitFor(phone, "[0] Mazda");
            // Picking suggestion 0 fills the family field and narrows the list to that make,
            // dropping the pending appraisal listed before.
            var screen = phone.Run("item popup 0");
            Shows(screen, "etInput  EditText  \"CX-5\"");
            Shows(screen, "\"GXQ28G\"");
            Assert.DoesNotContain("\"BYR13B\"", screen);

            // With a make typed that matches none, a year or family picked asks nothing.
            phone.Run("type tfMake zzz");
            phone.Run("type tfYear 20");
            Assert.DoesNotContain("app error", phone.Run("item popup 0"));
            phone.Run("type tfFamily CX");
            Assert.DoesNotContain("app error", phone.Run("item popup 0"));
        }

        [Fact]
        public void RecentAndPendingTabsListAndOpen()
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap Retrieve Appraisal");

            // Tab 1 lists recent appraisals and tab 2 pending ones; row 0 of the pending list is
            // the one opened.
            Shows(phone.Run("select tabs 1"), "\"AXQ10A\"");
            var pending = phone.Run("select tabs 2");
            Shows(pending, "\"BYR13B\"");
            Shows(phone.Run("item rvResultList 0"), "/ PriceFragment");
        }

        [Fact]
        public void SupplierSeesAllAndFollowingAndOpensOne()
        {
            _fixture.StoreSignIn("sue.supplier@harbourcity.example", "DEMO01");
            var (phone, screen) = _fixture.StartApp();

            // A supplier lands on the list of all appraisals; page 1 of the pager lists only the
            // followed ones.
            Shows(screen, "lblTextBold  AndroidTextView  \"CZS16C\"");
            var following = phone.Run("select pager 1");
            Shows(following, "lblTextBold  AndroidTextView  \"GXQ28G\"");
            Assert.DoesNotContain("\"CZS16C\"", following);
            Shows(phone.Run("item rvFollowingAppraisal 0"), "/ SupplierDetailsFragment");
        }

        [Fact]
        public void HistoryFromTheToolbarListsTheRegosAppraisals()
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap New Appraisal");
            phone.Run("select tabs 1");
            phone.Run("type vehicle_id_txt_registration_number AXQ10A");
            // Waiting for the rego suggestion gives the history menu a rego to look up.
            WaitFor(phone, "[0] AXQ10A");

            var screen = Menu(phone, "Appraisal History");
            Shows(screen, "== dialog AppraisalHistoryDialog");
            Shows(screen, "tvCustomerName  AndroidTextView  \"Olivia Nguyen\"");
            Shows(screen, "tvAppraisalCreation  AndroidTextView  \"2026 December 13\"");
        }

        /// <summary>A Westside valuer who has let the app use the camera opens QuickGo (text recognition is off there: the barcode scanner).</summary>
        Phone StartQuickGoScanner()
        {
            _fixture.StoreSignIn("wendy.valuer@westside.example", "DEMO02");
            // Permissions are granted before StartApp, so QuickGo opens its scanner without
            // asking.
            DeviceHost.GrantPermission(global::Android.Manifest.Permission.Camera);
            DeviceHost.GrantPermission(global::Android.Manifest.Permission.WriteExternalStorage);
            var (phone, _) = _fixture.StartApp();
            Shows(phone.Run("tap QuickGo"), "/ QuickGoFragment");
            return phone;
        }

        [Fact]
        public void QuickGoScansARegoAndOpensItsAppraisal()
        {
            var phone = StartQuickGoScanner();

            // A scanned rego with an appraisal opens that appraisal at its vehicle identification
            // step.
            var screen = phone.Run("scan XZS70E");
            Shows(screen, "/ VehicleIdentificationFragment");
            Shows(screen, "\"Lily\"");
        }

        [Fact]
        public void QuickGoOcrReadsThePlatePicksALineAndOpensItsAppraisal()
        {
            var (phone, _) = _fixture.StartApp();
            Shows(phone.Run("tap QuickGo"), "/ QuickGoOcrFragment");
            // The default valuer's company gets the photo-reading screen; its search button starts
            // the camera's image capture.
            Shows(phone.Run("tap btn_search"), "IMAGE_CAPTURE");

            phone.Run("photo " + Plate());
            // Reading the photo takes longer, so the wait is 30 seconds; the list is ready once
            // its second line shows, and its first line must be the rego.
            Shows(WaitFor(phone, "[1] NSW", 30), "[0] GXQ28G");
            Shows(phone.Run("item popup 0"), "etInput  EditText  \"GXQ28G\"");

            var screen = phone.Run("tap btn_search");
            Shows(screen, "/ VehicleIdentificationFragment");
            Shows(screen, "\"Ava\"");

            // A read matching several appraisals lists them on Retrieve under the read text.
            (phone, _) = _fixture.StartApp();
            // The camera was allowed before, so QuickGo opens it straight away.
            Shows(phone.Run("tap QuickGo"), "IMAGE_CAPTURE");
            phone.Run("photo " + Plate("plate-xq.png"));
            // A read that matches several appraisals is put into the input as is, here "XQ".
            Shows(WaitFor(phone, "etInput  EditText  \"XQ\"", 30), "etInput  EditText  \"XQ\"");
            screen = phone.Run("tap btn_search");
            Shows(screen, "input_text_field  EditText  \"XQ\"");
            Shows(screen, "\"AXQ10A\"");
            Shows(phone.Run("item rvSearchResult 1"), "\"Rego # GXQ28G\"");
        }

        [Fact]
        public void MistakesAndLocksAreRefused()
        {
            lock (Store.Sync)
            {
                var locks = SharedData.List(Store, "SoftLocks");
                // Added only when no such lock exists, so reruns do not stack duplicates. The row
                // takes the list's next id, which is not in _locksBefore, so Dispose removes it
                // after this test.
                if (!locks.Any(l => (string)l["VehicleAppraisalId"] == LockedBySam && (string)l["UserName"] == "sam.sales@harbourcity.example"))
                    locks.Add(new JsonObject { ["Id"] = SharedData.NextId(locks), ["UserName"] = "sam.sales@harbourcity.example", ["UserFullName"] = "Sam Sales",
                        ["VehicleAppraisalId"] = LockedBySam, ["ThirdPartyAppraisalId"] = 0, ["RegoNumber"] = "CZS16C", ["CreationTimestamp"] = DateTime.Now });
            }
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap Retrieve Appraisal");

            // An empty search is refused inline before anything is asked of the server.
            Shows(phone.Run("tap button_search"), "error \"Please enter search text.\"");
            phone.Run("type txt_searchText/input_text_field NOSUCHREGO");
            Shows(phone.Run("tap button_search"), "lbl_errorMsg  AndroidTextView  \"No results found.\"");
            phone.Run("type txt_searchText/input_text_field CZS16C");
            Shows(phone.Run("tap button_search"), "locked by Sam Sales");
            // Opened anyway, its Review offers Print but no Save over Sam's work.
            phone.Run("tap Yes");
            phone.Run("item stepView/rvSteps 7");
            var menu = phone.Run("tap btn_sub_menu");
            Assert.DoesNotContain("] Save", menu);
            Assert.Contains("[0] Print", menu);

            // A scanned rego without an appraisal says so and scans again.
            phone = StartQuickGoScanner();
            Shows(phone.Run("scan NOSUCH1"), "No appraisal was found for the scanned rego.");
            // After the not-found message the scanner stays open, so the next scan opens its
            // appraisal.
            Shows(phone.Run("scan XZS70E"), "/ VehicleIdentificationFragment");
        }
    }
}
