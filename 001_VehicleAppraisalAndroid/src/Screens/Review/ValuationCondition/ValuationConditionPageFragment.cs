/*
 * Shows the valuation-condition review page and writes each answer straight into the shared
 * AppraisalInstance: car present, weather condition, vehicle condition, whether the car was test
 * driven, and a test-drive note. InitializeFragment restores the saved answers into the controls.
 * OnStart locks the controls for users who may not edit, fills the two condition groups from lists
 * cached in DatabaseStorage, and then requests fresh lists from the service. OnResponseSuccess
 * stores each returned list in the cache and fills its group only if no cached list was loaded.
 * Control handlers are attached in OnResume and detached in OnPause.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Screens.Review.ValuationCondition
{
  public class ValuationConditionPageFragment : BasePagerFragment
  {
    #region Controls

    private ViewPager _pager;

    private RadioGroup _rgCarPresent;
    private RadioGroup _rgWeatherCondition;
    private RadioGroup _rgVehicleCondition;
    private RadioGroup _rgVehicleDriven;
    private RadioButton _rbDrivenYes;
    private RadioButton _rbDrivenNo;
    private AndroidTextArea _txtTestDriveNote;

    private Button _btnNext;

    #endregion

    #region Variables

    private ValuationConditionShareBusiness _shareBusiness;
    /// <summary>
    /// These lists both label the radio buttons and map a clicked button back to a condition Id.
    /// </summary>
    private List<VehicleWeatherCondition> _weatherConditionList;
    private List<VehicleCondition> _vehicleConditionList;
    #endregion

    protected override int FragmentLayoutResId => Resource.Layout.review_valuation_condition_page_layout;

    protected override void BindControls(View rootView)
    {
      _pager = Activity.FindViewById<ViewPager>(Resource.Id.vpg_review);

      rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvCarPresentTitle).SetTextMandatory(StringResources.LabelCarPresent);
      _rgCarPresent = rootView.FindViewById<RadioGroup>(Resource.Id.rgCarPresent);
      rootView.FindViewById<RadioButton>(Resource.Id.rbCarPresentYes).Text = StringResources.RadioButtonYes;
      rootView.FindViewById<RadioButton>(Resource.Id.rbCarPresentNo).Text = StringResources.RadioButtonNo;

      rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvWeatherCondition).Text = StringResources.LabelWeatherCondition;
      _rgWeatherCondition = rootView.FindViewById<RadioGroup>(Resource.Id.rgWeatherCondition);

      rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvVehicleConditionTitle).Text = StringResources.LabelVehicleCondition;
      _rgVehicleCondition = rootView.FindViewById<RadioGroup>(Resource.Id.rgVehicleCondition);

      rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvVehicleDriven).Text = StringResources.LabelVehicleDriven;
      _rgVehicleDriven = rootView.FindViewById<RadioGroup>(Resource.Id.rgVehicleDriven);
      _rbDrivenYes = rootView.FindViewById<RadioButton>(Resource.Id.rbDrivenYes);
      _rbDrivenYes.Text = StringResources.RadioButtonYes;
      _rbDrivenNo = rootView.FindViewById<RadioButton>(Resource.Id.rbDrivenNo);
      _rbDrivenNo.Text = StringResources.RadioButtonNo;

      rootView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tvTestDriveNote).Text = StringResources.LabelTestDriveNote;
      _txtTestDriveNote = rootView.FindViewById<AndroidTextArea>(Resource.Id.txtTestDriveNote);
      // Caps the note at 600 characters, whether typed or pasted.
      _txtTestDriveNote.InputView.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(600) });

      _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
      _btnNext.Text = StringResources.ButtonNext;
    }

    protected override void InitializeFragment()
    {
      base.InitializeFragment();
      _shareBusiness = new ValuationConditionShareBusiness(this);
      _rgCarPresent.Check(AppraisalInstance.Instance.IsCarPresent ? Resource.Id.rbCarPresentYes : Resource.Id.rbCarPresentNo);
      // Jumping the drawables shows the restored check without the radio-button animation.
      _rgCarPresent.JumpDrawablesToCurrentState();

      // Cleared first so that a null IsTestDrive shows neither Yes nor No.
      _rgVehicleDriven.ClearCheck();
      if (AppraisalInstance.Instance.IsTestDrive != null)
      {
        _rgVehicleDriven.Check(AppraisalInstance.Instance.IsTestDrive.Value ? Resource.Id.rbDrivenYes : Resource.Id.rbDrivenNo);
      }
      _rgVehicleDriven.JumpDrawablesToCurrentState();
      _txtTestDriveNote.Input = AppraisalInstance.Instance.TestDriveNote;
    }

    public override async void OnStart()
    {
      base.OnStart();
      LockControlsBasedOnRole();

      _weatherConditionList = await DatabaseStorage.GetAll<VehicleWeatherCondition>();
      if (_weatherConditionList != null && _weatherConditionList.Count > 0)
      {
        LoadWeatherCondition(_weatherConditionList);
      }
      _vehicleConditionList = await DatabaseStorage.GetAll<VehicleCondition>();
      if (_vehicleConditionList != null && _vehicleConditionList.Count > 0)
      {
        LoadVehicleCondition(_vehicleConditionList);
      }
      await _shareBusiness.RequestConditions();
    }

    private void LoadWeatherCondition(List<VehicleWeatherCondition> list)
    {
      // Pairs the group's i-th child with list[i]. For example, three buttons and a two-item list
      // make the third button Invisible, which keeps its space in the layout. The list index
      // follows the child index, so a child that is not a RadioButton still uses up its list slot.
      for (int i = 0; i < _rgWeatherCondition.ChildCount; i++)
      {
        RadioButton radioButton = _rgWeatherCondition.GetChildAt(i) as RadioButton;
        if (radioButton != null)
        {
          VehicleWeatherCondition weatherCondition = list.Count > i ? list[i] : null;
          if (weatherCondition != null)
          {
            radioButton.Visibility = ViewStates.Visible;
            radioButton.Text = weatherCondition.Description;
            // Removing before adding leaves one handler per button, since this method can run
            // twice: once from OnStart and once from the service response.
            radioButton.Click -= WeatherConditionButtonOnClick;
            radioButton.Click += WeatherConditionButtonOnClick;
            if (AppraisalInstance.Instance.WeatherConditionId == list[i].Id)
            {
              _rgWeatherCondition.Check(radioButton.Id);
            }
          }
          else
          {
            radioButton.Visibility = ViewStates.Invisible;
          }
        }
      }
      _rgWeatherCondition.JumpDrawablesToCurrentState();
    }

    private void WeatherConditionButtonOnClick(object sender, EventArgs eventArgs)
    {
      var radioButton = sender as RadioButton;
      var conditionId = GetUnderlyingWeatherConditionId(radioButton.Id);
      // Clicking the condition that is already selected deselects it. If WeatherConditionId is 4
      // and the button maps to 4, the Id becomes null and the group check is cleared. Any other
      // button sets the Id to its mapped value.
      AppraisalInstance.Instance.WeatherConditionId = conditionId == AppraisalInstance.Instance.WeatherConditionId ? null : conditionId as int?;
      if (AppraisalInstance.Instance.WeatherConditionId == null)
      {
        _rgWeatherCondition.ClearCheck();
      }
    }

    private int GetUnderlyingWeatherConditionId(int radioButtonId)
    {
      // Maps the button's layout Id to a fixed list index: Clear 1, Cloudy 2, Other 3, any other
      // button 0. It then returns that entry's Id. If the list is missing or too short, for
      // example Other with a three-item list, it returns 0.
      var index = 0;
      switch (radioButtonId)
      {
        case Resource.Id.rbWeatherConditionClear:
          index = 1;
          break;
        case Resource.Id.rbWeatherConditionCloudy:
          index = 2;
          break;
        case Resource.Id.rbWeatherConditionOther:
          index = 3;
          break;
      }
      if (_weatherConditionList == null || _weatherConditionList.Count <= index)
      {
        return 0;
      }
      return _weatherConditionList[index].Id;
    }

    private void LoadVehicleCondition(List<VehicleCondition> list)
    {
      for (int i = 0; i < _rgVehicleCondition.ChildCount; i++)
      {
        RadioButton radioButton = _rgVehicleCondition.GetChildAt(i) as RadioButton;
        if (radioButton != null)
        {
          VehicleCondition condition = list.Count > i ? list[i] : null;
          if (condition != null)
          {
            radioButton.Visibility = ViewStates.Visible;
            radioButton.Text = condition.Description;
            radioButton.Click -= VehicleConditionButtonOnClick;
            radioButton.Click += VehicleConditionButtonOnClick;
            if (AppraisalInstance.Instance.VehicleConditionId == list[i].Id)
            {
              _rgVehicleCondition.Check(radioButton.Id);
            }
          }
          else
          {
            radioButton.Visibility = ViewStates.Invisible;
          }
        }
      }
      _rgVehicleCondition.JumpDrawablesToCurrentState();
    }

    private void VehicleConditionButtonOnClick(object sender, EventArgs eventArgs)
    {
      var radioButton = sender as RadioButton;
      var conditionId = GetUnderlyingVehicleConditionId(radioButton.Id);
      AppraisalInstance.Instance.VehicleConditionId = conditionId == AppraisalInstance.Instance.VehicleConditionId ? null : conditionId as int?;
      if (AppraisalInstance.Instance.VehicleConditionId == null)
      {
        _rgVehicleCondition.ClearCheck();
      }
    }

    private int GetUnderlyingVehicleConditionId(int radioButtonId)
    {
      // Only the Intact button maps to index 1. Every other button maps to index 0, and a list
      // shorter than the index gives 0.
      var index = 0;
      if (radioButtonId == Resource.Id.rbVehicleConditionIntact)
      {
        index = 1;
      }
      if (_vehicleConditionList == null || _vehicleConditionList.Count <= index)
      {
        return 0;
      }
      return _vehicleConditionList[index].Id;
    }

    private void LockControlsBasedOnRole()
    {
      var isViewingPendingAppraisal = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
      // && binds tighter than ||. The controls stay editable when the user is not salesperson-only
      // and has taken part, or is a valuer viewing a pending appraisal. Everyone else gets the
      // read-only form.
      if (!AppInstance.CurrentUser.IsSalespersonOnly && AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username) || isViewingPendingAppraisal)
      {
        return;
      }
      _rgCarPresent.Enabled = false;
      LockRadioButtonsInGroup(_rgCarPresent);
      _rgWeatherCondition.Enabled = false;
      LockRadioButtonsInGroup(_rgWeatherCondition);
      _rgVehicleCondition.Enabled = false;
      LockRadioButtonsInGroup(_rgVehicleCondition);
      _rgVehicleDriven.Enabled = false;
      LockRadioButtonsInGroup(_rgVehicleDriven);
      _txtTestDriveNote.Enabled = false;
    }

    private void LockRadioButtonsInGroup(RadioGroup radioGroup)
    {
      // Disabling an Android ViewGroup does not disable its children, so each child is disabled as
      // well.
      for (var i = 0; i < radioGroup.ChildCount; i++)
      {
        var child = radioGroup.GetChildAt(i);
        child.Enabled = false;
      }
    }

    public override void OnResume()
    {
      base.OnResume();

      // Handlers are added here and removed in OnPause, so each resume attaches exactly one copy.
      _btnNext.Click += BtnNextClick;
      _rgCarPresent.CheckedChange += RgCarPresent_CheckedChange;
      _rbDrivenYes.Click += VehicleDrivenRadioButton_Click;
      _rbDrivenNo.Click += VehicleDrivenRadioButton_Click;
      _txtTestDriveNote.InputView.AfterTextChanged += TestDriveNote_AfterTextChanged;
    }

    public override void OnPause()
    {
      base.OnPause();

      _btnNext.Click -= BtnNextClick;
      _rgCarPresent.CheckedChange -= RgCarPresent_CheckedChange;
      _rbDrivenYes.Click -= VehicleDrivenRadioButton_Click;
      _rbDrivenNo.Click -= VehicleDrivenRadioButton_Click;
      _txtTestDriveNote.InputView.AfterTextChanged -= TestDriveNote_AfterTextChanged;
    }

    private void RgCarPresent_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs checkedChangeEventArgs)
    {
      // Any check change while subscribed stores true only when the Yes button is the checked one,
      // including a check made in code.
      AppraisalInstance.Instance.IsCarPresent = _rgCarPresent.CheckedRadioButtonId == Resource.Id.rbCarPresentYes;
    }

    private void BtnNextClick(object sender, EventArgs e)
    {
      if (_pager != null && _pager.ChildCount > 0)
      {
        // Jumps to pager page 3. Nothing is saved here because each handler has already written
        // its answer to AppraisalInstance.
        _pager.SetCurrentItem(3, true);
      }
    }

    private void VehicleDrivenRadioButton_Click(object sender, EventArgs eventArgs)
    {
      var radioButton = sender as RadioButton;
      if (radioButton == null)
      {
        return;
      }
      var isDriven = radioButton.Id == Resource.Id.rbDrivenYes;
      // The bool is compared as a lifted nullable. With IsTestDrive null, the comparison is false
      // and the choice is stored. Clicking the same answer again, such as Yes when it is true,
      // resets it to null and clears both buttons.
      AppraisalInstance.Instance.IsTestDrive = isDriven == AppraisalInstance.Instance.IsTestDrive ? null : isDriven as bool?;
      if (AppraisalInstance.Instance.IsTestDrive == null)
      {
        _rgVehicleDriven.ClearCheck();
      }
    }

    private void TestDriveNote_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
    {
      // Saved on every text change, so the note is kept even if the user leaves without pressing
      // Next.
      AppraisalInstance.Instance.TestDriveNote = _txtTestDriveNote.Input;
    }

    protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
    {
      base.OnResponseSuccess(sender, e);
      switch (e.Tag)
      {
        case "ServiceWeatherConditionTag":
          var weatherResponse = e.ResponseObject as VehicleWeatherConditionResponseObject;
          if (weatherResponse?.VehicleWeatherConditionList != null && weatherResponse.VehicleWeatherConditionList.Count > 0)
          {
            // The cache is replaced only by a non-empty server list. The group is refilled from
            // that list only when OnStart found no cached list; otherwise the new list is used
            // from the next OnStart.
            await DatabaseStorage.DeleteAll<VehicleWeatherCondition>();
            await DatabaseStorage.InsertAll(weatherResponse.VehicleWeatherConditionList);

            if (_weatherConditionList == null || _weatherConditionList.Count == 0)
            {
              _weatherConditionList = weatherResponse.VehicleWeatherConditionList;
              LoadWeatherCondition(_weatherConditionList);
            }
          }
          break;
        // Same cache-then-fill pattern as the weather conditions, applied to the vehicle condition
        // group.
        case "ServiceVehicleConditionTag":
          var vehicleConditionResponse = e.ResponseObject as VehicleConditionResponseObject;
          if (vehicleConditionResponse?.VehicleConditionList != null && vehicleConditionResponse.VehicleConditionList.Count > 0)
          {
            await DatabaseStorage.DeleteAll<VehicleCondition>();
            await DatabaseStorage.InsertAll(vehicleConditionResponse.VehicleConditionList);

            if (_vehicleConditionList == null || _vehicleConditionList.Count == 0)
            {
              _vehicleConditionList = vehicleConditionResponse.VehicleConditionList;
              LoadVehicleCondition(_vehicleConditionList);
            }
          }
          break;
      }
    }
  }
}
