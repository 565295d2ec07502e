/*
 * Drives a scripted phone through the damage, tyre, interior, inclusion, option, image and
 * mechanical steps of seeded appraisals. It then checks both the text dump the phone returns and
 * the appraisal JSON kept in the server's Store. Every action is a text command given to
 * Phone.Run, such as tap, type, item, select, check, photo and back. Each call returns the screen
 * as lines of view id, view type and text, which the assertions search. Open reaches an
 * appraisal's price page by rego, Save sends it through the first sub-menu entry, and Stored
 * copies the saved record out of the Store under its lock. Tests that reopen an appraisal wipe the
 * phone first, so what they see can only have come back from the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using VehicleAppraisal.Device;
using VehicleAppraisal.Server;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// The images, condition, option and inclusion steps of an open appraisal, as a signed-in valuer
    /// drives them, and what saving sends to the server and a reopened appraisal shows again. Each
    /// test works on its own seeded appraisal, since the server is shared by the whole run.
    /// </summary>
    [Collection(nameof(PhoneFixture))]
    public class ConditionTests
    {
        /// <summary>
        /// The account used for every sign-in in this class, always with dealer DEMO01.
        /// </summary>
        const string Email = "valerie.valuer@harbourcity.example";

        readonly PhoneFixture _fixture;
        /// <summary>
        /// Temporary file paths of the two pictures, handed to the phone with the photo command.
        /// </summary>
        readonly string _red, _blue;

        /// <summary>
        /// NewPhoneData runs first and StoreSignIn after it, so each test begins with fresh phone
        /// data that already holds a stored sign-in and needs no sign-in on screen.
        /// </summary>
        public ConditionTests(PhoneFixture fixture)
        {
            _fixture = fixture;
            _fixture.NewPhoneData();
            _fixture.StoreSignIn(Email, "DEMO01");
            // An 8x6 and a 6x8 picture, so the screen tells them apart by size.
            _red = Picture("red.png", "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEklEQVR4nGM4wcCAFWEXpZMEACM7JYF82yh3AAAAAElFTkSuQmCC");
            _blue = Picture("blue.png", "iVBORw0KGgoAAAANSUhEUgAAAAYAAAAICAIAAABVpBlvAAAAEElEQVR4nGNgYDiBgQaBEAD9riWB63c38QAAAABJRU5ErkJggg==");
        }

        static string Picture(string name, string base64)
        {
            // The file name is fixed, so every test rewrites the same two files in the temp folder
            // rather than adding new ones.
            var path = Path.Combine(Path.GetTempPath(), "va-condition-" + name);
            File.WriteAllBytes(path, Convert.FromBase64String(base64));
            return path;
        }

        /// <summary>Starts the app and opens the appraisal of a rego from the retrieve screen.</summary>
        Phone Open(string rego)
        {
            var (phone, _) = _fixture.StartApp();
            phone.Run("tap Retrieve Appraisal");
            phone.Run("type txt_searchText/input_text_field " + rego);
            // A rego search that finds the appraisal lands straight on its price page; anything
            // else fails here, before the test goes on.
            Assert.Contains("/ PriceFragment", phone.Run("tap button_search"));
            return phone;
        }

        static string Save(Phone phone)
        {
            // The first entry of the sub-menu popup is the save. The screen it returns carries the
            // confirmation message the tests look for.
            phone.Run("tap btn_sub_menu");
            return phone.Run("item popup 0");
        }

        JsonObject Stored(string appraisalId)
        {
            // The Store is shared with the running server, so it is read only while holding Sync.
            var store = _fixture.Server.Services.GetRequiredService<Store>();
            // First throws if no appraisal has the id. DeepClone gives a copy the test can read
            // after the lock is released, without touching the live node.
            lock (store.Sync)
                return (JsonObject)SharedData.List(store, "Appraisals").First(a => (string)a["Id"] == appraisalId).DeepClone();
        }

        [Fact]
        public void PicturesFromCameraAndGalleryAreViewedDeletedAndUploaded()
        {
            var phone = Open("KXQ37B");
            // Step 5 of the step bar is the images page.
            phone.Run("item stepView/rvSteps 5");

            phone.Run("item ImageList 0");
            phone.Run("tap btnTakePicture");
            // The first tap only asks for the camera permission.
            Assert.Contains("asks another app: android.media.action.IMAGE_CAPTURE", phone.Run("tap btnTakePicture"));
            // The 8x6 size in the dump shows that the camera picture is the one now in slot 0.
            Assert.Contains("ivImage  FFImageLoadingView  (picture 8x6)", phone.Run("photo " + _red));
            phone.Run("type tvDescription Front view");
            // The first picture of the appraisal comes back with its hero box ticked, which is why
            // the stored Front view image is expected to be the hero.
            Assert.Contains("cbHeroImage  CheckBox  \"\" [x]", phone.Run("tap btnBack"));
            // Slots 1 and 2 are filled from the gallery with the 6x8 picture, giving three
            // pictures before one is removed.
            foreach (var slot in new[] { 1, 2 })
            {
                phone.Run("item ImageList " + slot);
                Assert.Contains("asks another app: android.intent.action.GET_CONTENT image/*", phone.Run("tap btnUploadPicture"));
                phone.Run("photo " + _blue);
                phone.Run("tap btnBack");
            }

            phone.Run("item ImageList 1");
            // The viewer's 6x8 size confirms that slot 1 holds a gallery picture.
            Assert.Contains("ivPhotoViewer  ImageView  (picture 6x8)", phone.Run("tap ivImage"));
            phone.Run("back");
            Assert.Contains("\"Remove this image?\"", phone.Run("tap ivDeletePicture"));
            // Confirming the prompt removes slot 1's picture, leaving two pictures to save.
            phone.Run("tap Yes");
            // An empty slot has nothing to remove.
            phone.Run("item ImageList 3");
            Assert.DoesNotContain("Remove this image?", phone.Run("tap ivDeletePicture"));
            phone.Run("tap btnBack");

            Assert.Contains("The appraisal has been updated.", Save(phone));
            var images = (JsonArray)Stored("5e1d0a00-0000-4000-8000-000000000010")["VehicleAppraisalImages"];
            // Three pictures were added and one removed, so two are stored.
            Assert.Equal(2, images.Count);
            Assert.Contains(images, i => (string)i["Description"] == "Front view" && (bool)i["IsHeroImage"]);

            // On a new install, a saved photo's new description is kept when its slot is opened again.
            _fixture.NewPhoneData();
            _fixture.StoreSignIn(Email, "DEMO01");
            phone = Open("KXQ37B");
            phone.Run("item stepView/rvSteps 5");
            phone.Run("item ImageList 2");
            phone.Run("type tvDescription Side view");
            phone.Run("tap btnBack");
            // The slot is opened and left again before saving; the saved description must still be
            // the one typed on the first opening.
            phone.Run("item ImageList 2");
            phone.Run("tap btnBack");
            Assert.Contains("The appraisal has been updated.", Save(phone));
            Assert.Contains((JsonArray)Stored("5e1d0a00-0000-4000-8000-000000000010")["VehicleAppraisalImages"], i => (string)i["Description"] == "Side view");
        }

        [Fact]
        public void ExteriorDamageWithCostAndTyresAreTotalled()
        {
            var phone = Open("LYR40C");
            // Step 1 is the exterior damage page, whose body drawing shows as a 4x4 picture.
            Assert.Contains("iv_interactive_image  FFImageLoadingView  (picture 4x4)", phone.Run("item stepView/rvSteps 1"));
            // Picks the right-hand damage type; the next tap on the body panel places one damage
            // of that type.
            phone.Run("tap layout_object_right");
            var screen = phone.Run("tap layout_interactive_panel");
            Assert.Contains("tv_interactive_count_right  TextView  \"Total: 1\"", screen);
            // Without a damage type chosen, a tap on the body places nothing.
            Assert.Contains("tv_interactive_count_right  TextView  \"Total: 1\"", phone.Run("tap layout_interactive_panel"));

            // A placed damage is listed by its price, -$250 here. Tapping it opens its details for
            // a description and a price.
            phone.Run("tap -$250");
            phone.Run("type tfDescription/input_text_field Dent on driver door");
            phone.Run("type tfPrice/input_text_field 300");
            // The entered 300 replaces the listed amount and is shown as a deduction.
            Assert.Contains("tvConditionPrice  TextView  \"-$300\"", phone.Run("tap btnBack"));

            // Next from the exterior damage page leads to the tyre page.
            phone.Run("tap btnNext");
            Assert.Contains("exterior_rfm  ImageButton  @selectedicon", phone.Run("tap exterior_rfm"));
            Assert.Contains("exterior_lrg  ImageButton  @selectedicon", phone.Run("tap exterior_lrg"));
            // A second tap on the chosen condition clears it.
            Assert.DoesNotContain("exterior_lrg  ImageButton  @selectedicon", phone.Run("tap exterior_lrg"));
            // A save from the tyre page sends the picks made there.
            Assert.Contains("The appraisal has been updated.", Save(phone));
            phone.Run("back");
            // The tyre picked on the tyre page reaches the stored record as the entry with
            // category 1 and condition 3.
            Assert.Contains((JsonArray)Stored("5e1d0a00-0000-4000-8000-000000000011")["VehicleAppraisalTyreConditions"],
                t => (int)t["VehicleTyreCategoryId"] == 1 && (int)t["TyreConditionId"] == 3);

            // The step bar has a different id on each page, so the path names the one on screen.
            // Step 7 is the review page, and its tab 3 holds the cost summaries.
            phone.Run("item step_view/rvSteps 7");
            phone.Run("select tab_review 3");
            screen = phone.Run("tap btnExteriorCostDetail");
            Assert.Contains("tvDescription  TextView  \"Dent on driver door\"", screen);
            // The summary total equals the single damage's 300, shown as a negative amount.
            Assert.Contains("tv_total_amount  AndroidTextViewHeavy  \"-$300\"", screen);
        }

        [Fact]
        public void InteriorConditionAndMechanicalCostWithNote()
        {
            var phone = Open("LYR40C");
            // Step 2 is the interior damage page, built like the exterior one with its own body
            // drawing.
            Assert.Contains("iv_interactive_image  FFImageLoadingView  (picture 4x4)", phone.Run("item stepView/rvSteps 2"));
            phone.Run("tap layout_object_left");
            phone.Run("tap layout_interactive_panel");
            // -$120 is the listed price of the damage just placed; the 200 typed below replaces
            // it.
            phone.Run("tap -$120");
            phone.Run("type tfDescription/input_text_field Stain on rear seat");
            phone.Run("type tfPrice/input_text_field 200");
            Assert.Contains("tvConditionPrice  TextView  \"-$200\"", phone.Run("tap btnBack"));

            // Next leads to the interior details page, whose radio groups are each picked by
            // option index.
            phone.Run("tap btnNext");
            phone.Run("select rgUpholsteryType 1");
            phone.Run("select rgFloorMatsCondition 1");
            phone.Run("select rgParcelShelfCondition 0");
            var screen = phone.Run("select rgOverallCondition 1");
            Assert.Contains("radioButtonUpholsteryTypeLo  RadioButton  \"Leather\" [x]", screen);
            Assert.Contains("radioButtonFloorMatsConditionFair  RadioButton  \"Present - worn\" [x]", screen);
            // Tapping the stored choice again clears it.
            Assert.Contains("radioButtonOverallConditionFair  RadioButton  \"Good\" [ ]", phone.Run("select rgOverallCondition 1"));

            phone.Run("tap btnNext");
            // Step 6 is the mechanical page.
            phone.Run("item viewStepNavigation/rvSteps 6");
            phone.Run("type txtMechanicalCost/input_text_field 900");
            phone.Run("type txtMechanicalNote/input_text_field Needs new brake pads");
            // A cost typed last is in the save.
            phone.Run("type txtMechanicalCost/input_text_field 950");
            Assert.Contains("The appraisal has been updated.", Save(phone));
            phone.Run("back");
            // The server holds the second typed cost, 950, not the first 900.
            Assert.Equal(950, (double)Stored("5e1d0a00-0000-4000-8000-000000000011")["MechanicalCost"]);
            phone.Run("item step_navigation_view/rvSteps 7");
            phone.Run("select tab_review 3");
            screen = phone.Run("tap btnInteriorCostDetail");
            Assert.Contains("tvDescription  TextView  \"Stain on rear seat\"", screen);
            // Only the one interior damage counts, so the interior total is its -$200.
            Assert.Contains("tv_total_amount  AndroidTextViewHeavy  \"-$200\"", screen);
        }

        [Fact]
        public void OptionsPickedByCategoryArePricedAndTotalled()
        {
            var phone = Open("NXQ46E");
            // Step 4 is the options page; an item of rvOptionTypeCategory opens that category's
            // options.
            phone.Run("item stepView/rvSteps 4");
            var screen = phone.Run("item rvOptionTypeCategory 1");
            // The price can be given only once the option is ticked.
            Assert.Contains("btn_add_price  ImageButton (disabled)", screen);
            // The path walks nested lists: the first row of rvOptionList, then the first row of
            // its rv_option_detail, then that row's check button.
            Assert.Contains("@check_box_checked", phone.Run("tap rvOptionList/0/rv_option_detail/0/btn_check"));
            Assert.Contains("== dialog OptionDialog", phone.Run("tap rvOptionList/0/rv_option_detail/0/btn_add_price"));
            phone.Run("type TfPrice/input_text_field 400");
            // The price saved in the option dialog is then shown on the option row.
            Assert.Contains("txtPrice  TextView  \"$400\"", phone.Run("tap BtnSave"));

            phone.Run("item viewStepNavigation/rvSteps 7");
            phone.Run("select tab_review 3");
            screen = phone.Run("tap btnOptionAmountDetail");
            Assert.Contains("tvOptionName  TextView  \"Alloy wheels\"", screen);
            // The option summary's total is the one priced option, 400.
            Assert.Contains("tv_total_amount  AndroidTextViewHeavy  \"$400\"", screen);

            // Unticked, the option is no longer listed.
            phone.Run("back");
            // Back closes the summary; on this page the step bar answers to plain rvSteps.
            phone.Run("item rvSteps 4");
            phone.Run("item rvOptionTypeCategory 1");
            phone.Run("tap rvOptionList/0/rv_option_detail/0/btn_check");
            phone.Run("item viewStepNavigation/rvSteps 7");
            phone.Run("select tab_review 3");
            screen = phone.Run("tap btnOptionAmountDetail");
            // With the option unticked, the summary shows no rows and a zero total.
            Assert.Contains("tv_total_amount  AndroidTextViewHeavy  \"$0\"", screen);
            Assert.DoesNotContain("Alloy wheels", screen);
        }

        [Fact]
        public void InclusionsAndACustomOneAreTotalled()
        {
            var phone = Open("NXQ46E");
            // Step 3 is the inclusions page. Row 0 is only ticked, while row 1 gets a price and a
            // description through its dialog.
            phone.Run("item stepView/rvSteps 3");
            Assert.Contains("cbIncluded  CheckBox  \"\" [x]", phone.Run("check rvInclusions/0/cbIncluded on"));
            phone.Run("tap rvInclusions/1/btnProperty");
            phone.Run("type TfPrice/input_text_field 150");
            phone.Run("type TfDescription/input_text_field Two remote keys");
            Assert.Contains("tvCurrentPrice  TextView  \"$150\"", phone.Run("tap BtnSave"));
            // Closing the dialog keeps the inclusion as it was.
            phone.Run("tap rvInclusions/2/btnProperty");
            phone.Run("type TfPrice/input_text_field 999");
            // The 999 typed into row 2's dialog is dropped when the dialog is closed without
            // saving.
            Assert.Contains("tvCurrentPrice  TextView  \"$150\"", phone.Run("tap BtnClose"));

            phone.Run("item viewStepNavigation/rvSteps 7");
            phone.Run("select tab_review 3");
            var screen = phone.Run("tap btnInclusionAmountDetail");
            Assert.Contains("tvDescription  TextView  \"Two remote keys\"", screen);
            // The total is the 150 of row 1 alone.
            Assert.Contains("tv_total_amount  AndroidTextViewHeavy  \"$150\"", screen);
        }

        [Fact]
        public void SavedStepsComeBackWhenTheAppraisalIsReopened()
        {
            // Every step is filled on one appraisal and saved once at the end, then checked after
            // a wipe and a fresh sign-in.
            var phone = Open("EYR22E");
            phone.Run("item stepView/rvSteps 1");
            phone.Run("tap layout_object_right");
            phone.Run("tap layout_interactive_panel");
            phone.Run("tap -$250");
            phone.Run("type tfPrice/input_text_field 300");
            phone.Run("tap btnBack");
            // From the exterior page, Next leads to tyres, interior damage, interior details,
            // inclusions and options in turn. The reopened check below walks the same order.
            phone.Run("tap btnNext");
            phone.Run("tap exterior_rfm");
            phone.Run("tap btnNext");
            phone.Run("tap btnNext");
            phone.Run("select rgUpholsteryType 1");
            phone.Run("tap btnNext");
            phone.Run("tap rvInclusions/1/btnProperty");
            phone.Run("type TfPrice/input_text_field 150");
            phone.Run("tap BtnSave");
            phone.Run("tap btnNext");
            phone.Run("item rvOptionTypeCategory 1");
            phone.Run("tap rvOptionList/0/rv_option_detail/0/btn_check");
            // The images and mechanical pages are reached through the step bar rather than Next.
            phone.Run("item viewStepNavigation/rvSteps 5");
            phone.Run("item ImageList 0");
            phone.Run("tap btnUploadPicture");
            phone.Run("photo " + _red);
            phone.Run("tap btnBack");
            phone.Run("item Steps/rvSteps 6");
            phone.Run("type txtMechanicalNote/input_text_field Needs new brake pads");
            Assert.Contains("The appraisal has been updated.", Save(phone));

            // Wiping the phone data first means every value seen next was loaded from the server.
            _fixture.NewPhoneData();
            _fixture.StoreSignIn(Email, "DEMO01");
            phone = Open("EYR22E");
            var screen = phone.Run("item stepView/rvSteps 1");
            // The exterior damage still carries the entered 300.
            Assert.Contains("-$300\"", screen);
            Assert.Contains("exterior_rfm  ImageButton  @selectedicon", phone.Run("tap btnNext"));
            phone.Run("tap btnNext");
            Assert.Contains("\"Leather\" [x]", phone.Run("tap btnNext"));
            Assert.Contains("tvInclusionPrice  AndroidTextView  \"$150\"", phone.Run("tap btnNext"));
            phone.Run("tap btnNext");
            // Category 1 still has its option ticked.
            Assert.Contains("@check_box_checked", phone.Run("item rvOptionTypeCategory 1"));
            Assert.Contains("ivImage  FFImageLoadingView  (picture 8x6)", phone.Run("item viewStepNavigation/rvSteps 5"));
            Assert.Contains("input_text_field  EditText  \"Needs new brake pads\"", phone.Run("item Steps/rvSteps 6"));
        }

        [Fact]
        public void RemovedDamageIsSentInactiveAndDoesNotComeBack()
        {
            // Places one damage of the left-hand type. The right-hand type is then tapped twice
            // with no tap on the body, so only the left damage is saved.
            var phone = Open("WYR67D");
            phone.Run("item stepView/rvSteps 1");
            phone.Run("tap layout_object_left");
            phone.Run("tap layout_interactive_panel");
            phone.Run("tap layout_object_right");
            phone.Run("tap layout_object_right");
            Assert.Contains("The appraisal has been updated.", Save(phone));

            _fixture.NewPhoneData();
            _fixture.StoreSignIn(Email, "DEMO01");
            phone = Open("WYR67D");
            phone.Run("item stepView/rvSteps 1");
            // Reopened, the saved damage is listed by its price and opens its details page.
            var screen = phone.Run("tap -$150");
            Assert.Contains("/ ConditionDescriptionFragment", screen);
            phone.Run("tap btnDeleteExterior");
            // Confirming the delete drops the damage from the page total.
            phone.Run("tap Yes");
            screen = phone.Run("screen");
            Assert.Contains("tvConditionPrice  TextView  \"$0\"", screen);
            // With no active damage left, the body style can be changed again.
            Assert.DoesNotContain("ddBodyStyle  DropDownField (disabled)", screen);
            // The damage summary lists the active damages only.
            phone.Run("item rvSteps 7");
            phone.Run("select tab_review 3");
            screen = phone.Run("tap btnExteriorCostDetail");
            Assert.Contains("== dialog DamageSummaryDialog", screen);
            // The absence of damage rows shows the deleted damage is not among the active ones.
            Assert.DoesNotContain("tvDamageType", screen);
            phone.Run("back");
            // This save sends the deletion; its message is not checked.
            Save(phone);

            _fixture.NewPhoneData();
            _fixture.StoreSignIn(Email, "DEMO01");
            phone = Open("WYR67D");
            // After a further wipe and reopen the left count is 0, so the deleted damage was not
            // brought back from the server.
            Assert.Contains("tv_interactive_count_left  TextView  \"Total: 0\"", phone.Run("item stepView/rvSteps 1"));
        }
    }
}
