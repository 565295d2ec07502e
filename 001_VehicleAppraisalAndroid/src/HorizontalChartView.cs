/*
 * Draws a horizontal stacked bar in which each progress item becomes a colored text segment sized
 * by its fraction of the view's width. The public OnDraw(Context, list) clears and rebuilds the
 * segments from current Width and Height, so it gives useful sizes only after the view has been
 * laid out. The overridden OnDraw(Canvas) installs a light-gray rounded background whose corner
 * radius follows the height, with the last applied radius kept in _backgroundCornerRadius.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VehicleAppraisal.Android
{
    public class HorizontalChartView : LinearLayout
    {
        /// <summary>
        /// Divisor of the height, not a radius in pixels.
        /// </summary>
        public const float ROUND_CORNER_RADIUS = 8f;
        private List<ProgressItem> _listProgressItems;
        /// <summary>
        /// Last corner radius applied by the Canvas override, used to skip rebuilding the
        /// background.
        /// </summary>
        private float _backgroundCornerRadius;

        /// <summary>
        /// Each item's ProgressItemPercentage is a fraction from zero to one; with Width 400 and
        /// items 0.25 and 0.75, segments span 0 to 100 and 100 to 400, labelled "25 %" and "75 %".
        /// </summary>
        public void OnDraw(Context context, List<ProgressItem> listProgressItems)
        {
            this.Orientation = Orientation.Horizontal;
           var  txtProcess = RootView.FindViewById<AndroidTextView>(Resource.Id.tv_process);
            RemoveAllViews();
            SetBackgroundColor(new Color(230, 230, 230));
            AddView(new TextView(context));
            _listProgressItems = listProgressItems;
            if (_listProgressItems.Count > 0)
            {
                var layoutWidth = Width;
                var offsetX = 0;
                foreach (var progressItem in _listProgressItems)
                {
                    var textView = new TextView(context)
                    {
                        Text = progressItem.ProgressItemPercentage * 100 + " %"
                    };
                    textView.SetPadding(5, 0, 0, 0);
                    textView.SetBackgroundColor(new Color(ContextCompat.GetColor(context, progressItem.Color)));
                    float viewWidth = progressItem.ProgressItemPercentage * layoutWidth;
                    float viewOffsetX = offsetX + viewWidth;
                    // The last segment's right edge is set to the full width, absorbing rounding
                    // drift from earlier segments.
                    if (progressItem.Equals(_listProgressItems.Last()))
                    {
                        if (System.Math.Abs(viewOffsetX - layoutWidth) >= 0f)
                        {
                            viewOffsetX = layoutWidth;
                        }
                    }

                    int to = System.Convert.ToInt32(viewOffsetX);
                    textView.Layout(offsetX, 0, to, Height);
                    textView.SetWidth(System.Convert.ToInt32(viewWidth));
                    AddView(textView);
                    // The next segment starts at this segment's rounded right edge.
                    offsetX = System.Convert.ToInt32(viewOffsetX);
                }

            } 
        }

        protected override void OnDraw(Canvas canvas)
        {
            // A height of 40 gives a radius of 5.
            var cornerRadius = Height / ROUND_CORNER_RADIUS;
            // Replacing the background on every draw would reassign the drawable each time, so it
            // is rebuilt only when missing or when the height changes.
            if (Background is GradientDrawable && cornerRadius == _backgroundCornerRadius)
            {
                return;
            }
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Rectangle);
            gradientDrawable.SetCornerRadius(cornerRadius);
            gradientDrawable.SetColor(new Color(230, 230, 230));
            _backgroundCornerRadius = cornerRadius;
            Background = gradientDrawable;
        }

        /// <summary>
        /// Used by the Xamarin runtime when wrapping an existing Java instance.
        /// </summary>
        protected HorizontalChartView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public HorizontalChartView(Context context) : base(context)
        {
        }

        public HorizontalChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public HorizontalChartView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public HorizontalChartView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

    }
}
