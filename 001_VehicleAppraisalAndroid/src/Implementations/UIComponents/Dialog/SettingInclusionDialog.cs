/*
 * Adds or edits a vehicle inclusion, which has a required description and an optional price.
 * InitializeDialog binds the fields. SetInclusion must then be called to choose between add mode
 * (null) and edit mode and to fill the fields. On Save, DialogButtonClick checks the description,
 * parses the price, calls SettingsShareBusiness to add or update, and finally notifies the
 * positive-button listener.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
	public class SettingInclusionDialog : BaseDialog
	{
		private AndroidTextField _tfPrice;
		private AndroidTextField _tfInclusion;

		private SettingsShareBusiness _shareBusiness;

		/// <summary>
		/// Null means a new inclusion is being added. Otherwise it is the record being edited, and
		/// Save changes it in place.
		/// </summary>
		public VehicleInclusion Inclusion { get; private set; }

		protected override int DialogLayoutResId
		{
			get
			{
				return Resource.Layout.layout_dialog_inclusion;
			}
		}

		protected SettingInclusionDialog(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public SettingInclusionDialog(Context context) : base(context)
		{
		}

		public SettingInclusionDialog(Context context, int theme) : base(context, theme)
		{
		}

		protected override void InitializeDialog(View dialogView)
		{
		    dialogView.FindViewById<TextView>(Resource.Id.tvDialogTitle).Text = StringResources.DialogTitleInclusion;

            var tvPrice = dialogView.FindViewById<TextView>(Resource.Id.tv_price);
			tvPrice.Text = StringResources.LabelPrice;
			_tfPrice = dialogView.FindViewById<AndroidTextField>(Resource.Id.tf_price);
			// The signed-number input type lets the keyboard offer a minus sign for the price.
			_tfPrice.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
			_tfPrice.ImeAction = ImeAction.Done;

			var tvInclusion = dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tv_inclusion);
			tvInclusion.SetTextMandatory(StringResources.LabelInclusion);
			_tfInclusion = dialogView.FindViewById<AndroidTextField>(Resource.Id.tf_inclusion);
			_tfInclusion.ImeAction = ImeAction.Next;

			_tfInclusion.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;

			_btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
			_btnPositive.Text = StringResources.ButtonSave;

			_btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }

		/// <summary>
		/// Reads _tfPrice and _tfInclusion, so it has to run after InitializeDialog has bound them.
		/// </summary>
		public void SetInclusion(VehicleInclusion inclusion, SettingsShareBusiness shareBusiness)
		{
			_tfPrice.Hint = CurrencySymbol;

			// Set inclusion
			Inclusion = inclusion;

			// Shared business
			_shareBusiness = shareBusiness;

			// Reset fields
			_tfInclusion.Error = null;

			// Setting
			if (Inclusion != null)
			{
				_tfInclusion.Input = Inclusion.Description;
				// A missing price and a zero price both leave the field empty, so an edit that is
				// saved untouched stores null rather than 0.
				_tfPrice.Input = Inclusion.DefaultPrice == null || Inclusion.DefaultPrice.Value == 0 ? string.Empty : Inclusion.DefaultPrice.Value.ToString();
			}
			else
			{
				_tfInclusion.Input = string.Empty;
				_tfPrice.Input = string.Empty;
			}
		}

		/// <summary>
		/// All the steps after the awaits run only once the add or update call has finished.
		/// </summary>
		protected async override void DialogButtonClick(object sender, EventArgs e)
		{
			SoftKeyboardUtil.HideKeyboard(this.Context, null);

			var btn = sender as View;
			// Only the Save button, with a listener attached, takes the save path. The close
			// button or a missing listener falls back to the base handling.
			if (btn == null || _btnPositive == null || btn.Id != _btnPositive.Id || _positiveButtonListener == null)
			{
				base.DialogButtonClick(sender, e);
				return;
			}

			// A description made only of spaces trims to empty and is rejected, and the dialog
			// stays open.
			var inclusion = _tfInclusion.Input.Trim();
			if (string.IsNullOrEmpty(inclusion))
			{
				_tfInclusion.Error = StringResources.ErrorInclusionRequired;
				return;
			}

			double price = 0;
			// An empty or unparseable price is treated as absent. For example, "12.5" gives 12.5,
			// while "abc" gives false, and price stays 0.
			bool isCorrectPrice = !string.IsNullOrEmpty(_tfPrice.Input) && double.TryParse(_tfPrice.Input, out price);

			if (Inclusion == null)
			{
				// The new record takes the raw description text, and an absent price becomes 0
				// here, whereas an edit stores null.
				var model = new VehicleInclusionRequest
				{
					Status = 1,
					CompanyId = 1,
					Description = _tfInclusion.Input,
					DefaultPrice = isCorrectPrice ? price : 0
				};
				await _shareBusiness.AddVehicleInclusion(model);
			}
			else
			{
				Inclusion.IsEdit = true;
				Inclusion.Description = _tfInclusion.Input;
				Inclusion.DefaultPrice = isCorrectPrice ? price : (double?)null;
				await _shareBusiness.UpdateVehicleInclusion(Inclusion);
			}

			// -1 is Android's positive-button code, so the listener sees an ordinary Save click
			// once the save has finished.
			_positiveButtonListener.OnClick(this, -1);
		}
	}
}
