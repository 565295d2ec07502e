// Stand-in for the support library's RecyclerView: whenever the adapter is set or notified, a holder
// is created and bound for every item (no recycling), so all item views exist and taps reach the
// adapter's code. Layout managers keep their settings; nothing is measured.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
	using View = Android.Views.View;

	public class RecyclerView : ViewGroup
	{
		public const int NoPosition = -1;

		Adapter _adapter;
		LayoutManager _layoutManager;
		readonly List<ViewHolder> _holders = new List<ViewHolder>();
		/// <summary>
		/// Decorations are kept, but GetItemOffsets is never called, so they add no offsets; the
		/// real RecyclerView asks each decoration for offsets during layout.
		/// </summary>
		readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
		readonly List<IOnItemTouchListener> _touchListeners = new List<IOnItemTouchListener>();
		bool _binding;
		bool _rebindPosted;

		public RecyclerView(Context context) : base(context) { }
		public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// defStyle is ignored, unlike the real RecyclerView, which applies that style.
		/// </summary>
		public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
		protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool HasFixedSize { get; set; }
		public bool NestedScrollingEnabled { get; set; } = true;
		/// <summary>
		/// This is only stored: with no recycling there is no view cache, so the size has no
		/// effect.
		/// </summary>
		public int ItemViewCacheSize { get; private set; } = 2;
		public void SetItemViewCacheSize(int size) => ItemViewCacheSize = size;

		public void SetAdapter(Adapter adapter)
		{
			if (_adapter != null)
			{
				_adapter.Observers.Remove(this);
				_adapter.OnDetachedFromRecyclerView(this);
				ClearHolders();
			}
			_adapter = adapter;
			if (_adapter != null)
			{
				_adapter.Observers.Add(this);
				_adapter.OnAttachedToRecyclerView(this);
				// Android binds items when it lays the list out: a list not yet on screen (a dialog
				// still being built) is bound on the next pass of the main loop.
				if (IsAttachedToWindow)
					Rebind();
				else
					RebindLater();
			}
		}

		public LayoutManager GetLayoutManager() => _layoutManager;

		public void SetLayoutManager(LayoutManager layout)
		{
			if (_layoutManager != null)
				_layoutManager.RecyclerView = null;
			_layoutManager = layout;
			if (layout != null)
				layout.RecyclerView = this;
		}

		public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
		public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);

		public void AddOnItemTouchListener(IOnItemTouchListener listener) => _touchListeners.Add(listener);

		/// <summary>Item touch listeners see the touch first and may take it, as in RecyclerView.</summary>
		public override bool OnInterceptTouchEvent(MotionEvent e)
		{
			foreach (var l in _touchListeners.ToList())
			{
				if (l.OnInterceptTouchEvent(this, e))
				{
					_touchTarget = l;
					return true;
				}
			}
			return false;
		}

		IOnItemTouchListener _touchTarget;

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (_touchTarget != null)
			{
				_touchTarget.OnTouchEvent(this, e);
				if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					_touchTarget = null;
				return true;
			}
			return base.OnTouchEvent(e);
		}

		public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
		{
			foreach (var l in _touchListeners.ToList())
				l.OnRequestDisallowInterceptTouchEvent(disallowIntercept);
			base.RequestDisallowInterceptTouchEvent(disallowIntercept);
		}

		public ViewHolder FindViewHolderForAdapterPosition(int position) => _holders.FirstOrDefault(h => h.AdapterPosition == position);

		public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);

		public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

		void ClearHolders()
		{
			foreach (var holder in _holders)
			{
				if (IsAttachedToWindow)
					_adapter?.OnViewDetachedFromWindow(holder);
				_adapter?.OnViewRecycled(holder);
				holder.Position = NoPosition;
				holder.Owner = null;
			}
			_holders.Clear();
			RemoveAllViews();
		}

		/// <summary>Creates and binds a holder for every item of the adapter.</summary>
		internal void Rebind()
		{
			if (_binding)
			{
				// Android refuses changes while binding; here they are applied once the current pass is done.
				if (!_rebindPosted)
				{
					_rebindPosted = true;
					new Handler(Looper.MainLooper).Post(() =>
					{
						_rebindPosted = false;
						Rebind();
					});
				}
				return;
			}
			_binding = true;
			try
			{
				ClearHolders();
				if (_adapter == null)
					return;
				int count = _adapter.ItemCount;
				for (int position = 0; position < count; position++)
				{
					int viewType = _adapter.GetItemViewType(position);
					var holder = _adapter.OnCreateViewHolder(this, viewType)
						?? throw new Java.Lang.IllegalStateException("OnCreateViewHolder returned null");
					holder.ItemViewTypeValue = viewType;
					holder.Owner = this;
					holder.Position = position;
					holder.ItemIdValue = _adapter.HasStableIds ? _adapter.GetItemId(position) : NoPosition;
					_adapter.OnBindViewHolder(holder, position);
					_holders.Add(holder);
					if (holder.ItemView.Parent != null)
						throw new Java.Lang.IllegalStateException("ViewHolder views must not be attached when created.");
					AddView(holder.ItemView);
					if (IsAttachedToWindow)
						_adapter.OnViewAttachedToWindow(holder);
				}
			}
			finally
			{
				_binding = false;
			}
		}

		/// <summary>
		/// Binds on the next pass of the main loop, as Android lays out inserted items on the next
		/// frame: the adapter's code after the notify call runs before the new items are bound.
		/// </summary>
		internal void RebindLater()
		{
			if (!_rebindPosted)
			{
				_rebindPosted = true;
				new Handler(Looper.MainLooper).Post(() =>
				{
					_rebindPosted = false;
					Rebind();
				});
			}
		}

		/// <summary>Rebinds one item in place (its holder keeps its view).</summary>
		internal void RebindItem(int position)
		{
			var holder = FindViewHolderForAdapterPosition(position);
			if (holder == null || _binding || holder.ItemViewType != _adapter.GetItemViewType(position))
			{
				Rebind();
				return;
			}
			_binding = true;
			try
			{
				_adapter.OnBindViewHolder(holder, position);
			}
			finally
			{
				_binding = false;
			}
		}

		internal override void DispatchAttachedToWindow()
		{
			base.DispatchAttachedToWindow();
			foreach (var holder in _holders.ToList())
				_adapter?.OnViewAttachedToWindow(holder);
		}

		internal override void DispatchDetachedFromWindow()
		{
			foreach (var holder in _holders.ToList())
				_adapter?.OnViewDetachedFromWindow(holder);
			base.DispatchDetachedFromWindow();
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder(View itemView)
			{
				ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
			}

			public View ItemView { get; }
			internal RecyclerView Owner;
			internal int Position = NoPosition;
			internal int ItemViewTypeValue;
			internal long ItemIdValue = NoPosition;

			public int AdapterPosition => Position;
			public int ItemViewType => ItemViewTypeValue;

			public override string ToString() => "ViewHolder{" + GetType().Name + " position=" + Position + "}";
		}

		public abstract class Adapter : Java.Lang.Object
		{
			internal readonly List<RecyclerView> Observers = new List<RecyclerView>();

			protected Adapter() { }

			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual int GetItemViewType(int position) => 0;
			public virtual long GetItemId(int position) => NoPosition;
			/// <summary>
			/// This can be changed at any time here; the real Adapter throws IllegalStateException
			/// when stable ids change while observers are registered.
			/// </summary>
			public bool HasStableIds { get; set; }

			public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
			public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
			public virtual void OnViewRecycled(Java.Lang.Object holder) { }
			public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
			public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

			/// <summary>
			/// Binds at once, where the real RecyclerView binds on its next layout pass.
			/// </summary>
			public void NotifyDataSetChanged()
			{
				foreach (var rv in Observers.ToList())
					rv.Rebind();
			}

			/// <summary>
			/// Rebinds synchronously, unlike the real RecyclerView, which waits for the next
			/// layout.
			/// </summary>
			public void NotifyItemChanged(int position)
			{
				foreach (var rv in Observers.ToList())
					rv.RebindItem(position);
			}

			public void NotifyItemRangeChanged(int positionStart, int itemCount)
			{
				for (int i = positionStart; i < positionStart + itemCount; i++)
					NotifyItemChanged(i);
			}

			public void NotifyItemInserted(int position) => NotifyItemRangeInserted(position, 1);

			/// <summary>
			/// positionStart and itemCount are ignored: every observing list is rebuilt whole on
			/// the next pass, so the holders of unchanged items are also created anew.
			/// </summary>
			public void NotifyItemRangeInserted(int positionStart, int itemCount)
			{
				foreach (var rv in Observers.ToList())
					rv.RebindLater();
			}
		}

		public abstract class LayoutManager : Java.Lang.Object
		{
			protected LayoutManager() { }

			internal RecyclerView RecyclerView { get; set; }
		}

		public abstract class ItemDecoration : Java.Lang.Object
		{
			protected ItemDecoration() { }

			public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
		}

		public class State : Java.Lang.Object
		{
		}

		public interface IOnItemTouchListener : IJavaObject
		{
			bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e);
			void OnTouchEvent(RecyclerView rv, MotionEvent e);
			void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);
		}
	}

	/// <summary>Every item is bound, so the first and last visible items are the first and last items.</summary>
	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

		public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
		{
			Orientation = orientation;
			ReverseLayout = reverseLayout;
		}

		public int Orientation { get; set; }
		public bool ReverseLayout { get; set; }
	}

	public class GridLayoutManager : LinearLayoutManager
	{
		public GridLayoutManager(Context context, int spanCount) : base(context)
		{
			// spanCount is not checked; the real GridLayoutManager throws IllegalArgumentException
			// for a count below 1.
			SpanCount = spanCount;
		}

		public int SpanCount { get; set; }
	}
}
