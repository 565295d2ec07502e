/*
 * Supplies the two pages of the inclusion and option pager: position 0 is a new inclusion page and
 * position 1 a new option detail list page, each with a fixed upper-case tab title. As a state
 * adapter, it keeps the saved state of pages that leave the pager rather than the page fragments
 * themselves.
 */
using Android.Support.V4.App;
using Java.Lang;
using VehicleAppraisal.Android.Screens.InclusionOption.Inclusion;
using String = Java.Lang.String;

namespace VehicleAppraisal.Android
{
    public class InclusionOptionPagerAdapter : FragmentStatePagerAdapter
    {
        private const int PageCount = 2;
        public const int PageInclusions = 0;
        public const int PageOptions = 1;


        public InclusionOptionPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
        {
        }

        public override int Count => PageCount;

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case PageInclusions:
                {
                    // Fragment inclusion fragment 
                    return new InclusionPageFragment();
                }
                case PageOptions:
                {
                    // Options fragment
                    return new OptionDetailListPageFragment();
                }
                default:
                {
                    // Not reached while Count is 2, since the pager asks only for positions below
                    // Count.
                    return null;
                }
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case PageInclusions:
                {
                    return new String("INCLUSIONS");
                }
                case PageOptions:
                {
                    return new String("OPTIONS");
                }
                default:
                {
                    return base.GetPageTitleFormatted(position);
                }
            }
        }

        /// <summary>
        /// Returning PositionNone means every page is destroyed and rebuilt through GetItem
        /// whenever the adapter is notified of a data change.
        /// </summary>
        public override int GetItemPosition(Object objectValue)
        {
            //Return -2 for any old object to reload a new object. Or return -1 to don't reload anything.
            return PositionNone;
        }
    }
}
