// Stand-in for Mono.Android's list adapters, list popups and toasts. An open popup or toast is listed
// by DeviceHost so the device can show it; a popup item tap raises ItemClick.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
	}

	public interface ISpinnerAdapter : IAdapter
	{
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		protected BaseAdapter() { }

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		protected BaseAdapter() { }
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromObject(this[position]);
	}

	/// <summary>Shows each item's ToString() in the text view of the item layout.</summary>
	public class ArrayAdapter<T> : BaseAdapter<T>, IFilterable
	{
		readonly Context _context;
		readonly int _resource;
		readonly int _textViewResourceId;
		readonly List<T> _items;

		public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = textViewResourceId;
			_items = new List<T>(objects ?? new List<T>());
		}

		public override int Count => _items.Count;
		public override T this[int position] => _items[position];
		public override long GetItemId(int position) => position;

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			if (view == null)
			{
				// For these three built-in layouts the stub builds a bare TextView with the Text1
				// id instead of inflating the layout as Android does, so nothing else from that
				// layout applies.
				if (_resource == Android.Resource.Layout.SimpleListItem1 || _resource == Android.Resource.Layout.SimpleSpinnerItem || _resource == Android.Resource.Layout.SimpleSpinnerDropDownItem)
					view = new TextView(_context) { Id = Android.Resource.Id.Text1 };
				else
					view = LayoutInflater.From(_context).Inflate(_resource, parent, false);
			}
			TextView text = _textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(_textViewResourceId);
			if (text == null)
				throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
			var item = _items[position];
			text.Text = item is Java.Lang.ICharSequence cs ? cs.ToString() : item?.ToString();
			return view;
		}
	}

	public interface IFilterable : IJavaObject
	{
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public const int InvalidPosition = -1;

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	/// <summary>Builds one child view per adapter item (no recycling) and reports item taps.</summary>
	public class ListView : AdapterView
	{
		IListAdapter _adapter;

		public ListView(Context context) : base(context) { }

		public IListAdapter Adapter
		{
			get => _adapter;
			set
			{
				_adapter = value;
				Populate();
			}
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;

		void Populate()
		{
			RemoveAllViews();
			if (_adapter == null)
				return;
			for (int i = 0; i < _adapter.Count; i++)
				AddView(_adapter.GetView(i, null, this));
		}

		public bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}
	}

	/// <summary>A spinner keeps its selection; the device picks an item with SetSelection.</summary>
	public class Spinner : AdapterView
	{
		ISpinnerAdapter _adapter;
		int _selected = InvalidPosition;

		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public ISpinnerAdapter Adapter
		{
			get => _adapter;
			set
			{
				_adapter = value;
				RemoveAllViews();
				_selected = InvalidPosition;
				if (_adapter != null && _adapter.Count > 0)
					SetSelection(0);
			}
		}

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public void SetSelection(int position)
		{
			if (_adapter == null || position < 0 || position >= _adapter.Count)
				return;
			if (_selected == position)
				return;
			_selected = position;
			RemoveAllViews();
			var view = _adapter.GetView(position, null, this);
			AddView(view);
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, _adapter.GetItemId(position))));
		}
	}

	/// <summary>A popup list anchored to a view; while shown, DeviceHost lists it and its item views.</summary>
	public class ListPopupWindow : Java.Lang.Object
	{
		readonly Context _context;
		IListAdapter _adapter;
		readonly ListView _list;

		public ListPopupWindow(Context context)
		{
			_context = context;
			_list = new ListView(context);
		}

		public View AnchorView { get; set; }
		public bool Modal { get; set; }
		public int Width { get; set; } = ViewGroup.LayoutParams.WrapContent;
		public bool IsShowing { get; private set; }
		public IListAdapter Adapter => _adapter;

		public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
		public event EventHandler DismissEvent;

		public void SetContentWidth(int width) => Width = width;
		public void SetAdapter(IListAdapter adapter)
		{
			_adapter = adapter;
			if (IsShowing)
				_list.Adapter = adapter;
		}

		public void Show()
		{
			_list.Adapter = _adapter;
			if (!IsShowing)
			{
				IsShowing = true;
				_list.DispatchAttachedToWindow();
				DeviceHost.Register(this);
			}
		}

		public void Dismiss()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			_list.DispatchDetachedFromWindow();
			DeviceHost.Unregister(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>A tap on item <paramref name="position"/>: raises ItemClick (the popup stays open unless the handler closes it).</summary>
		public bool PerformItemClick(int position)
		{
			if (!IsShowing || _adapter == null || position < 0 || position >= _adapter.Count)
				return false;
			var view = _list.GetChildAt(position);
			ItemClick?.Invoke(_list, new AdapterView.ItemClickEventArgs(_list, view, position, _adapter.GetItemId(position)));
			return true;
		}
	}

	public enum ToastLength
	{
		/// <summary>
		/// Only Short is defined in this stub; Android's ToastLength also has Long.
		/// </summary>
		Short = 0
	}

	/// <summary>A shown toast is recorded with DeviceHost for the device to print.</summary>
	public class Toast : Java.Lang.Object
	{
		Toast(Context context, string text, ToastLength duration)
		{
			Context = context;
			Text = text;
			Duration = duration;
		}

		public Context Context { get; }
		public string Text { get; private set; }
		public ToastLength Duration { get; set; }

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);

		public void Show() => DeviceHost.ShowToast(this);
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker(Context context) : base(context) { }

		public int Year { get; private set; } = DateTime.Today.Year;
		public int Month { get; private set; } = DateTime.Today.Month - 1;
		public int DayOfMonth { get; private set; } = DateTime.Today.Day;
		public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);

		public void UpdateDate(int year, int month, int dayOfMonth)
		{
			Year = year;
			Month = month;
			DayOfMonth = dayOfMonth;
		}
	}
}
