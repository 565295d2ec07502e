// Stand-in for Mono.Android's Android.Views.InputMethods (soft keyboard state) and Android.Views.Animations
// (animations finish at once; their listeners are told).
using System;

namespace Android.Views.InputMethods
{
	[Flags]
	public enum ImeAction
	{
		Unspecified = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
		Previous = 7,
		ImeMaskAction = 255,
		ImeFlagNoExtractUi = 268435456
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2
	}

	[Flags]
	public enum ShowFlags
	{
		None = 0,
		Implicit = 1,
		Forced = 2
	}

	public class InputMethodManager : Java.Lang.Object
	{
		internal static readonly InputMethodManager Instance = new InputMethodManager();

		/// <summary>Whether the soft keyboard is up (the device can show it).</summary>
		public bool IsSoftInputShown { get; private set; }

		public bool IsActive => IsSoftInputShown;

		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			bool wasShown = IsSoftInputShown;
			IsSoftInputShown = false;
			return wasShown;
		}

		public bool ShowSoftInput(View view, ShowFlags flags)
		{
			IsSoftInputShown = true;
			return true;
		}

		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsSoftInputShown = !IsSoftInputShown;
	}
}

namespace Android.Views.Animations
{
	public class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public bool FillAfter { get; set; }
		public int ResourceId { get; internal set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		IAnimationListener _listener;
		public void SetAnimationListener(IAnimationListener listener) => _listener = listener;

		/// <summary>Runs at once: start then end are reported on the main loop.</summary>
		internal void RunOn(View view)
		{
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
			{
				_listener?.OnAnimationStart(this);
				AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
				_listener?.OnAnimationEnd(this);
				AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
			});
		}

		public interface IAnimationListener : Android.Runtime.IJavaObject
		{
			void OnAnimationStart(Animation animation);
			void OnAnimationEnd(Animation animation);
			void OnAnimationRepeat(Animation animation);
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
		public float FromAlpha { get; }
		public float ToAlpha { get; }
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Android.Content.Context context, int id)
		{
			if (Android.Content.Res.ResourceTable.GetName("Animation", id) == null)
				throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is not an animation");
			return new Animation { ResourceId = id };
		}
	}
}
