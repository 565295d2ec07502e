/*
 * A reusable header view that inflates its layout into itself and sets three caption labels
 * (customer id, customer name, address) from the localized string resources. Each public
 * constructor runs the same setup. The JNI-handle constructor skips it because it wraps a view
 * that already exists on the Java side.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class CustomerHeaderView : FrameLayout
    {
        protected CustomerHeaderView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CustomerHeaderView(Context context)
            : base(context)
        {
            InitializeView(context);
        }

        public CustomerHeaderView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitializeView(context);
        }

        public CustomerHeaderView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        private void InitializeView(Context context)
        {
            // The layout is attached to this FrameLayout as its parent, so the FindViewById calls
            // below can resolve its label views only after this inflate has run.
            View.Inflate(context, Resource.Layout.CustomerHeaderView, this);

            FindViewById<AndroidTextView>(Resource.Id.text_customerId).Text = StringResources.LabelCustomerId;
            FindViewById<AndroidTextView>(Resource.Id.text_customerName).Text = StringResources.LabelCustomerName;
            FindViewById<AndroidTextView>(Resource.Id.text_address).Text = StringResources.LabelAddress;
        }
    }
}
