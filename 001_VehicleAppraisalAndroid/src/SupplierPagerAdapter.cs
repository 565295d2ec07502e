/*
 * Supplies the two tabs of the supplier screen: all offers and followed offers. Both fragments are
 * created once in the constructor, and GetItem returns those same instances. This lets the host
 * call PageSelected on whichever page it gets back.
 */
using Android.Support.V4.App;
using VehicleAppraisal.Share.Localization;
using System.Collections.Generic;

namespace VehicleAppraisal.Android
{
    public class SupplierPagerAdapter : FragmentPagerAdapter
    {
        const int PageCount = 2;

        public const int PageAllAppraisal = 0;
        /// <summary>
        /// These values must match the order of the list built in the constructor.
        /// </summary>
        public const int PageFollowingAppraisal = 1;

        List<global::Android.Support.V4.App.Fragment> _fragments;

        public SupplierPagerAdapter(FragmentManager fragmentManager)
            : base(fragmentManager)
        {
            _fragments = new List<global::Android.Support.V4.App.Fragment>()
            {
                new AllAppraisalFragment(),
                new FollowingAppraisalFragment()
            };
        }

        public override int Count => PageCount;

        public override global::Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Positions outside 0 to 1 make the list indexer throw ArgumentOutOfRangeException.
            return _fragments[position];
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case PageAllAppraisal:
                    return new Java.Lang.String(StringResources.TabTitleAllAppraisal);

                case PageFollowingAppraisal:
                    return new Java.Lang.String(StringResources.TabTitleFollowingAppraisal);

                default:
                    return base.GetPageTitleFormatted(position);
            }
        }
    }
}
