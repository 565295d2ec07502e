// Stand-in for the support library's ViewPager and PagerAdapter: the pages around the current one
// (OffscreenPageLimit each side) are instantiated on the next layout pass; changing the page raises
// the page events. Only the current page counts as visible.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	using View = Android.Views.View;

	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;

		internal event Action DataSetChanged;

		protected PagerAdapter() { }

		public abstract int Count { get; }
		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

		public virtual void StartUpdate(ViewGroup container) { }
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("The pager adapter must override InstantiateItem");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException("The pager adapter must override DestroyItem");
		public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
		public virtual void FinishUpdate(ViewGroup container) { }
		public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

		public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
	}

	public class ViewPager : ViewGroup, IVisibleChildren
	{
		sealed class ItemInfo
		{
			public int Position;
			public Java.Lang.Object Object;
		}

		PagerAdapter _adapter;
		int _current;
		int _offscreenLimit = 1;
		readonly List<ItemInfo> _items = new List<ItemInfo>();
		readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
		bool _populateScheduled;
		bool _populating;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		public event EventHandler<PageScrolledEventArgs> PageScrolled;
		public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

		public PagerAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter != null)
				{
					_adapter.DataSetChanged -= OnDataSetChanged;
					_adapter.StartUpdate(this);
					foreach (var item in _items)
						_adapter.DestroyItem(this, item.Position, item.Object);
					_adapter.FinishUpdate(this);
					_items.Clear();
				}
				_adapter = value;
				_current = 0;
				if (_adapter != null)
				{
					_adapter.DataSetChanged += OnDataSetChanged;
					SchedulePopulate();
				}
				AdapterChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal event EventHandler AdapterChanged;

		public int CurrentItem
		{
			get => _current;
			set => SetCurrentItem(value, true);
		}

		public int OffscreenPageLimit
		{
			get => _offscreenLimit;
			set
			{
				_offscreenLimit = Math.Max(1, value);
				SchedulePopulate();
			}
		}

		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (_adapter == null || _adapter.Count <= 0)
				return;
			item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
			bool changed = item != _current;
			_current = item;
			// Once laid out, ViewPager populates the new page before telling the listeners.
			if (changed && _items.Count > 0)
				Populate();
			// Nothing is animated here. A smooth scroll reports settling (2) and idle (0) within
			// this one call, with a single OnPageScrolled at offset 0. The real ViewPager animates
			// and reports changing offsets over the frames of the scroll.
			if (changed && smoothScroll)
				ReportScrollState(2);
			if (changed)
			{
				foreach (var l in _listeners.ToList())
					l.OnPageSelected(item);
				PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
			}
			if (changed)
			{
				foreach (var l in _listeners.ToList())
					l.OnPageScrolled(item, 0f, 0);
				PageScrolled?.Invoke(this, new PageScrolledEventArgs(item, 0f, 0));
			}
			if (changed && smoothScroll)
				ReportScrollState(0);
			SchedulePopulate();
		}

		void ReportScrollState(int state)
		{
			foreach (var l in _listeners.ToList())
				l.OnPageScrollStateChanged(state);
			PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(state));
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
		public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

		/// <summary>
		/// This stub only stores the transformer and ignores reverseDrawingOrder. The real
		/// ViewPager calls the transformer for each page as it scrolls and can reverse the
		/// children's drawing order.
		/// </summary>
		public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) => PageTransformer = transformer;
		public IPageTransformer PageTransformer { get; private set; }

		void OnDataSetChanged()
		{
			if (_adapter == null)
				return;
			bool needPopulate = false;
			_adapter.StartUpdate(this);
			foreach (var item in _items.ToList())
			{
				int newPos = _adapter.GetItemPosition(item.Object);
				if (newPos == PagerAdapter.PositionUnchanged)
					continue;
				if (newPos == PagerAdapter.PositionNone)
				{
					_items.Remove(item);
					_adapter.DestroyItem(this, item.Position, item.Object);
					needPopulate = true;
					continue;
				}
				if (item.Position != newPos)
				{
					if (item.Position == _current)
						_current = newPos;
					item.Position = newPos;
					needPopulate = true;
				}
			}
			_adapter.FinishUpdate(this);
			if (_current >= _adapter.Count)
				_current = Math.Max(0, _adapter.Count - 1);
			if (needPopulate || _items.Count == 0)
				SchedulePopulate();
		}

		void SchedulePopulate()
		{
			if (_populateScheduled || _adapter == null)
				return;
			_populateScheduled = true;
			new Handler(Looper.MainLooper).Post(() =>
			{
				_populateScheduled = false;
				Populate();
			});
		}

		/// <summary>Instantiates the pages within the off-screen limit of the current one and destroys the others.</summary>
		public void Populate()
		{
			if (_adapter == null || _populating)
				return;
			_populating = true;
			try
			{
				int count = _adapter.Count;
				int start = Math.Max(0, _current - _offscreenLimit);
				int end = Math.Min(count - 1, _current + _offscreenLimit);
				_adapter.StartUpdate(this);
				foreach (var item in _items.Where(i => i.Position < start || i.Position > end).ToList())
				{
					_items.Remove(item);
					_adapter.DestroyItem(this, item.Position, item.Object);
				}
				for (int pos = start; pos <= end; pos++)
				{
					if (_items.Any(i => i.Position == pos))
						continue;
					_items.Add(new ItemInfo { Position = pos, Object = _adapter.InstantiateItem(this, pos) });
				}
				var current = _items.FirstOrDefault(i => i.Position == _current);
				if (current != null)
					_adapter.SetPrimaryItem(this, _current, current.Object);
				_adapter.FinishUpdate(this);
			}
			finally
			{
				_populating = false;
			}
		}

		/// <summary>The view of the current page, or null before the pages are made.</summary>
		public View CurrentPageView
		{
			get
			{
				var current = _items.FirstOrDefault(i => i.Position == _current);
				if (current == null || _adapter == null)
					return null;
				return Children.FirstOrDefault(c => _adapter.IsViewFromObject(c, current.Object));
			}
		}

		IEnumerable<View> IVisibleChildren.VisibleChildren()
		{
			var page = CurrentPageView;
			if (page != null)
				yield return page;
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}

		public class PageScrolledEventArgs : EventArgs
		{
			public PageScrolledEventArgs(int position, float positionOffset, int positionOffsetPixels)
			{
				Position = position;
				PositionOffset = positionOffset;
				PositionOffsetPixels = positionOffsetPixels;
			}

			public int Position { get; }
			public float PositionOffset { get; }
			public int PositionOffsetPixels { get; }
		}

		public class PageScrollStateChangedEventArgs : EventArgs
		{
			public PageScrollStateChangedEventArgs(int state) { State = state; }
			public int State { get; }
		}

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
			void OnPageScrollStateChanged(int state);
		}

		public interface IPageTransformer : IJavaObject
		{
		}
	}
}
