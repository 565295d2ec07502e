/*
 * Hides the soft keyboard, preferring a given focused EditText, otherwise using an Activity's
 * focused view or its root window.
 */
using Android.Views;
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using Android.App;

namespace VehicleAppraisal.Android
{
	public static class SoftKeyboardUtil
	{
		public static void HideKeyboard(Context context, EditText editText = null)
		{
			var inputMethodManager = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
			// With no focused EditText and a context that is not an Activity, nothing is hidden.
			if (editText != null && editText.IsFocused)
			{
				editText.ClearFocus();
				inputMethodManager.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.NotAlways);
			}
			else if (context is Activity)
			{
				var activity = (Activity)context;
				if (activity.CurrentFocus != null)
				{
					var focusedView = activity.CurrentFocus;
					focusedView?.ClearFocus();
					inputMethodManager.HideSoftInputFromWindow(focusedView?.WindowToken, HideSoftInputFlags.NotAlways);
				}
				else
				{
					// With no focused view, the decor view's root token still identifies the
					// activity's window.
					inputMethodManager.HideSoftInputFromWindow(activity.Window.DecorView.RootView.WindowToken, HideSoftInputFlags.NotAlways);
				}
			}
		}
	}
}
