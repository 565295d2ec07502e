// Stand-in for Mono.Android's layout containers (FrameLayout, LinearLayout, RelativeLayout, scroll
// views): children and their layout parameters are kept; nothing is measured or placed.
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(ViewGroup.LayoutParams.FromAttributes(attrs));

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs?.GetAttributeValue(null, "orientation") == "vertical")
				Orientation = Orientation.Vertical;
		}

		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Orientation Orientation { get; set; } = Orientation.Horizontal;
		public GravityFlags Gravity { get; private set; }
		public float WeightSum { get; set; }
		public void SetGravity(GravityFlags gravity) => Gravity = gravity;

		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
		{
			var p = new LayoutParams(ViewGroup.LayoutParams.FromAttributes(attrs));
			var weight = attrs?.GetAttributeValue(null, "layout_weight");
			if (weight != null)
				p.Weight = float.Parse(weight, System.Globalization.CultureInfo.InvariantCulture);
			return p;
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}
	}

	public enum LayoutRules
	{
		LeftOf = 0,
		RightOf = 1,
		Above = 2,
		Below = 3,
		AlignBaseline = 4,
		AlignLeft = 5,
		AlignTop = 6,
		AlignRight = 7,
		AlignBottom = 8,
		AlignParentLeft = 9,
		AlignParentTop = 10,
		AlignParentRight = 11,
		AlignParentBottom = 12,
		CenterInParent = 13,
		CenterHorizontal = 14,
		CenterVertical = 15
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(ViewGroup.LayoutParams.FromAttributes(attrs));

		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> _rules = new Dictionary<LayoutRules, int>();

			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

			public void AddRule(LayoutRules verb) => _rules[verb] = -1;
			public void AddRule(LayoutRules verb, int subject) => _rules[verb] = subject;
			public void RemoveRule(LayoutRules verb) => _rules.Remove(verb);
			public int[] GetRules()
			{
				var rules = new int[16];
				foreach (var pair in _rules)
					rules[(int)pair.Key] = pair.Value;
				return rules;
			}
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool FillViewport { get; set; }
		public bool SmoothScrollingEnabled { get; set; } = true;

		public event EventHandler<ScrollChangeEventArgs> ScrollChange;

		public void SmoothScrollTo(int x, int y) => ScrollToAndReport(x, y);
		public void SmoothScrollBy(int dx, int dy) => ScrollToAndReport(ScrollX + dx, ScrollY + dy);
		public bool FullScroll(FocusSearchDirection direction)
		{
			ScrollToAndReport(ScrollX, direction == FocusSearchDirection.Up ? 0 : ScrollY);
			return true;
		}

		void ScrollToAndReport(int x, int y)
		{
			int oldX = ScrollX, oldY = ScrollY;
			ScrollTo(x, y);
			ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, x, y, oldX, oldY));
		}
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		public bool FullScroll(FocusSearchDirection direction) => true;
	}

	public class ScrollChangeEventArgs : EventArgs
	{
		public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
		{
			V = v;
			ScrollX = scrollX;
			ScrollY = scrollY;
			OldScrollX = oldScrollX;
			OldScrollY = oldScrollY;
		}

		public View V { get; }
		public int ScrollX { get; }
		public int ScrollY { get; }
		public int OldScrollX { get; }
		public int OldScrollY { get; }
	}

	public class Space : View
	{
		public Space(Context context) : base(context) { }
		public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}

namespace Android.Webkit
{
	using Android.Content;
	using Android.Util;
	using Android.Views;

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DisplayZoomControls { get; set; } = true;
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool AllowFileAccess { get; set; } = true;
		public bool DomStorageEnabled { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
	}

	/// <summary>Keeps the address it was asked to load; loading reports started and finished on the main loop.</summary>
	public class WebView : Android.Widget.FrameLayout
	{
		WebViewClient _client = new WebViewClient();

		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }

		public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();

		public void LoadUrl(string url)
		{
			if (_client.ShouldOverrideUrlLoading(this, url))
				return;
			Url = url;
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
			{
				_client.OnPageStarted(this, url, null);
				_client.OnPageFinished(this, url);
			});
		}

		public void LoadData(string data, string mimeType, string encoding) => LoadUrl("data:" + mimeType + "," + data);

		public void StopLoading() { }
		public void Reload() => LoadUrl(Url);
	}
}
