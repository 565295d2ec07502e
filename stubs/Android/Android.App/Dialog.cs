// Stand-in for Mono.Android's Dialog, AlertDialog, ProgressDialog and DatePickerDialog. A shown dialog
// is listed by DeviceHost (title, message, buttons, content view) so the device can print and tap it.
using System;
using System.Collections.Generic;
using System.Linq;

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
		IDialogInterfaceOnShowListener _showListener;
		View _contentView;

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

		protected Dialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : this(context, 0)
		{
			Cancelable = cancelable;
			_cancelListener = cancelListener;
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
		public View CurrentFocus => Window.CurrentFocus;

		/// <summary>The dialog's content, as set with SetContentView (or built by an alert dialog).</summary>
		public View ContentView => _contentView;

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;

		public virtual void SetTitle(Java.Lang.ICharSequence title) => Title = title?.ToString();
		public void SetTitle(string title) => SetTitle(title == null ? null : new Java.Lang.String(title));
		public virtual void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

		public virtual void SetContentView(View view)
		{
			var decor = (ViewGroup)Window.DecorView;
			decor.RemoveAllViews();
			_contentView = view;
			if (view != null)
				decor.AddView(view);
		}

		public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null, false));

		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
		public View FindViewById(int id) => Window.DecorView.FindViewById(id);

		public void SetCancelable(bool flag) => Cancelable = flag;
		public void SetCanceledOnTouchOutside(bool cancel)
		{
			if (cancel)
				Cancelable = true;
			CanceledOnTouchOutside = cancel;
		}

		public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;
		public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;
		public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _showListener = listener;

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

		public void Create() => EnsureCreated();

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
			_showListener?.OnShow(this);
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

		public virtual bool OnTouchEvent(MotionEvent e) => false;
	}

	/// <summary>What an alert dialog shows: title, message, buttons, items and an optional custom view.</summary>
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
		public string[] Items { get; internal set; }
		internal EventHandler<DialogClickEventArgs> ItemHandler;

		public IReadOnlyDictionary<int, string> ButtonTexts => Buttons.ToDictionary(b => b.Key, b => b.Value.Text);

		internal static int ViewIdFor(int which)
		{
			switch (which)
			{
				case (int)DialogButtonType.Positive: return Button1;
				case (int)DialogButtonType.Negative: return Button2;
				default: return Button3;
			}
		}

		/// <summary>Builds the alert's view: title, message, items, custom view, then the buttons.</summary>
		internal View Build(Dialog dialog)
		{
			var context = dialog.Context;
			var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
			if (!string.IsNullOrEmpty(dialog.Title))
				root.AddView(new TextView(context) { Id = TitleId, Text = dialog.Title });
			if (Message != null)
				root.AddView(new TextView(context) { Id = MessageId, Text = Message });
			if (Items != null)
			{
				for (int i = 0; i < Items.Length; i++)
				{
					int which = i;
					var item = new TextView(context) { Id = Android.Resource.Id.Text1, Text = Items[i], Clickable = true };
					item.Click += (s, e) =>
					{
						ItemHandler?.Invoke(dialog, new DialogClickEventArgs(which));
						dialog.Dismiss();
					};
					root.AddView(item);
				}
			}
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

	public class AlertDialog : Dialog, IAlertDialog
	{
		readonly AlertContent _alert = new AlertContent();

		protected AlertDialog(Context context) : base(context) { }
		protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
		protected AlertDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public AlertContent Alert => _alert;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(_alert.Build(this));
		}

		public virtual void SetMessage(Java.Lang.ICharSequence message) => _alert.Message = message?.ToString();
		public void SetMessage(string message) => SetMessage(message == null ? null : new Java.Lang.String(message));
		public virtual void SetView(View view) => _alert.CustomView = view;
		public virtual void SetButton(int whichButton, Java.Lang.ICharSequence text, IDialogInterfaceOnClickListener listener) => _alert.SetButton(whichButton, text?.ToString(), listener, null);
		public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener) => SetButton(whichButton, text == null ? null : new Java.Lang.String(text), listener);
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => _alert.SetButton(whichButton, text, null, handler);
		public Button GetButton(int whichButton) => _alert.ButtonViews.TryGetValue(whichButton, out var b) ? b : null;

		public class Builder : AlertDialogBuilder<Builder, AlertDialog>
		{
			public Builder(Context context) : base(context, 0) { }
			public Builder(Context context, int themeResId) : base(context, themeResId) { }

			protected override AlertDialog NewDialog(Context context, int themeResId) => new AlertDialog(context, themeResId);
		}
	}

	/// <summary>What both AlertDialog classes (this one and the support library's) offer their builder.</summary>
	public interface IAlertDialog
	{
		AlertContent Alert { get; }
		void SetMessage(string message);
		void SetView(View view);
	}

	/// <summary>
	/// The builder both AlertDialog classes share: it keeps what is set and hands it to the dialog it
	/// creates.
	/// </summary>
	public abstract class AlertDialogBuilder<TBuilder, TDialog> : Java.Lang.Object
		where TBuilder : AlertDialogBuilder<TBuilder, TDialog>
		where TDialog : Dialog, IAlertDialog
	{
		readonly Context _context;
		readonly int _theme;
		string _title;
		string _message;
		View _view;
		bool _cancelable = true;
		string[] _items;
		EventHandler<DialogClickEventArgs> _itemHandler;
		readonly List<(int Which, string Text, IDialogInterfaceOnClickListener Listener, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(int, string, IDialogInterfaceOnClickListener, EventHandler<DialogClickEventArgs>)>();

		protected AlertDialogBuilder(Context context, int themeResId) { _context = context; _theme = themeResId; }

		protected abstract TDialog NewDialog(Context context, int themeResId);

		TBuilder Self => (TBuilder)this;

		public Context Context => _context;
		public TBuilder SetTitle(string title) { _title = title; return Self; }
		public TBuilder SetTitle(int titleId) { _title = _context.GetString(titleId); return Self; }
		public TBuilder SetMessage(string message) { _message = message; return Self; }
		public TBuilder SetMessage(int messageId) { _message = _context.GetString(messageId); return Self; }
		public TBuilder SetView(View view) { _view = view; return Self; }
		public TBuilder SetCancelable(bool cancelable) { _cancelable = cancelable; return Self; }
		public TBuilder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _items = items; _itemHandler = handler; return Self; }
		public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(DialogButtonType.Positive, text, null, handler);
		public TBuilder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => AddButton(DialogButtonType.Positive, text, listener, null);
		public TBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(_context.GetString(textId), handler);
		public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(DialogButtonType.Negative, text, null, handler);
		public TBuilder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => AddButton(DialogButtonType.Negative, text, listener, null);
		public TBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(_context.GetString(textId), handler);
		public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(DialogButtonType.Neutral, text, null, handler);
		public TBuilder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => AddButton(DialogButtonType.Neutral, text, listener, null);

		TBuilder AddButton(DialogButtonType which, string text, IDialogInterfaceOnClickListener listener, EventHandler<DialogClickEventArgs> handler)
		{
			_buttons.Add(((int)which, text, listener, handler));
			return Self;
		}

		public TDialog Create()
		{
			var dialog = NewDialog(_context, _theme);
			dialog.SetTitle(_title);
			if (_message != null)
				dialog.SetMessage(_message);
			dialog.SetView(_view);
			dialog.SetCancelable(_cancelable);
			dialog.Alert.Items = _items;
			dialog.Alert.ItemHandler = _itemHandler;
			foreach (var b in _buttons)
				dialog.Alert.SetButton(b.Which, b.Text, b.Listener, b.Handler);
			return dialog;
		}

		public TDialog Show()
		{
			var dialog = Create();
			dialog.Show();
			return dialog;
		}
	}

	public enum ProgressDialogStyle
	{
		Spinner = 0,
		Horizontal = 1
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
		public ProgressDialog(Context context, int theme) : base(context, theme) { }

		public ProgressDialogStyle ProgressStyle { get; private set; }
		public bool Indeterminate { get; set; }
		public int Progress { get; set; }
		public int Max { get; set; } = 100;

		public void SetProgressStyle(ProgressDialogStyle style) => ProgressStyle = style;

		public static ProgressDialog Show(Context context, string title, string message)
		{
			var dialog = new ProgressDialog(context);
			dialog.SetTitle(title);
			dialog.SetMessage(message);
			dialog.Show();
			return dialog;
		}
	}

	/// <summary>A date picker in a dialog; the positive button reports the picked date.</summary>
	public class DatePickerDialog : AlertDialog
	{
		readonly EventHandler<DateSetEventArgs> _callback;

		public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
			: this(context, 0, callBack, year, monthOfYear, dayOfMonth)
		{
		}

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

		public void UpdateDate(int year, int month, int dayOfMonth) => DatePicker.UpdateDate(year, month, dayOfMonth);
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
