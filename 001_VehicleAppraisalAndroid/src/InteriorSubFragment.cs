/*
 * Shows the interior part of a vehicle appraisal as four radio groups: upholstery type, overall
 * condition, floor mats and parcel shelf. Each option list comes from local storage when the
 * fragment starts. A server request then refreshes storage, and it fills the screen only where
 * local storage was empty. Each list is bound to its radio group by position, so item 0 goes to
 * the first button, item 1 to the second, and so on. Tapping a button writes the matching item's
 * Id into the shared AppraisalInstance, and tapping the selected option again clears it. The
 * controls are locked for users who may not edit this appraisal.
 */
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using System.Collections.Generic;
using System;
using Android.OS;
using Android.Support.V4.App;
using VehicleAppraisal.Share.ShareBusiness;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
	public class InteriorSubFragment : BasePagerFragment
	{
		#region components
		/// <summary>
		/// The pager belongs to the host activity, not to this fragment's layout, so BindControls
		/// looks it up through Activity.
		/// </summary>
		ViewPager _pager;
		Button _btnNext;
		RadioGroup _rgUpholsteryType, _rgOverallCondition, _rgFloorMatsCondition, _rgParcelShelfCondition;
		#endregion

		#region local variables
		/// <summary>
		/// These four lists keep the order in which their items are shown on the buttons, and the
		/// GetUnderlying...Id methods depend on that order.
		/// </summary>
		private List<VehicleUpholsteryType> _upholsteryTypes;
        private List<VehicleOverallCondition> _overallConditions;
		private List<VehicleFloormatCondition> _floorMatsConditions;
        private List<VehicleParcelShelfCondition> _parcelShelfConditions;
		private InteriorShareBusiness _interiorSB;
		#endregion

		protected override int FragmentLayoutResId {
			get { return Resource.Layout.screen_fragment_interior; }
		}

		protected override void BindControls(View rootView)
		{
			// If the activity has no pager, this is null, and BtnNextClick then does not navigate.
			_pager = Activity.FindViewById<ViewPager>(Resource.Id.vp_pager);

			rootView.FindViewById<AndroidTextView>(Resource.Id.tvUpholsteryTypeLabel).Text = Share.Localization.StringResources.LabelUpholsteryType;
			_rgUpholsteryType = rootView.FindViewById<RadioGroup>(Resource.Id.rgUpholsteryType);

            rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvOverallConditionLabel).Text = Share.Localization.StringResources.LabelOverallCondition;
            _rgOverallCondition = rootView.FindViewById<RadioGroup>(Resource.Id.rgOverallCondition);

			rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvFloorMatsLabel).Text = Share.Localization.StringResources.LabelFloorMats;
            _rgFloorMatsCondition = rootView.FindViewById<RadioGroup>(Resource.Id.rgFloorMatsCondition);

			rootView.FindViewById<AndroidTextView>(Resource.Id.tvParcelShelfLabel).Text = Share.Localization.StringResources.LabelParcelShelf;
			_rgParcelShelfCondition = rootView.FindViewById<RadioGroup>(Resource.Id.rgParcelShelfCondition);

			_btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
		}

		protected override void InitializeFragment()
		{
			base.InitializeFragment();

			// The business object gets this fragment as its IScreen, and its server replies come
			// back through OnResponseSuccess.
			_interiorSB = new InteriorShareBusiness((IScreen)this);
		}

		/// <summary>
		/// This is async void, so each await hands control back to Android. Lock first, so the
		/// controls are disabled before any list loads; each group is then bound as soon as its
		/// stored list arrives, and the server refresh is requested last.
		/// </summary>
		public override async void OnStart()
		{
			base.OnStart();

			LockControlsBasedOnRole();

			_upholsteryTypes = await DatabaseStorage.GetAll<VehicleUpholsteryType>();
            BindUpholstery();

            _overallConditions = await DatabaseStorage.GetAll<VehicleOverallCondition>();
            BindOverallCondition();

			_floorMatsConditions = await DatabaseStorage.GetAll<VehicleFloormatCondition>();
            BindFloorMatsCondition();

            _parcelShelfConditions = await DatabaseStorage.GetAll<VehicleParcelShelfCondition>();
            BindParcelShelf();

			// An empty local table makes LoadRadioGroup return without changes, so that group
			// stays unbound until this request's reply is handled.
			await _interiorSB.RequestDropDownData();
		}

		/// <summary>
		/// Editing stays open only for a user who is not salesperson-only and has taken part in the
		/// appraisal, or for a valuer who opened it from pending. Every other user gets all four
		/// groups disabled, but the Next button stays usable.
		/// </summary>
		private void LockControlsBasedOnRole()
		{
            var isValuerOpenFromPending = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;

			if (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
			{
				if(!isValuerOpenFromPending) { 
					// for SalesPeople - lock everything except next btn
					_rgUpholsteryType.Enabled = false;
					LockRadioButtonsInGroup(_rgUpholsteryType);
                    _rgOverallCondition.Enabled = false;
                    LockRadioButtonsInGroup(_rgOverallCondition);
					_rgFloorMatsCondition.Enabled = false;
					LockRadioButtonsInGroup(_rgFloorMatsCondition);
                    _rgParcelShelfCondition.Enabled = false;
                    LockRadioButtonsInGroup(_rgParcelShelfCondition);
				}
			}
		}

		/// <summary>
		/// Disabling a RadioGroup does not disable its child views on Android, so each child is
		/// disabled one by one.
		/// </summary>
		private void LockRadioButtonsInGroup(RadioGroup radioGroup)
		{
			for (var i = 0; i < radioGroup.ChildCount; i++)
			{
				var view = radioGroup.GetChildAt(i);
				view.Enabled = false;
			}
		}

		#region Upholstery

		private void BindUpholstery()
		{
			LoadRadioGroup(_rgUpholsteryType, _upholsteryTypes, u => u.Description, u => u.Id, UpholsteryTypeButtonOnClick, AppraisalInstance.Instance.UpholsteryTypeId);
		}

		/// <summary>
		/// Items are matched to the group's RadioButton children by position. For example, with
		/// three buttons and two items, the first two get text and handlers, and the third becomes
		/// Invisible, so it still takes up its layout space. A null or empty list returns early and
		/// leaves every button unchanged.
		/// </summary>
		private static void LoadRadioGroup<T>(RadioGroup radioGroup, List<T> items, Func<T, string> getDescriptionFunc, Func<T, int?> getIdFunc, EventHandler radioButtonOnClick, int? selectedValue) where T: class
		{
			if (items == null || items.Count == 0)
				return;

			for (var i = 0; i < radioGroup.ChildCount; i++)
			{
				// Children that are not RadioButtons are skipped, but the index still moves on, so
				// such a child still uses up one item position.
				var radioButton = radioGroup.GetChildAt(i) as RadioButton;
				if (radioButton == null)
					continue;
				
				var item = items.Count > i ? items[i] : default(T);
				if (item != null)
				{
					radioButton.Text = getDescriptionFunc(item);
					// Removing the handler before adding it keeps one subscription per button,
					// even when a group is bound twice (from storage and again from the server
					// reply).
					radioButton.Click -= radioButtonOnClick;
					radioButton.Click += radioButtonOnClick;
					// The button whose item Id equals the stored selection is checked. If no Id
					// matches, or the stored value is null, the existing check state is not
					// changed.
					if (selectedValue == getIdFunc(item))
					{
						radioGroup.Check(radioButton.Id);
					}
				}
				radioButton.Visibility = item != null ? ViewStates.Visible : ViewStates.Invisible;
			}
		}

		/// <summary>
		/// This works as a toggle. For example, if the stored Id is 5 and the tapped button maps to
		/// 5, the stored value becomes null and the group is cleared. Otherwise the tapped button's
		/// Id replaces it.
		/// </summary>
		private void UpholsteryTypeButtonOnClick(object sender, EventArgs eventArgs)
		{
			var radioButton = sender as RadioButton;

			var underlyingUpholsteryTypeId = GetUnderlyingUpholsteryTypeId(radioButton.Id);
			AppraisalInstance.Instance.UpholsteryTypeId = underlyingUpholsteryTypeId == AppraisalInstance.Instance.UpholsteryTypeId
				? null
				: (int?)underlyingUpholsteryTypeId;

			if (AppraisalInstance.Instance.UpholsteryTypeId == null)
			{
				// RadioGroup cannot uncheck a button by tapping it, so ClearCheck is needed to
				// make the on-screen state match the null selection.
				_rgUpholsteryType.ClearCheck();
			}
		}

		private int GetUnderlyingUpholsteryTypeId(int radioButtonId)
		{
			// Only the Lo button maps to index 1; every other button id maps to index 0.
			var indexNumber = radioButtonId == Resource.Id.radioButtonUpholsteryTypeLo ? 1 : 0;

			// The index is checked against the list, so a null list or one that is too short gives
			// 0 instead of throwing.
			return _upholsteryTypes?.Count > indexNumber ? _upholsteryTypes[indexNumber].Id : 0;
		}
		#endregion

		#region Overall Condition

        private void BindOverallCondition()
        {
            LoadRadioGroup(_rgOverallCondition, _overallConditions, u => u.Description, u => u.Id, OverallConditionButtonOnClick, AppraisalInstance.Instance.OverallConditionId);
        }

        private void OverallConditionButtonOnClick(object sender, EventArgs eventArgs)
        {
            var radioButton = sender as RadioButton;

            var underlyingOverallConditionId = GetUnderlyingOverallConditionId(radioButton.Id);
            AppraisalInstance.Instance.OverallConditionId = underlyingOverallConditionId == AppraisalInstance.Instance.OverallConditionId
                ? null
                : (int?)underlyingOverallConditionId;

            if (AppraisalInstance.Instance.OverallConditionId == null)
            {
                _rgOverallCondition.ClearCheck();
            }
        }

        /// <summary>
        /// Fair maps to index 1, Poor to index 2, and any other button to index 0. With a two-item
        /// list, tapping Poor returns 0.
        /// </summary>
        private int GetUnderlyingOverallConditionId(int radioButtonId)
        {
            int indexNumber;
            switch (radioButtonId)
            {
                case Resource.Id.radioButtonOverallConditionFair:
                    indexNumber = 1;
                    break;
                case Resource.Id.radioButtonOverallConditionPoor:
                    indexNumber = 2;
                    break;
                default:
                    indexNumber = 0;
                    break;
            }

            // If the result is 0, the click handler stores 0 instead of null, unless 0 was already
            // stored, in which case it clears the selection.
            return _overallConditions?.Count > indexNumber ? _overallConditions[indexNumber].Id : 0;
        }
		#endregion

        #region Floor Mats Condition

        /// <summary>
        /// Follows the same steps as BindOverallCondition, but for floor mats and the
        /// FloormatConditionId field.
        /// </summary>
        private void BindFloorMatsCondition()
        {
			LoadRadioGroup(_rgFloorMatsCondition, _floorMatsConditions, u => u.Description, u => u.Id, FloorMatsConditionButtonOnClick, AppraisalInstance.Instance.FloormatConditionId);
        }

		private void FloorMatsConditionButtonOnClick(object sender, EventArgs eventArgs)
		{
			var radioButton = sender as RadioButton;

            var underlyingFloorMatsConditionId = GetUnderlyingFloorMatsConditionId(radioButton.Id);
            AppraisalInstance.Instance.FloormatConditionId = underlyingFloorMatsConditionId == AppraisalInstance.Instance.FloormatConditionId
				? null
				: (int?)underlyingFloorMatsConditionId;

            if (AppraisalInstance.Instance.FloormatConditionId == null)
			{
				_rgFloorMatsCondition.ClearCheck();
			}
		}

		/// <summary>
		/// Same mapping as GetUnderlyingOverallConditionId: Fair is index 1, Poor is index 2, and
		/// anything else is index 0.
		/// </summary>
		private int GetUnderlyingFloorMatsConditionId(int radioButtonId)
		{
			int indexNumber;
			switch (radioButtonId)
			{
                case Resource.Id.radioButtonFloorMatsConditionFair:
                    indexNumber = 1;
                    break;
                case Resource.Id.radioButtonFloorMatsConditionPoor:
                    indexNumber = 2;
                    break;
				default:
					indexNumber = 0;
					break;
			}

            return _floorMatsConditions?.Count > indexNumber ? _floorMatsConditions[indexNumber].Id : 0;
		}
		#endregion

        #region Parcel Shelf Condition

        /// <summary>
        /// Binds the parcel shelf options to the ParcelShelfConditionId selection, in the same way
        /// as the other groups.
        /// </summary>
        private void BindParcelShelf()
        {
			LoadRadioGroup(_rgParcelShelfCondition, _parcelShelfConditions, u => u.Description, u => u.Id, ParcelShelfConditionButtonOnClick, AppraisalInstance.Instance.ParcelShelfConditionId);
        }

        private void ParcelShelfConditionButtonOnClick(object sender, EventArgs eventArgs)
        {
            var radioButton = sender as RadioButton;

            var underlyingParcelShelfConditionId = GetUnderlyingParcelShelfConditionId(radioButton.Id);
            AppraisalInstance.Instance.ParcelShelfConditionId = underlyingParcelShelfConditionId == AppraisalInstance.Instance.ParcelShelfConditionId
                ? null
                : (int?)underlyingParcelShelfConditionId;

            if (AppraisalInstance.Instance.ParcelShelfConditionId == null)
            {
                _rgParcelShelfCondition.ClearCheck();
            }
        }

        /// <summary>
        /// Fair is index 1, Poor is index 2, and anything else is index 0; a list that is too short
        /// gives 0.
        /// </summary>
        private int GetUnderlyingParcelShelfConditionId(int radioButtonId)
        {
            int indexNumber;
            switch (radioButtonId)
            {
                case Resource.Id.radioButtonParcelShelfConditionFair:
                    indexNumber = 1;
                    break;
                case Resource.Id.radioButtonParcelShelfConditionPoor:
                    indexNumber = 2;
                    break;
                default:
                    indexNumber = 0;
                    break;
            }

            return _parcelShelfConditions?.Count > indexNumber ? _parcelShelfConditions[indexNumber].Id : 0;
        }
		#endregion

		/// <summary>
		/// The Next handler is added here and removed in OnPause, so it is attached only while the
		/// fragment is in the foreground and is never subscribed twice.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			_btnNext.Click += BtnNextClick;
		}

		public override void OnPause()
		{
			base.OnPause();
			_btnNext.Click -= BtnNextClick;
		}

		/// <summary>
		/// Each reply is matched by its request tag. A non-empty list is always saved to
		/// DatabaseStorage, but it replaces the on-screen list only when the local list was null or
		/// empty. Otherwise the new data is shown the next time OnStart reads storage.
		/// </summary>
		protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			base.OnResponseSuccess(sender, e);

			switch (e.Tag)
			{
				case "ServiceUpholsteryTypeTag":
					{
						// If the cast fails or the list is empty, nothing is saved and the group
						// keeps its current binding.
						if (e.ResponseObject is VehicleUpholsteryTypeResponseObject response && response.VehicleUpholsteryTypeList?.Count > 0)
						{
							DatabaseStorage.Populate(response.VehicleUpholsteryTypeList);
							if (_upholsteryTypes == null || _upholsteryTypes.Count == 0)
							{
								_upholsteryTypes = response.VehicleUpholsteryTypeList;
								BindUpholstery();
							}
						}
						break;
					}
                case "ServiceOverallConditionTag":
                    {
                        if (e.ResponseObject is VehicleOverallConditionResponseObject response && response.VehicleOverallConditionList?.Count > 0)
                        {
                            DatabaseStorage.Populate(response.VehicleOverallConditionList);
                            if (_overallConditions == null || _overallConditions.Count == 0)
                            {
                                _overallConditions = response.VehicleOverallConditionList;
                                BindOverallCondition();
                            }
                        }
                        break;
                    }
				case "ServiceFloormatConditionTag":
					{
						if (e.ResponseObject is VehicleFloormatConditionResponseObject response && response.VehicleFloormatConditionList?.Count > 0)
						{
							DatabaseStorage.Populate(response.VehicleFloormatConditionList);
							if (_floorMatsConditions == null || _floorMatsConditions.Count == 0)
							{
								_floorMatsConditions = response.VehicleFloormatConditionList;
                                BindFloorMatsCondition();
							}
						}
						break;
					}
                case "ServiceParcelShelfTag":
                    {
                        if (e.ResponseObject is VehicleParcelShelfResponseObject response && response.VehicleParcelShelfConditionList?.Count > 0)
                        {
                            DatabaseStorage.Populate(response.VehicleParcelShelfConditionList);
                            if (_parcelShelfConditions == null || _parcelShelfConditions.Count == 0)
                            {
                                _parcelShelfConditions = response.VehicleParcelShelfConditionList;
                                BindParcelShelf();
                            }
                        }
                        break;
                    }
			}
		}

		/// <summary>
		/// Navigation to the specification screen happens only when the pager exists and has at
		/// least one child page.
		/// </summary>
		void BtnNextClick(object sender, EventArgs e)
		{
			if (_pager != null && _pager.ChildCount > 0)
				Navigator.Navigate(InitScreen(ScreenType.Specification), true);
		}
	}
}
