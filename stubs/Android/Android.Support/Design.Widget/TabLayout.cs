// Stand-in for the design library's TabLayout: tabs keep text, custom view and selection; selecting a
// tab raises the tab events; set up with a ViewPager, tabs follow the pager's pages and titles and a
// selected tab turns the pager to its page.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
	using View = Android.Views.View;
	using ViewPager = Android.Support.V4.View.ViewPager;

	public class TabLayout : HorizontalScrollView
	{
		public const int ModeScrollable = 0;
		public const int ModeFixed = 1;
		public const int GravityFill = 0;
		public const int GravityCenter = 1;

		readonly List<Tab> _tabs = new List<Tab>();
		readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
		readonly LinearLayout _strip;
		Tab _selected;
		ViewPager _pager;

		public TabLayout(Context context) : this(context, null) { }

		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			_strip = new LinearLayout(context);
			AddView(_strip);
		}

		protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int TabMode { get; set; } = ModeFixed;
		public int TabGravity { get; set; } = GravityFill;
		public int TabCount => _tabs.Count;
		public int SelectedTabPosition => _selected?.Position ?? -1;

		public event EventHandler<TabSelectedEventArgs> TabSelected;
		public event EventHandler<TabUnselectedEventArgs> TabUnselected;
		public event EventHandler<TabReselectedEventArgs> TabReselected;

		public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Add(listener);
		public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Remove(listener);
		public void ClearOnTabSelectedListeners() => _listeners.Clear();

		[Obsolete]
		public void SetOnTabSelectedListener(IOnTabSelectedListener listener)
		{
			_listeners.Clear();
			if (listener != null)
				_listeners.Add(listener);
		}

		public Tab NewTab() => new Tab(this);

		public void AddTab(Tab tab) => AddTab(tab, _tabs.Count, _tabs.Count == 0);
		public void AddTab(Tab tab, bool setSelected) => AddTab(tab, _tabs.Count, setSelected);
		public void AddTab(Tab tab, int position) => AddTab(tab, position, _tabs.Count == 0);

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

		public IReadOnlyList<Tab> Tabs => _tabs.ToList();

		public void RemoveAllTabs()
		{
			_tabs.Clear();
			_strip.RemoveAllViews();
			_selected = null;
		}

		public void RemoveTabAt(int position)
		{
			var tab = _tabs[position];
			_tabs.RemoveAt(position);
			_strip.RemoveView(tab.View);
			if (_selected == tab)
			{
				_selected = null;
				if (_tabs.Count > 0)
					_tabs[Math.Max(0, position - 1)].Select();
			}
		}

		public void SetScrollPosition(int position, float positionOffset, bool updateSelectedText)
		{
		}

		public void SetSelectedTabIndicatorColor(int color) { }
		public void SetSelectedTabIndicatorHeight(int height) { }
		public void SetTabTextColors(int normalColor, int selectedColor) { }
		public void SetTabTextColors(Android.Content.Res.ColorStateList textColor) { }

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
			Android.Views.View _customView;

			internal Tab(TabLayout parent)
			{
				Parent = parent;
				View = new TextView(parent.Context) { Clickable = true };
				View.Click += (s, e) => Select();
			}

			public TabLayout Parent { get; }

			/// <summary>The tab's own view (a text view, or the custom view when one is set).</summary>
			internal TextView View { get; }

			public int Position => Parent._tabs.IndexOf(this);
			public bool IsSelected => Parent._selected == this;
			public Java.Lang.Object Tag { get; set; }
			public Drawable Icon { get; private set; }
			public string ContentDescription { get; set; }

			public Java.Lang.ICharSequence TextFormatted
			{
				get => _text == null ? null : new Java.Lang.String(_text);
				set => SetText(value?.ToString());
			}

			public string Text
			{
				get => _text;
				set => SetText(value);
			}

			public Tab SetText(string text)
			{
				_text = text;
				View.Text = text;
				return this;
			}

			public Tab SetText(int resId) => SetText(Parent.Context.GetString(resId));

			public Android.Views.View CustomView => _customView;

			public Tab SetCustomView(Android.Views.View view)
			{
				if (_customView != null && _customView.Parent is ViewGroup old)
					old.RemoveView(_customView);
				_customView = view;
				if (view != null)
				{
					View.Visibility = ViewStates.Visible;
					var holder = Parent._strip;
					int index = holder.IndexOfChild(View);
					if (index >= 0 && view.Parent == null)
					{
						view.Click += (s, e) => Select();
						holder.AddView(view, index + 1);
						View.Visibility = ViewStates.Gone;
					}
				}
				return this;
			}

			public Tab SetCustomView(int layoutResId) => SetCustomView(LayoutInflater.From(Parent.Context).Inflate(layoutResId, null, false));

			public Tab SetIcon(int resId)
			{
				Icon = Drawable.FromResource(resId);
				return this;
			}

			public Tab SetIcon(Drawable icon)
			{
				Icon = icon;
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

	public class TextInputLayout : LinearLayout
	{
		public TextInputLayout(Context context) : base(context) { }
		public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public string Error { get; set; }
		public bool ErrorEnabled { get; set; }
		public string Hint { get; set; }
	}
}

namespace Android.Support.Design.Widget
{
	public class BottomNavigationView : Android.Widget.FrameLayout
	{
		public BottomNavigationView(Android.Content.Context context) : base(context) { }
		public BottomNavigationView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
	}
}
