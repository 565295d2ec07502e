/*
 * Supplies the retrieve screen's three pages (search, recent, pending) and their localized tab
 * titles. The three fragments are created once in the constructor and kept in a list, so GetItem
 * hands back the same instance for a position each time it is called. The public page constants
 * double as list indexes and tab positions.
 */
using System.Collections.Generic;

using Android.Support.V4.App;
using Android.Support.V4.View;

using Java.Lang;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class RetrievePagerAdapter : FragmentStatePagerAdapter
    {
        private const int PageCount = 3;
        public const int PageSearch = 0;
        public const int PageRecent = 1;
        public const int PagePending = 2;
        /// <summary>
        /// Indexed by the page constants, so the order of the list must match PageSearch,
        /// PageRecent and PagePending.
        /// </summary>
        private List<Fragment> _fragments;

        public RetrievePagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
        {
            _fragments = new List<Fragment>
            {
                new SearchPageFragment(),
                new RecentPageFragment(),
                new PendingPageFragment()
            };
        }

        public override int Count => PageCount;

        public override Fragment GetItem(int position)
        {
            // A position outside 0 to 2 makes the list indexer throw ArgumentOutOfRangeException.
            return _fragments[position];
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case PageSearch:
                    return new String(StringResources.TabTitleSearch);
                case PageRecent:
                    return new String(StringResources.TabTitleRecent);
                case PagePending:
                    return new String(StringResources.TabTitlePending);
            }
            // Positions with no matching page constant fall back to the base adapter's title.
            return base.GetPageTitleFormatted(position);
        }
    }
}
