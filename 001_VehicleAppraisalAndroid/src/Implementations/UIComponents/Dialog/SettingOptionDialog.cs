/*
 * Adds or edits a vehicle option, which needs a category picked from the database, a description,
 * and an optional price. InitializeDialog binds the fields. SetOption then supplies the option
 * (null for add), the business object and the storage. OnStart loads the categories and, when
 * editing, preselects the stored one before the base start runs. DialogButtonClick validates the
 * category and description, parses the price, and adds or updates through SettingsShareBusiness
 * before notifying the positive-button listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
	public class SettingOptionDialog : BaseDialog
	{
		private AndroidTextField _tfPrice;
		private AndroidTextField _tfOption;
		private AutoCompleteTextField _txtCategory;

		private SettingsShareBusiness _shareBusiness;
		private BaseDatabaseStorage _databaseStorage;

        /// <summary>
        /// Filled by OnStart. Its order matches the positions in _txtCategory, and the save path
        /// relies on that to turn the selected position into a category Id.
        /// </summary>
        private List<VehicleOptionTypeCategory> _categoryList;

		/// <summary>
		/// Null means add mode. Otherwise it is the option being edited in place.
		/// </summary>
		public VehicleOptionType Option { get; private set; }

		protected override int DialogLayoutResId
		{
			get
			{
				return Resource.Layout.layout_dialog_option;
			}
		}

		protected SettingOptionDialog (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public SettingOptionDialog(Context context) : base(context)
		{
		}

		public SettingOptionDialog(Context context, int theme) : base(context, theme)
		{
		}

		protected override void InitializeDialog(View dialogView)
		{
		    dialogView.FindViewById<TextView>(Resource.Id.tvDialogTitle).Text = StringResources.DialogTitleOption;

            var tvCategory = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tv_category);
			tvCategory.SetTextMandatory(StringResources.LabelCategory);
			_txtCategory = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.tf_category);

			var tvOption = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tv_option);
			tvOption.SetTextMandatory(StringResources.LabelOption);
			_tfOption = dialogView.FindViewById<AndroidTextField>(Resource.Id.tf_option);
			_tfOption.ImeAction = ImeAction.Done;

			var tvPrice = dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_price);
			tvPrice.Text = StringResources.LabelPrice;
			_tfPrice = dialogView.FindViewById<AndroidTextField>(Resource.Id.tf_price);
			_tfPrice.InputType = InputTypes.ClassNumber;
			_tfPrice.ImeAction = ImeAction.Next;

			_tfOption.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;

			_btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
			_btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
		}

		/// <summary>
		/// Must run after InitializeDialog and before the dialog starts, because OnStart reads
		/// _databaseStorage.
		/// </summary>
		public void SetOption(VehicleOptionType option, SettingsShareBusiness shareBusiness, BaseDatabaseStorage databaseStorage)
		{
			_tfPrice.Hint = CurrencySymbol;

			// Set option
			Option = option;

			// Shared business
			_shareBusiness = shareBusiness;

			// Database
			_databaseStorage = databaseStorage;

			// Setting
			if (Option != null)
			{
				// A positive saved price is shown both as a formatted currency hint and as plain
				// input text. For example, 1500 fills the input with "1500". Null, zero or a
				// negative price leaves only the currency symbol as the hint.
				_tfPrice.Hint = option.DefaultPrice == null || option.DefaultPrice <= 0 ? CurrencySymbol : option.DefaultPrice.Value.ToCurrency(CurrencySymbol);
				_tfPrice.Input = option.DefaultPrice == null || option.DefaultPrice <= 0 ? string.Empty : option.DefaultPrice.Value.ToString();

				_tfOption.Input = option.Description;

				// The category is locked when editing, and the update path never changes it.
				_txtCategory.Enabled = false;
			}
		}

		/// <summary>
		/// An async void override: base.OnStart runs only after the category load finishes.
		/// </summary>
		protected override async void OnStart()
		{
			// If the load returns null or an empty list, no adapter is set and the category field
			// stays unselected.
			_categoryList = await _databaseStorage.GetAll<VehicleOptionTypeCategory>();
			if (_categoryList != null && _categoryList.Count > 0)
			{
				_txtCategory.SetAdapter(_categoryList.ToList<IDropDownItem>());
			}

			// When editing, the field is set to the category whose Id matches the option. If no
			// category matches, index stays -1 and nothing is selected.
			if (Option != null)
			{
				var index = -1;
				if (_categoryList != null && _categoryList.Count > 0)
				{
					index = _categoryList.FindIndex(m => m.Id == Option.VehicleOptionTypeCategoryId);
				}
				if (index >= 0)
				{
					_txtCategory.SelectedItemPosition = index;
				}
			}

			base.OnStart();
		}

		protected async override void DialogButtonClick(object sender, EventArgs e)
		{
			SoftKeyboardUtil.HideKeyboard(this.Context, null);

            var btn = sender as View;
			// Only the Save button, with a listener attached, runs validation and saving. Any
			// other button goes to the base handler at the end.
			if (btn != null && _btnPositive != null && btn.Id == _btnPositive.Id && _positiveButtonListener != null)
			{
                // A negative position means no category is chosen. This also happens in add mode
                // when the category list was empty.
                if (_txtCategory.SelectedItemPosition < 0)
                {
                    _txtCategory.Error = StringResources.ErrorOptionCategoryRequired;
                    return;
                }

				// Trimming means a description of only spaces counts as missing. The
				// null-conditional guards against a null input.
				var option = _tfOption.Input?.Trim();
				if (string.IsNullOrEmpty(option))
				{
					_tfOption.Error = StringResources.ErrorOptionRequired;
					return;
				}

				double price = 0;
				// Absent or unparseable price text leaves isCorrectPrice false.
				bool isCorrectPrice = !string.IsNullOrEmpty(_tfPrice.Input) && double.TryParse(_tfPrice.Input, out price);

				if (Option == null)
				{
					// CategoryId falls back to 0 when the selected position is outside the loaded
					// list. An invalid price is stored as 0 for a new option, while an edit stores
					// null.
					var model = new VehicleOptionRequest
					{
						Status = 1,
						CompanyId = 1,
						Description = option,
						DefaultPrice = isCorrectPrice ? price : 0,
                        CategoryId = _categoryList.Count > _txtCategory.SelectedItemPosition ? _categoryList[_txtCategory.SelectedItemPosition].Id : 0
					};
					await _shareBusiness.AddVehicleOption(model);
				}
				else
				{
					Option.IsEdit = true;
					// The edit path stores the untrimmed input, unlike the add path, which stores
					// the trimmed text.
					Option.Description = _tfOption.Input;
					Option.DefaultPrice = isCorrectPrice ? price : (double?)null;
					await _shareBusiness.UpdateVehicleOption(Option);
				}

				// -1 is Android's positive-button code, sent only after the add or update has
				// completed.
				_positiveButtonListener.OnClick(this, -1);
			}
			else
			{
				base.DialogButtonClick(sender, e);
			}
		}
	}
}
