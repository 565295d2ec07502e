/*
 * Draws one dot per adapter page of a bound ViewPager and fills the dot of the current page.
 * SetViewPager subscribes the indicator to the pager's page changes. OnPageSelected then moves the
 * filled dot and redraws, and every page event is also handed on to the optional listener. The dot
 * count is read from the pager's adapter on each measure and draw, so NotifyDataSetChanged has to
 * be called after the adapter changes to resize and repaint.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Row of dots under a ViewPager, one per page, with the current page's dot filled. It follows
    /// the pager by listening to its page changes and passes those changes on to the listener set
    /// through SetOnPageChangeListener.
    /// </summary>
    public class CirclePageIndicator : View, IPageIndicator
    {
        #region Fields
        /// <summary>
        /// Bound pager; while it is null, PageCount gives zero dots.
        /// </summary>
        private ViewPager _viewPager;
        private ViewPager.IOnPageChangeListener _listener;
        /// <summary>
        /// Zero-based index of the page whose dot is filled.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Dot radius in pixels; it is also the gap between neighbouring dots.
        /// </summary>
        private float _radius;
        /// <summary>
        /// Paint for the dots of all pages but the current one.
        /// </summary>
        private Paint _paintPageFill;
        /// <summary>
        /// Paint for the current page's dot.
        /// </summary>
        private Paint _paintFill;
        #endregion

        #region Constructors
        /// <summary>
        /// Used by the runtime to wrap an existing Java view; it skips Initialize.
        /// </summary>
        protected CirclePageIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CirclePageIndicator(Context context) : base(context)
        {
            Initialize(context);
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }
        #endregion

        #region IPageIndicator implementation
        /// <summary>
        /// Setting a page requires a bound pager; before SetViewPager this throws.
        /// </summary>
        public int CurrentItem
        {
            get { return _currentPage; }
            set
            {
                if (_viewPager == null)
                {
                    throw new InvalidOperationException("ViewPager has not been bound.");
                }

                _viewPager.CurrentItem = value;
                // Set here too, so the filled dot moves even when the pager raises no selection
                // event, as when the page is already the current one.
                _currentPage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The dots are counted from the pager's adapter; a pager without one shows none.
        /// </summary>
        public void SetViewPager(ViewPager view)
        {
            if (_viewPager == view)
            {
                return;
            }

            // The old pager is unsubscribed first, so a re-bound indicator never follows two
            // pagers at once.
            _viewPager?.RemoveOnPageChangeListener(this);
            _viewPager = view;
            _viewPager.AddOnPageChangeListener(this);
            // Starts from the pager's current page rather than from zero.
            _currentPage = _viewPager.CurrentItem;
            // A new pager can bring a different page count, so the view is measured again and not
            // just redrawn.
            RequestLayout();
            Invalidate();
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            // Goes through CurrentItem, so the pager itself is moved to initialPosition as well.
            CurrentItem = initialPosition;
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            _listener = listener;
        }

        public void NotifyDataSetChanged()
        {
            RequestLayout();
            Invalidate();
        }

        public void OnPageScrollStateChanged(int state)
        {
            _listener?.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            // Scroll progress doesn't move the dot; it is only passed on.
            _listener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            // The indicator's own state is updated and redrawn before the listener hears of the
            // change.
            _currentPage = position;
            Invalidate();
            _listener?.OnPageSelected(position);
        }
        #endregion

        #region Drawing
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Worked example with a radius of 8 px and 3 pages: diameter 16, width 3*16 + 2*8 = 64
            // plus padding, height 16 plus padding. Math.Max keeps zero pages from giving a
            // negative gap.
            int count = PageCount;
            int diameter = (int)Math.Ceiling(_radius * 2);
            int desiredWidth = PaddingLeft + PaddingRight + count * diameter + Math.Max(0, count - 1) * (int)_radius;
            int desiredHeight = PaddingTop + PaddingBottom + diameter;

            // ResolveSize keeps the desired size unless the parent's spec is exact or offers less
            // room.
            SetMeasuredDimension(ResolveSize(desiredWidth, widthMeasureSpec), ResolveSize(desiredHeight, heightMeasureSpec));
        }

        /// <summary>
        /// The dots are centred horizontally, one radius apart.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            int count = PageCount;
            if (count == 0)
            {
                return;
            }

            // Centre to centre is one diameter plus a one-radius gap.
            float step = _radius * 3;
            float totalWidth = count * _radius * 2 + (count - 1) * _radius;
            // With radius 8, 3 pages and a width of 100 without padding: total 64, startX = (100 -
            // 64) / 2 + 8 = 26, so the centres fall at 26, 50 and 74, symmetric about 50.
            float startX = PaddingLeft + (Width - PaddingLeft - PaddingRight - totalWidth) / 2f + _radius;
            float centerY = PaddingTop + (Height - PaddingTop - PaddingBottom) / 2f;

            for (int i = 0; i < count; i++)
            {
                canvas.DrawCircle(startX + i * step, centerY, _radius, i == _currentPage ? _paintFill : _paintPageFill);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Zero when no pager or no adapter is bound.
        /// </summary>
        private int PageCount => _viewPager?.Adapter?.Count ?? 0;

        private void Initialize(Context context)
        {
            _radius = new PixelConverter(context).FromDp(4f);

            // Anti-aliasing keeps the small circles' edges smooth.
            _paintPageFill = new Paint(PaintFlags.AntiAlias);
            _paintPageFill.SetStyle(Paint.Style.Fill);
            _paintPageFill.Color = ColorUtil.GetColor(context, Resource.Color.grey);

            _paintFill = new Paint(PaintFlags.AntiAlias);
            _paintFill.SetStyle(Paint.Style.Fill);
            _paintFill.Color = ColorUtil.GetColor(context, Resource.Color.colorPrimary);
        }
        #endregion
    }
}
