/*
 * A FrameLayout that inflates the header of the RedBook dropdown search and fills its Year,
 * Description and Family labels with localized text.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class RedBookHeaderView : FrameLayout
    {
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java object, so it inflates
        /// nothing and sets no labels.
        /// </summary>
        protected RedBookHeaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public RedBookHeaderView(Context context) : base(context)
        {
            InitializeView(context);
        }

        public RedBookHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        public RedBookHeaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            View.Inflate(context, Resource.Layout.dropdown_search_redbook_header, this);

            // The labels can only be found after the inflate call above has added them.
            FindViewById<AndroidTextView>(Resource.Id.lblYear).Text = StringResources.LabelYear;
            FindViewById<AndroidTextView>(Resource.Id.lblDesc).Text = StringResources.LabelDescription;
            FindViewById<AndroidTextView>(Resource.Id.lblFamily).Text = StringResources.LabelFamily;
        }
    }
}
