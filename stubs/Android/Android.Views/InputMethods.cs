// Stand-in for Mono.Android's Android.Views.InputMethods (soft keyboard state).
using System;

namespace Android.Views.InputMethods
{
	[Flags]
	public enum ImeAction
	{
		Next = 5,
		Done = 6
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		NotAlways = 2
	}

	public class InputMethodManager : Java.Lang.Object
	{
		internal static readonly InputMethodManager Instance = new InputMethodManager();

		/// <summary>Whether the soft keyboard is up (the device can show it).</summary>
		public bool IsSoftInputShown { get; private set; }

		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			bool wasShown = IsSoftInputShown;
			IsSoftInputShown = false;
			return wasShown;
		}
	}
}
