/*
 * Drives pricing, review, completion and supplier offers through a simulated phone and checks each
 * result both on screen and in the appraisal the server returns over HTTP. OpenAppraisal reaches
 * an appraisal by searching its rego, and ServerAppraisal signs in as the manager to read the
 * saved record, so every on-phone change can be checked against the server's copy. Tests reset
 * phone data between users and close AXQ10A at the end so that the soft locks they take do not
 * block later tests that open the same appraisals. Screen dumps are searched with regexes to find
 * a row's index by the text it contains, so assertions do not depend on list order.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Android.App;
using Newtonsoft.Json.Linq;
using VehicleAppraisal.Device;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// Pricing, review, completion and supplier offers, driven from the app's start on seeded
    /// in-progress appraisals (GXQ28G and RZS52G are valued by Valerie, AXQ10A is offered to Sue).
    /// </summary>
    [Collection(nameof(PhoneFixture))]
    public class PricingTests
    {
        /// <summary>
        /// Valuer account; the seeded appraisals it opens land on Pricing.
        /// </summary>
        const string Valuer = "valerie.valuer@harbourcity.example";
        /// <summary>
        /// Supplier account, also used to pick this supplier's offer out of the server's list of
        /// supplier offers.
        /// </summary>
        const string Supplier = "sue.supplier@harbourcity.example";

        readonly PhoneFixture _fixture;

        /// <summary>
        /// Each test gets a new instance, so phone data is reset before every test while the
        /// server's appraisals and locks persist across tests.
        /// </summary>
        public PricingTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            _fixture.NewPhoneData();
        }

        /// <summary>Signs in and opens an in-progress appraisal by its rego: a valuer lands on Pricing.</summary>
        Phone OpenAppraisal(string email, string rego)
        {
            var (phone, _) = _fixture.StartApp();
            _fixture.SignIn(phone, email);
            // Item 1 on the landing list opens the search, where registration is chosen as the
            // search key before the rego is typed.
            phone.Run("item recyclerView 1");
            phone.Run("check RadioButtonRegistration on");
            phone.Run("type txt_searchText/input_text_field " + rego);
            phone.Run("tap button_search");
            return phone;
        }

        /// <summary>An appraisal as the server keeps it, read by the dealer's manager.</summary>
        JObject ServerAppraisal(string guidEnd)
        {
            // The handler routes every request through the fixture server as a proxy, so the
            // example host names in the URLs reach the test server.
            using var http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(_fixture.ServerUrl), UseProxy = true });
            // DealerID is set before the token request, which is sent with a password grant for
            // the manager.
            http.DefaultRequestHeaders.Add("DealerID", "DEMO01");
            var token = (string)JObject.Parse(http.PostAsync("http://appraisal.example/DealerAppraisal/token",
                new StringContent($"grant_type=password&username=mark.manager@harbourcity.example&password={PhoneFixture.Password}")).Result.Content.ReadAsStringAsync().Result)["access_token"];
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // guidEnd supplies the last two digits of the seeded appraisal's id, for example "07"
            // for GXQ28G.
            return JObject.Parse(http.GetStringAsync("http://appraisal.example/DealerAppraisal/api/Appraisals/5e1d0a00-0000-4000-8000-0000000000" + guidEnd).Result);
        }

        [Fact]
        public void PricingShowsGuidePricesBidsAndTotalsAndSubmits()
        {
            var phone = OpenAppraisal(Valuer, "GXQ28G");
            var screen = phone.Run("screen");

            Assert.Contains("/ PriceFragment", screen);
            // Both guide price ranges come from the seeded appraisal before any guide is picked.
            Assert.Contains("lblRedbookPrice  AndroidTextView  \"$30,500 - $32,000\"", screen);
            Assert.Contains("lblGlassGuidePrice  AndroidTextView  \"$28,800 - $32,500\"", screen);
            Assert.Contains("edtSelectTireCount  EditText  \"3\"", screen);
            // The \s+ lets the name and price sit on adjacent dump lines, so this supplier's bid
            // must be shown as that amount.
            Assert.Matches("lblName  AndroidTextView  \"Sue Supplier\"\\s+tvPrice  AndroidTextView  \"\\$18,900\"", screen);
            Assert.DoesNotContain("No suppliers found.", screen);
            Assert.Contains("txtAppraisalSalePersonName  TextView  \"Sam Sales\"", screen);
            Assert.Contains("txtAppraisalSalePersonPhone  TextView  \"0400 100 002\"", screen);
            // The total price button opens a dialog, and back closes it before the offer is typed.
            Assert.Contains("== dialog TotalPriceInfoDialog", phone.Run("tap btnTotalPrice"));
            phone.Run("back");

            phone.Run("type txtOfferPrice/input_text_field 29900");
            Assert.Contains("The appraisal has been updated.", phone.Run("tap btnSubmit"));
            // The typed offer is saved to the server as MarketPrice1Value.
            Assert.Equal(29900, (double)ServerAppraisal("07")["MarketPrice1Value"]);
        }

        [Fact]
        public void GuidePickersFilterAsTypedAndThePickedVehiclePricesTheAppraisal()
        {
            var phone = OpenAppraisal(Valuer, "GXQ28G");
            phone.Run("tap btnRedbook");
            // The make list filters a moment after typing stops and drops down under the field.
            Assert.Contains("[0] Toyota", phone.Run("type tfMake/et_txt_input Toy"));
            phone.Run("item popup 0");
            phone.Run("type tfYear/et_txt_input 2019");
            phone.Run("item popup 0");
            phone.Run("type tfFamily/et_txt_input Cor");
            phone.Run("item popup 0");
            // Make, year and family must all be picked before the positive button opens the price
            // grid.
            var grid = phone.Run("tap btnDialogPositive");
            Assert.Contains("== dialog RedBookPriceGridDialog", grid);
            Assert.Contains("tvItemRedbookPriceGridDescription  TextView  \"2019 Toyota Corolla SX ZWE211R Auto MY19\"", grid);
            // Grid row 1 is picked, and saving sets the Redbook range shown on Pricing.
            phone.Run("item rvRedbookPriceGrid 1");
            Assert.Contains("lblRedbookPrice  AndroidTextView  \"$19,600 - $20,700\"", phone.Run("tap btnSaveRedbookPrice"));

            phone.Run("tap btnGlassGuide");
            phone.Run("type glassguide_make_field/et_txt_input Toy");
            phone.Run("item popup 0");
            phone.Run("type glassguide_year_field/et_txt_input 2019");
            phone.Run("item popup 0");
            phone.Run("type glassguide_family_field/et_txt_input Cor");
            phone.Run("item popup 0");
            // Glass's Guide uses its own field names and dialog but the same grid list and save
            // button ids.
            Assert.Contains("== dialog GlassGuidePriceGridDialog", phone.Run("tap button_positive"));
            phone.Run("item rvRedbookPriceGrid 0");
            Assert.Contains("lblGlassGuidePrice  AndroidTextView  \"$16,500 - $19,500\"", phone.Run("tap btnSaveRedbookPrice"));
            // The toolbar's back arrow leaves Pricing as the phone's back does.
            Assert.Contains("/ ReviewFragment", phone.Run("tap btn_back"));
        }

        [Fact]
        public void WithoutTheValuersPriceTheAppraisalCannotBeWonOrLost()
        {
            // EYR22E has no appraisal price yet: Pricing shows it empty, and Completion keeps Won/Lost locked.
            var phone = OpenAppraisal(Valuer, "EYR22E");
            // The empty field with only a "$" hint shows that no appraisal price is stored yet.
            Assert.Matches("txtOfferPrice  AndroidTextField\\s+layout_text_field  View\\s+input_text_field  EditText  \"\" \\(hint \"\\$\"\\)", phone.Run("screen"));
            // Step 7 is Review, and page 3 of its pager is Completion.
            phone.Run("item rvSteps 7");
            phone.Run("select vpg_review 3");
            // The check attempt is made first so the assertion proves Won stays unticked while
            // disabled.
            var completion = phone.Run("check rdWon on");
            Assert.Contains("rgAppraisalStatus  RadioGroup (disabled)", completion);
            Assert.Contains("rdWon  RadioButton  \"Won\" [ ] (disabled)", completion);
        }

        [Fact]
        public void ReviewPrintsThePdfReportAndOpensIt()
        {
            var phone = OpenAppraisal(Valuer, "GXQ28G");
            phone.Run("item rvSteps 5");
            // Opens the first image slot; the upload replaces its saved photo.
            phone.Run("item ImageList 0");
            // A saved photo retaken on a new install: Review shows the new one.
            phone.Run("tap btnUploadPicture");
            phone.Run("photo " + RetrieveTests.Plate("plate-xq.png"));
            phone.Run("tap btnBack");
            phone.Run("tap btn_sub_menu");
            Assert.Contains("The appraisal has been updated.", phone.Run("item popup 0"));
            // After the data reset the photo is taken again on a fresh install, and Review must
            // show the newer image.
            _fixture.NewPhoneData();
            phone = OpenAppraisal(Valuer, "GXQ28G");
            phone.Run("item rvSteps 5");
            phone.Run("item ImageList 0");
            phone.Run("tap btnTakePicture");
            phone.Run("tap btnTakePicture");
            phone.Run("photo " + RetrieveTests.Plate());
            phone.Run("tap btnBack");

            var overview = phone.Run("item rvSteps 7");
            Assert.Contains("/ ReviewFragment", overview);
            // The slot shows a picture at the size of the new photo.
            Assert.Contains("imgSlot  FFImageLoadingView  (picture 360x170)", overview);
            Assert.Contains("lblRegoNumber  TextView  \"GXQ28G\"", overview);
            Assert.Contains("rbCarPresentYes  RadioButton  \"Yes\" [x]", phone.Run("select vpg_review 2"));
            phone.Run("tap btn_sub_menu");
            // Menu entry 2 on Review prints the report and opens it in the PDF screen.
            var pdf = phone.Run("item popup 2");

            Assert.Contains("/ PdfFragment", pdf);
            Assert.Matches("pdfWebView  WebView  http://\\S+/DealerAppraisal/Reports/\\S+\\.pdf", pdf);
            Assert.Matches("== asks another app: android.intent.action.VIEW application/pdf content://\\S+\\.pdf", phone.Run("tap btn_extra_action"));
            // Single requires exactly one PDF in the device data folder, the one just opened.
            var file = Directory.GetFiles(DeviceHost.DataFolder, "*.pdf", SearchOption.AllDirectories).Single();
            var text = File.ReadAllText(file);
            // The PDF header check shows real PDF bytes were saved, with the rego in the text.
            Assert.StartsWith("%PDF-", text);
            Assert.Contains("Rego: GXQ28G", text);
            // Send Email has the server send it.
            phone.Run("tap btn_sub_menu");
            Assert.Contains("The report has been sent by email.", phone.Run("item popup 0"));
        }

        [Fact]
        public void CompletionSignedWithValuerAndWonChangesTheStatus()
        {
            var phone = OpenAppraisal(Valuer, "RZS52G");
            phone.Run("item rvSteps 7");
            phone.Run("select vpg_review 3");

            // A tap on the signature pad draws, which shows the Clear button.
            Assert.Contains("-  TextView  \"Clear\"", phone.Run("tap signatureView"));
            // Next goes to Pricing with the signature; back on Completion it shows as stored.
            Assert.Contains("/ PriceFragment", phone.Run("tap btnSave"));
            // Back on Completion the signature is shown disabled, as a stored signature.
            Assert.Contains("signatureView  CustomSignatureView (disabled)", phone.Run("back"));
            phone.Run("check rdWon on");
            phone.Run("check switchNotification on");
            var valuers = phone.Run("screen");
            Assert.DoesNotContain("No valuers found.", valuers);
            // Finds the row index whose LinearLayout holds this name; the negative lookahead stops
            // the match from running into the next [n] row, so the list order does not matter.
            var mark = Regex.Matches(valuers, @"\[(\d+)\] -  LinearLayout(?:\n(?!\s*\[\d).*)*?TextView_Name  TextView  ""Mark Manager""").Cast<Match>().Single().Groups[1].Value;
            phone.Run("item rvValuers " + mark);
            phone.Run("tap btn_sub_menu");
            Assert.Contains("The appraisal has been updated.", phone.Run("item popup 0"));

            var saved = ServerAppraisal("15");
            // The server's status id and signature image change with the save, and the manager is
            // among its valuers.
            Assert.Equal(2, (int)saved["AppraisalStatusId"]);
            Assert.False(string.IsNullOrEmpty((string)saved["SignatureImage"]));
            Assert.Contains(saved["VehicleAppraisalValuers"], v => (string)v["ValuerUserName"] == "mark.manager@harbourcity.example");
            // Won appraisals leave the default search list.
            phone.Run("tap OK");
            phone.Run("item recyclerView 1");
            phone.Run("check RadioButtonRegistration on");
            phone.Run("type txt_searchText/input_text_field RZS52G");
            // Won appraisals are left out of the default search, so the rego no longer appears.
            Assert.DoesNotContain("\"RZS52G\"", phone.Run("tap button_search"));
        }

        [Fact]
        public void SupplierSeesDetailsAndMakesAnOfferTheDealerSees()
        {
            // An inclusion and an option ticked and saved, then unticked and saved.
            var valuer = OpenAppraisal(Valuer, "AXQ10A");
            valuer.Run("item rvSteps 3");
            valuer.Run("check rvInclusions/0/cbIncluded on");
            valuer.Run("item rvSteps 4");
            valuer.Run("item rvOptionTypeCategory 1");
            valuer.Run("tap rvOptionList/0/rv_option_detail/0/btn_check");
            valuer.Run("tap btn_sub_menu");
            valuer.Run("item popup 0");
            valuer.Run("tap OK");
            valuer.Run("tap rvOptionList/0/rv_option_detail/0/btn_check");
            valuer.Run("item rvSteps 3");
            valuer.Run("check rvInclusions/0/cbIncluded off");
            valuer.Run("tap btn_sub_menu");
            Assert.Contains("The appraisal has been updated.", valuer.Run("item popup 0"));
            // The data reset before the supplier signs in keeps the valuer's cached state off that
            // run.
            _fixture.NewPhoneData();

            var (phone, _) = _fixture.StartApp();
            var list = _fixture.SignIn(phone, Supplier);
            Assert.Contains("/ SupplierViewFragment", list);

            // The row index is found by its bold rego text, so the supplier list can be in any
            // order.
            var index = Regex.Matches(list, @"\[(\d+)\] -  LinearLayout(?:\n(?!\s*\[\d).*)*?lblTextBold  AndroidTextView  ""AXQ10A""").Cast<Match>().Single().Groups[1].Value;
            var details = phone.Run("item rvAppraisal " + index);
            Assert.Contains("/ SupplierDetailsFragment", details);
            Assert.Contains("txtVehicleRego  AndroidTextView  \"AXQ10A\"", details);
            Assert.Contains("lbl_name  AndroidTextView  \"Front left\"", details);
            // Both lists are empty because the valuer unticked and saved before the supplier
            // opened it.
            Assert.Contains("lblEmptyInclusion  AndroidTextView  \"No records found.\"", details);
            Assert.Contains("lblEmptyOption  AndroidTextView  \"No records found.\"", details);
            // Refused without a price, the offer goes once the price is given.
            phone.Run("tap ddStatus/tvInput");
            // Status popup entry 2 is an offer status, which needs a price before submitting.
            phone.Run("item popup 2");
            Assert.Contains("Offer price is required.", phone.Run("tap btnSubmit"));
            phone.Run("tap OK");
            phone.Run("type txtOfferPrice/input_text_field 5200");
            Assert.Contains("Your bid has been submitted.", phone.Run("tap btnSubmit"));
            // Single checks that this supplier has exactly one offer on the appraisal, now with
            // the price and status from the phone.
            var offer = ServerAppraisal("01")["VehicleAppraisalSuppliers"].Single(o => (string)o["SupplierUserName"] == Supplier);
            Assert.Equal(2, (int)offer["VehicleAppraisalStatusId"]);
            Assert.Equal(5200, (double)offer["MarketPrice1Value"]);
            phone.Run("tap OK");
            Assert.Contains("/ SupplierViewFragment", phone.Run("tap btn_back"));

            _fixture.NewPhoneData();
            valuer = OpenAppraisal(Valuer, "AXQ10A");
            // The valuer sees the supplier's price and status text on Pricing.
            Assert.Matches("lblName  AndroidTextView  \"Sue Supplier\"\\s+tvPrice  AndroidTextView  \"\\$5,200\"\\s+tvStatus  AndroidTextView  \"Reviewed - Offer\"", valuer.Run("screen"));
            // Closed, so the valuer no longer holds its lock.
            valuer.Run("tap btn_sub_menu");
            valuer.Run("item popup 2");
            valuer.Run("tap Yes");

            // A salesperson's save from Review, changing nothing, keeps the scratch deducted.
            _fixture.NewPhoneData();
            var sales = OpenAppraisal("sam.sales@harbourcity.example", "AXQ10A");
            sales.Run("item rvSteps 7");
            sales.Run("tap btn_sub_menu");
            Assert.Contains("The appraisal has been updated.", sales.Run("item popup 0"));
            // Saving unchanged from Review must keep the existing deduction in AppraisalValue.
            Assert.Equal(7150, (double)ServerAppraisal("01")["AppraisalValue"]);
            // Closed, so the later tests find AXQ10A unlocked.
            sales.Run("tap OK");
            sales.Run("tap btn_sub_menu");
            sales.Run("item popup 2");
            sales.Run("tap Yes");
        }

        [Fact]
        public void RulesTheJobsRestOn()
        {
            // Price totals: AXQ10A's rear bumper (150) is deducted; a valuer has nine steps.
            var phone = OpenAppraisal(Valuer, "AXQ10A");
            var pricing = phone.Run("screen");
            // Step rows are indexed from zero, so [8] means the valuer has nine steps.
            Assert.Contains("[8] -  LinearLayout", pricing);
            var totals = phone.Run("tap btnTotalPrice");
            // Exterior total and overall total; the other totals stay $0.
            Assert.Equal(2, Regex.Matches(totals, "input_text_field  EditText  \"-\\$150\"").Count);
            Assert.Equal(4, Regex.Matches(totals, "input_text_field  EditText  \"\\$0\"").Count);
            phone.Run("back");

            // Leaving with changes asks first; "No" stays, "Yes" releases the appraisal.
            phone.Run("tap btn_sub_menu");
            Assert.Contains("Discard your changes to this appraisal?", phone.Run("item popup 2"));
            // Answering No keeps the user on Pricing with the changes still there.
            Assert.Contains("/ PriceFragment", phone.Run("tap No"));
            phone.Run("tap btn_sub_menu");
            phone.Run("item popup 2");
            // Yes discards the changes and leaves Pricing, which also releases the lock on AXQ10A.
            Assert.DoesNotContain("/ PriceFragment", phone.Run("tap Yes"));

            // A supplier's offer needs a price; the offer statuses a supplier may pick.
            _fixture.NewPhoneData();
            var (supplier, _) = _fixture.StartApp();
            var list = _fixture.SignIn(supplier, Supplier);
            // CZS16C is found by its row text, as AXQ10A is above.
            var index = Regex.Matches(list, @"\[(\d+)\] -  LinearLayout(?:\n(?!\s*\[\d).*)*?lblTextBold  AndroidTextView  ""CZS16C""").Cast<Match>().Single().Groups[1].Value;
            supplier.Run("item rvAppraisal " + index);
            var statuses = supplier.Run("tap ddStatus/tvInput");
            // Index 3 of the supplier's status list is Reviewed - Pending.
            Assert.Contains("[3] Reviewed - Pending", statuses);
            supplier.Run("item popup 2");
            Assert.Contains("Offer price is required.", supplier.Run("tap btnSubmit"));
            // The refused submit saves no price, so the server's first supplier offer still has a
            // null price.
            Assert.Null((double?)ServerAppraisal("03")["VehicleAppraisalSuppliers"][0]["MarketPrice1Value"]);
        }
    }
}
