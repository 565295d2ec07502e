/*
 * Supplies a view pager with two tabs, exterior and interior, each built as a fresh fragment from
 * its sub flag. Titles come from localized strings.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class ConditionPagerAdapter : FragmentStatePagerAdapter
    {
        private const int PageCount = 2;
        public const int PageExterior = 0;
        public const int PageInterior = 1;

        /// <summary>
        /// Read when the exterior page is created, so a change takes effect when the pages are
        /// rebuilt.
        /// </summary>
        public bool IsExteriorSub { get; set; }

        public bool IsInteriorSub { get; set; }

        public ConditionPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
        {
            IsExteriorSub = false;
            IsInteriorSub = false;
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
            switch (position)
            {
                case PageExterior:
                    return ExteriorPageFragment.InitFragment(IsExteriorSub);
                case PageInterior:
                    return InteriorPageFragment.InitFragment(IsInteriorSub);
                default:
                    // Positions beyond the two pages yield no fragment.
                    return null;
            }
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case PageExterior:
                    return new Java.Lang.String(StringResources.TabTitleExterior);
                case PageInterior:
                    return new Java.Lang.String(StringResources.TabTitleInterior);
                default:
                    return base.GetPageTitleFormatted(position);
            }
        }

        public override int GetItemPosition(Java.Lang.Object objectValue)
        {
            // Returning PositionNone makes the pager recreate every page on each data change, so
            // new sub flags are applied.
            return PositionNone;
        }
    }
}
