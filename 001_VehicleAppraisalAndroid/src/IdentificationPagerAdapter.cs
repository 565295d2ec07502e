/*
 * Supplies the four identification pages (customer, vehicle, warranty, encumbrance) to a
 * FragmentPagerAdapter. The fragments are built once in the constructor and handed out by index,
 * and the public Page* constants map those same indexes to localized tab titles. Callers use
 * GetItem to reach the live page instances.
 */
using System.Collections.Generic;
using Android.Runtime;
using Android.Support.V4.App;
using Java.Lang;
using VehicleAppraisal.Share.Localization;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using FragmentPagerAdapter = Android.Support.V4.App.FragmentPagerAdapter;

namespace VehicleAppraisal.Android
{
    public class IdentificationPagerAdapter : FragmentPagerAdapter
    {
		private const int PageCount = 4;

		public const int PageCustomer = 0;
        public const int PageVehicle = 1;
		public const int PageWarranty = 2;
        public const int PageEncumbrance = 3;
        
		/// <summary>
		/// List order must match the Page* constants, because GetItem and GetPageTitleFormatted
		/// both index by the same position.
		/// </summary>
		private List<Fragment> _fragments;

        public IdentificationPagerAdapter (FragmentManager fragmentManager) : base(fragmentManager)
        {
			_fragments = new List<Fragment>
			{
				new CustomerPageFragment(),
				new VehiclePageFragment(),
				new WarrantyPageFragment(),
				new EncumbrancePageFragment()
			};
        }

        public override int Count
        {
            get
            {
                // Fixed at 4 to match the list; any position outside 0–3 makes GetItem throw
                // ArgumentOutOfRangeException from the list indexer.
                return PageCount;
            }
        }

        
        public override Fragment GetItem (int position)
        {
			// Returns the same fragment instance on every call, so callers can query the state of
			// a page the user has already filled in.
			return _fragments[position];
        } 

		public override ICharSequence GetPageTitleFormatted(int position)
		{
			switch(position)
			{
				case PageCustomer:
					return new String(StringResources.TabTitleCustomer);
                case PageVehicle:
					return new String(StringResources.TabTitleVehicle);
                case PageEncumbrance:
					return new String(StringResources.TabTitleEncumbrance);
                case PageWarranty:
					return new String(StringResources.TabTitleWarranty);
				// Any position other than the four constants falls back to the base title.
				default:
					return base.GetPageTitleFormatted(position);
			}
		}
    }
}
