using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using VehicleAppraisal.Device;
using VehicleAppraisal.Server;
using VehicleAppraisal.Share;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>Insights, report schedules and the car-history report, driven as a manager uses the phone.</summary>
    [Collection(nameof(PhoneFixture))]
    public class InsightsTests
    {
        /// <summary>
        /// Used for every sign-in here, and later compared with the sent report's Email and the
        /// edited schedule's Valuer.
        /// </summary>
        const string Manager = "mark.manager@harbourcity.example";

        readonly PhoneFixture _fixture;

        public InsightsTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new instance for each test, so this reset happens before every test,
            // not once per class.
            _fixture.NewPhoneData();
        }

        /// <summary>
        /// Resolved from the running server's container on each use, so assertions read the same
        /// Store the app's requests were answered from.
        /// </summary>
        Store Store => _fixture.Server.Services.GetRequiredService<Store>();

        /// <summary>Signs in and opens the insights for 15 Nov to 14 Dec 2026 (custom dates).</summary>
        Phone OpenInsights()
        {
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, Manager);
            // Run returns the screen text after the command, so this asserts that tapping Insights
            // opened that fragment.
            Assert.Contains("/ InsightsFragment", phone.Run("tap Insights"));
            phone.Run("tap btnCustomDate");
            PickDate(phone, "dateStartPicker", "2026-11-15");
            PickDate(phone, "dateEndPicker", "2026-12-14");
            return phone;
        }

        /// <summary>
        /// Returns the screen after OK so a caller can look for a validation message.
        /// </summary>
        static string PickDate(Phone phone, string field, string date)
        {
            phone.Run("tap " + field);
            phone.Run("type DatePicker " + date);
            return phone.Run("tap OK");
        }

        [Fact]
        public void InsightsAreCountedFilteredSentAndOpenAnAppraisal()
        {
            var phone = OpenInsights();
            var screen = phone.Run("screen");
            // Location 1 in those dates: two valued (with an offer) and one pending.
            Assert.Contains("Status- Won: 0%; Lost: 0%; Pending: 33%; Valued: 67%", screen);
            Assert.Contains("lblStatus  AndroidTextView  \"Pending\"", screen);
            // Ticking 102 in the location dialog adds its pending BYR13B; unticked again after.
            phone.Run("tap ddLocation");
            // Option index 1 is the second location in the dialog, which the comment above calls
            // 102.
            phone.Run("tap rv_option/1/ImageButton_Check");
            Assert.Contains("lblRego  AndroidTextView  \"BYR13B\"", phone.Run("tap btn_ok"));
            phone.Run("tap ddLocation");
            phone.Run("tap rv_option/1/ImageButton_Check");
            // Unticking restores the single-location filter, so the later checks again cover only
            // the three appraisals above.
            phone.Run("tap btn_ok");
            // A tick closed with X is not applied.
            phone.Run("tap ddLocation");
            phone.Run("tap rv_option/1/ImageButton_Check");
            phone.Run("tap iv_close");

            phone.Run("tap ddSalesperson/tvInput");
            // Popup item 1 picks Sally Salesonly, who has nothing in these dates, so every status
            // shows 0%.
            screen = phone.Run("item popup 1");
            Assert.Contains("Sally Salesonly", screen);
            Assert.Contains("Status- Won: 0%; Lost: 0%; Pending: 0%; Valued: 0%", screen);
            phone.Run("tap ddSalesperson/tvInput");
            // Had the tick closed with X been applied, 102's BYR13B would be listed again here.
            Assert.DoesNotContain("\"BYR13B\"", phone.Run("item popup 0"));

            // Tapping the pending chart turns Pending off, so no Pending rows remain and the
            // filter summary lists only the other statuses.
            screen = phone.Run("tap pendingChart/StateChangeableDoughnutChartView");
            Assert.DoesNotContain("lblStatus  AndroidTextView  \"Pending\"", screen);
            Assert.Contains("Custom Date; 101 - Harbour City Main Showroom; Won; Valued; Lost; ", screen);

            Assert.Contains("The insights report has been sent.", phone.Run("tap btnEmail"));
            phone.Run("tap OK");
            // A long press on a row asks the dialler to call its customer.
            Assert.Contains("android.intent.action.DIAL tel:0410 100 200", phone.Run("longpress rvFilteredData/0"));
            // Tapping the first row opens its appraisal, which leaves the soft lock checked below.
            Assert.Contains("/ PriceFragment", phone.Run("item rvFilteredData 0"));
            lock (Store.Sync)
            {
                var sent = SharedData.List(Store, "SentInsightReports").Last();
                Assert.Equal(Manager, (string)sent["Email"]);
                Assert.Equal(3, (int)sent["InsightCount"]);
                var locks = SharedData.List(Store, "SoftLocks");
                var held = locks.FirstOrDefault(l => (string)l["VehicleAppraisalId"] == "5e1d0a00-0000-4000-8000-000000000001");
                Assert.NotNull(held);
                // The lock is removed so later tests that open this appraisal do not find it
                // already held.
                locks.Remove(held);
            }
        }

        [Fact]
        public void SchedulesAreListedCreatedAndEdited()
        {
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, Manager);
            phone.Run("tap button_bars");
            var screen = phone.Run("tap Report Schedule");
            Assert.Contains("lblScheduleType  AndroidTextView  \"Weekly\"", screen);
            int before;
            JsonNode weekly;
            lock (Store.Sync)
            {
                before = SharedData.List(Store, "ReportSchedules").Count;
                // DeepClone takes a snapshot, so the later DeepEquals compares against the values
                // before Add, not the live node.
                weekly = SharedData.List(Store, "ReportSchedules").Single(s => (int)s["Id"] == 2).DeepClone();
            }

            // Add after viewing a schedule still opens a new one.
            Assert.Contains("tvInput  EditText  \"Valerie Valuer\"", phone.Run("item rvReportSchedule 1"));
            phone.Run("back");
            phone.Run("tap btnAdd");
            phone.Run("tap btnMonth");
            phone.Run("tap dropDownDay/tvInput");
            // Popup index 14 is the fifteenth day, which the DaysOfMonth check of 15 confirms.
            phone.Run("item popup 14");
            screen = phone.Run("tap btnOK");

            Assert.Contains("/ ReportScheduleFragment", screen);
            Assert.Contains("lblScheduleType  AndroidTextView  \"Monthly\"", screen);
            JsonNode created;
            lock (Store.Sync)
            {
                var schedules = SharedData.List(Store, "ReportSchedules");
                Assert.Equal(before + 1, schedules.Count);
                // The viewed weekly schedule is unchanged, showing that Add made a new record
                // instead of overwriting the one last opened.
                Assert.True(JsonNode.DeepEquals(weekly, schedules.Single(s => (int)s["Id"] == 2)));
                created = schedules.Last().DeepClone();
            }
            Assert.Equal(1, (int)created["CompanyId"]);
            Assert.Equal(15, (int)created["DaysOfMonth"][0]);

            // The new schedule is the last row.
            phone.Run("item rvReportSchedule " + (screen.Split("lblScheduleType").Length - 2));
            phone.Run("tap btnWeek");
            screen = phone.Run("tap btnOK");

            Assert.Contains("/ ReportScheduleFragment", screen);
            lock (Store.Sync)
            {
                var edited = SharedData.List(Store, "ReportSchedules").Single(s => (int)s["Id"] == (int)created["Id"]);
                Assert.Equal((int)ScheduleType.Weekly, (int)edited["ScheduleType"]);
            }

            // Editing the weekly schedule's valuer keeps what the form has no control for.
            phone.Run("item rvReportSchedule 1");
            phone.Run("tap dropDownValuer/tvInput");
            // Popup index 1 picks Mark Manager, which the Valuer check after the restart expects.
            phone.Run("item popup 1");
            phone.Run("tap btnOK");
            // A fresh data folder and restart make the list and form load again from the server,
            // so the checks show what was stored.
            _fixture.NewPhoneData();
            (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, Manager);
            phone.Run("tap button_bars");
            screen = phone.Run("tap Report Schedule");
            Assert.Contains("lblScheduleType  AndroidTextView  \"Weekly\"\n        lblTime  AndroidTextView  \"5:30", screen);
            Assert.Contains("tvInput  EditText  \"Mark Manager\"", phone.Run("item rvReportSchedule 1"));
            lock (Store.Sync)
            {
                var edited = SharedData.List(Store, "ReportSchedules").Single(s => (int)s["Id"] == 2);
                Assert.Equal("Weekly valuer summary", (string)edited["Name"]);
                // Name and DaysOfWeek have no control on the form, yet keep their earlier values
                // after the save.
                Assert.Equal("[1,5]", edited["DaysOfWeek"].ToJsonString());
                Assert.Equal(Manager, (string)edited["Valuer"]);
            }
            phone.Run("tap btn_back");
            Assert.Contains("/ LandingFragment", phone.Run("tap btn_back"));

            // A list the server fails to give shows no made-up rows.
            var broken = new JsonObject { ["Id"] = 99, ["CompanyId"] = "none" };
            lock (Store.Sync)
                SharedData.List(Store, "ReportSchedules").Add(broken);
            // The finally removes the broken record even when an assertion fails, so later tests
            // get a readable list.
            try
            {
                phone.Run("tap button_bars");
                screen = phone.Run("tap Report Schedule");
                Assert.Contains("A server error occurred.", screen);
                Assert.DoesNotContain("lblScheduleType", screen);
            }
            finally
            {
                lock (Store.Sync)
                    SharedData.List(Store, "ReportSchedules").Remove(broken);
            }
        }

        [Fact]
        public void CarHistoryReportFromTheMenuOpensAsPdf()
        {
            var (phone, _) = _fixture.StartApp();
            // The second dealer and its valuer, signed in instead of the manager.
            _fixture.SignIn(phone, "wendy.valuer@westside.example", "DEMO02");
            phone.Run("tap New Appraisal");
            phone.Run("select tabs 1");
            phone.Run("type vehicle_id_txt_vin/et_input MNAUMFF50JW765432");
            phone.Run("tap btn_sub_menu");

            // The first sub-menu item from the new appraisal opens the car-history report as a
            // PDF.
            var screen = phone.Run("item popup 0");

            Assert.Contains("/ PdfFragment", screen);
            // The PDF name holds the typed VIN followed by a further suffix.
            Assert.Contains("CarHistory_MNAUMFF50JW765432_", screen);
            phone.Run("tap btn_sub_menu");
            // From the PDF screen the same first sub-menu item sends the report by e-mail.
            Assert.Contains("The report has been sent by email.", phone.Run("item popup 0"));
        }

        [Fact]
        public void InsightsRefuseAStartAfterTheEnd()
        {
            var phone = OpenInsights();

            // 20 Dec is after the chosen end of 14 Dec, so the start is refused.
            var screen = PickDate(phone, "dateStartPicker", "2026-12-20");

            Assert.Contains("Start Date must be less than or equal to End Date.", screen);
        }

        [Fact]
        public void InsightNamesSplitAtVs()
        {
            var business = new InsightsShareBusiness(null);

            // The head keeps the text before "VS" and the tail the text after it, spaces included;
            // without "VS" the tail is the whole text, and an empty description gives an empty
            // head.
            Assert.Equal("Cars ", business.GetHeadInsightNameFromDescription("Cars VS Vans"));
            Assert.Equal(" Vans", business.GetTailInsightNameFromDescription("Cars VS Vans"));
            Assert.Equal("Cars", business.GetTailInsightNameFromDescription("Cars"));
            Assert.Equal(string.Empty, business.GetHeadInsightNameFromDescription(""));
        }
    }
}
