// Stand-in for Mono.Android's Dialog, AlertDialog, ProgressDialog and DatePickerDialog. A shown dialog
// is listed by DeviceHost (title, message, buttons, content view) so the device can print and tap it.
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		bool _created;
		IDialogInterfaceOnDismissListener _dismissListener;
		IDialogInterfaceOnCancelListener _cancelListener;

		public Dialog(Context context) : this(context, 0)
		{
		}

		public Dialog(Context context, int themeResId)
		{
			Context = context ?? throw new ArgumentNullException(nameof(context));
			ThemeResId = themeResId;
			Window = new Window(context);
			OwnerActivity = context as Activity;
		}

		protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Context = Application.Context;
			Window = new Window(Context);
		}

		public Context Context { get; }
		public int ThemeResId { get; }
		public Window Window { get; }
		public Activity OwnerActivity { get; set; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public bool CanceledOnTouchOutside { get; private set; } = true;
		public string Title { get; private set; }
		public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;

		public virtual void SetContentView(View view)
		{
			var decor = (ViewGroup)Window.DecorView;
			decor.RemoveAllViews();
			if (view != null)
				decor.AddView(view);
		}

		public void SetCancelable(bool flag) => Cancelable = flag;
		public void SetCanceledOnTouchOutside(bool cancel)
		{
			if (cancel)
				Cancelable = true;
			CanceledOnTouchOutside = cancel;
		}

		public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;
		public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnStop()
		{
		}

		internal void EnsureCreated()
		{
			if (_created)
				return;
			_created = true;
			OnCreate(null);
		}

		bool _hidden;

		public virtual void Show()
		{
			if (IsShowing)
			{
				if (_hidden)
				{
					_hidden = false;
					DeviceHost.Register(this);
				}
				return;
			}
			_hidden = false;
			EnsureCreated();
			OnStart();
			IsShowing = true;
			Window.DecorView.DispatchAttachedToWindow();
			DeviceHost.Register(this);
			Window.DecorView.RequestLayout();
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Hides a showing dialog without dismissing it; Show brings it back.</summary>
		public void Hide()
		{
			if (IsShowing)
			{
				_hidden = true;
				DeviceHost.Unregister(this);
			}
		}

		/// <summary>Closes the dialog; the dismiss listeners run on the main loop, as on Android.</summary>
		public virtual void Dismiss()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			_hidden = false;
			DeviceHost.Unregister(this);
			Window.DecorView.DispatchDetachedFromWindow();
			OnStop();
			new Handler(Looper.MainLooper).Post(() =>
			{
				_dismissListener?.OnDismiss(this);
				DismissEvent?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Cancel listeners and CancelEvent run at once here, and they run on every call, even for
		/// a dialog that is not showing. Android posts the cancel message to the main loop, at most
		/// once per showing, before dismissing.
		/// </summary>
		public virtual void Cancel()
		{
			_cancelListener?.OnCancel(this);
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		/// <summary>The back key cancels a cancelable dialog.</summary>
		public virtual void OnBackPressed()
		{
			if (Cancelable)
				Cancel();
		}
	}

	/// <summary>What an alert dialog shows: title, message, buttons and an optional custom view.</summary>
	public sealed class AlertContent
	{
		public const int Button1 = 16908313;
		public const int Button2 = 16908314;
		public const int Button3 = 16908315;
		public const int MessageId = 16908299;
		public const int TitleId = 16908310;

		internal readonly Dictionary<int, (string Text, IDialogInterfaceOnClickListener Listener, EventHandler<DialogClickEventArgs> Handler)> Buttons
			= new Dictionary<int, (string, IDialogInterfaceOnClickListener, EventHandler<DialogClickEventArgs>)>();
		internal readonly Dictionary<int, Button> ButtonViews = new Dictionary<int, Button>();

		public string Message { get; internal set; }
		public View CustomView { get; internal set; }

		internal static int ViewIdFor(int which)
		{
			switch (which)
			{
				case (int)DialogButtonType.Positive: return Button1;
				case (int)DialogButtonType.Negative: return Button2;
				default: return Button3;
			}
		}

		/// <summary>Builds the alert's view: title, message, custom view, then the buttons.</summary>
		internal View Build(Dialog dialog)
		{
			var context = dialog.Context;
			var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
			if (!string.IsNullOrEmpty(dialog.Title))
				root.AddView(new TextView(context) { Id = TitleId, Text = dialog.Title });
			if (Message != null)
				root.AddView(new TextView(context) { Id = MessageId, Text = Message });
			if (CustomView != null)
			{
				if (CustomView.Parent is ViewGroup oldParent)
					oldParent.RemoveView(CustomView);
				root.AddView(CustomView);
			}
			ButtonViews.Clear();
			foreach (int which in new[] { (int)DialogButtonType.Positive, (int)DialogButtonType.Negative, (int)DialogButtonType.Neutral })
			{
				if (!Buttons.TryGetValue(which, out var def))
					continue;
				var button = new Button(context) { Id = ViewIdFor(which), Text = def.Text };
				int w = which;
				button.Click += (s, e) =>
				{
					if (Buttons.TryGetValue(w, out var current))
					{
						current.Listener?.OnClick(dialog, w);
						current.Handler?.Invoke(dialog, new DialogClickEventArgs(w));
					}
					dialog.Dismiss();
				};
				ButtonViews[which] = button;
				root.AddView(button);
			}
			return root;
		}

		internal void SetButton(int which, string text, IDialogInterfaceOnClickListener listener, EventHandler<DialogClickEventArgs> handler)
		{
			Buttons[which] = (text, listener, handler);
			if (ButtonViews.TryGetValue(which, out var view))
				view.Text = text;
		}
	}

	public class AlertDialog : Dialog
	{
		readonly AlertContent _alert = new AlertContent();

		protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(_alert.Build(this));
		}

		/// <summary>
		/// Android updates the message view of a dialog that is already shown. This stub only
		/// stores the text, which Build reads in OnCreate, so a dialog created earlier keeps its
		/// old message.
		/// </summary>
		public virtual void SetMessage(Java.Lang.ICharSequence message) => _alert.Message = message?.ToString();
		public void SetMessage(string message) => SetMessage(message == null ? null : new Java.Lang.String(message));
		public virtual void SetView(View view) => _alert.CustomView = view;
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => _alert.SetButton(whichButton, text, null, handler);
	}

	public enum ProgressDialogStyle
	{
		Spinner = 0
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context, int theme) : base(context, theme) { }

		/// <summary>
		/// The style and the Indeterminate flag are only stored. No progress view is added to the
		/// alert's content, unlike Android, whose progress dialog shows a progress bar.
		/// </summary>
		public ProgressDialogStyle ProgressStyle { get; private set; }
		public bool Indeterminate { get; set; }

		public void SetProgressStyle(ProgressDialogStyle style) => ProgressStyle = style;
	}

	/// <summary>A date picker in a dialog; the positive button reports the picked date.</summary>
	public class DatePickerDialog : AlertDialog
	{
		readonly EventHandler<DateSetEventArgs> _callback;

		public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context, theme)
		{
			_callback = callBack;
			DatePicker = new DatePicker(context);
			DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
			SetView(DatePicker);
			SetButton((int)DialogButtonType.Positive, "OK", (s, e) =>
				_callback?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
			SetButton((int)DialogButtonType.Negative, "Cancel", (s, e) => { });
		}

		public DatePicker DatePicker { get; }

		public void UpdateDate(DateTime date) => DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);

		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth)
			{
				View = view;
				Year = year;
				MonthOfYear = monthOfYear;
				DayOfMonth = dayOfMonth;
			}

			public DatePicker View { get; }
			public int Year { get; }
			public int MonthOfYear { get; }
			public int DayOfMonth { get; }
			public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
		}
	}
}
