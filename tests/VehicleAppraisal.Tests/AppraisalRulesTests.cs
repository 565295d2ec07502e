/*
 * Checks the appraisal totals and the step count against the process-wide AppraisalInstance, with
 * no phone or server involved. Each totals test fills the instance's lists directly, calls an
 * Update method and compares the sum it returns. In every case, entries with Status 2 are expected
 * to be left out. The step tests go through Steps, which resets the same singleton, signs a
 * one-role user into a TestScreen and reads GetTotalNumberOfSteps from a minimal BaseShareBusiness
 * subclass.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// The totals of AppraisalInstance and the step count of BaseShareBusiness. Both read the one
    /// shared AppraisalInstance, so they live in one class and run one at a time.
    /// </summary>
    public class AppraisalRulesTests
    {
        /// <summary>
        /// Adds nothing to the base class; it lets the tests construct a BaseShareBusiness over a
        /// TestScreen and call GetTotalNumberOfSteps.
        /// </summary>
        class StepsShareBusiness : BaseShareBusiness<IScreen>
        {
            public StepsShareBusiness(IScreen screen) : base(screen)
            {
            }
        }

        /// <summary>
        /// The same singleton that Steps reaches through AppraisalInstance.Instance, so whatever
        /// one test leaves in it is seen by the next unless reset.
        /// </summary>
        readonly AppraisalInstance _appraisal = AppraisalInstance.Instance;

        public AppraisalRulesTests()
        {
            // xUnit builds a new instance of this class for every test, so Init runs on the shared
            // appraisal before each one.
            _appraisal.Init();
        }

        /// <summary>
        /// Builds an option with only the three fields the option total looks at: StatusId,
        /// IsIncluded and Price.
        /// </summary>
        static VehicleOptionType Option(int status, bool included, double? price) =>
            new VehicleOptionType { StatusId = status, IsIncluded = included, Price = price };

        [Fact]
        public void OptionTotalCountsActiveIncludedPricedOptionsOfSelectedCategories()
        {
            // Only the first option of the selected category counts. The second has StatusId 2,
            // the third is not included and the fourth has no price. The 900 sits in an unselected
            // category, so the sum is 400.
            _appraisal.SelectedOptionCategoryList = new List<VehicleOptionTypeCategory>
            {
                new VehicleOptionTypeCategory { IsSelected = true, OptionTypeList = new List<VehicleOptionType> { Option(1, true, 400), Option(2, true, 50), Option(1, false, 60), Option(1, true, null) } },
                new VehicleOptionTypeCategory { IsSelected = false, OptionTypeList = new List<VehicleOptionType> { Option(1, true, 900) } },
            };
            // This saved option is ignored while a selected category exists, which shows the two
            // sources are never added together.
            _appraisal.OptionList = new List<AppraisalOption> { new AppraisalOption { Status = 1, OptionValue = 1000 } };

            Assert.Equal(400, _appraisal.UpdateTotalOptionCost());

            // Without selected categories the saved options count instead.
            _appraisal.SelectedOptionCategoryList = new List<VehicleOptionTypeCategory>();
            // A saved option with Status 2 is left out, so the fallback total stays at the 1000 of
            // the Status 1 entry.
            _appraisal.OptionList.Add(new AppraisalOption { Status = 2, OptionValue = 5 });
            Assert.Equal(1000, _appraisal.UpdateTotalOptionCost());
        }

        [Fact]
        public void InclusionTotalPrefersTheGivenListAndFallsBackToTheSavedInclusions()
        {
            _appraisal.InclusionList = new List<AppraisalInclusion>
            {
                new AppraisalInclusion { Status = 1, InclusionValue = 150 },
                new AppraisalInclusion { Status = 2, InclusionValue = 70 },
            };
            // Only the first row counts, since the second has no price and the third has Status 2,
            // giving 300. The saved inclusions are not added to it.
            var screenList = new List<VehicleInclusion>
            {
                new VehicleInclusion { Status = 1, Price = 300 },
                new VehicleInclusion { Status = 1, Price = null },
                new VehicleInclusion { Status = 2, Price = 80 },
            };

            Assert.Equal(300, _appraisal.UpdateTotalInclusionCost(screenList));
            // With no list given, the saved inclusions are summed instead; the Status 2 value of
            // 70 is dropped, leaving 150.
            Assert.Equal(150, _appraisal.UpdateTotalInclusionCost());
        }

        [Fact]
        public void DamageCostsCountActiveConditionsAndLowerTheTotal()
        {
            // The Status 2 condition of 200 is not counted, so the exterior total is 300.
            _appraisal.ExteriorConditionList = new List<AppraisalExteriorCondition>
            {
                new AppraisalExteriorCondition { Status = 1, ConditionValue = 300 },
                new AppraisalExteriorCondition { Status = 2, ConditionValue = 200 },
            };
            _appraisal.InteriorConditionList = new List<AppraisalInteriorCondition>
            {
                new AppraisalInteriorCondition { Status = 1, ConditionValue = 120 },
            };
            _appraisal.InclusionList = new List<AppraisalInclusion> { new AppraisalInclusion { Status = 1, InclusionValue = 500 } };

            Assert.Equal(300, _appraisal.UpdateTotalExteriorConditionCost());
            Assert.Equal(120, _appraisal.UpdateTotalInteriorConditionCost());
            // Every Update call runs before GetTotalPrices; this one's return value is not checked
            // here.
            _appraisal.UpdateTotalInclusionCost();
            // The inclusions add and the damage subtracts: 500 - 300 - 120 = 80.
            Assert.Equal(500 - 300 - 120, _appraisal.GetTotalPrices());
        }

        /// <summary>
        /// Counts the steps for one role and appraisal state. enteringPrice and offerPrice default
        /// to false and null, so a call states only what differs.
        /// </summary>
        static uint Steps(string role, bool existing, bool enteringPrice = false, double? offerPrice = null)
        {
            var screen = new TestScreen();
            // The user holds exactly one role, so each expected count belongs to that role alone.
            screen.AppInstance.SetCurrentUser(new User { UserId = "u1", Roles = new List<string> { role } });
            // Reset before the fields below are set, so values from an earlier call cannot leak
            // into this count.
            AppraisalInstance.Instance.Init();
            // An appraisal with an id stands for a saved one; null means a new appraisal.
            AppraisalInstance.Instance.ExistingAppraisal = existing ? new Appraisal { AppraisalId = "A-1" } : null;
            AppraisalInstance.Instance.EnteringPriceInNewAppraisal = enteringPrice;
            AppraisalInstance.Instance.OfferPrice = offerPrice;
            return new StepsShareBusiness(screen).GetTotalNumberOfSteps();
        }

        [Fact]
        public void SalespersonOnlyHasOneStepOnANewAppraisal()
        {
            Assert.Equal(1u, Steps("Salesperson", existing: false));
            // The same role on a saved appraisal gets eight steps.
            Assert.Equal(8u, Steps("Salesperson", existing: true));
        }

        [Fact]
        public void ValuerEnteringAPriceOnANewAppraisalHasNineSteps()
        {
            Assert.Equal(9u, Steps("Valuer", existing: false, enteringPrice: true));
            // Without the price flag, a valuer's new appraisal has eight steps, one fewer.
            Assert.Equal(8u, Steps("Valuer", existing: false));
        }

        [Fact]
        public void ExistingAppraisalHasNineStepsForAValuerOrWhenItHasAnOffer()
        {
            Assert.Equal(9u, Steps("Valuer", existing: true));
            Assert.Equal(9u, Steps("Appraiser", existing: true, offerPrice: 100));
            // An offer of 0 counts the same as no offer, giving eight steps.
            Assert.Equal(8u, Steps("Appraiser", existing: true, offerPrice: 0));
        }
    }
}
