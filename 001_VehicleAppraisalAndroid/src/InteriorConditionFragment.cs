/*
 * Shows the interior-condition step of an appraisal: a seat-count drop-down, an interactive
 * interior picture on which condition markers are placed, and a running total cost.
 * InitializeFragment creates the InteriorShareBusiness helper and shows the total. OnStart then
 * loads seat options and condition types from the local database, binds them to the views, applies
 * role-based locking and asks the service for seat counts. Service replies arrive in
 * OnResponseSuccess, which stores the lists and rebinds the views. Event handlers are attached in
 * OnResume and detached in OnPause. A marker click remembers that marker and opens the
 * condition-description screen at its position.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using System.Collections.Generic;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.ShareBusiness;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class InteriorConditionFragment : BasePagerFragment
    {
        private ViewPager _pager;
        private TextView _tvConditionPrice;
        private Button _btnNext;
        private DropDownField _ddNoOfSeats;

        private InteriorInteractiveView _ivInterior;
        /// <summary>
        /// Marker last clicked. It is null until the first click, and InitScreen reads its
        /// TopPercent and LeftPercent, so it must be set before navigating to the description
        /// screen.
        /// </summary>
        private InteractiveObjectView _selectedView;

        private List<VehicleInteriorNoOfSeats> _noOfSeatList;
        private List<VehicleInteriorCondition> _conditionList;

        private InteriorShareBusiness _interiorSB;

        protected override int FragmentLayoutResId => Resource.Layout.view_interior_condition;

        protected override void BindControls(View rootView)
        {
            // The pager is looked up on the host Activity rather than on rootView; BtnNextClick
            // uses it and its adapter.
            _pager = Activity.FindViewById<ViewPager>(Resource.Id.vp_pager);
            _tvConditionPrice = rootView.FindViewById<TextView>(Resource.Id.tvConditionPrice);
            _ddNoOfSeats = rootView.FindViewById<DropDownField>(Resource.Id.ddNoOfSeats);
            _ivInterior = rootView.FindViewById<InteriorInteractiveView>(Resource.Id.ivInterior);
            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);

            _btnNext.Text = StringResources.ButtonNext;

            // Formats the total label with an empty argument, so the placeholder is filled with
            // nothing.
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvTotal).Text = 
                string.Format(StringResources.LabelTotalAmount, "");
            rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvNoOfSeats).SetTextMandatory(StringResources.LabelSeats);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            _ivInterior.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");
            // The helper must exist before BindTotalCost here and before OnStart and the event
            // handlers, which all call it.
            _interiorSB = new InteriorShareBusiness(this);
            BindTotalCost();
        }

        private void BindTotalCost()
        {
            var value = _interiorSB.GetTotalCost();
            // A positive total is shown negated: 150 displays as -150, while 0 or -20 pass through
            // unchanged.
            if (value > 0)
            {
                value *= -1;
            }
            _tvConditionPrice.Text = value.ToCurrency(AppStorage.GetValue("StorageKeySettingCurrencySymbol", ""));
        }

        public override async void OnStart()
        {
            base.OnStart();

            // The seat count can be changed only while no condition is active; InteriorObjectAdded
            // applies the same rule again.
            _ddNoOfSeats.Enabled = _interiorSB.GetActiveConditions().Count == 0;
            // Data must be loaded before BindData. Role locking runs after binding so it can turn
            // the controls off even when the line above enabled them. The service request comes
            // last.
            await PopulateDataSources();
            BindData();
            LockControlsBasedOnRole();
            await _interiorSB.RequestNoOfSeats();
        }

        private async System.Threading.Tasks.Task PopulateDataSources()
        {
            _noOfSeatList = await DatabaseStorage.GetAll<VehicleInteriorNoOfSeats>();
            PopulateNoOfSeats();
            _conditionList = await DatabaseStorage.GetAll<VehicleInteriorCondition>();
        }

        private void PopulateNoOfSeats()
        {
            // The helper gets the list even when it is null or empty; the adapter is set only when
            // the list has entries.
            _interiorSB.SetDefaultNoOfSeats(_noOfSeatList);
            if (_noOfSeatList != null && _noOfSeatList.Count > 0)
            {
                _ddNoOfSeats.SetAdapter(_noOfSeatList.ToList<IDropDownItem>());
            }
        }

        private void BindData()
        {
            BindNoOfSeats();
            BindInteriorConditions();
        }

        private void BindNoOfSeats()
        {
            if (_noOfSeatList != null && _noOfSeatList.Count > 0)
            {
                var selectedNoOfSeat = _noOfSeatList.Find(obj => obj.NoOfSeatsId == AppraisalInstance.Instance.InteriorNoOfSeatsId);
                _ddNoOfSeats.SetSelected(selectedNoOfSeat);
                // Find returns null when no stored entry matches InteriorNoOfSeatsId, so the
                // picture is set only when an entry was found.
                if (selectedNoOfSeat != null)
                {
                    _ivInterior.SetImage(selectedNoOfSeat.ImageUrl);
                }
            }
        }

        private void BindInteriorConditions()
        {
            // Needs at least two entries because the first two become the left and right marker
            // types; a null list or a single entry skips all binding.
            if (_conditionList?.Count > 1)
            {
                _ivInterior.InteriorConditions = _conditionList;
                _ivInterior.SetLeftObjectType(
                    _conditionList[0].Description,
                    Resource.Drawable.carInteriorObject0,
                    Resource.Drawable.carInteriorObject1,
                    _conditionList[0].Id);
                _ivInterior.SetRightObjectType(
                    _conditionList[1].Description,
                    Resource.Drawable.carInteriorObject2,
                    Resource.Drawable.carInteriorObject3,
                    _conditionList[1].Id);

                // Existing conditions of the appraisal are drawn only after both marker types are
                // set.
                _ivInterior.DrawVehicleConditions(AppraisalInstance.Instance.InteriorConditionList.ToList<AppraisalCondition>());
            }
        }

        private void LockControlsBasedOnRole()
        {
            var isJobCondition = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            // Controls are disabled for a salesperson-only user or a user who has not taken part
            // in the appraisal. The exception is a valuer who opened it from pending: that valuer
            // keeps them.
            if (AppInstance.CurrentUser.IsSalespersonOnly ||
                !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
            {
                if (!isJobCondition)
                {
                    _ddNoOfSeats.Enabled = false;
                    _ivInterior.Enabled = false;
                }
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Each handler added here is removed in OnPause, so repeated resumes never stack
            // duplicate subscriptions.
            _btnNext.Click += BtnNextClick;
            _ivInterior.ObjectViewClick += InteriorObjectClick;
            _ivInterior.ObjectViewAdded += InteriorObjectAdded;
            _ddNoOfSeats.ItemClick += NoOfSeatsItemClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnNext.Click -= BtnNextClick;
            _ivInterior.ObjectViewClick -= InteriorObjectClick;
            _ivInterior.ObjectViewAdded -= InteriorObjectAdded;
            _ddNoOfSeats.ItemClick -= NoOfSeatsItemClick;
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);
            switch (e.Tag)
            {
                case ServiceConstants.ServiceVehicleInteriorNoOfSeatsTag:
                    VehicleInteriorNoOfSeatsResponseObject noOfSeatResObj = e.ResponseObject as VehicleInteriorNoOfSeatsResponseObject;
                    if (noOfSeatResObj?.NoOfSeatsList?.Count > 0)
                    {
                        // The received list is always saved. The views are rebound only when
                        // nothing was loaded earlier; a list already bound from the database stays
                        // in place.
                        DatabaseStorage.Populate(noOfSeatResObj.NoOfSeatsList);
                        if (_noOfSeatList == null || _noOfSeatList.Count == 0)
                        {
                            _noOfSeatList = noOfSeatResObj.NoOfSeatsList;
                            PopulateNoOfSeats();
                            BindNoOfSeats();
                        }
                    }
                    break;
                case ServiceConstants.ServiceVehicleInteriorConditionTag:
                    VehicleInteriorConditionResponseObject conditionResObj = e.ResponseObject as VehicleInteriorConditionResponseObject;
                    // Uses the same more-than-one rule as BindInteriorConditions. Unlike seats,
                    // conditions are always rebound from the reply.
                    if (conditionResObj?.InteriorConditions?.Count > 1)
                    {
                        DatabaseStorage.Populate(conditionResObj.InteriorConditions);
                        _conditionList = conditionResObj.InteriorConditions;
                        BindInteriorConditions();
                    }
                    break;
            }
        }

        private void BtnNextClick(object sender, EventArgs e)
        {
            // Acts only once the pager has child pages. A missing ConditionPagerAdapter skips the
            // flag, but the fragment is still swapped.
            if (_pager != null && _pager.ChildCount > 0)
            {
                var adapter = _pager.Adapter as ConditionPagerAdapter;
                if (adapter != null)
                {
                    adapter.IsInteriorSub = true;
                }
                // Uses this fragment's FragmentManager to put InteriorSubFragment into the shadow
                // container.
                FragmentManager.BeginTransaction()
                    .Replace(Resource.Id.shadow, new InteriorSubFragment())
                    .Commit();
            }
        }

        private void InteriorObjectClick(object sender, EventArgs e)
        {
            InteractiveObjectView selectedView = sender as InteractiveObjectView;
            _selectedView = selectedView;
            // Navigate builds its target through InitScreen, which reads _selectedView, so the
            // assignment above must come first.
            Navigator.Navigate(InitScreen(ScreenType.ConditionDescription), true);
        }

        private void InteriorObjectAdded(object sender, EventArgs e)
        {
            BindTotalCost();
            // Once a marker makes a condition active, the count becomes non-zero and seat
            // selection is locked.
            _ddNoOfSeats.Enabled = _interiorSB.GetActiveConditions().Count == 0;
        }

        private void NoOfSeatsItemClick(object sender, DropDownItemClickEventArgs e)
        {
            var item = e.Item as VehicleInteriorNoOfSeats;
            _interiorSB.HandleNoOfSeatsSelected(item);
            // The picture is cleared first, so choosing an item without an image URL leaves it
            // blank instead of showing the previous one.
            _ivInterior.SetImage(string.Empty);
            if (item != null && !string.IsNullOrEmpty(item.ImageUrl))
            {
                _ivInterior.SetImage(item.ImageUrl);
            }
        }

        public override IScreen InitScreen(ScreenType screenType)
        {
            switch (screenType)
            {
                case ScreenType.ConditionDescription:
                    // Passes the interior condition type and the clicked marker's position as
                    // percentages of the picture.
                    return ConditionDescriptionFragment.InitFragment(
                        (int)TypeCondition.Interior, 
                        _selectedView.TopPercent, 
                        _selectedView.LeftPercent);    

                default:
                    return base.InitScreen(screenType);
            }
        }
    }
}
