// Stand-in for Mono.Android's input event types (MotionEvent, DragEvent), gravity, window
// flags and the ClipData a drag carries.
using System;

namespace Android.Views
{
	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float _x;
		readonly float _y;

		MotionEvent(MotionEventActions action, float x, float y, long time)
		{
			Action = action;
			_x = x;
			_y = y;
			EventTime = time;
			DownTime = time;
		}

		/// <summary>
		/// metaState is dropped, while the real MotionEvent keeps it.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent(action, x, y, eventTime) { DownTime = downTime };
		}

		public MotionEventActions Action { get; }
		public long EventTime { get; }
		public long DownTime { get; private set; }

		public float GetX() => _x;
		public float GetY() => _y;
	}

	public enum DragAction
	{
		Started = 1,
		Drop = 3,
		Ended = 4
	}

	public sealed class DragEvent : Java.Lang.Object
	{
		readonly float _x;
		readonly float _y;

		internal DragEvent(DragAction action, float x, float y, Android.Content.ClipData data, Java.Lang.Object localState)
		{
			Action = action;
			_x = x;
			_y = y;
			ClipData = data;
			LocalState = localState;
		}

		public DragAction Action { get; }
		public Android.Content.ClipData ClipData { get; }
		public Java.Lang.Object LocalState { get; }
		public float GetX() => _x;
		public float GetY() => _y;
	}

	[Flags]
	public enum GravityFlags
	{
		Left = 3,
		Right = 5,
		Top = 48,
		Start = 8388611,
		End = 8388613
	}

	[Flags]
	public enum SoftInput
	{
		AdjustResize = 16,
		AdjustPan = 32
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 128
	}
}

namespace Android.Content
{
	public class ClipData : Java.Lang.Object
	{
	}
}
