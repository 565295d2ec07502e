/*
 * Drives the exterior condition step of an appraisal: a body-style dropdown, an interactive
 * vehicle image where condition markers are placed, and the negated total cost of those markers.
 * On start it loads body styles and condition types from local database storage, binds them,
 * applies the role lock, then asks ExteriorShareBusiness to request body styles from the service.
 * Service replies arrive in OnResponseSuccess, where they are cached to the database and bound.
 * Tapping a marker stores it in _selectedView and navigates to a description screen built by
 * InitScreen. Next swaps this fragment for ExteriorSubFragment inside the shared fl_container.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Android;
using VehicleAppraisal.Share;
using Fragment = Android.Support.V4.App.Fragment;
using VehicleAppraisal.Share.ShareBusiness;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.Extensions;

namespace VehicleAppraisal.Android
{
    public class ExteriorConditionFragment : BasePagerFragment
    {
        #region Variables

        /// <summary>
        /// Found on the host activity rather than in this fragment's view; BtnNextClick only
        /// proceeds once it has child pages.
        /// </summary>
        private ViewPager _pager;
        private TextView _tvConditionPrice;
        private Button _btnNext;
        private DropDownField _ddBodyStyle;
        private ExteriorInteractiveView _ivExterior;
        /// <summary>
        /// Marker last tapped on the image; InitScreen reads its position to build the description
        /// screen.
        /// </summary>
        private InteractiveObjectView _selectedView;
        private List<VehicleExteriorBodyStyle> _bodyStyleList;
        private List<VehicleExteriorCondition> _conditionList;
        /// <summary>
        /// Created in InitializeFragment with this fragment as its screen, and must exist before
        /// BindTotalCost or OnStart use it.
        /// </summary>
        ExteriorShareBusiness _exteriorSB;
        #endregion

        #region BaseFragment

        protected override int FragmentLayoutResId => Resource.Layout.mOS_FragmentExterior;

        protected override void BindControls(View rootView)
        {
            _pager = Activity.FindViewById<ViewPager>(Resource.Id.vp_pager);
            _tvConditionPrice = rootView.FindViewById<TextView>(Resource.Id.tvConditionPrice);
            _ddBodyStyle = rootView.FindViewById<DropDownField>(Resource.Id.ddBodyStyle);
            _ivExterior = rootView.FindViewById<ExteriorInteractiveView>(Resource.Id.ivExterior);

            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);

            _btnNext.Text = StringResources.ButtonNext;

            // The total label is formatted with an empty argument, so it shows only the label
            // text; the amount itself goes in _tvConditionPrice.
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvConditionTotal).Text = string.Format(StringResources.LabelTotalAmount, "");
            rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvBodyStyle).SetTextMandatory(StringResources.LabelBodyStyle);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            // Falls back to an empty symbol when no currency setting is stored.
            _ivExterior.CurrencySymbol = AppStorage.GetValue("StorageKeySettingCurrencySymbol", "");

            // Created before BindTotalCost, which reads the cost through it.
            _exteriorSB = new ExteriorShareBusiness(this);
            BindTotalCost();
        }

        private void BindTotalCost()
        {
            var total = _exteriorSB.GetTotalCost();
            
            // Positive totals are shown as a deduction, so 250 becomes -250; zero and negative
            // totals are shown unchanged.
            if(total > 0)
            {
                total = -1 * total;
            }
            
            _tvConditionPrice.Text = total.ToCurrency(AppStorage.GetValue("StorageKeySettingCurrencySymbol", ""));
        }

        public override async void OnStart()
        {
            base.OnStart();
            // The body style stays selectable only while no active conditions exist;
            // ExteriorObjectAdded re-evaluates this after each added marker.
            _ddBodyStyle.Enabled = _exteriorSB.GetActiveConditions().Count == 0;
            // Local data must be loaded before BindData reads the two lists.
            await PopulateDataSources();

            BindData();
            // Runs after BindData and after the enable rule above, so a role lock disables the
            // controls whatever their earlier state.
            LockControlsBasedOnRole();

            // The reply is handled in OnResponseSuccess, which only replaces the local body styles
            // when none were stored.
            await _exteriorSB.RequestBodyStyle();
        }

        private async Task PopulateDataSources()
        {
            _bodyStyleList = await DatabaseStorage.GetAll<VehicleExteriorBodyStyle>();
            PopulateBodyStyles();

            _conditionList = await DatabaseStorage.GetAll<VehicleExteriorCondition>();
        }

        /// <summary>
        /// The list is handed to ExteriorShareBusiness even when it is null or empty, but the
        /// dropdown adapter is only set when there are entries.
        /// </summary>
        private void PopulateBodyStyles()
        {
            _exteriorSB.SetSelectedBodyStyle(_bodyStyleList);

            if (_bodyStyleList != null && _bodyStyleList.Count > 0)
            {
                _ddBodyStyle.SetAdapter(_bodyStyleList.ToList<IDropDownItem>());
            }
        }

        #endregion

        #region Private Methods
        private void BindData()
        {
            BindBodyStyles();
            BindExteriorConditions();
        }

        private void BindBodyStyles()
        {
            // Selects the dropdown entry whose id matches the appraisal's stored body style, then
            // loads that style's image.
            if (_bodyStyleList != null && _bodyStyleList.Count > 0)
            {
                var selected = _bodyStyleList.Find(obj => obj.BodyStyleId == AppraisalInstance.Instance.ExteriorBodyStyleId);
                _ddBodyStyle.SetSelected(selected);
                _ivExterior.SetImage(selected.ImageUrl);
            }
        }

        private void BindExteriorConditions()
        {
            // Needs at least two condition types: entry 0 becomes the left marker type and entry 1
            // the right marker type, each with its own normal and grey dot drawable. Any further
            // entries are passed on only through ExteriorConditions.
            if (_conditionList != null && _conditionList.Count >= 2)
            {
                _ivExterior.ExteriorConditions = _conditionList;
                _ivExterior.SetLeftObjectType(
                    _conditionList[0].Description,
					Resource.Drawable.exterior_dot_image,
					Resource.Drawable.exterior_dot_grey,
                    _conditionList[0].Id);
                _ivExterior.SetRightObjectType(
                    _conditionList[1].Description,
					Resource.Drawable.exterior_dot_inverted_image,
					Resource.Drawable.exterior_dot_inverted_grey,
                    _conditionList[1].Id);
                // Redraws the markers already recorded on the appraisal.
                _ivExterior.DrawVehicleConditions(AppraisalInstance.Instance.ExteriorConditionList.ToList<AppraisalCondition>());
            }
        }

        private void LockControlsBasedOnRole()
        {
            // A valuer may edit an appraisal that was opened from pending.
            var canEdit = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            // Controls lock for salesperson-only users and for users who have not taken part in
            // this appraisal, unless canEdit holds.
            if (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
            {
                if (!canEdit)
                {
                    _ddBodyStyle.Enabled = false;
                    _ivExterior.Enabled = false;
                }
            }
        }

        #endregion

        #region Override Methods

        public override void OnResume()
        {
            base.OnResume();

            // Handlers are attached here and detached in OnPause, so each is registered once per
            // resume and none fire while the fragment is paused.
            _btnNext.Click += BtnNextClick;
            _ivExterior.ObjectViewClick += ExteriorObjectClick;
            _ivExterior.ObjectViewAdded += ExteriorObjectAdded;
            _ddBodyStyle.ItemClick += BodyStyleItemClick;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnNext.Click -= BtnNextClick;
            _ivExterior.ObjectViewClick -= ExteriorObjectClick;
            _ivExterior.ObjectViewAdded -= ExteriorObjectAdded;
            _ddBodyStyle.ItemClick -= BodyStyleItemClick;
        }

        #endregion

        #region IScreen

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            if (e.Tag == ServiceConstants.ServiceVehicleExteriorBodyStyleTag)
            {
                // A missing or empty list is ignored. A non-empty one is always cached, but it
                // only replaces the bound list when nothing was loaded locally.
                if (e.ResponseObject is VehicleExteriorBodyStyleResponseObject bodyStyleResponse && bodyStyleResponse.BodyStyleList?.Count > 0)                {
					DatabaseStorage.Populate(bodyStyleResponse.BodyStyleList);
					if (_bodyStyleList == null || _bodyStyleList.Count == 0)
					{
						_bodyStyleList = bodyStyleResponse.BodyStyleList;
						PopulateBodyStyles();
						BindBodyStyles();
					}					
                }
			}
			else if (e.Tag == ServiceConstants.ServiceVehicleExteriorConditionTag) // condition
            {
                // Accepts only a reply with more than one condition, which is the same minimum
                // BindExteriorConditions needs; unlike body styles, the reply always replaces the
                // bound list.
                if (e.ResponseObject is VehicleExteriorConditionResponseObject conditionResponse && conditionResponse.ExteriorConditions?.Count > 1)
                {
                    DatabaseStorage.Populate(conditionResponse.ExteriorConditions);
                    _conditionList = conditionResponse.ExteriorConditions;
                    BindExteriorConditions();
                }
            }
        }

        #endregion

        #region EventHandlers

        private void BtnNextClick(object sender, EventArgs e)
        {
            // Does nothing until the pager has created its pages.
            if (_pager != null && _pager.ChildCount > 0)
            {
                if (_pager.Adapter is ConditionPagerAdapter adapter)
                {
                    // Flags on the pager adapter that the exterior page now shows the tyre step.
                    adapter.IsExteriorSub = true;
                }

                // Replaces this fragment in the container of the manager that hosts it, which is
                // the container ExteriorPageFragment fills.
                FragmentManager.BeginTransaction().Replace(Resource.Id.fl_container, new ExteriorSubFragment()).Commit();
            }
        }

        private void ExteriorObjectClick(object sender, EventArgs e)
        {
            var objView = sender as InteractiveObjectView;
            // Stored before navigating because InitScreen builds the next screen from this view's
            // position.
            _selectedView = objView;
            Navigator.Navigate(InitScreen(ScreenType.VehicleExteriorAdditionalCondition), true);
        }

        private void ExteriorObjectAdded(object sender, EventArgs e)
        {
            BindTotalCost();
            // Re-applies the rule from OnStart: once any condition is active, the body style is
            // locked.
            _ddBodyStyle.Enabled = _exteriorSB.GetActiveConditions().Count == 0;
        }

        private void BodyStyleItemClick(object sender, DropDownItemClickEventArgs e)
        {
            var item = e.Item as VehicleExteriorBodyStyle;
            _exteriorSB.HandleBodyStyleSelected(item);
            // The image is cleared first, so a style without an image URL leaves the view blank
            // instead of showing the previous style.
            _ivExterior.SetImage("");

            if (!string.IsNullOrEmpty(item?.ImageUrl))
            {
                _ivExterior.SetImage(item.ImageUrl);
            }
        }

        #endregion

        #region IProcessor

        public override IScreen InitScreen(ScreenType screenType)
        {
            switch (screenType)
            {
                // Matches only after a marker has been tapped; otherwise the base class handles
                // the screen type.
                case ScreenType.VehicleExteriorAdditionalCondition when _selectedView != null:
                    // Passes the exterior appraisal type and the marker's top and left position as
                    // percentages.
                    return ConditionDescriptionFragment.InitFragment((int)AppraisalType.Exterior, _selectedView.TopPercent, _selectedView.LeftPercent);
            }

            return base.InitScreen(screenType);
        }

        #endregion
    }
}
