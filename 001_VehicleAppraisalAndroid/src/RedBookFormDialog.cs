/*
 * Lets the user pick a vehicle through a chain of eight dependent fields: make, year, family,
 * badge, series, body, engine and transmission. Picking an item in one field passes the selections
 * above it to RedbookSB, asking for the next level's list. The returned task carries no data here,
 * and each next list is handed in through a public Load method that enables and fills the next
 * field. Typing in a field clears and disables every field below it. When AppraisalInstance holds
 * an earlier RedbookSearchModel, each Load method reselects the stored value, which fires the
 * item-click logic and walks the whole chain again; OK writes the current selections back as a new
 * model.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Field order matters: a field is only enabled and filled once the field above it has text,
    /// and a change higher up wipes everything below.
    /// </summary>
    public class RedBookFormDialog : BaseDialog
    {
        /// <summary>
        /// The eight cascade fields, top to bottom; each one's selected item or text feeds the
        /// queries for the fields after it.
        /// </summary>
        private AutoCompleteTextField _tfMake;
        private AutoCompleteTextField _tfYear;
        private AutoCompleteTextField _tfFamily;
        private AutoCompleteTextField _tfBadge;
        private AutoCompleteTextField _tfSeries;
        private AutoCompleteTextField _tfBody;
        private AutoCompleteTextField _tfEngine;
        private AutoCompleteTextField _tfTransmission;

        /// <summary>
        /// Background containers whose touches take focus away from the make field. Either one may
        /// be absent from the layout, so both are null-checked wherever they are used.
        /// </summary>
        private RelativeLayout _redbookRelativeContainer;
        private LinearLayout _redbookLinearContainer;

        protected override int DialogLayoutResId => Resource.Layout.layout_dialog_redbook;
        /// <summary>
        /// Must be set before the dialog starts, because OnStart awaits its make list right away.
        /// </summary>
        public IRedbookShareBusiness RedbookSB { get; set; }

        /// <summary>
        /// Runtime constructor, used when the Xamarin runtime wraps an existing Java-side instance.
        /// </summary>
        protected RedBookFormDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public RedBookFormDialog(Context context) : base(context)
        {
        }

        public RedBookFormDialog(Context context, int theme) : base(context, theme)
        {
        }

        /// <summary>
        /// Binds every view once and sets the localized labels. Handlers are attached later, in
        /// OnStart.
        /// </summary>
        protected override void InitializeDialog(View dialogView)
        {
            NestedScrollView scrollView = dialogView.FindViewById<NestedScrollView>(Resource.Id.nsvRedbookFormContainer);
            // Stops this scroll view from taking part in nested scrolling with a scrolling parent.
            scrollView.NestedScrollingEnabled = false;

            _tfMake = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfMake);
            _tfYear = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfYear);
            _tfFamily = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfFamily);
            _tfBadge = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfBadge);
            _tfSeries = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfSeries);
            _tfBody = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfBody);
            _tfEngine = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfEngine);
            _tfTransmission = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tfTransmission);

            _redbookRelativeContainer = dialogView.FindViewById<RelativeLayout>(Resource.Id.redbookRelativeContainer);
            _redbookLinearContainer = dialogView.FindViewById<LinearLayout>(Resource.Id.redbookLinearContainer);

            // Fields declared by the base dialog; DialogButtonClick tells the buttons apart by
            // comparing view Ids against _btnPositive.
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnDialogPositive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btnDialogClose);

            // Only make starts enabled; the Load methods unlock each later field once its parent
            // has a value.
            _tfYear.Enabled = false;
            _tfFamily.Enabled = false;
            _tfBadge.Enabled = false;
            _tfSeries.Enabled = false;
            _tfBody.Enabled = false;
            _tfEngine.Enabled = false;
            _tfTransmission.Enabled = false;

            ((TextView)_btnPositive).Text = StringResources.ButtonOk;

            AndroidTextView tvTitle = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitle);
            tvTitle.Text = StringResources.DialogTitleRedbook;

            // Make is the only label marked mandatory, matching the single check that
            // DialogButtonClick enforces.
            AndroidTextViewMandatory tvMake = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tvMake);
            tvMake.SetTextMandatory(StringResources.LabelMake);

            AndroidTextView tvYear = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvYear);
            tvYear.Text = StringResources.LabelYear;

            AndroidTextView tvFamily = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvFamily);
            tvFamily.Text = StringResources.LabelFamily;

            AndroidTextView tvBadge = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvBadge);
            tvBadge.Text = StringResources.LabelBadge;

            AndroidTextView tvSeries = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvSeries);
            tvSeries.Text = StringResources.LabelSeries;

            AndroidTextView tvBody = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvBody);
            tvBody.Text = StringResources.LabelBody;

            AndroidTextView tvEngine = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvEngine);
            tvEngine.Text = StringResources.LabelVehicleEngine;

            AndroidTextView tvTransmission = dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTransmission);
            tvTransmission.Text = StringResources.LabelTransmission;
        }

        /// <summary>
        /// Handlers are attached here and detached in OnStop, so each start and stop pair stays
        /// balanced. Because this is async void, a failure in the awaited make request cannot reach
        /// any caller.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            _tfMake.ItemClick += OnItemClick;
            _tfMake.TextChanged += OnTextChanged;
            _tfYear.ItemClick += OnItemClick;
            _tfYear.TextChanged += OnTextChanged;
            _tfFamily.ItemClick += OnItemClick;
            _tfFamily.TextChanged += OnTextChanged;
            _tfBadge.ItemClick += OnItemClick;
            _tfBadge.TextChanged += OnTextChanged;
            _tfSeries.ItemClick += OnItemClick;
            _tfSeries.TextChanged += OnTextChanged;
            _tfBody.ItemClick += OnItemClick;
            _tfBody.TextChanged += OnTextChanged;
            _tfEngine.ItemClick += OnItemClick;
            _tfEngine.TextChanged += OnTextChanged;
            _tfTransmission.ItemClick += OnItemClick;
            _tfTransmission.TextChanged += OnTextChanged;

            if (_redbookRelativeContainer != null)
            {
                _redbookRelativeContainer.Touch += RedbookRelativeContainerOnTouch;
            }

            if (_redbookLinearContainer != null)
            {
                _redbookLinearContainer.Touch += RedbookRelativeContainerOnTouch;
            }

            // Wipes values left from an earlier showing before the fresh make list arrives.
            ResetData();

            // The make field stays empty until this await completes. LoadMakes then runs with
            // whatever list came back, and may replay a stored search.
            List<IDropDownItem> makes = await RedbookSB.GetRedbookMakeList();
            LoadMakes(makes);
        }

        /// <summary>
        /// Clears make and its error, then the seven fields below it; ClearData alone leaves make
        /// untouched.
        /// </summary>
        private void ResetData()
        {
            _tfMake.Input = "";
            _tfMake.Error = null;

            ClearData();
        }

        /// <summary>
        /// Empties and disables every field below make; the make branch of OnTextChanged uses it
        /// for the same purpose.
        /// </summary>
        private void ClearData()
        {
            _tfYear.Input = "";
            _tfYear.Enabled = false;

            _tfFamily.Input = "";
            _tfFamily.Enabled = false;

            _tfBadge.Input = "";
            _tfBadge.Enabled = false;

            _tfSeries.Input = "";
            _tfSeries.Enabled = false;

            _tfBody.Input = "";
            _tfBody.Enabled = false;

            _tfEngine.Input = "";
            _tfEngine.Enabled = false;

            _tfTransmission.Input = "";
            _tfTransmission.Enabled = false;
        }

        /// <summary>
        /// Enables make with the fetched list. With a stored search, it selects the stored MakeId,
        /// and that synthetic click requests years, starting the replay.
        /// </summary>
        private void LoadMakes(List<IDropDownItem> makes)
        {
            _tfMake.Input = "";
            _tfMake.Enabled = true;
            _tfMake.SetAdapter(makes);

            if (HasPreviousSearch)
            {
                // The cast assumes every make row is a RedbookMake; any other item type would
                // throw here.
                SelectAutoCompleteItem(_tfMake, (make) => ((RedbookMake)make).MakeId == AppraisalInstance.Instance.RedbookSearchModel.MakeId);
            }
        }

        /// <summary>
        /// True once OK has stored a search, including one saved in an earlier showing of this
        /// dialog.
        /// </summary>
        private bool HasPreviousSearch => AppraisalInstance.Instance.RedbookSearchModel != null;

        /// <summary>
        /// Selects the first row the predicate accepts and raises OnItemClick as if the user had
        /// tapped it. For example, with rows [A, B, C] where only B matches, index 1 is selected
        /// and OnItemClick gets Position 1 and Item B. A null DataSource or no match gives -1, and
        /// nothing happens.
        /// </summary>
        private void SelectAutoCompleteItem(AutoCompleteTextField autoCompleteField, Predicate<IDropDownItem> findIndexFunc)
        {
            int makeIndex = autoCompleteField.DataSource?.FindIndex(findIndexFunc) ?? -1;
            if (makeIndex > -1)
            {
                autoCompleteField.SelectedItemPosition = makeIndex;
                OnItemClick(autoCompleteField, new DropDownItemClickEventArgs { Position = makeIndex, Item = autoCompleteField.SelectedItem });
            }
        }

        /// <summary>
        /// Only the make field loses focus here; focus on the other fields is left alone.
        /// </summary>
        private void RedbookRelativeContainerOnTouch(object sender, View.TouchEventArgs touchEventArgs)
        {
            if (_tfMake.HasFocus)
            {
                _tfMake.ClearFocus();
            }
        }

        /// <summary>
        /// Mirrors OnStart so the handlers are not attached twice when the dialog is shown again.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            _tfMake.ItemClick -= OnItemClick;
            _tfMake.TextChanged -= OnTextChanged;

            _tfYear.ItemClick -= OnItemClick;
            _tfYear.TextChanged -= OnTextChanged;

            _tfFamily.ItemClick -= OnItemClick;
            _tfFamily.TextChanged -= OnTextChanged;

            _tfBadge.ItemClick -= OnItemClick;
            _tfBadge.TextChanged -= OnTextChanged;

            _tfSeries.ItemClick -= OnItemClick;
            _tfSeries.TextChanged -= OnTextChanged;

            _tfBody.ItemClick -= OnItemClick;
            _tfBody.TextChanged -= OnTextChanged;

            _tfEngine.ItemClick -= OnItemClick;
            _tfEngine.TextChanged -= OnTextChanged;

            _tfTransmission.ItemClick -= OnItemClick;
            _tfTransmission.TextChanged -= OnTextChanged;

            if (_redbookRelativeContainer != null)
            {
                _redbookRelativeContainer.Touch -= RedbookRelativeContainerOnTouch;
            }

            if (_redbookLinearContainer != null)
            {
                _redbookLinearContainer.Touch -= RedbookRelativeContainerOnTouch;
            }
        }

        /// <summary>
        /// Branches on which field was clicked. Each branch reads the selections above that field
        /// from their DataSource position or text, turns the placeholder row into null and requests
        /// the next level's list. Transmission has no branch, so picking one requests nothing.
        /// </summary>
        private async void OnItemClick(object sender, DropDownItemClickEventArgs e)
        {
            View view = sender as View;
            switch (view.Id)
            {
                case Resource.Id.tfMake:
                    _tfMake.Error = null;

                    RedbookMake makeSelected = e.Item as RedbookMake;
                    if(makeSelected != null)
                    {
                        // An item that is not a RedbookMake requests nothing, and year stays as it
                        // was.
                        await RedbookSB.RequestRedbookYears(makeSelected.MakeId);
                    }

                    break;

                case Resource.Id.tfYear:
                    // From here down the parent make is read from its DataSource at
                    // SelectedItemPosition, so a make must already be selected; a negative
                    // position would index out of range.
                    RedbookMake m1 = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                    RedbookYear year = e.Item as RedbookYear;
                    if(year != null)
                    {
                        // Years travel as strings; later levels take the year from the year
                        // field's text instead.
                        await RedbookSB.RequestRedbookFamilies(m1.MakeId, year.Year.ToString());
                    }

                    break;

                case Resource.Id.tfFamily:
                    RedbookMake m2 = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                    // Uses the year field's text, which matches what the year query accepted,
                    // rather than a year object.
                    string y2 = _tfYear.Input;
                    RedbookFamily family = e.Item as RedbookFamily;
                    if (family != null)
                    {
                        await RedbookSB.RequestRedbookBadges(m2.MakeId, y2, family.FamilyCode);
                    }

                    break;

                case Resource.Id.tfBadge:
                    RedbookMake m3 = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                    string y3 = _tfYear.Input;
                    // The family code comes from the selected family object, because the field's
                    // text is only its display title.
                    RedbookFamily f3 = _tfFamily.DataSource[_tfFamily.SelectedItemPosition] as RedbookFamily;
                    RedbookBadge badge = e.Item as RedbookBadge;
                    if (badge != null)
                    {
                        // The placeholder row that LoadBadges adds when there are no badges is
                        // sent as null, not as its display text.
                        string badgeValue = badge.Badge != StringResources.DropdownNoneValue ? badge.Badge : null;
                        await RedbookSB.RequestRedbookSeries(m3.MakeId, y3, f3.FamilyCode, badgeValue);
                    }

                    break;

                case Resource.Id.tfSeries:
                    RedbookMake m4 = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                    string y4 = _tfYear.Input;
                    RedbookFamily f4 = _tfFamily.DataSource[_tfFamily.SelectedItemPosition] as RedbookFamily;
                    string b4 = _tfBadge.Input;
                    RedbookSeries series = e.Item as RedbookSeries;
                    if (series != null)
                    {
                        string badge4 = b4 != StringResources.DropdownNoneValue ? b4 : null;
                        // Badge and series placeholders are each mapped to null on their own, so
                        // either can be absent from the query.
                        string seriesValue = series.Series != StringResources.DropdownNoneValue ? series.Series : null;
                        await RedbookSB.RequestRedbookBodies(m4.MakeId, y4, f4.FamilyCode, badge4, seriesValue);
                    }

                    break;

                case Resource.Id.tfBody:
                    RedbookMake m5 = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                    string y5 = _tfYear.Input;
                    RedbookFamily f5 = _tfFamily.DataSource[_tfFamily.SelectedItemPosition] as RedbookFamily;
                    string b5 = _tfBadge.Input;
                    string s5 = _tfSeries.Input;
                    RedbookBody body = e.Item as RedbookBody;
                    if (body != null)
                    {
                        string badge5 = b5 != StringResources.DropdownNoneValue ? b5 : null;
                        string series5 = s5 != StringResources.DropdownNoneValue ? s5 : null;
                        // A body has a style and a config; each placeholder maps to null
                        // separately. A placeholder row built by LoadBodies sets only the style.
                        string bodyStyle5 = body.StyleDescription != StringResources.DropdownNoneValue ? body.StyleDescription : null;
                        string bodyConfig5 = body.ConfigDescription != StringResources.DropdownNoneValue ? body.ConfigDescription : null;
                        await RedbookSB.RequestRedbookEngines(m5.MakeId, y5, f5.FamilyCode, badge5, series5,
                        bodyStyle5, bodyConfig5);
                    }

                    break;

                case Resource.Id.tfEngine:
                    RedbookMake m6 = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                    string y6 = _tfYear.Input;
                    RedbookFamily f6 = _tfFamily.DataSource[_tfFamily.SelectedItemPosition] as RedbookFamily;
                    string b6 = _tfBadge.Input;
                    string s6 = _tfSeries.Input;
                    // Body is taken from its selected object, not from the text, because the query
                    // needs both its style and its config.
                    RedbookBody body6 = _tfBody.DataSource[_tfBody.SelectedItemPosition] as RedbookBody;
                    RedbookEngineModel engine = e.Item as RedbookEngineModel;
                    if (engine != null)
                    {
                        string badge6 = b6 != StringResources.DropdownNoneValue ? b6 : null;
                        string series6 = s6 != StringResources.DropdownNoneValue ? s6 : null;
                        string bodyStyle6 = body6.StyleDescription != StringResources.DropdownNoneValue ? body6.StyleDescription : null;
                        string bodyConfig6 = body6.ConfigDescription != StringResources.DropdownNoneValue ? body6.ConfigDescription : null;
                        // An engine placeholder becomes null, just as the upper levels do.
                        string engineDescription = engine.EngineDescription != StringResources.DropdownNoneValue ? engine.EngineDescription : null;
                        await RedbookSB.RequestRedbookTransmissions(m6.MakeId, y6, f6.FamilyCode, badge6, series6,
                            bodyStyle6, bodyConfig6, engineDescription);
                    }

                    break;
            }
        }

        /// <summary>
        /// Keeps lower fields from holding values chosen under a different parent. Editing a field
        /// clears and disables every field below it. For example, a change to badge wipes series,
        /// body, engine and transmission. Transmission has no branch, since nothing depends on it.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs args)
        {
            switch ((sender as View).Id)
            {
                case Resource.Id.tfMake:
                    // Clears the same seven fields as the year branch below, since everything
                    // under make depends on it.
                    ClearData();

                    break;

                case Resource.Id.tfYear:
                    _tfFamily.Input = "";
                    _tfFamily.Enabled = false;

                    _tfBadge.Input = "";
                    _tfBadge.Enabled = false;

                    _tfSeries.Input = "";
                    _tfSeries.Enabled = false;

                    _tfBody.Input = "";
                    _tfBody.Enabled = false;

                    _tfEngine.Input = "";
                    _tfEngine.Enabled = false;

                    _tfTransmission.Input = "";
                    _tfTransmission.Enabled = false;

                    break;

                case Resource.Id.tfFamily:
                    _tfBadge.Input = "";
                    _tfBadge.Enabled = false;

                    _tfSeries.Input = "";
                    _tfSeries.Enabled = false;

                    _tfBody.Input = "";
                    _tfBody.Enabled = false;

                    _tfEngine.Input = "";
                    _tfEngine.Enabled = false;

                    _tfTransmission.Input = "";
                    _tfTransmission.Enabled = false;

                    break;

                case Resource.Id.tfBadge:
                    _tfSeries.Input = "";
                    _tfSeries.Enabled = false;

                    _tfBody.Input = "";
                    _tfBody.Enabled = false;

                    _tfEngine.Input = "";
                    _tfEngine.Enabled = false;

                    _tfTransmission.Input = "";
                    _tfTransmission.Enabled = false;

                    break;

                case Resource.Id.tfSeries:
                    _tfBody.Input = "";
                    _tfBody.Enabled = false;

                    _tfEngine.Input = "";
                    _tfEngine.Enabled = false;

                    _tfTransmission.Input = "";
                    _tfTransmission.Enabled = false;

                    break;

                case Resource.Id.tfBody:
                    _tfEngine.Input = "";
                    _tfEngine.Enabled = false;

                    _tfTransmission.Input = "";
                    _tfTransmission.Enabled = false;

                    break;

                case Resource.Id.tfEngine:
                    _tfTransmission.Input = "";
                    _tfTransmission.Enabled = false;

                    break;
            }
        }

        /// <summary>
        /// Fills year only if make still has text; if make was cleared while the request was in
        /// flight, the list is dropped and year stays disabled.
        /// </summary>
        public void LoadYears(List<IDropDownItem> years)
        {
            _tfYear.Input = "";

            if(!string.IsNullOrEmpty(_tfMake.Input))
            {
                _tfYear.Enabled = true;
                _tfYear.SetAdapter(years);
                
                if (HasPreviousSearch)
                {
                    // Years are matched by display title against the stored year string.
                    SelectAutoCompleteItem(_tfYear, (year) => year.GetDropDownTitle() == AppraisalInstance.Instance.RedbookSearchModel.Year);
                }
            }
        }

        public void LoadFamilies(List<IDropDownItem> families)
        {
            _tfFamily.Input = "";

            if(!string.IsNullOrEmpty(_tfYear.Input))
            {
                _tfFamily.Enabled = true;
                _tfFamily.SetAdapter(families);

                if (HasPreviousSearch)
                {
                    // Families are matched by FamilyCode, the same value OK stores as Family, not
                    // by the display title.
                    SelectAutoCompleteItem(_tfFamily, (family) => ((RedbookFamily)family).FamilyCode == AppraisalInstance.Instance.RedbookSearchModel.Family);
                }
            }
        }

        /// <summary>
        /// A null list becomes a single placeholder row. This gives badge some text to pick, so the
        /// non-empty check in LoadSeries can pass and the chain can continue.
        /// </summary>
        public void LoadBadges(List<IDropDownItem> badges)
        {
            _tfBadge.Input = "";
            if (!string.IsNullOrEmpty(_tfFamily.Input))
            {
                _tfBadge.Enabled = true;

                if(badges == null)
                {
                    badges = new List<IDropDownItem>();
                    badges.Add(new RedbookBadge { Badge = StringResources.DropdownNoneValue});
                }

                _tfBadge.SetAdapter(badges);

                if (HasPreviousSearch)
                {
                    // OK stores a placeholder badge as an empty string, so an empty stored badge
                    // is turned back into the placeholder to find that row again. Example: a
                    // stored Badge of "" selects the placeholder row.
                    string badgeSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.RedbookSearchModel.Badge)
                        ? AppraisalInstance.Instance.RedbookSearchModel.Badge
                        : StringResources.DropdownNoneValue;

                    // A null title is compared as an empty string, so it never equals the
                    // placeholder or a real badge.
                    SelectAutoCompleteItem(_tfBadge, (badge) => (badge.GetDropDownTitle() ?? "") == badgeSearchValue);
                }
            }
        }

        /// <summary>
        /// Same pattern as LoadBadges: series is enabled only after a badge has text, and a null
        /// list becomes one placeholder row.
        /// </summary>
        public void LoadSeries(List<IDropDownItem> seriesList)
        {
            _tfSeries.Input = "";
            if (!string.IsNullOrEmpty(_tfBadge.Input))
            {
                _tfSeries.Enabled = true;

                if (seriesList == null)
                {
                    seriesList = new List<IDropDownItem>();
                    seriesList.Add(new RedbookSeries { Series = StringResources.DropdownNoneValue });
                }

                _tfSeries.SetAdapter(seriesList);

                if (HasPreviousSearch)
                {
                    // An empty stored series maps back to the placeholder, reversing the mapping
                    // OK applies.
                    string seriesSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.RedbookSearchModel.Series)
                        ? AppraisalInstance.Instance.RedbookSearchModel.Series
                        : StringResources.DropdownNoneValue;

                    SelectAutoCompleteItem(_tfSeries, (series) => (series.GetDropDownTitle() ?? "") == seriesSearchValue);
                }
            }
        }

        /// <summary>
        /// Same pattern as the levels above; the placeholder body sets only StyleDescription and
        /// leaves ConfigDescription null.
        /// </summary>
        public void LoadBodies(List<IDropDownItem> bodies)
        {
            _tfBody.Input = "";
            if (!string.IsNullOrEmpty(_tfSeries.Input))
            {
                _tfBody.Enabled = true;

                if (bodies == null)
                {
                    bodies = new List<IDropDownItem>();
                    bodies.Add(new RedbookBody { StyleDescription = StringResources.DropdownNoneValue });
                }

                _tfBody.SetAdapter(bodies);

                if (HasPreviousSearch)
                {
                    // A row matches when both its style and its config equal the stored ones (null
                    // config compared as empty), or when it is the placeholder. FindIndex takes
                    // the first match, so a placeholder row listed before the real match would
                    // win.
                    SelectAutoCompleteItem(_tfBody, (body) =>
                    {
                        RedbookSearchModel redbookModel = AppraisalInstance.Instance.RedbookSearchModel;
                        RedbookBody redbookBody = (RedbookBody)body;
                        return (redbookModel.BodyStyle == (redbookBody.StyleDescription ?? "") && (redbookModel.BodyConfig ?? "") == (redbookBody.ConfigDescription ?? ""))
                            || (redbookBody.StyleDescription == StringResources.DropdownNoneValue);
                    });
                }
            }
        }

        /// <summary>
        /// Same gating as the levels above; a null list becomes one placeholder engine.
        /// </summary>
        public void LoadEngines(List<IDropDownItem> engines)
        {
            _tfEngine.Input = "";
            if (!string.IsNullOrEmpty(_tfBody.Input))
            {
                _tfEngine.Enabled = true;

                if (engines == null)
                {
                    engines = new List<IDropDownItem>();
                    engines.Add(new RedbookEngineModel { EngineDescription = StringResources.DropdownNoneValue });
                }

                _tfEngine.SetAdapter(engines);

                if (HasPreviousSearch)
                {
                    // An empty stored engine description is mapped back to the placeholder so it
                    // finds that row.
                    string engineSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.RedbookSearchModel.EngineDescription)
                        ? AppraisalInstance.Instance.RedbookSearchModel.EngineDescription
                        : StringResources.DropdownNoneValue;

                    SelectAutoCompleteItem(_tfEngine, (engine) =>
                    {
                        RedbookEngineModel currentEngine = (RedbookEngineModel)engine;
                        // A null description compares as an empty string.
                        return (currentEngine.EngineDescription ?? "") == engineSearchValue;
                    });
                }
            }
        }

        /// <summary>
        /// Unlike the middle levels, a null list gets no placeholder row here.
        /// </summary>
        public void LoadTransmissions(List<IDropDownItem> tranmissions)
        {
            _tfTransmission.Input = "";
            if (!string.IsNullOrEmpty(_tfEngine.Input))
            {
                _tfTransmission.Enabled = true;
                _tfTransmission.SetAdapter(tranmissions);

                if (HasPreviousSearch)
                {
                    // Transmissions are matched by display title against the text stored by OK.
                    SelectAutoCompleteItem(_tfTransmission, (transmission) => transmission.GetDropDownTitle() == AppraisalInstance.Instance.RedbookSearchModel.Transmission);
                }
            }
        }

        /// <summary>
        /// Validation and saving run only for the positive button when a listener is set; every
        /// other button goes straight to the base handling.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            View view = sender as View;
            if (_btnPositive?.Id == view.Id && _positiveButtonListener != null)
            {
                // Make is the only required field. The error is shown and the dialog stays open
                // without reaching the base handler.
                if (_tfMake.SelectedItemPosition < 0)
                {
                    _tfMake.Error = StringResources.ErrorRedbookMakeRequired;
                    return;
                }

                RedbookMake make = _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake;
                // Levels with no selection keep these empty defaults instead of reading a negative
                // DataSource position.
                string bodyStyle = "";
                string bodyConfig = "";
                string family = "";
                string engine = "";
                string fuelType = "";

                if (_tfBody.SelectedItemPosition >= 0)
                {
                    RedbookBody body = _tfBody.DataSource[_tfBody.SelectedItemPosition] as RedbookBody;
                    bodyStyle = body.StyleDescription;
                    bodyConfig = body.ConfigDescription;
                }

                if (_tfEngine.SelectedItemPosition >= 0)
                {
                    RedbookEngineModel redbookEngine = _tfEngine.DataSource[_tfEngine.SelectedItemPosition] as RedbookEngineModel;
                    engine = redbookEngine.EngineDescription;
                    fuelType = redbookEngine.FuelTypeDescription;
                }

                if (_tfFamily.SelectedItemPosition >= 0)
                {
                    RedbookFamily redbookFamily = _tfFamily.DataSource[_tfFamily.SelectedItemPosition] as RedbookFamily;
                    family = redbookFamily.FamilyCode;
                }

                // Placeholders become empty strings, the reverse of the mapping the Load methods
                // apply. BodyConfig and EngineFuelType are also guarded against null, since a
                // placeholder body or engine never sets them. Year and Transmission are stored as
                // the raw field text.
                RedbookSearchModel redbookModel = new RedbookSearchModel
                {
                    MakeId = make.MakeId,
                    Year = _tfYear.Input,
                    Family = family,
                    Badge = _tfBadge.Input != StringResources.DropdownNoneValue ? _tfBadge.Input : string.Empty,
                    Series = _tfSeries.Input != StringResources.DropdownNoneValue ? _tfSeries.Input : string.Empty,
                    BodyStyle = bodyStyle != StringResources.DropdownNoneValue ? bodyStyle : string.Empty,
                    BodyConfig = bodyConfig != StringResources.DropdownNoneValue && bodyConfig != null ? bodyConfig : string.Empty,
                    EngineDescription = engine != StringResources.DropdownNoneValue ? engine: string.Empty,
                    EngineFuelType = fuelType != StringResources.DropdownNoneValue && fuelType != null ? fuelType : string.Empty,
                    Transmission = _tfTransmission.Input
                };

                // Stored before the base handler runs. It makes HasPreviousSearch true, so the
                // next OnStart replays these selections.
                AppraisalInstance.Instance.RedbookSearchModel = redbookModel;

                base.DialogButtonClick(sender, e);
            }
            else
            {
                // Non-positive buttons, or OK without a listener, skip validation and leave the
                // stored search unchanged.
                base.DialogButtonClick(sender, e);
            }
        }
    }
}
