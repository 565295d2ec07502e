// Stand-in for the support library's AppCompatActivity, AppCompatDialog and the v7 AlertDialog
// (same behaviour as Android.App.AlertDialog: title, message, buttons and custom view are kept and
// shown by DeviceHost).
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Support.V7.App
{
	using View = Android.Views.View;

	/// <summary>
	/// There is no theme check here; the real AppCompatActivity throws IllegalStateException when
	/// the activity's theme is not an AppCompat one.
	/// </summary>
	public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
	{
		public AppCompatActivity() { }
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
	}
}
