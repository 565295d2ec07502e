/*
 * Base class for custom alert dialogs that inflate their own layout and route clicks on their own
 * buttons to standard dialog click listeners. The Context constructors inflate the subclass's
 * layout and pass it to InitializeDialog, where subclasses can assign the button fields. SetButton
 * stores text and listener on those fields rather than on the built-in buttons. Click handlers are
 * attached in OnStart and removed in OnStop, and each click dismisses the dialog before invoking
 * the matching listener.
 */
using System;

using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
	public abstract class BaseDialog : AlertDialog
	{
		protected ImageButton _btnClose;
		protected ImageButton _btnRemove;
		protected Button _btnPositive;
		protected Button _btnNegative;
		protected Button _btnNeutral;
		protected IDialogInterfaceOnClickListener _positiveButtonListener;
		protected IDialogInterfaceOnClickListener _negativeButtonListener;
		protected IDialogInterfaceOnClickListener _neutralButtonListener;

		/// <summary>
		/// This constructor does not inflate the layout, so the button fields stay unset unless
		/// something else assigns them.
		/// </summary>
		protected BaseDialog(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public string CurrencySymbol
		{
			get;
			set;
		}

		protected BaseDialog(Context context) : base(context)
		{
			// Runs inside the base constructor, so a subclass's own constructor body has not run
			// yet when DialogLayoutResId and InitializeDialog are called.
			InflateLayout(context);
		}

		protected BaseDialog(Context context, int theme) : base(context, theme)
		{
			InflateLayout(context);
		}

		protected abstract int DialogLayoutResId { get; }

		protected virtual void InflateLayout(Context context)
		{
			View dialogView = LayoutInflater.Inflate(DialogLayoutResId, null);
			// If inflation yields null, InitializeDialog is skipped and every button field stays
			// null.
			if (dialogView != null)
			{
				SetView(dialogView);
				InitializeDialog(dialogView);
			}
		}

		protected abstract void InitializeDialog(View dialogView);

		protected override void OnStart()
		{
			// Pairing these subscriptions with the removals in OnStop keeps one handler per button
			// across repeated show and dismiss cycles.
			base.OnStart();
			// Link buttons
			if (_btnClose != null)
				_btnClose.Click += DialogButtonClick;
			if (_btnPositive != null)
				_btnPositive.Click += DialogButtonClick;
			if (_btnNegative != null)
				_btnNegative.Click += DialogButtonClick;
			if (_btnNeutral != null)
				_btnNeutral.Click += DialogButtonClick;
			if (_btnRemove != null)
				_btnRemove.Click += DialogButtonClick;
		}

		protected override void OnStop()
		{
			base.OnStop();
			// Unlink buttons
			if (_btnClose != null)
				_btnClose.Click -= DialogButtonClick;
			if (_btnPositive != null)
				_btnPositive.Click -= DialogButtonClick;
			if (_btnNegative != null)
				_btnNegative.Click -= DialogButtonClick;
			if (_btnNeutral != null)
				_btnNeutral.Click -= DialogButtonClick;
			if (_btnRemove != null)
				_btnRemove.Click -= DialogButtonClick;
		}

		public override void SetButton(int whichButton, Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener)
		{
			switch (whichButton)
			{
				// These cases dereference the button field directly, so the subclass must have
				// assigned it before SetButton is called.
				case (int)DialogButtonType.Positive:
					_btnPositive.SetText(text, TextView.BufferType.Normal);
					_positiveButtonListener = listener;
					break;
				case (int)DialogButtonType.Negative:
					_btnNegative.SetText(text, TextView.BufferType.Normal);
					_negativeButtonListener = listener;
					break;
				case (int)DialogButtonType.Neutral:
					_btnNeutral.SetText(text, TextView.BufferType.Normal);
					_neutralButtonListener = listener;
					break;
				default:
					// Any other button value falls back to AlertDialog's own button handling.
					base.SetButton(whichButton, text, listener);
					break;
			}
		}

		protected virtual void DialogButtonClick(object sender, EventArgs e)
		{
			// Dismissal happens first, so a listener runs with the dialog already dismissed; the
			// close button matches no branch below and only dismisses.
			Dismiss();
			var buttonSender = sender as View;
			if (_btnPositive != null && buttonSender.Id == _btnPositive.Id && _positiveButtonListener != null)
			{
				_positiveButtonListener.OnClick(this, (int)DialogButtonType.Positive);
				return;
			}
			if (_btnNegative != null && buttonSender.Id == _btnNegative.Id && _negativeButtonListener != null)
			{
				_negativeButtonListener.OnClick(this, (int)DialogButtonType.Negative);
				return;
			}
			if (_btnNeutral != null && buttonSender.Id == _btnNeutral.Id && _neutralButtonListener != null)
			{
				_neutralButtonListener.OnClick(this, (int)DialogButtonType.Neutral);
				return;
			}
			// The remove button reports a Positive click to the positive listener.
			if (_btnRemove != null && buttonSender.Id == _btnRemove.Id && _positiveButtonListener != null)
			{
				_positiveButtonListener.OnClick(this, (int)DialogButtonType.Positive);
				return;
			}
		}
	}
}
