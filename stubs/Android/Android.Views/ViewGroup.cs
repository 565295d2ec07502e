// Stand-in for Mono.Android's Android.Views.ViewGroup: children in order, attach/detach to the window
// as they are added and removed, and layout parameters kept as given.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public abstract partial class ViewGroup : View, IViewParent
	{
		readonly List<View> _children = new List<View>();

		protected ViewGroup(Context context) : base(context)
		{
		}

		protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>The children in order (a copy).</summary>
		public IReadOnlyList<View> Children => _children.ToList();

		public int ChildCount => _children.Count;

		public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

		public int IndexOfChild(View child) => _children.IndexOf(child);

		public bool ClipChildren { get; private set; } = true;
		public bool ClipToPadding { get; private set; } = true;

		public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
		public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

		public virtual void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
		public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
		public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child == null)
				throw new ArgumentNullException(nameof(child));
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = @params;
			if (index < 0 || index > _children.Count)
				_children.Add(child);
			else
				_children.Insert(index, child);
			child.Parent = this;
			OnViewAdded(child);
			if (IsAttachedToWindow)
				child.DispatchAttachedToWindow();
			RequestLayout();
		}

		public virtual void RemoveView(View view)
		{
			int index = _children.IndexOf(view);
			if (index >= 0)
				RemoveViewAt(index);
		}

		public virtual void RemoveViewAt(int index)
		{
			var child = _children[index];
			_children.RemoveAt(index);
			child.DispatchDetachedFromWindow();
			child.Parent = null;
			OnViewRemoved(child);
			RequestLayout();
		}

		public virtual void RemoveAllViews()
		{
			while (_children.Count > 0)
				RemoveViewAt(_children.Count - 1);
		}

		public virtual void OnViewAdded(View child)
		{
		}

		public virtual void OnViewRemoved(View child)
		{
		}

		internal void MoveToFront(View child)
		{
			if (_children.Remove(child))
				_children.Add(child);
		}

		protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => LayoutParams.FromAttributes(attrs);

		internal override void DispatchAttachedToWindow()
		{
			base.DispatchAttachedToWindow();
			foreach (var child in _children.ToList())
				child.DispatchAttachedToWindow();
		}

		internal override void DispatchDetachedFromWindow()
		{
			foreach (var child in _children.ToList())
				child.DispatchDetachedFromWindow();
			base.DispatchDetachedFromWindow();
		}

		internal bool IsAncestorOf(View view)
		{
			for (var p = view?.Parent; p != null; p = p.Parent)
				if (p == this)
					return true;
			return false;
		}

		internal override View FindViewTraversal(int id)
		{
			if (id == Id)
				return this;
			foreach (var child in _children)
			{
				var found = child.FindViewTraversal(id);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Touches go to the children unless this group intercepts them.</summary>
		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

		public bool DisallowIntercept { get; private set; }

		public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
		{
			DisallowIntercept = disallowIntercept;
			(Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept);
		}

		/// <summary>
		/// Android declares onLayout abstract on ViewGroup; here it is an empty override, so
		/// subclasses need not lay out their children.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public LayoutParams(LayoutParams source)
			{
				Width = source.Width;
				Height = source.Height;
			}

			public int Width { get; set; }
			public int Height { get; set; }

			internal static LayoutParams FromAttributes(IAttributeSet attrs)
			{
				// This is always a MarginLayoutParams here, and a missing size counts as
				// wrap_content; Android's plain ViewGroup gives LayoutParams and throws when
				// layout_width or layout_height is absent.
				return new MarginLayoutParams(ParseSize(attrs?.GetAttributeValue(null, "layout_width")), ParseSize(attrs?.GetAttributeValue(null, "layout_height")));
			}

			internal static int ParseSize(string value)
			{
				switch (value)
				{
					case null:
					case "wrap_content": return WrapContent;
					case "match_parent":
					case "fill_parent": return MatchParent;
					default:
						// A size whose parsing throws FormatException becomes wrap_content here,
						// where Android throws, and the cast truncates fractional pixels, which
						// Android rounds.
						try { return (int)Android.Content.Res.ResourceTable.ParseDimension(value, Android.Content.Res.Resources.Instance.DisplayMetrics); }
						catch (FormatException) { return WrapContent; }
				}
			}
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source)
			{
				if (source is MarginLayoutParams m)
					SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
				RightMargin = right;
				BottomMargin = bottom;
			}
		}
	}

	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		readonly List<IOnGlobalLayoutListener> _globalLayout = new List<IOnGlobalLayoutListener>();

		public event EventHandler GlobalLayout;

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _globalLayout.Add(listener);

		public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _globalLayout.Remove(listener);

		internal void DispatchOnGlobalLayout()
		{
			foreach (var listener in _globalLayout.ToList())
				listener.OnGlobalLayout();
			GlobalLayout?.Invoke(this, EventArgs.Empty);
		}

		public interface IOnGlobalLayoutListener : IJavaObject
		{
			void OnGlobalLayout();
		}
	}
}
