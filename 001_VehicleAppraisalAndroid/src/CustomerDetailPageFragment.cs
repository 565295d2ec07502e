/*
 * Shows the current appraisal's customer and vehicle on one page of the review pager, and moves
 * the pager on when Next is tapped. BindControls looks up the labels. InitializeFragment clears
 * them and then fills them from AppraisalInstance.Instance. The Next handler is attached only
 * while the fragment is resumed.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using Android.Support.V4.App;
using Android.Support.V4.View;

namespace VehicleAppraisal.Android
{
    public class CustomerDetailPageFragment : BasePagerFragment
    {
        private ViewPager _pager;
        private TextView _lblName;
        private TextView _lblPhoneNumber;
        private TextView _lblEmail;
        private TextView _lblAddress;
        private TextView _lblRegoNumber;
        private Button _btnNext;

        protected override int FragmentLayoutResId => Resource.Layout.customer_page_layout;

        protected override void BindControls(View rootView)
        {
            // The pager is in the hosting activity's layout, not this page's, so it is looked up
            // through Activity.
            _pager = Activity.FindViewById<ViewPager>(Resource.Id.vpg_review);
            _lblName = rootView.FindViewById<TextView>(Resource.Id.lblName);
            _lblPhoneNumber = rootView.FindViewById<TextView>(Resource.Id.lblPhoneNumber);
            _lblEmail = rootView.FindViewById<TextView>(Resource.Id.lblEmail);
            _lblAddress = rootView.FindViewById<TextView>(Resource.Id.lblAddress);
            _lblRegoNumber = rootView.FindViewById<TextView>(Resource.Id.regoNumber);
            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            // Labels are blanked first so that a missing customer, phone, address or vehicle
            // leaves them empty instead of showing older values.
            ResetLabels();

            var customer = AppraisalInstance.Instance.Customer;
            if (customer != null)
            {
                var company = AppraisalInstance.Instance.Organization;
                if (company != null)
                {
                    // With an organization the label reads "CustomerName, GivenName Surname". The
                    // += below appends the person's name to whatever this line left, or to the
                    // empty text set by ResetLabels.
                    _lblName.Text = $"{company.CustomerName}, ";
                }

                _lblName.Text += $"{customer.GivenName} {customer.Surname}";
                _lblEmail.Text = customer.Email;

                var phone = AppraisalInstance.Instance.CustomerPhone;
                _lblPhoneNumber.Text = phone?.PhoneNumber ?? string.Empty;

                var address = AppraisalInstance.Instance.CustomerAddress;
                _lblAddress.Text = address?.GetAddressString() ?? string.Empty;
            }

            var vehicle = AppraisalInstance.Instance.Vehicle;
            // The rego label stays empty when the vehicle is null or its registration number is
            // null or empty.
            if (!string.IsNullOrEmpty(vehicle?.RegistrationNumber))
            {
                _lblRegoNumber.Text = StringResources.LabelRego + " # " + vehicle.RegistrationNumber;
            }
        }

        private void ResetLabels()
        {
            _lblName.Text = "";
            _lblEmail.Text = "";
            _lblPhoneNumber.Text = "";
            _lblAddress.Text = "";
            _lblRegoNumber.Text = "";
        }

        public override void OnResume()
        {
            base.OnResume();
            // The handler is subscribed in OnResume and removed in OnPause, so it is attached at
            // most once while the page is visible.
            _btnNext.Click += BtnNextClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnNext.Click -= BtnNextClick;
        }

        private void BtnNextClick(object sender, System.EventArgs e)
        {
            // _pager?.ChildCount > 0 is false when the pager is null, so both a missing pager and
            // a pager showing no pages skip the jump.
            if (_pager?.ChildCount > 0)
            {
                // Moves to page index 2 with a smooth scroll.
                _pager.SetCurrentItem(2, true);
            }
        }
    }
}
