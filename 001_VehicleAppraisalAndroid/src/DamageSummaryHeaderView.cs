/*
 * Column header for the damage summary list: it inflates its layout into this FrameLayout, then
 * fills the damage type, description and cost labels with localized strings.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Localization = VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class DamageSummaryHeaderView : FrameLayout
    {
        public DamageSummaryHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.layout_damage_summary_header, this);

            // These lookups work only after Inflate has attached the layout; an id missing from it
            // makes FindViewById return null and the assignment throw.
            FindViewById<AndroidTextView>(Resource.Id.lblDamageType).Text = Localization.StringResources.TableHeaderDamageType;
            FindViewById<AndroidTextView>(Resource.Id.lblDescription).Text = Localization.StringResources.LabelDescription;
            FindViewById<AndroidTextView>(Resource.Id.lblCost).Text = Localization.StringResources.LabelCost;
        }
    }
}
