/*
 * Runs a cascading vehicle lookup over eight auto-complete fields that must be filled in order:
 * make, year, family, variant, series, body, engine, transmission. OnStart attaches the handlers,
 * resets every field and awaits the make list from GlassGuideSB. Picking an item in a field makes
 * OnItemClick ask GlassGuideSB for the next level's options, which the dialog receives through its
 * public Load methods, each of which enables and fills the next field. Editing any field clears
 * and disables every field below it. When AppraisalInstance already holds a search model, each
 * Load method reselects the stored value, which starts the next request and walks the chain down.
 * Pressing OK packs the selections into a new search model on AppraisalInstance.
 */
using Android.Content;
using Android.Widget;
using Android.Views;
using System;
using Android.Runtime;
using System.Collections.Generic;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using static Android.Widget.AdapterView;
using Android.Support.V4.Widget;

namespace VehicleAppraisal.Android
{
	/// <summary>
	/// GlassGuideSB must be assigned before the dialog starts, because OnStart awaits it without a
	/// null check.
	/// </summary>
	public class GlassGuideFormDialog : BaseDialog
	{
		/// <summary>
		/// The eight fields form the cascade. A field is enabled only by its Load method, and only
		/// when the field above it holds text.
		/// </summary>
		private AutoCompleteTextField _tfMake { get; set; }
		private AutoCompleteTextField _tfYear { get; set; }
		private AutoCompleteTextField _tfFamily { get; set; }
		private AutoCompleteTextField _tfVariant { get; set; }
		private AutoCompleteTextField _tfSeries { get; set; }
		private AutoCompleteTextField _tfBody { get; set; }
		private AutoCompleteTextField _tfEngine { get; set; }
		private AutoCompleteTextField _tfTransmission { get; set; }
		/// <summary>
		/// Touching either container takes focus away from the make field. Either container may be
		/// missing from the layout, so both are null-checked wherever they are used.
		/// </summary>
		private RelativeLayout _glassguideRelativeContainer { get; set; }
		private LinearLayout _glassguideLinearContainer { get; set; }

		protected override int DialogLayoutResId => Resource.Layout.popup_glassguide_form;

		/// <summary>
		/// Every list request goes through this service. Its Request methods return nothing here,
		/// so the next list has to be passed back in through the matching Load method.
		/// </summary>
		public IGlassGuideShareBusiness GlassGuideSB { get; set; }

		/// <summary>
		/// This constructor is the one Xamarin.Android uses when it wraps an existing Java object.
		/// </summary>
		protected GlassGuideFormDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{

		}

		public GlassGuideFormDialog(Context context) : base(context)
		{

		}

		public GlassGuideFormDialog(Context context, int theme) : base(context, theme)
		{

		}

