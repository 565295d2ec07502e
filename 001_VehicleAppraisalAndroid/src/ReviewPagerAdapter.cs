/*
 * Supplies the four review pages to the pager from a list built once in the constructor, so
 * GetItem returns the same fragment instance for a position on every call. Public constants name
 * each page index, and titles are fixed upper-case strings.
 */
using VehicleAppraisal.Android.Screens.Review.ValuationCondition;
using Android.Support.V4.App;
using System.Collections.Generic;

namespace VehicleAppraisal.Android
{

    public class ReviewPagerAdapter : FragmentPagerAdapter
    {
        /// <summary>
        /// This must match the number of fragments in the list. GetItem indexes the list directly,
        /// so any position outside 0–3 throws.
        /// </summary>
        private const int PageCount = 4;

        /// <summary>
        /// These indices follow the order of the list below and are the positions ReviewFragment
        /// steps through when going back.
        /// </summary>
        public const int PageOverview = 0;
        public const int PageCustomerDetail = 1;
        public const int PageValuationCondition = 2;
        public const int PageCompletion = 3;

        private readonly List<Fragment> _fragments;

        public ReviewPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
        {
            _fragments = new List<Fragment>
            {
                new OverviewPageFragment(),
                new CustomerDetailPageFragment(),
                new ValuationConditionPageFragment(),
                new CompletionPageFragment(),
            };
        }

        public override int Count
        {
            get
            {
                return PageCount;
            }
        }

        public override Fragment GetItem(int position)
        {
            return _fragments[position];
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case PageOverview:
                    {
                        return new Java.Lang.String("OVERVIEW");
                    }
                case PageCustomerDetail:
                    {
                        return new Java.Lang.String("CUSTOMER DETAIL");
                    }
                case PageValuationCondition:
                    {
                        return new Java.Lang.String("VALUATION CONDITION");
                    }
                case PageCompletion:
                    {
                        return new Java.Lang.String("COMPLETION");
                    }

                default:
                    // Positions without a named page fall back to the base title.
                    return base.GetPageTitleFormatted(position);
            }
        }

    }
}
