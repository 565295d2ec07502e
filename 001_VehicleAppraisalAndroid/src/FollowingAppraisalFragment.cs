/*
 * This is the same grid page as the all-offers page, but PageSelected calls
 * RequestSupplierOfferList with true, and the handlers react only to
 * ServiceSupplierOfferFollowingTag, passing other tags to the base class. InitializeFragment here
 * does not start a load; loading happens only when PageSelected is called. PageSelected creates
 * the helper and the adapter itself if they are still null, so it works whether it or
 * InitializeFragment runs first.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;

using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class FollowingAppraisalFragment : BasePagerFragment
    {
        AndroidRecyclerView _rvAppraisal;
        AndroidTextView _lblEmpty;

        SupplierAppraisalAdapter _adapter;

        SupplierShareBusiness _shareBusiness;

        protected override int FragmentLayoutResId => Resource.Layout.pager_supplier_following_appraisal;

        protected override void BindControls(View rootView)
        {
            _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmpty);
            _lblEmpty.Text = StringResources.LabelEmptyRecord;

            _rvAppraisal = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvFollowingAppraisal);
            // The grid column count comes from the same integer resource the all-offers page uses.
            _rvAppraisal.SpanCount = Resources.GetInteger(Resource.Integer.number_of_grid_columns);
            _rvAppraisal.LayoutType = RecyclerViewType.Grid;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            _shareBusiness = new SupplierShareBusiness(this);

            _adapter = new SupplierAppraisalAdapter(new List<AppraisalSupplierOffer>(), Resource.Layout.item_my_appraisal);
            _rvAppraisal.SetAdapter(_adapter);
        }

        public override void OnResume()
        {
            base.OnResume();

            _adapter.ItemClicked += AppraisalItemClicked;
        }

        public override void OnPause()
        {
            base.OnPause();

            // The handler is attached in OnResume and detached here, so only one subscription
            // exists while the page is resumed.
            _adapter.ItemClicked -= AppraisalItemClicked;
        }

        void AppraisalItemClicked(object sender, ItemClickEventArgs<AppraisalSupplierOffer> e)
        {
            var supplierDetailsFragment = SupplierDetailsFragment.InitFragment(e.Data.AppraisalId);
            Navigator.Navigate(supplierDetailsFragment, true);
        }

        public async override void PageSelected()
        {
            // This creates the helper if PageSelected runs before InitializeFragment has set it.
            if (_shareBusiness == null)
            {
                _shareBusiness = new SupplierShareBusiness(this);
            }

            // The adapter is built and attached on the same terms. This step still needs
            // _rvAppraisal, which BindControls sets.
            if (_adapter == null)
            {
                _adapter = new SupplierAppraisalAdapter(new List<AppraisalSupplierOffer>(), Resource.Layout.item_my_appraisal);
                _rvAppraisal.SetAdapter(_adapter);
            }

            // Stale rows are dropped before the request, because an empty response only reveals
            // the label and does not clear the grid.
            if (_adapter.DataSource.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.NotifyDataSetChanged();
            }

            _lblEmpty.Visibility = ViewStates.Gone;

            // The true argument is what distinguishes this request from the all-offers page; the
            // reply is matched by ServiceSupplierOfferFollowingTag below.
            await _shareBusiness.RequestSupplierOfferList(true);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            if (tag == "ServiceSupplierOfferFollowingTag")
            {
                DismissProgressDialog();

                var responseObject = e.ResponseObject as SupplierOfferListResponseObject;
                // A null response, a null list and an empty list all take the else branch. For
                // example, a list of 3 offers replaces the grid contents with exactly those 3
                // items.
                if (responseObject != null &&
                    responseObject.SupplierOfferList != null &&
                    responseObject.SupplierOfferList.Count > 0)
                {
                    _adapter.DataSource.Clear();
                    _adapter.DataSource.AddRange(responseObject.SupplierOfferList);
                    _adapter.NotifyDataSetChanged();
                }
                else
                {
                    _lblEmpty.Visibility = ViewStates.Visible;
                }

                return;
            }

            base.OnResponseSuccess(sender, e);
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            if (tag == "ServiceSupplierOfferFollowingTag")
            {
                DismissProgressDialog();
                // On failure the grid was already cleared by PageSelected, so showing the label is
                // enough.
                _lblEmpty.Visibility = ViewStates.Visible;
                return;
            }

            base.OnResponseFailed(sender, e);
        }
    }
}
