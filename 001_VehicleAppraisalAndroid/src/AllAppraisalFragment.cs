/*
 * Shows supplier offers as a grid on one pager page and opens the details screen for a tapped
 * offer. InitializeFragment creates the request helper and an empty adapter, then calls
 * PageSelected. PageSelected clears the grid and asks SupplierShareBusiness for the list.
 * OnResponseSuccess and OnResponseFailed act only on the ServiceSupplierOfferListTag tag and pass
 * every other tag to the base class. The adapter's click handler is attached only between OnResume
 * and OnPause.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;

using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class AllAppraisalFragment : BasePagerFragment
    {
        AndroidRecyclerView _rvAppraisal;
        AndroidTextView _lblEmpty;

        SupplierAppraisalAdapter _adapter;

        SupplierShareBusiness _shareBusiness;

        protected override int FragmentLayoutResId => Resource.Layout.pager_supplier_all_appraisal;

        protected override void BindControls(View rootView)
        {
            _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmpty);
            _lblEmpty.Text = StringResources.LabelEmptyRecord;

            _rvAppraisal = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvAppraisal);
            // The column count comes from an integer resource, so it can differ per screen
            // configuration.
            _rvAppraisal.SpanCount = Resources.GetInteger(Resource.Integer.number_of_grid_columns);
            _rvAppraisal.LayoutType = RecyclerViewType.Grid;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            _shareBusiness = new SupplierShareBusiness(this);

            _adapter = new SupplierAppraisalAdapter(new List<AppraisalSupplierOffer>(), Resource.Layout.item_my_appraisal);
            _rvAppraisal.SetAdapter(_adapter);

            // This starts the first load as soon as the adapter exists. PageSelected uses _adapter
            // and _shareBusiness, so it must stay after both are set.
            PageSelected();
        }

        public override void OnResume()
        {
            base.OnResume();

            _adapter.ItemClicked += AppraisalItemClicked;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Detaching here means repeated resume cycles never add the handler more than once.
            _adapter.ItemClicked -= AppraisalItemClicked;
        }

        void AppraisalItemClicked(object sender, ItemClickEventArgs<AppraisalSupplierOffer> e)
        {
            var supplierDetailsFragment = SupplierDetailsFragment.InitFragment(e.Data.AppraisalId);
            Navigator.Navigate(supplierDetailsFragment, true);
        }

        /// <summary>
        /// Existing rows are cleared and the empty label hidden before the request. Because of
        /// this, an empty or failed answer only has to show the label; the success branch never
        /// clears the grid in that case.
        /// </summary>
        public async override void PageSelected()
        {
            if (_adapter.DataSource.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.NotifyDataSetChanged();
            }

            _lblEmpty.Visibility = ViewStates.Gone;

            await _shareBusiness.RequestSupplierOfferList(false);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            if (tag == "ServiceSupplierOfferListTag")
            {
                DismissProgressDialog();

                var responseObject = e.ResponseObject as SupplierOfferListResponseObject;
                // A null response, a null list or a count of 0 all make this lifted comparison
                // false, so each of them falls to the empty label.
                if (responseObject?.SupplierOfferList?.Count > 0)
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
            if (tag == "ServiceSupplierOfferListTag")
            {
                DismissProgressDialog();
                _lblEmpty.Visibility = ViewStates.Visible;
                return;
            }

            base.OnResponseFailed(sender, e);
        }
    }
}
