using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// RecyclerView that builds its own layout manager from LayoutType and SpanCount, can have
    /// scrolling switched off, and spaces its items through SetItemSpacing.
    /// </summary>
    public class AndroidRecyclerView : RecyclerView
    {
        #region Fields
        private RecyclerViewType _layoutType = RecyclerViewType.ListVertical;
        private int _spanCount = 1;
        private ItemSpacingDecoration _itemSpacing;
        #endregion

        #region Properties
        /// <summary>
        /// Setting the type replaces the layout manager, so it can be set before or after the
        /// adapter.
        /// </summary>
        public RecyclerViewType LayoutType
        {
            get { return _layoutType; }
            set
            {
                _layoutType = value;
                ApplyLayoutManager();
            }
        }

        /// <summary>
        /// Number of columns of a Grid; ignored by the list types. Values below 1 count as 1.
        /// </summary>
        public int SpanCount
        {
            get { return _spanCount; }
            set
            {
                _spanCount = Math.Max(1, value);
                if (GetLayoutManager() is GridLayoutManager gridLayoutManager)
                {
                    gridLayoutManager.SpanCount = _spanCount;
                }
            }
        }

        /// <summary>
        /// When false the list keeps its position and touches go to the items and parents, which
        /// is used for short lists nested inside a scroll view.
        /// </summary>
        public bool Scrollable { get; set; }
        #endregion

        #region Constructors
        protected AndroidRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AndroidRecyclerView(Context context) : base(context)
        {
            Initialize();
        }

        public AndroidRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public AndroidRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Puts horizontalSpacing between columns (or items of a horizontal list) and
        /// verticalSpacing between rows, with no space around the outside.
        /// </summary>
        public void SetItemSpacing(int horizontalSpacing, int verticalSpacing)
        {
            ReplaceItemSpacing(new ItemSpacingDecoration(this, horizontalSpacing, verticalSpacing, 0, 0, 0, 0));
        }

        /// <summary>
        /// Gives every item the same outer margins: left, top, bottom and right, plus spacing
        /// between neighbouring items along the layout direction.
        /// </summary>
        public void SetItemSpacing(int spacing, int left, int top, int bottom, int right)
        {
            ReplaceItemSpacing(new ItemSpacingDecoration(this, spacing, spacing, left, top, bottom, right));
        }

        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            return Scrollable && base.OnInterceptTouchEvent(e);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return Scrollable && base.OnTouchEvent(e);
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            Scrollable = true;
            ApplyLayoutManager();
        }

        /// <summary>
        /// Only the last spacing set applies; an earlier one is removed first.
        /// </summary>
        private void ReplaceItemSpacing(ItemSpacingDecoration itemSpacing)
        {
            if (_itemSpacing != null)
            {
                RemoveItemDecoration(_itemSpacing);
            }

            _itemSpacing = itemSpacing;
            AddItemDecoration(_itemSpacing);
        }

        private void ApplyLayoutManager()
        {
            switch (_layoutType)
            {
                case RecyclerViewType.Grid:
                    SetLayoutManager(new GridLayoutManager(Context, _spanCount));
                    break;

                case RecyclerViewType.ListHorizonal:
                    SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
                    break;

                default:
                    SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
                    break;
            }
        }
        #endregion

        #region Item Spacing
        /// <summary>
        /// Offsets each item by the configured margins. The gap between items is added on the side
        /// facing the previous item, column or row, so the first item of a row or column gets
        /// none.
        /// </summary>
        private class ItemSpacingDecoration : ItemDecoration
        {
            private readonly AndroidRecyclerView _owner;
            private readonly int _horizontalSpacing;
            private readonly int _verticalSpacing;
            private readonly int _left;
            private readonly int _top;
            private readonly int _bottom;
            private readonly int _right;

            public ItemSpacingDecoration(AndroidRecyclerView owner, int horizontalSpacing, int verticalSpacing, int left, int top, int bottom, int right)
            {
                _owner = owner;
                _horizontalSpacing = horizontalSpacing;
                _verticalSpacing = verticalSpacing;
                _left = left;
                _top = top;
                _bottom = bottom;
                _right = right;
            }

            public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
                int position = parent.GetChildAdapterPosition(view);
                outRect.Set(_left, _top, _right, _bottom);

                if (position < 0)
                {
                    return;
                }

                switch (_owner.LayoutType)
                {
                    case RecyclerViewType.Grid:
                        int column = position % _owner.SpanCount;
                        if (column > 0)
                        {
                            outRect.Left += _horizontalSpacing;
                        }
                        if (position >= _owner.SpanCount)
                        {
                            outRect.Top += _verticalSpacing;
                        }
                        break;

                    case RecyclerViewType.ListHorizonal:
                        if (position > 0)
                        {
                            outRect.Left += _horizontalSpacing;
                        }
                        break;

                    default:
                        if (position > 0)
                        {
                            outRect.Top += _verticalSpacing;
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
