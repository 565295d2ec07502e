// Stand-in for the support library's AppCompatActivity, AppCompatDialog and the v7 AlertDialog
// (same behaviour as Android.App.AlertDialog: title, message, buttons and custom view are kept and
// shown by DeviceHost).
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
	using View = Android.Views.View;

	public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
	{
		public AppCompatActivity() { }
		protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public ActionBar SupportActionBar { get; private set; }

		public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
	}

	public class ActionBar : Java.Lang.Object
	{
		internal ActionBar(Android.Support.V7.Widget.Toolbar toolbar) { Toolbar = toolbar; }
		internal Android.Support.V7.Widget.Toolbar Toolbar { get; }
		public string Title { get => Toolbar.Title; set => Toolbar.Title = value; }
		public bool IsShowing => Toolbar.Visibility == ViewStates.Visible;
		public void Show() => Toolbar.Visibility = ViewStates.Visible;
		public void Hide() => Toolbar.Visibility = ViewStates.Gone;
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
	}

	public class AppCompatDialog : Dialog
	{
		public AppCompatDialog(Context context) : base(context) { }
		public AppCompatDialog(Context context, int theme) : base(context, theme) { }
		protected AppCompatDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class AlertDialog : AppCompatDialog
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

		public class Builder : Java.Lang.Object
		{
			readonly Context _context;
			readonly int _theme;
			string _title;
			string _message;
			View _view;
			bool _cancelable = true;
			readonly List<(int Which, string Text, IDialogInterfaceOnClickListener Listener, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(int, string, IDialogInterfaceOnClickListener, EventHandler<DialogClickEventArgs>)>();

			public Builder(Context context) : this(context, 0) { }
			public Builder(Context context, int themeResId) { _context = context; _theme = themeResId; }

			public Context Context => _context;
			public Builder SetTitle(string title) { _title = title; return this; }
			public Builder SetTitle(int titleId) { _title = _context.GetString(titleId); return this; }
			public Builder SetMessage(string message) { _message = message; return this; }
			public Builder SetMessage(int messageId) { _message = _context.GetString(messageId); return this; }
			public Builder SetView(View view) { _view = view; return this; }
			public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add(((int)DialogButtonType.Positive, text, null, handler)); return this; }
			public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) { _buttons.Add(((int)DialogButtonType.Positive, text, listener, null)); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add(((int)DialogButtonType.Negative, text, null, handler)); return this; }
			public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) { _buttons.Add(((int)DialogButtonType.Negative, text, listener, null)); return this; }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add(((int)DialogButtonType.Neutral, text, null, handler)); return this; }

			public AlertDialog Create()
			{
				var dialog = new AlertDialog(_context, _theme);
				dialog.SetTitle(_title);
				if (_message != null)
					dialog.SetMessage(_message);
				dialog.SetView(_view);
				dialog.SetCancelable(_cancelable);
				foreach (var b in _buttons)
					dialog._alert.SetButton(b.Which, b.Text, b.Listener, b.Handler);
				return dialog;
			}

			public AlertDialog Show()
			{
				var dialog = Create();
				dialog.Show();
				return dialog;
			}
		}
	}
}
