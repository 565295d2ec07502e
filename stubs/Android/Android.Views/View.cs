// Stand-in for Mono.Android's Android.Views.View: a view keeps its state (id, visibility, enabled,
// tag, focus, background, listeners) and its place in the tree; taps raise Click and the listener.
// Nothing is measured or drawn.
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
	}

	public partial class View : Java.Lang.Object
	{
		public const int NoId = -1;

		ViewStates _visibility = ViewStates.Visible;
		bool _enabled = true;
		bool _selected;
		Drawable _background;
		ViewTreeObserver _treeObserver;
		IOnClickListener _clickListener;

		public View(Context context)
		{
			Context = context;
		}

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			// Only visibility, enabled, tag, contentDescription, clickable and focusable are read
			// here; Android's constructor also reads padding, background, minimum size and more.
			ApplyAttributes(attrs);
		}

		/// <summary>
		/// defStyleAttr is ignored here, while Android applies the default style it names.
		/// </summary>
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
		{
		}

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>Takes the common attributes of a layout element (visibility, enabled, tag, background).</summary>
		void ApplyAttributes(IAttributeSet attrs)
		{
			if (attrs == null)
				return;
			switch (attrs.GetAttributeValue(null, "visibility"))
			{
				case "gone": _visibility = ViewStates.Gone; break;
				case "invisible": _visibility = ViewStates.Invisible; break;
			}
			var enabled = attrs.GetAttributeValue(null, "enabled");
			if (enabled != null)
				_enabled = enabled == "true";
			var tag = attrs.GetAttributeValue(null, "tag");
			if (tag != null)
				Tag = new Java.Lang.String(Android.Content.Res.ResourceTable.ResolveText(tag));
			var description = attrs.GetAttributeValue(null, "contentDescription");
			if (description != null)
				ContentDescription = Android.Content.Res.ResourceTable.ResolveText(description);
			var clickable = attrs.GetAttributeValue(null, "clickable");
			if (clickable != null)
				Clickable = clickable == "true";
			var focusable = attrs.GetAttributeValue(null, "focusable");
			if (focusable != null)
				Focusable = focusable == "true";
		}

		public Context Context { get; private set; }

		public Android.Content.Res.Resources Resources => (Context ?? Android.App.Application.Context)?.Resources ?? Android.Content.Res.Resources.Instance;

		public virtual int Id { get; set; } = NoId;

		public IViewParent Parent { get; internal set; }

		public View RootView
		{
			get
			{
				View v = this;
				while (v.Parent is View p)
					v = p;
				return v;
			}
		}

		public virtual ViewStates Visibility
		{
			get => _visibility;
			set
			{
				if (_visibility == value)
					return;
				_visibility = value;
				if (value != ViewStates.Visible && IsFocused)
					ClearFocus();
				OnVisibilityChanged(this, value);
				RequestLayout();
			}
		}

		protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
		{
		}

		/// <summary>Visible itself and every ancestor visible, within an attached window.</summary>
		public virtual bool IsShown
		{
			get
			{
				View v = this;
				while (v != null)
				{
					if (v._visibility != ViewStates.Visible)
						return false;
					if (v.Parent == null)
						return v.IsAttachedToWindow;
					v = v.Parent as View;
				}
				return false;
			}
		}

		public virtual bool Enabled
		{
			get => _enabled;
			set
			{
				_enabled = value;
				Invalidate();
			}
		}

		public virtual bool Clickable { get; set; }
		public virtual bool LongClickable { get; set; }
		public virtual bool Focusable { get; set; }
		public virtual bool FocusableInTouchMode { get; set; }
		public string ContentDescription { get; set; }
		public int ScrollX { get; set; }
		public int ScrollY { get; set; }
		public int MinimumHeight { get; private set; }
		public bool WillNotCacheDrawing { get; private set; }

		public virtual bool Selected
		{
			get => _selected;
			set
			{
				_selected = value;
				Invalidate();
			}
		}

		public virtual Java.Lang.Object Tag { get; set; }

		// Sizes: nothing is measured, so a view is as big as its layout parameters say in pixels
		// (0 for match/wrap) unless the code set a size itself.
		public int Width => Math.Max(0, LayoutParameters?.Width ?? 0);
		public int Height => Math.Max(0, LayoutParameters?.Height ?? 0);
		internal int MeasuredWidthValue;
		internal int MeasuredHeightValue;
		public int Left { get; private set; }
		public int Top { get; private set; }

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidthValue = measuredWidth;
			MeasuredHeightValue = measuredHeight;
		}

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		public virtual void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
		public void SetWillNotCacheDrawing(bool willNotCacheDrawing) => WillNotCacheDrawing = willNotCacheDrawing;

		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		// Background

		public Drawable Background
		{
			get => _background;
			set => SetBackgroundDrawable(value);
		}

		public virtual void SetBackgroundColor(Color color) => _background = new ColorDrawable(color);
		public void SetBackgroundResource(int resid) => _background = resid == 0 ? null : Drawable.FromResource(resid);
		public void SetBackgroundDrawable(Drawable background) => _background = background;

		// Focus

		public virtual bool IsFocused => Android.App.DeviceHost.FocusedView == this;

		public virtual bool HasFocus
		{
			get
			{
				var focused = Android.App.DeviceHost.FocusedView;
				return focused != null && (focused == this || (this is ViewGroup g && g.IsAncestorOf(focused)));
			}
		}

		public bool RequestFocus() => RequestFocus(FocusSearchDirection.Down);

		public virtual bool RequestFocus(FocusSearchDirection direction)
		{
			// Only this view's own flags count here: a non-focusable group does not pass focus to
			// a descendant, and touch mode and hidden ancestors are not checked, all of which
			// Android does.
			if (!Focusable || _visibility != ViewStates.Visible || !_enabled)
				return false;
			var previous = Android.App.DeviceHost.FocusedView;
			if (previous == this)
				return true;
			Android.App.DeviceHost.FocusedView = this;
			previous?.DispatchFocusChanged(false);
			DispatchFocusChanged(true);
			return true;
		}

		public virtual void ClearFocus()
		{
			if (Android.App.DeviceHost.FocusedView != this)
				return;
			Android.App.DeviceHost.FocusedView = null;
			DispatchFocusChanged(false);
		}

		public View FindFocus()
		{
			var focused = Android.App.DeviceHost.FocusedView;
			return focused != null && (focused == this || (this is ViewGroup g && g.IsAncestorOf(focused))) ? focused : null;
		}

		internal void DispatchFocusChanged(bool hasFocus)
		{
			// Listeners always get Down and a null rectangle here, while Android passes the real
			// direction and the previous focus rectangle.
			OnFocusChanged(hasFocus, FocusSearchDirection.Down, null);
			FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
		}

		protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
		}

		// Listeners and events

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
#pragma warning disable CS0067 // Drag: the app listens, but nothing on the stand-in phone drops
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<DragEventArgs> Drag;
#pragma warning restore CS0067
		public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;
		public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

		public void SetOnClickListener(IOnClickListener l)
		{
			_clickListener = l;
			if (l != null)
				Clickable = true;
		}

		public bool HasOnClickListeners => _clickListener != null || Click != null;

		/// <summary>Raises Click and calls the click listener, as a tap does; a disabled view ignores it.</summary>
		public virtual bool PerformClick()
		{
			// A disabled view returns false here without calling anything, while Android's
			// performClick calls the listener whatever the enabled state.
			if (!_enabled)
				return false;
			bool handled = false;
			if (_clickListener != null)
			{
				_clickListener.OnClick(this);
				handled = true;
			}
			if (Click != null)
			{
				Click(this, EventArgs.Empty);
				handled = true;
			}
			return handled;
		}

		public bool CallOnClick()
		{
			bool handled = false;
			if (_clickListener != null)
			{
				_clickListener.OnClick(this);
				handled = true;
			}
			if (Click != null)
			{
				Click(this, EventArgs.Empty);
				handled = true;
			}
			return handled;
		}

		/// <summary>Delivers a touch: the Touch event first, then OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (_enabled)
			{
				if (Touch != null)
				{
					var args = new TouchEventArgs(true, e);
					Touch(this, args);
					if (args.Handled)
						return true;
				}
			}
			return OnTouchEvent(e);
		}

		/// <summary>An up event on a clickable, enabled view is a tap.</summary>
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!_enabled)
				return Clickable || LongClickable;
			// Any up event counts as a tap here, while Android clicks only after a down on the
			// same view and starts long presses from that down.
			if (e.Action == MotionEventActions.Up && (Clickable || HasOnClickListeners))
			{
				PerformClick();
				return true;
			}
			return Clickable || LongClickable;
		}

		/// <summary>Raises LongClick, as a long press does; a disabled view ignores it.</summary>
		public virtual bool PerformLongClick()
		{
			if (!_enabled || LongClick == null)
				return false;
			var e = new LongClickEventArgs();
			LongClick(this, e);
			return e.Handled;
		}

		/// <summary>Starts a drag: DeviceHost keeps it with the drag's local state (the phone has no command that drops it).</summary>
		public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
		{
			// No view's Drag event gets the start here, and the shadow builder and flags are
			// unused; Android sends the start to every view in the window.
			Android.App.DeviceHost.CurrentDrag = new DragEvent(DragAction.Started, 0, 0, data, myLocalState);
			return true;
		}

		// Tree and window

		public bool IsAttachedToWindow { get; private set; }

		internal virtual void DispatchAttachedToWindow()
		{
			if (IsAttachedToWindow)
				return;
			IsAttachedToWindow = true;
			OnAttachedToWindow();
			ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
		}

		internal virtual void DispatchDetachedFromWindow()
		{
			if (!IsAttachedToWindow)
				return;
			if (IsFocused)
				ClearFocus();
			IsAttachedToWindow = false;
			OnDetachedFromWindow();
			ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
		}

		protected virtual void OnAttachedToWindow()
		{
		}

		protected virtual void OnDetachedFromWindow()
		{
		}

		protected internal virtual void OnFinishInflate()
		{
		}

		public ViewTreeObserver ViewTreeObserver => _treeObserver ?? (_treeObserver = new ViewTreeObserver());

		internal ViewTreeObserver TreeObserverOrNull => _treeObserver;

		/// <summary>
		/// All attached views share one token here, whatever window they are in; Android gives each
		/// window its own.
		/// </summary>
		public IBinder WindowToken => IsAttachedToWindow ? RootWindowToken.Instance : null;

		/// <summary>Schedules a layout pass of the window this view is in; the pass tells the global-layout listeners.</summary>
		public virtual void RequestLayout()
		{
			if (IsAttachedToWindow)
				LayoutPass.Schedule(RootView);
		}

		public void Invalidate()
		{
		}

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
		}

		/// <summary>
		/// Right and bottom are not kept and changed is always true here, so Width and Height do
		/// not follow layout as they do on Android.
		/// </summary>
		public void Layout(int l, int t, int r, int b)
		{
			Left = l;
			Top = t;
			OnLayout(true, l, t, r, b);
		}

		public void ScrollTo(int x, int y)
		{
			ScrollX = x;
			ScrollY = y;
		}

		public bool DrawingCacheEnabled { get; set; }

		public void JumpDrawablesToCurrentState()
		{
		}

		/// <summary>Inflates a layout into the root (attached when a root is given), as View.inflate does.</summary>
		public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root, root != null);

		/// <summary>The size a view asks for, limited by the measure spec it was given.</summary>
		public static int ResolveSize(int size, int measureSpec)
		{
			int specSize = MeasureSpec.GetSize(measureSpec);
			switch (MeasureSpec.GetMode(measureSpec))
			{
				case MeasureSpecMode.AtMost: return Math.Min(size, specSize);
				case MeasureSpecMode.Exactly: return specSize;
				default: return size;
			}
		}

		public void BringToFront()
		{
			if (Parent is ViewGroup g)
				g.MoveToFront(this);
		}

		// Finding views

		public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

		public View FindViewById(int id) => FindViewTraversal(id);

		/// <summary>
		/// With id NoId this returns a view that has no id, while Android's findViewById returns
		/// null for NoId.
		/// </summary>
		internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

		public override string ToString()
		{
			string idName = Id == NoId ? null : Android.Content.Res.ResourceTable.GetName("Id", Id);
			return GetType().Name + (idName != null ? "{" + idName + "}" : "");
		}

		// Nested listener interfaces and event args, as Xamarin names them.

		public interface IOnClickListener : IJavaObject
		{
			void OnClick(View v);
		}

		public class LongClickEventArgs : EventArgs
		{
			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public class DragEventArgs : EventArgs
		{
			public DragEvent Event { get; }
		}

		public class ViewAttachedToWindowEventArgs : EventArgs
		{
			public ViewAttachedToWindowEventArgs(View attachedView) { AttachedView = attachedView; }
			public View AttachedView { get; }
		}

		public class ViewDetachedFromWindowEventArgs : EventArgs
		{
			public ViewDetachedFromWindowEventArgs(View detachedView) { DetachedView = detachedView; }
			public View DetachedView { get; }
		}

		public class DragShadowBuilder : Java.Lang.Object
		{
			public DragShadowBuilder(View view) { View = view; }
			public View View { get; }
			public virtual void OnProvideShadowMetrics(Point outShadowSize, Point outShadowTouchPoint) { }
			public virtual void OnDrawShadow(Canvas canvas) { }
		}

		public static class MeasureSpec
		{
			public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
		}
	}

	public enum MeasureSpecMode
	{
		Exactly = 1073741824,
		AtMost = -2147483648
	}

	public enum FocusSearchDirection
	{
		Down = 130
	}

	public interface IBinder : IJavaObject
	{
	}

	sealed class RootWindowToken : Java.Lang.Object, IBinder
	{
		public static readonly RootWindowToken Instance = new RootWindowToken();
	}

	/// <summary>One pending layout pass per window root: it tells the global-layout listeners of every attached view.</summary>
	static class LayoutPass
	{
		static readonly HashSet<View> _pending = new HashSet<View>();

		public static void Schedule(View root)
		{
			lock (_pending)
			{
				if (!_pending.Add(root))
					return;
			}
			new Handler(Looper.MainLooper).Post(() =>
			{
				lock (_pending)
					_pending.Remove(root);
				if (root.IsAttachedToWindow)
					Dispatch(root);
			});
		}

		static void Dispatch(View root)
		{
			var observers = new List<ViewTreeObserver>();
			Collect(root, observers);
			foreach (var observer in observers)
				observer.DispatchOnGlobalLayout();
		}

		static void Collect(View view, List<ViewTreeObserver> observers)
		{
			if (view.TreeObserverOrNull != null)
				observers.Add(view.TreeObserverOrNull);
			if (view is ViewGroup g)
				foreach (var child in g.Children)
					Collect(child, observers);
		}
	}
}
