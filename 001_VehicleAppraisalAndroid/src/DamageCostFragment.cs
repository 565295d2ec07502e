/*
 * Edits the default repair cost of each vehicle condition. Conditions are shown in two groups,
 * exterior and interior, and each group row holds a nested list of editable cost fields.
 * InitializeFragment requests the condition settings; OnResponseSuccess appends the received
 * conditions to _conditionSettings, and they are then grouped under the two type settings and
 * bound to the list. Typing in a cost field writes into the condition setting bound to that row. A
 * JSON snapshot of every condition's id and cost is taken after loading and after each complete
 * save, and HasChanges compares a fresh snapshot with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class DamageCostFragment : BaseSettingsFragment
    {
        AndroidRecyclerView _rvCondition;
        SettingConditionAdapter _adapter;
        /// <summary>
        /// The two fixed groups, Exterior then Interior. Each receives its conditions as
        /// ConditionSettings, and the whole list is what SaveSettings sends.
        /// </summary>
        List<VehicleConditionTypeSetting> _conditionTypeSettings;
        /// <summary>
        /// Flat list of every condition setting received. The load responses append to it, and a
        /// successful group update filters it by type.
        /// </summary>
        List<VehicleConditionSetting> _conditionSettings;
        /// <summary>
        /// JSON from GetConditionTypesSnapshot at the last load or complete save. It stays null
        /// until LoadOptions has run with at least one group.
        /// </summary>
        string _existingDamageCostSettingsSnapshot;
        /// <summary>
        /// Set when one of the two group updates of the current save has succeeded, or when a
        /// group has nothing to send.
        /// </summary>
        bool _otherConditionGroupSaved;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_settings_damage_cost;

        public DamageCostFragment()
        {
        }

        /// <summary>
        /// Tablets show the two groups side by side in a two-column grid, while phones stack them
        /// in one vertical list.
        /// </summary>
        protected override void BindControls(View rootView)
        {
            _rvCondition = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.recyclerOptionCondition);
            rootView.FindViewById<AndroidTextView>(Resource.Id.textViewToolbarHeader).Text = StringResources.TitleSettingsOption;

            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvCondition.SpanCount = 2;
                _rvCondition.LayoutType = RecyclerViewType.Grid;
            }
            else
            {
                _rvCondition.LayoutType = RecyclerViewType.ListVertical;
            }
        }

        protected override async void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.ReloadToolbar(ScreenType.SettingDamageCostValue, false);
            // The adapter starts empty so the list is attached before the network request, and
            // LoadOptions fills it afterwards.
            _adapter = new SettingConditionAdapter(new List<VehicleConditionTypeSetting>(), Resource.Layout.layout_row_condition_type);
            _rvCondition.SetAdapter(_adapter);
            _conditionTypeSettings = new List<VehicleConditionTypeSetting>
            {
                  new VehicleConditionTypeSetting
                  {
                      ConditionType = VehicleConditionType.Exterior,
                      Description = StringResources.TabTitleExterior
                  },

                  new VehicleConditionTypeSetting
                  {
                      ConditionType = VehicleConditionType.Interior,
                      Description = StringResources.TabTitleInterior
                  }
            };

            // Must exist before the request, because the condition load responses append to it in
            // OnResponseSuccess.
            _conditionSettings = new List<VehicleConditionSetting>();

            // Request vehicle condition settings.
            await RestfulApi.RequestVehicleConditionSettings();

            // Combine VehicleConditionSettings to the Lists as sub list of VehicleConditionTypeSettings.
            RestfulApi.CombineConditionSettings(_conditionTypeSettings, _conditionSettings);
            LoadOptions();
        }

        void LoadOptions()
        {
            // When there are no groups, nothing is bound and no snapshot is taken. The
            // null-conditional check also covers a null list.
            if (_conditionTypeSettings?.Count > 0)
            {
                _adapter.DataSource.Clear();
                _adapter.DataSource.AddRange(_conditionTypeSettings);
                _adapter.NotifyDataSetChanged();
                // Taken after binding, because the snapshot reads the adapter's data source rather
                // than _conditionTypeSettings.
                _existingDamageCostSettingsSnapshot = GetConditionTypesSnapshot();
            }
        }

        /// <summary>
        /// Builds a change-detection string: every condition of every group, sorted by Id, reduced
        /// to its Id and cost, and serialised to JSON. Sorting makes the string independent of
        /// group and row order, so only a changed cost, including one cleared to null, makes two
        /// snapshots differ.
        /// </summary>
        string GetConditionTypesSnapshot()
        {
            var flatList = _adapter.DataSource
                .SelectMany(category => category.ConditionSettings)
                .OrderBy(conditionType => conditionType.Id)
                .Select(conditionType => new
                {
                    ConditionId = conditionType.Id,
                    DamageCost = conditionType.DefaultCost
                });

            var json = JsonConvert.SerializeObject(flatList);
            return json;
        }

        /// <summary>
        /// Starts a save of both groups. The flag set first is read by the two update-success cases
        /// to decide which response retakes the snapshot.
        /// </summary>
        protected override async System.Threading.Tasks.Task SaveSettings()
        {
            // A group without conditions sends no update, so the other one alone retakes the snapshot.
            _otherConditionGroupSaved = _conditionTypeSettings.Any(t => !(t.ConditionSettings?.Count > 0));
            await RestfulApi.UpdateVehicleConditionSettings(_conditionTypeSettings);
        }

        /// <summary>
        /// Responses are told apart by tag string. A successful save refreshes the local cache from
        /// the edited in-memory list and, once both groups have saved, retakes the snapshot, so the
        /// saved values no longer count as changes.
        /// </summary>
        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var responseTag = e.Tag;

            switch (responseTag)
            {
                // Load responses write a non-empty condition list to the local database and append
                // it to _conditionSettings. An empty response, or one of another type that fails
                // the cast, is ignored.
                case "ServiceExteriorConditionTag":
                    var vehicleExterior = e.ResponseObject as VehicleExteriorConditionResponseObject;
                    if (vehicleExterior?.ExteriorConditions?.Count > 0)
                    {
                        DatabaseStorage.Populate<VehicleExteriorCondition>(vehicleExterior.ExteriorConditions);
                        _conditionSettings.AddRange(vehicleExterior.ExteriorConditions);
                    }
                    break;
                case "ServiceInteriorConditionTag":
                    var vehicleInterior = e.ResponseObject as VehicleInteriorConditionResponseObject;
                    if (vehicleInterior?.InteriorConditions?.Count > 0)
                    {
                        DatabaseStorage.Populate<VehicleInteriorCondition>(vehicleInterior.InteriorConditions);
                        _conditionSettings.AddRange(vehicleInterior.InteriorConditions);
                    }
                    break;
                case "ServiceExteriorConditionSettingUpdateTag":
                    // Exterior update success rebuilds the exterior rows from _conditionSettings
                    // as VehicleExteriorCondition records and stores them.
                    DismissProgressDialog();
                    var exteriorConditions = _conditionSettings.Where(c => c.ConditionType == VehicleConditionType.Exterior).Select(c => new VehicleExteriorCondition
                    {
                        Id = c.Id,
                        Description = c.Description,
                        DefaultCost = c.DefaultCost,
                        StatusId = c.StatusId
                    }).ToList();
                    DatabaseStorage.Populate<VehicleExteriorCondition>(exteriorConditions);
                    // When both groups have conditions, SaveSettings clears the flag, so whichever
                    // update succeeds first only sets it and the second retakes the snapshot. When
                    // one group is empty the flag starts true, so the single update retakes the
                    // snapshot at once.
                    if (_otherConditionGroupSaved)
                        _existingDamageCostSettingsSnapshot = GetConditionTypesSnapshot();
                    else
                        _otherConditionGroupSaved = true;
                    // The settings dialog is shown only from the exterior case; the interior case
                    // just dismisses the progress dialog.
                    ShowSettingDialog();
                    break;
                case "ServiceInteriorConditionSettingUpdateTag":
                    var interiorConditions = _conditionSettings.Where(c => c.ConditionType == VehicleConditionType.Interior).Select(c => new VehicleInteriorCondition
                    {
                        Id = c.Id,
                        Description = c.Description,
                        DefaultCost = c.DefaultCost,
                        StatusId = c.StatusId
                    }).ToList();
                    DatabaseStorage.Populate<VehicleInteriorCondition>(interiorConditions);
                    // Same two-step handshake as the exterior case, so the order in which the two
                    // update responses arrive doesn't matter.
                    if (_otherConditionGroupSaved)
                        _existingDamageCostSettingsSnapshot = GetConditionTypesSnapshot();
                    else
                        _otherConditionGroupSaved = true;
                    DismissProgressDialog();
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            // The progress dialog is dismissed for any failed request before the base handling
            // runs.
            DismissProgressDialog();
            base.OnResponseFailed(sender, e);
        }

        protected override bool HasChanges()
        {
            // Returns true when any cost differs from the last snapshot. A cost edited from 10 to
            // 12 and back to 10 gives the same string, so it counts as no change.
            var currentDamageCostSettings = GetConditionTypesSnapshot();
            return currentDamageCostSettings != _existingDamageCostSettingsSnapshot;
        }
    }

    /// <summary>
    /// Adapter for the group rows; each row holder creates its own nested adapter for its
    /// conditions. The `as` cast returns null if the base creates a holder of another type.
    /// </summary>
    public class SettingConditionAdapter : BaseRecyclerAdapter<SettingConditionItemViewHolder, VehicleConditionTypeSetting>
    {
        public SettingConditionAdapter(List<VehicleConditionTypeSetting> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var item = base.OnCreateViewHolder(parent, viewType) as SettingConditionItemViewHolder;
            return item;
        }
    }

    /// <summary>
    /// Adapter for the condition rows inside one group, with one editable cost field per row.
    /// </summary>
    public class SettingConditionItemAdapter : BaseRecyclerAdapter<SettingConditionSubItemViewHolder, VehicleConditionSetting>
    {
        public SettingConditionItemAdapter(List<VehicleConditionSetting> dataSource, int itemLayoutResId) : base(dataSource, itemLayoutResId)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var item = base.OnCreateViewHolder(parent, viewType) as SettingConditionSubItemViewHolder;
            return item;
        }
    }

    /// <summary>
    /// Row for one condition group: a title plus its own nested vertical list of condition cost
    /// rows.
    /// </summary>
    public class SettingConditionItemViewHolder : BaseViewHolder<VehicleConditionTypeSetting>
    {
        AndroidTextView _lblCondition;
        AndroidRecyclerView _rvConditionItem;
        SettingConditionItemAdapter _adapter;

        public SettingConditionItemViewHolder(View itemView) : base(itemView)
        {
            _lblCondition = itemView.FindViewById<AndroidTextView>(Resource.Id.textViewName);
            _rvConditionItem = itemView.FindViewById<AndroidRecyclerView>(Resource.Id.recyclerViewConditionItem);
            _rvConditionItem.LayoutType = RecyclerViewType.ListVertical;
            // HasFixedSize tells the RecyclerView that item changes don't alter its own size, so
            // it can skip re-measuring on updates.
            _rvConditionItem.HasFixedSize = true;

            // Each group row owns this nested adapter and reuses it whenever the holder is rebound
            // to another group.
            _adapter = new SettingConditionItemAdapter(new List<VehicleConditionSetting>(), Resource.Layout.layout_row_condition_sub_item);
            _rvConditionItem.SetAdapter(_adapter);
            _rvConditionItem.AddOnItemTouchListener(new Screens.Setting.Option.CustomRecyclerTouchListener());
        }

        public override void LoadData(VehicleConditionTypeSetting data)
        {
            _lblCondition.Text = data.Description;

            // Cleared first because RecyclerView reuses holders. Without it, a rebound row would
            // keep the previous group's conditions, and a group with null or no conditions would
            // show stale rows.
            _adapter.DataSource.Clear();

            if (data.ConditionSettings?.Count > 0)
            {
                _adapter.DataSource.AddRange(data.ConditionSettings);
            }

            _adapter.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// Row for one condition: its name and a decimal cost field whose text edits are written back
    /// into the bound setting.
    /// </summary>
    public class SettingConditionSubItemViewHolder : BaseViewHolder<VehicleConditionSetting>
    {
        AndroidTextView _lblCondition;
        AndroidTextField _txtDamageCost;
        VehicleConditionSetting _conditionSetting;

        public SettingConditionSubItemViewHolder(View itemView) : base(itemView)
        {
            _lblCondition = itemView.FindViewById<AndroidTextView>(Resource.Id.textViewName);
            _txtDamageCost = itemView.FindViewById<AndroidTextField>(Resource.Id.tfDamageCost);
            _txtDamageCost.InputType = InputTypes.NumberFlagDecimal | InputTypes.ClassNumber;
            // Subscribed once per holder, so the handler always writes into whichever setting
            // LoadData bound last.
            _txtDamageCost.InputView.TextChanged += InputView_TextChanged;
        }

        public override void LoadData(VehicleConditionSetting data)
        {
            // Bound before the field text is set, so that text changes write into this row's
            // setting and not the previous one's.
            _conditionSetting = data;
            _lblCondition.Text = data.Description;

            if (data.DefaultCost != null)
                _txtDamageCost.Input = data.DefaultCost.Value.ToString("N2");
        }

        void InputView_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the field sets the cost to null rather than zero, and the snapshot records
            // that as a change.
            if (string.IsNullOrEmpty(_txtDamageCost.Input))
            {
                _conditionSetting.DefaultCost = null;
                return;
            };

            decimal damageCost;

            // Text that doesn't parse leaves the last parsed cost in place.
            if (decimal.TryParse(_txtDamageCost.Input, out damageCost))
                _conditionSetting.DefaultCost = damageCost;
        }
    }
}
