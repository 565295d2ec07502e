// Stand-in for the design library's TabLayout: tabs keep text and selection; selecting a
// tab raises the tab events; set up with a ViewPager, tabs follow the pager's pages and titles and a
// selected tab turns the pager to its page.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Support.Design.Widget
{
	using View = Android.Views.View;
	using ViewPager = Android.Support.V4.View.ViewPager;

	public class TabLayout : HorizontalScrollView
	{
		readonly List<Tab> _tabs = new List<Tab>();
		readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
		readonly LinearLayout _strip;
		Tab _selected;
		ViewPager _pager;

		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			_strip = new LinearLayout(context);
			AddView(_strip);
		}

		public event EventHandler<TabSelectedEventArgs> TabSelected;
		public event EventHandler<TabUnselectedEventArgs> TabUnselected;
		public event EventHandler<TabReselectedEventArgs> TabReselected;

		public Tab NewTab() => new Tab(this);

		public void AddTab(Tab tab, bool setSelected) => AddTab(tab, _tabs.Count, setSelected);

		public void AddTab(Tab tab, int position, bool setSelected)
		{
			if (tab.Parent != this)
				throw new Java.Lang.IllegalArgumentException("Tab belongs to a different TabLayout.");
			_tabs.Insert(position, tab);
			_strip.AddView(tab.View, position);
			if (setSelected)
				tab.Select();
		}

		public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

		public void RemoveAllTabs()
		{
			_tabs.Clear();
			_strip.RemoveAllViews();
			_selected = null;
		}

		/// <summary>
		/// This stub's body is empty, so nothing moves. The real TabLayout places its selection
		/// indicator at the given position and offset and scrolls the tab strip to follow it.
		/// </summary>
		public void SetScrollPosition(int position, float positionOffset, bool updateSelectedText)
		{
		}

		internal void SelectTab(Tab tab)
		{
			var current = _selected;
			if (current == tab)
			{
				if (current != null)
				{
					// Android tells the newest listener first: the app's event handler, added after
					// the pager's listener, runs while the pager still shows the page being left.
					TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
					foreach (var l in Enumerable.Reverse(_listeners.ToList()))
						l.OnTabReselected(tab);
				}
				return;
			}
			_selected = tab;
			foreach (var t in _tabs)
				t.View.Selected = t == tab;
			if (current != null)
			{
				TabUnselected?.Invoke(this, new TabUnselectedEventArgs(current));
				foreach (var l in Enumerable.Reverse(_listeners.ToList()))
					l.OnTabUnselected(current);
			}
			if (tab != null)
			{
				TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
				foreach (var l in Enumerable.Reverse(_listeners.ToList()))
					l.OnTabSelected(tab);
			}
		}

		/// <summary>Tabs are made from the pager's page titles; page changes select the tab and tab selection turns the page.</summary>
		public void SetupWithViewPager(ViewPager viewPager) => SetupWithViewPager(viewPager, true);

		/// <summary>
		/// This stub ignores autoRefresh. Tabs are rebuilt only when the pager's adapter is
		/// replaced, never on NotifyDataSetChanged. The real TabLayout with autoRefresh true also
		/// rebuilds them when the adapter reports a data change.
		/// </summary>
		public void SetupWithViewPager(ViewPager viewPager, bool autoRefresh)
		{
			if (_pager != null)
			{
				_pager.PageSelected -= OnPagerPageSelected;
				_pager.AdapterChanged -= OnPagerAdapterChanged;
				_listeners.Remove(_pagerTabListener);
			}
			_pager = viewPager;
			if (viewPager == null)
				return;
			_pagerTabListener = new ViewPagerOnTabSelectedListener(viewPager);
			_listeners.Add(_pagerTabListener);
			viewPager.PageSelected += OnPagerPageSelected;
			viewPager.AdapterChanged += OnPagerAdapterChanged;
			PopulateFromPager();
		}

		IOnTabSelectedListener _pagerTabListener;

		void OnPagerAdapterChanged(object sender, EventArgs e) => PopulateFromPager();

		void OnPagerPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			var tab = GetTabAt(e.Position);
			if (tab != null && tab != _selected)
				SelectTab(tab);
		}

		void PopulateFromPager()
		{
			RemoveAllTabs();
			var adapter = _pager?.Adapter;
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++)
			{
				var tab = NewTab();
				tab.SetText(adapter.GetPageTitleFormatted(i)?.ToString());
				AddTab(tab, false);
			}
			var current = GetTabAt(_pager.CurrentItem);
			if (current != null)
			{
				// The initial selection does not go through the listeners' pager turn.
				_selected = current;
				foreach (var t in _tabs)
					t.View.Selected = t == current;
			}
		}

		sealed class ViewPagerOnTabSelectedListener : Java.Lang.Object, IOnTabSelectedListener
		{
			readonly ViewPager _pager;
			public ViewPagerOnTabSelectedListener(ViewPager pager) { _pager = pager; }
			public void OnTabSelected(Tab tab) => _pager.CurrentItem = tab.Position;
			public void OnTabUnselected(Tab tab) { }
			public void OnTabReselected(Tab tab) { }
		}

		public sealed class Tab : Java.Lang.Object
		{
			string _text;

			internal Tab(TabLayout parent)
			{
				Parent = parent;
				View = new TextView(parent.Context) { Clickable = true };
				View.Click += (s, e) => Select();
			}

			public TabLayout Parent { get; }

			/// <summary>The tab's own view, a text view.</summary>
			internal TextView View { get; }

			public int Position => Parent._tabs.IndexOf(this);

			public Tab SetText(string text)
			{
				_text = text;
				View.Text = text;
				return this;
			}

			public void Select() => Parent.SelectTab(this);

			public override string ToString() => _text ?? "";
		}

		public class TabSelectedEventArgs : EventArgs
		{
			public TabSelectedEventArgs(Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}

		public class TabUnselectedEventArgs : EventArgs
		{
			public TabUnselectedEventArgs(Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}

		public class TabReselectedEventArgs : EventArgs
		{
			public TabReselectedEventArgs(Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}

		public interface IOnTabSelectedListener : IJavaObject
		{
			void OnTabSelected(Tab tab);
			void OnTabUnselected(Tab tab);
			void OnTabReselected(Tab tab);
		}
	}
}

namespace Android.Support.Design.Widget
{
	/// <summary>
	/// This stub has only a constructor, so it holds no menu items and raises no item selection
	/// events, unlike the real BottomNavigationView.
	/// </summary>
	public class BottomNavigationView : Android.Widget.FrameLayout
	{
		public BottomNavigationView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
	}
}