		/// <summary>
		/// Looks up the views, locks every field except make, and sets the localized button text
		/// and labels.
		/// </summary>
		protected override void InitializeDialog(View dialogView)
		{
			var nestedScrollView = dialogView.FindViewById<NestedScrollView>(Resource.Id.glassguide_nestedscrollview);
			// Turns off nested scrolling so this scroll view does not pass scroll events to or
			// take them from a nested-scrolling parent.
			nestedScrollView.NestedScrollingEnabled = false;

			_tfMake = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_make_field);
			_tfYear = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_year_field);
			_tfFamily = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_family_field);
			_tfVariant = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_variant_field);
			_tfSeries = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_series_field);
			_tfBody = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_body_field);
			_tfEngine = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_engine_field);
			_tfTransmission = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.glassguide_transmission_field);
			_glassguideRelativeContainer = dialogView.FindViewById<RelativeLayout>(Resource.Id.glassguide_relative_container);
			_glassguideLinearContainer = dialogView.FindViewById<LinearLayout>(Resource.Id.glassguide_linear_container);

			// These two button fields are inherited. DialogButtonClick compares the clicked view's
			// Id with _btnPositive to decide whether to validate.
			_btnPositive = dialogView.FindViewById<Button>(Resource.Id.button_positive);
			_btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.button_close);

			// Only make starts enabled, so the user has to begin at the top of the chain.
			_tfYear.Enabled = false;
			_tfFamily.Enabled = false;
			_tfVariant.Enabled = false;
			_tfSeries.Enabled = false;
			_tfBody.Enabled = false;
			_tfEngine.Enabled = false;
			_tfTransmission.Enabled = false;

			_btnPositive.Text = StringResources.ButtonOk;

      dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_search_title).Text = StringResources.DialogTitleGlassGuide;
			// Make is the only label marked mandatory, matching the single check in
			// DialogButtonClick.
			dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.glassguide_make).SetTextMandatory(StringResources.LabelMake);
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_year).Text = StringResources.LabelYear;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_family).Text = StringResources.LabelFamily;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_variant).Text = StringResources.LabelVariant;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_series).Text = StringResources.LabelSeries;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_body).Text = StringResources.LabelBody;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_engine).Text = StringResources.LabelEngineType;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.glassguide_transmission).Text = StringResources.LabelTransmission;
		}

		/// <summary>
		/// Handlers are attached here and removed in OnStop, so each start and stop pair subscribes
		/// exactly once. ResetData runs before the await, so the make list loaded afterwards is not
		/// wiped by the reset.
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

			_tfVariant.ItemClick += OnItemClick;
			_tfVariant.TextChanged += OnTextChanged;

			_tfSeries.ItemClick += OnItemClick;
			_tfSeries.TextChanged += OnTextChanged;

			_tfBody.ItemClick += OnItemClick;
			_tfBody.TextChanged += OnTextChanged;

			_tfEngine.ItemClick += OnItemClick;
			_tfEngine.TextChanged += OnTextChanged;

			_tfTransmission.ItemClick += OnItemClick;
			_tfTransmission.TextChanged += OnTextChanged;

			if (_glassguideRelativeContainer != null)
			{
				_glassguideRelativeContainer.Touch += GlassguideRelativeContainerOnTouch;
			}

			if (_glassguideLinearContainer != null)
			{
				_glassguideLinearContainer.Touch += GlassguideRelativeContainerOnTouch;
			}

			ResetData();

			// OnStart is async void, so everything above this line finishes before control returns
			// to the caller, and LoadMakes runs once the list arrives.
			var makes = await GlassGuideSB.GetGlassGuideMakeList();
			LoadMakes(makes);
		}

		/// <summary>
		/// Empties make and clears its validation error, then clears everything below make.
		/// </summary>
		private void ResetData()
		{
			_tfMake.Input = "";
			_tfMake.Error = null;
			ClearData();
		}

		/// <summary>
		/// Empties and disables every field below make. OnTextChanged performs the same clearing
		/// for the make field.
		/// </summary>
		private void ClearData()
		{
			_tfYear.Input = "";
			_tfYear.Enabled = false;

			_tfFamily.Input = "";
			_tfFamily.Enabled = false;

			_tfVariant.Input = "";
			_tfVariant.Enabled = false;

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
		/// Enables make, binds the list and, if a previous search exists, reselects its make by
		/// MakeId. Every item is cast to GlassGuideMake for that comparison.
		/// </summary>
		private void LoadMakes(List<IDropDownItem> makes)
		{
			_tfMake.Input = "";
			_tfMake.Enabled = true;

			_tfMake.SetAdapter(makes);

			if (HasPreviousSearch)
			{
				SelectAutoCompleteItem(_tfMake, make => ((GlassGuideMake)make).MakeId == AppraisalInstance.Instance.GlassGuideSearchModel.MakeId);
			}
		}

		/// <summary>
		/// True once a search model has been stored, for example by DialogButtonClick on OK.
		/// </summary>
		private bool HasPreviousSearch => AppraisalInstance.Instance.GlassGuideSearchModel != null;

		/// <summary>
		/// Finds the first item that matches the predicate. The index is -1 when DataSource is null
		/// or nothing matches, and in that case nothing happens. On a match, the code sets the
		/// position and calls OnItemClick directly, as if the user had picked the item. For
		/// example, a stored make found at index 3 gives position 3, and OnItemClick then requests
		/// the years for that make.
		/// </summary>
		private void SelectAutoCompleteItem(AutoCompleteTextField autoCompleteField, Predicate<IDropDownItem> findIndexFunc)
		{
			var index = autoCompleteField.DataSource?.FindIndex(findIndexFunc) ?? -1;

			if (index > -1)
			{
				autoCompleteField.SelectedItemPosition = index;
				OnItemClick(autoCompleteField, new DropDownItemClickEventArgs { Position = index, Item = autoCompleteField.SelectedItem });
			}
		}

		/// <summary>
		/// Shared by both containers. It only clears focus from make and leaves the other fields
		/// alone.
		/// </summary>
		private void GlassguideRelativeContainerOnTouch(object sender, View.TouchEventArgs touchEventArgs)
		{
			if (_tfMake.HasFocus)
			{
				_tfMake.ClearFocus();
			}
		}

		/// <summary>
		/// Mirrors OnStart, removing each handler it added.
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

			_tfVariant.ItemClick -= OnItemClick;
			_tfVariant.TextChanged -= OnTextChanged;

			_tfSeries.ItemClick -= OnItemClick;
			_tfSeries.TextChanged -= OnTextChanged;

			_tfBody.ItemClick -= OnItemClick;
			_tfBody.TextChanged -= OnTextChanged;

			_tfEngine.ItemClick -= OnItemClick;
			_tfEngine.TextChanged -= OnTextChanged;

			_tfTransmission.ItemClick -= OnItemClick;
			_tfTransmission.TextChanged -= OnTextChanged;

			if (_glassguideRelativeContainer != null)
			{
				_glassguideRelativeContainer.Touch -= GlassguideRelativeContainerOnTouch;
			}

			if (_glassguideLinearContainer != null)
			{
				_glassguideLinearContainer.Touch -= GlassguideRelativeContainerOnTouch;
			}
		}

		/// <summary>
		/// Sends a request for the next level, built from everything chosen above the clicked
		/// field. Make is read as the item at its SelectedItemPosition. Year, family, variant and
		/// series are read from the field text. The transmission field has no case, so picking a
		/// transmission requests nothing.
		/// </summary>
		private async void OnItemClick(object sender, DropDownItemClickEventArgs e)
		{
			var view = sender as View;

			switch (view.Id)
			{
				case Resource.Id.glassguide_make_field:

					if (e.Item is GlassGuideMake make)
					{
						// The years come back through LoadYears, which enables the year field.
						await GlassGuideSB.RequestGlassGuideYears(make.MakeId);
					}

					break;
				case Resource.Id.glassguide_year_field:

					var selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;

					if (e.Item is GlassGuideYear year)
					{
						await GlassGuideSB.RequestGlassGuideFamilies(selectedMake.MakeId, year.Year.ToString());
					}

					break;
				case Resource.Id.glassguide_family_field:

					selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;
					var selectedYear = _tfYear.Input;

					if (e.Item is GlassGuideFamily family)
					{
						await GlassGuideSB.RequestGlassGuideVariants(selectedMake.MakeId, selectedYear, family.Family);
					}

					break;
				case Resource.Id.glassguide_variant_field:

					selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;
					selectedYear = _tfYear.Input;
					var selectedFamily = _tfFamily.Input;
					if (e.Item is GlassGuideVariant variant)
					{
						// The "none" placeholder becomes null, so the request carries no variant
						// filter. The later cases treat series, body and engine the same way.
						var variantValue = variant.Variant != StringResources.DropdownNoneValue ? variant.Variant : null;
						await GlassGuideSB.RequestGlassGuideSeries(selectedMake.MakeId, selectedYear, selectedFamily, variantValue);
					}

					break;
				case Resource.Id.glassguide_series_field:

					selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;
					selectedYear = _tfYear.Input;
					selectedFamily = _tfFamily.Input;
					var selectedVariant = _tfVariant.Input;


					if (e.Item is GlassGuideSeries series)
					{
						var variantValue = selectedVariant != StringResources.DropdownNoneValue ? selectedVariant : null;
						var seriesValue = series.Series != StringResources.DropdownNoneValue ? series.Series : null;
						await GlassGuideSB.RequestGlassGuideBodies(selectedMake.MakeId, selectedYear, selectedFamily, variantValue, seriesValue);
					}
					break;
				case Resource.Id.glassguide_body_field:

					selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;
					selectedYear = _tfYear.Input;
					selectedFamily = _tfFamily.Input;
					selectedVariant = _tfVariant.Input;
					var selectedSeries = _tfSeries.Input;

					if (e.Item is GlassGuideBody body)
					{
						var variantValue = selectedVariant != StringResources.DropdownNoneValue ? selectedVariant : null;
						var seriesValue = selectedSeries != StringResources.DropdownNoneValue ? selectedSeries : null;
						var bodyCodeValue = body.BodyCode != StringResources.DropdownNoneValue ? body.BodyCode : null;
						await GlassGuideSB.RequestGlassGuideEngines(selectedMake.MakeId, selectedYear, selectedFamily, variantValue, seriesValue, bodyCodeValue);
					}

					break;
				case Resource.Id.glassguide_engine_field:

					selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;
					selectedYear = _tfYear.Input;
					selectedFamily = _tfFamily.Input;
					selectedVariant = _tfVariant.Input;
					selectedSeries = _tfSeries.Input;

					var selectedBody = _tfBody.Input;
					// Uses the BodyCode of the selected body item rather than the field text, and
					// falls back to the text only when no item is selected.
					if (_tfBody.SelectedItemPosition >= 0)
					{
						var body2 = _tfBody.DataSource[_tfBody.SelectedItemPosition] as GlassGuideBody;
						selectedBody = body2.BodyCode;
					}

					if (e.Item is GlassGuideEngine engine)
					{
						var variantValue = selectedVariant != StringResources.DropdownNoneValue ? selectedVariant : null;
						var seriesValue = selectedSeries != StringResources.DropdownNoneValue ? selectedSeries : null;
						var bodyValue = selectedBody != StringResources.DropdownNoneValue ? selectedBody : null;
						var engineValue = engine.EngineCode != StringResources.DropdownNoneValue ? engine.EngineCode : null;
						await GlassGuideSB.RequestGlassGuideTransmissions(selectedMake.MakeId, selectedYear, selectedFamily, variantValue, seriesValue, bodyValue, engineValue);
					}

					break;
			}
		}

		/// <summary>
		/// Each edit empties and disables every field below the edited one, so no lower choice
		/// survives a change above it. For example, editing family clears variant through
		/// transmission but leaves make and year as they are. The transmission field needs no case
		/// because nothing follows it.
		/// </summary>
		private void OnTextChanged(object sender, EventArgs e)
		{
			var view = sender as View;

			switch (view.Id)
			{
				case Resource.Id.glassguide_make_field:

					// Same clearing as ResetData, but without touching make or its error.
					ClearData();
					break;

				case Resource.Id.glassguide_year_field:

					_tfFamily.Input = "";
					_tfFamily.Enabled = false;

					_tfVariant.Input = "";
					_tfVariant.Enabled = false;

					_tfSeries.Input = "";
					_tfSeries.Enabled = false;

					_tfBody.Input = "";
					_tfBody.Enabled = false;

					_tfEngine.Input = "";
					_tfEngine.Enabled = false;

					_tfTransmission.Input = "";
					_tfTransmission.Enabled = false;
					break;

				case Resource.Id.glassguide_family_field:

					_tfVariant.Input = "";
					_tfVariant.Enabled = false;

					_tfSeries.Input = "";
					_tfSeries.Enabled = false;

					_tfBody.Input = "";
					_tfBody.Enabled = false;

					_tfEngine.Input = "";
					_tfEngine.Enabled = false;

					_tfTransmission.Input = "";
					_tfTransmission.Enabled = false;
					break;

				case Resource.Id.glassguide_variant_field:

					_tfSeries.Input = "";
					_tfSeries.Enabled = false;

					_tfBody.Input = "";
					_tfBody.Enabled = false;

					_tfEngine.Input = "";
					_tfEngine.Enabled = false;

					_tfTransmission.Input = "";
					_tfTransmission.Enabled = false;
					break;

				case Resource.Id.glassguide_series_field:

					_tfBody.Input = "";
					_tfBody.Enabled = false;

					_tfEngine.Input = "";
					_tfEngine.Enabled = false;

					_tfTransmission.Input = "";
					_tfTransmission.Enabled = false;
					break;

				case Resource.Id.glassguide_body_field:

					_tfEngine.Input = "";
					_tfEngine.Enabled = false;

					_tfTransmission.Input = "";
					_tfTransmission.Enabled = false;
					break;

				case Resource.Id.glassguide_engine_field:

					_tfTransmission.Input = "";
					_tfTransmission.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Fills the year field only when make has text. If make is empty, the list is dropped and
		/// the year field stays empty and keeps its previous enabled state.
		/// </summary>
		public void LoadYears(List<IDropDownItem> years)
		{
			_tfYear.Input = "";

			if (!string.IsNullOrEmpty(_tfMake.Input))
			{
				_tfYear.Enabled = true;

				_tfYear.SetAdapter(years);

				if (HasPreviousSearch)
				{
					// The stored year is matched against each item's display title.
					SelectAutoCompleteItem(_tfYear, year => year.GetDropDownTitle() == AppraisalInstance.Instance.GlassGuideSearchModel.Year);
				}
			}
		}

		public void LoadFamilies(List<IDropDownItem> families)
		{
			_tfFamily.Input = "";

			if (!string.IsNullOrEmpty(_tfYear.Input))
			{
				_tfFamily.Enabled = true;

				_tfFamily.SetAdapter(families);

				if (HasPreviousSearch)
				{
					// A null title is compared as "", so a family stored as empty can still match.
					SelectAutoCompleteItem(_tfFamily, family => (family.GetDropDownTitle() ?? "") == AppraisalInstance.Instance.GlassGuideSearchModel.Family);
				}
			}
		}

		/// <summary>
		/// Needs family text before it enables variant. A null list becomes a single "none" item,
		/// so the field stays selectable and the chain can go on.
		/// </summary>
		public void LoadVariants(List<IDropDownItem> variants)
		{
			_tfVariant.Input = "";

			if (!string.IsNullOrEmpty(_tfFamily.Input))
			{
				_tfVariant.Enabled = true;

				//show none option when nothing is returned
				if (variants == null)
				{
					variants = new List<IDropDownItem>();
					variants.Add(new GlassGuideVariant() { Variant = StringResources.DropdownNoneValue });
				}

				_tfVariant.SetAdapter(variants);

				if (HasPreviousSearch)
				{
					// An empty stored variant is looked up as the "none" item, the reverse of the
					// conversion in DialogButtonClick.
					var variantSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.GlassGuideSearchModel.Variant) ? AppraisalInstance.Instance.GlassGuideSearchModel.Variant : StringResources.DropdownNoneValue;
					SelectAutoCompleteItem(_tfVariant, variant => (variant.GetDropDownTitle() ?? "") == variantSearchValue);
				}
			}
		}

		/// <summary>
		/// Same pattern as LoadVariants, one level down: it needs variant text, and a null list
		/// becomes a single "none" series.
		/// </summary>
		public void LoadSeries(List<IDropDownItem> seriesList)
		{
			_tfSeries.Input = "";

			if (!string.IsNullOrEmpty(_tfVariant.Input))
			{
				_tfSeries.Enabled = true;

				//show none option when nothing is returned
				if (seriesList == null)
				{
					seriesList = new List<IDropDownItem>();
					seriesList.Add(new GlassGuideSeries() { Series = StringResources.DropdownNoneValue });
				}

				_tfSeries.SetAdapter(seriesList);

				if (HasPreviousSearch)
				{
					var seriesSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.GlassGuideSearchModel.Series) ? AppraisalInstance.Instance.GlassGuideSearchModel.Series : StringResources.DropdownNoneValue;
					SelectAutoCompleteItem(_tfSeries, series => (series.GetDropDownTitle() ?? "") == seriesSearchValue);
				}
			}
		}

		/// <summary>
		/// A null list becomes a single "none" body whose code and description are both the "none"
		/// text. That way the code match below and the text checks elsewhere both see "none".
		/// </summary>
		public void LoadBodies(List<IDropDownItem> bodies)
		{
			_tfBody.Input = "";

			if (!string.IsNullOrEmpty(_tfSeries.Input))
			{
				_tfBody.Enabled = true;

				//show none option when nothing is returned
				if (bodies == null)
				{
					bodies = new List<IDropDownItem>();
					bodies.Add(new GlassGuideBody() { BodyCode = StringResources.DropdownNoneValue, Description = StringResources.DropdownNoneValue });
				}

				_tfBody.SetAdapter(bodies);

				if (HasPreviousSearch)
				{
					var bodyCodeSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.GlassGuideSearchModel.BodyStyleCode) ? AppraisalInstance.Instance.GlassGuideSearchModel.BodyStyleCode : StringResources.DropdownNoneValue;
					// The previous body is matched by BodyCode, not by display title, because the
					// search model stores the code.
					SelectAutoCompleteItem(_tfBody, body => ((GlassGuideBody)body).BodyCode == bodyCodeSearchValue);
				}
			}
		}

		/// <summary>
		/// Needs body text. As with bodies, a null list becomes a "none" engine, and the stored
		/// engine is matched by EngineCode.
		/// </summary>
		public void LoadEngines(List<IDropDownItem> engines)
		{
			_tfEngine.Input = "";

			if (!string.IsNullOrEmpty(_tfBody.Input))
			{
				_tfEngine.Enabled = true;

				//show none option when nothing is returned
				if (engines == null)
				{
					engines = new List<IDropDownItem>();
					engines.Add(new GlassGuideEngine() { EngineCode = StringResources.DropdownNoneValue, Description = StringResources.DropdownNoneValue });
				}

				_tfEngine.SetAdapter(engines);

				if (HasPreviousSearch)
				{
					var engineSearchValue = !string.IsNullOrEmpty(AppraisalInstance.Instance.GlassGuideSearchModel.Engine) ? AppraisalInstance.Instance.GlassGuideSearchModel.Engine : StringResources.DropdownNoneValue;
					SelectAutoCompleteItem(_tfEngine, engine => ((GlassGuideEngine)engine).EngineCode == engineSearchValue);
				}
			}
		}

		/// <summary>
		/// Unlike the levels above, a null list is not replaced with a "none" item here; it goes
		/// straight to SetAdapter. The previous transmission is matched by TransmissionCode.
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
					SelectAutoCompleteItem(_tfTransmission, transmission => ((GlassGuideTransmission)transmission).TransmissionCode == AppraisalInstance.Instance.GlassGuideSearchModel.Transmission);
				}
			}
		}
        
    /// <summary>
    /// Only the positive button, and only when a positive listener is set, goes through validation.
    /// Every other click goes straight to the base handler.
    /// </summary>
    protected override void DialogButtonClick(object sender, EventArgs e)
		{
			var view = sender as View;

			if (_btnPositive?.Id == view.Id && _positiveButtonListener != null)
			{
				// Without a selected make, the error is shown and the method returns before the
				// base handler, so the click goes no further.
				if (_tfMake.SelectedItemPosition < 0)
				{
					_tfMake.Error = StringResources.ErrorGlassGuideMakeRequired;
					return;
				}

				var selectedMake = _tfMake.DataSource[_tfMake.SelectedItemPosition] as GlassGuideMake;

				// Body, engine and transmission start from the field text and switch to the codes
				// of their selected items when a selection exists.
				var bodyInputValue = _tfBody.Input;
				var engineInputValue = _tfEngine.Input;
				var transmissionInputValue = _tfTransmission.Input;

				if (_tfBody.SelectedItemPosition >= 0)
				{
					var selectedBody = _tfBody.DataSource[_tfBody.SelectedItemPosition] as GlassGuideBody;
					bodyInputValue = selectedBody.BodyCode;
				}

				if (_tfEngine.SelectedItemPosition >= 0)
				{
					var selectedEngine = _tfEngine.DataSource[_tfEngine.SelectedItemPosition] as GlassGuideEngine;
					engineInputValue = selectedEngine.EngineCode;
				}

				if (_tfTransmission.SelectedItemPosition >= 0)
				{
					var selectedTransmission = _tfTransmission.DataSource[_tfTransmission.SelectedItemPosition] as GlassGuideTransmission;
					transmissionInputValue = selectedTransmission.TransmissionCode;
				}
				
				// Every "none" value becomes an empty string, which the Load methods turn back
				// into "none" when they restore the search. Transmission is stored as it stands.
				var searchModel = new GlassGuideSearchModel
				{
					MakeId = selectedMake.MakeId,
					Year = _tfYear.Input,
					Family = _tfFamily.Input,
					Variant = _tfVariant.Input != StringResources.DropdownNoneValue ? _tfVariant.Input : string.Empty,
					Series = _tfSeries.Input != StringResources.DropdownNoneValue ? _tfSeries.Input : string.Empty,
					BodyStyleCode = bodyInputValue != StringResources.DropdownNoneValue ? bodyInputValue : string.Empty,
					Engine = engineInputValue != StringResources.DropdownNoneValue ? engineInputValue : string.Empty,
					Transmission = transmissionInputValue
				};

				// The model is stored before the base handler runs, so HasPreviousSearch is true
				// the next time the dialog starts.
				AppraisalInstance.Instance.GlassGuideSearchModel = searchModel;

				base.DialogButtonClick(sender, e);
			}
			else
			{
				base.DialogButtonClick(sender, e);
			}
		}
	}
}
