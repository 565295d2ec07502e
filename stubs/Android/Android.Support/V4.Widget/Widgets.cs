// Stand-in for the support library's DrawerLayout, NestedScrollView and ContentLoadingProgressBar:
// a drawer is open or closed (closed drawers are not visible), lock modes are kept.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
	public class DrawerLayout : ViewGroup, IVisibleChildren
	{
		public const int LockModeUnlocked = 0;
		public const int LockModeLockedClosed = 1;
		public const int LockModeLockedOpen = 2;

		readonly HashSet<int> _open = new HashSet<int>();
		readonly Dictionary<int, int> _lockModes = new Dictionary<int, int>();
		/// <summary>
		/// No method here adds to this list, so the listener loops below never notify anyone; the
		/// real DrawerLayout takes listeners through AddDrawerListener.
		/// </summary>
		readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();

		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
		public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
		{
			var p = new LayoutParams(ViewGroup.LayoutParams.FromAttributes(attrs));
			var gravity = attrs?.GetAttributeValue(null, "layout_gravity");
			if (gravity != null)
				p.Gravity = ParseGravity(gravity);
			return p;
		}

		/// <summary>
		/// Only left, start, right and end are read. Any other layout_gravity value, such as
		/// center, leaves Gravity at 0, so that child is never treated as a drawer.
		/// </summary>
		static int ParseGravity(string value)
		{
			foreach (var part in value.Split('|'))
			{
				switch (part.Trim())
				{
					case "left":
					case "start": return (int)GravityFlags.Left;
					case "right":
					case "end": return (int)GravityFlags.Right;
				}
			}
			return 0;
		}

		/// <summary>The drawer child with the given gravity (Left/Start or Right/End).</summary>
		public Android.Views.View FindDrawer(int gravity)
		{
			int side = Side(gravity);
			return Children.FirstOrDefault(c => c.LayoutParameters is LayoutParams p && Side(p.Gravity) == side && side != 0);
		}

		/// <summary>
		/// Start is always taken as the left side and End as the right. The real DrawerLayout
		/// resolves them by layout direction, so right-to-left layouts differ.
		/// </summary>
		static int Side(int gravity)
		{
			if ((gravity & (int)GravityFlags.Right) == (int)GravityFlags.Right || (gravity & (int)GravityFlags.End) == (int)GravityFlags.End)
				return (int)GravityFlags.Right;
			if ((gravity & (int)GravityFlags.Left) == (int)GravityFlags.Left || (gravity & (int)GravityFlags.Start) == (int)GravityFlags.Start)
				return (int)GravityFlags.Left;
			return 0;
		}

		bool IsDrawerView(Android.Views.View child) => child.LayoutParameters is LayoutParams p && Side(p.Gravity) != 0;

		public bool IsDrawerOpen(int drawerGravity) => _open.Contains(Side(drawerGravity));
		public bool IsDrawerOpen(Android.Views.View drawer) => drawer.LayoutParameters is LayoutParams p && _open.Contains(Side(p.Gravity));

		public void OpenDrawer(int gravity)
		{
			int side = Side(gravity);
			var drawer = FindDrawer(side) ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + (side == (int)GravityFlags.Left ? "LEFT" : "RIGHT"));
			if (_open.Add(side))
			{
				foreach (var l in _listeners.ToList())
					l.OnDrawerOpened(drawer);
				DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(drawer));
			}
		}

		public void CloseDrawer(int gravity)
		{
			int side = Side(gravity);
			var drawer = FindDrawer(side) ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + (side == (int)GravityFlags.Left ? "LEFT" : "RIGHT"));
			if (_open.Remove(side))
			{
				foreach (var l in _listeners.ToList())
					l.OnDrawerClosed(drawer);
				DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(drawer));
			}
		}

		public void CloseDrawers()
		{
			foreach (var side in _open.ToList())
				CloseDrawer(side);
		}

		public void SetDrawerLockMode(int lockMode)
		{
			SetDrawerLockMode(lockMode, (int)GravityFlags.Left);
			SetDrawerLockMode(lockMode, (int)GravityFlags.Right);
		}

		public void SetDrawerLockMode(int lockMode, int edgeGravity)
		{
			int side = Side(edgeGravity);
			_lockModes[side] = lockMode;
			if (lockMode == LockModeLockedClosed && _open.Contains(side))
				CloseDrawer(side);
			else if (lockMode == LockModeLockedOpen && !_open.Contains(side) && FindDrawer(side) != null)
				OpenDrawer(side);
		}

		IEnumerable<Android.Views.View> IVisibleChildren.VisibleChildren()
		{
			foreach (var child in Children)
			{
				if (!IsDrawerView(child) || IsDrawerOpen(child))
					yield return child;
			}
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public int Gravity { get; set; }
		}

		public interface IDrawerListener : IJavaObject
		{
			void OnDrawerOpened(Android.Views.View drawerView);
			void OnDrawerClosed(Android.Views.View drawerView);
		}

		public class DrawerOpenedEventArgs : EventArgs
		{
			public DrawerOpenedEventArgs(Android.Views.View drawerView) { DrawerView = drawerView; }
			public Android.Views.View DrawerView { get; }
		}

		public class DrawerClosedEventArgs : EventArgs
		{
			public DrawerClosedEventArgs(Android.Views.View drawerView) { DrawerView = drawerView; }
			public Android.Views.View DrawerView { get; }
		}
	}

	/// <summary>
	/// Nothing scrolls here; NestedScrollingEnabled is only stored.
	/// </summary>
	public class NestedScrollView : FrameLayout
	{
		public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public bool NestedScrollingEnabled { get; set; } = true;
	}

	/// <summary>Shows and hides at once (no minimum show time).</summary>
	public class ContentLoadingProgressBar : ProgressBar
	{
		public ContentLoadingProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}
