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

	public class AlertDialog : AppCompatDialog, IAlertDialog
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
}
