/*
 * Defines a doughnut series that labels only its first slice, using that slice's raw value
 * centered in the canvas. SetNumberData wraps each int in a DataEntity, and ValueBinding reads the
 * Value back out for the chart engine. When the series' selection toggles, OnIsSelectedChanged
 * swaps the host chart's palette between the enabled and disabled one and raises
 * OnChartStateChanged. InnerDoughnutSeriesLabelRenderer takes its text color from the chart's
 * current palette on every draw, so the label follows that swap.
 */
using System;
using Java.Lang;
using Java.Util;
using Android.Runtime;
using VehicleAppraisal.Android.Implementations.UIComponents.Chart;
using Com.Telerik.Widget.Chart.Engine;
using Com.Telerik.Widget.Chart.Engine.ChartAreas;
using Com.Telerik.Widget.Chart.Engine.DataPoints;
using Com.Telerik.Widget.Chart.Engine.Databinding;
using Com.Telerik.Widget.Chart.Engine.ElementTree;
using Com.Telerik.Widget.Chart.Visualization.Common;
using Com.Telerik.Widget.Chart.Visualization.Common.Renderers;
using Com.Telerik.Widget.Chart.Visualization.PieChart;
using Object = Java.Lang.Object;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Chart
{
    public sealed class StateChangeableDoughnutSeries : DoughnutSeries
    {
        public delegate void ChartStateChanged(object sender, ChartStateChangedEventArgs e);

        public event ChartStateChanged OnChartStateChanged;

        public int Id { get; set; }

        public StateChangeableDoughnutSeries(bool isSelected = true)
        {
            // Series-level selection makes a tap toggle IsSelected for the whole series, which
            // triggers OnIsSelectedChanged below.
            SelectionMode = SeriesSelectionMode.Series;
            IsSelected = isSelected;
            ShowLabels = true;
            ValueBinding = new ValueBinding();
            // The angle range begins at 90 degrees.
            AngleRange = new AngleRange(90.0, 360.0);
            // The hole's radius is 65% of the outer radius, which leaves room for the centered
            // label.
            InnerRadiusFactor = 0.65f;
            SliceOffset = 0.0;
            LabelRenderer = new InnerDoughnutSeriesLabelRenderer(this);
        }

        /// <summary>
        /// Each call replaces Data with a new list. For example, SetNumberData(3, 7) gives two
        /// slices and the label shows "3". A call with no arguments binds an empty list.
        /// </summary>
        public void SetNumberData(params int[] values)
        {
            var dataSource = new ArrayList();
            foreach (var value in values)
            {
                dataSource.Add(new DataEntity
                {
                    Value = value
                });
            }

            Data = dataSource;
        }

        protected override void OnIsSelectedChanged()
        {
            base.OnIsSelectedChanged();
            // The palette swap happens only when the series sits in a
            // StateChangeableDoughnutChartView; the event below is raised either way.
            var chart = Chart as StateChangeableDoughnutChartView;
            if (chart != null)
            {
                chart.Palette = IsSelected ? chart.EnabledStatePalette : chart.DisabledStatePalette;
                // Requests a new layout after the palette is assigned, so the new colors get
                // drawn.
                RequestLayout();
            }
            OnChartStateChanged?.Invoke(this, new ChartStateChangedEventArgs { IsSelected = IsSelected });
        }
    }

    public class ChartStateChangedEventArgs : System.EventArgs
    {
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// Derives from the Java Object type so instances can be stored in the Java ArrayList that
    /// SetNumberData builds.
    /// </summary>
    public class DataEntity : Object
    {
        public double Value { get; set; }
    }

    public class ValueBinding : DataPointBinding
    {
        public override Object GetValue(Object dataPlot)
        {
            // The unchecked cast requires every bound item to be a DataEntity, which SetNumberData
            // guarantees.
            return ((DataEntity)dataPlot).Value;
        }
    }



    public class InnerDoughnutSeriesLabelRenderer : PieSeriesLabelRenderer
    {
        private readonly global::Android.Text.TextPaint _textPaint;

        public InnerDoughnutSeriesLabelRenderer(StateChangeableDoughnutSeries doughnutSeries) : base(doughnutSeries)
        {
            // A single paint is reused for every label; RenderLabel overwrites its color on each
            // call.
            _textPaint = new global::Android.Text.TextPaint
            {
                AntiAlias = true,
                StrokeWidth = 2.0f,
                TextAlign = global::Android.Graphics.Paint.Align.Center,
                TextSize = 70f,
                Color = global::Android.Graphics.Color.Black
            };
            _textPaint.SetStyle(global::Android.Graphics.Paint.Style.Stroke);
            _textPaint.SetTypeface(global::Android.Graphics.Typeface.Create(global::Android.Graphics.Typeface.DefaultBold, global::Android.Graphics.TypefaceStyle.Bold));

        }

        public override void RenderLabel(global::Android.Graphics.Canvas canvas, ChartNode relatedLabelNode)
        {
            var pieDataPoint = relatedLabelNode.JavaCast<PieDataPoint>();
            var label = GetLabelText(pieDataPoint);
            // Slices after the first return an empty label and end here, so at most one label is
            // drawn.
            if (string.IsNullOrEmpty(label))
            {
                return;
            }

            var textBounds = GetTextBounds(label, _textPaint);
            var pieChart = pieDataPoint.ChartArea().View as RadPieChartView;
            // The color is read from the live palette's first entry, so after a swap to the
            // disabled palette the text is drawn at alpha 127 as well.
            _textPaint.Color = pieChart != null ? new global::Android.Graphics.Color(pieChart.Palette.GetEntry("Pie", 0).Fill) : global::Android.Graphics.Color.Black;

            var stupidOffset = 1.0f;
            // The text is centered on the canvas, not on the slice. X is the canvas middle moved
            // left by stupidOffset (1 px). Y is the middle plus half the text height, because
            // DrawText places text by its baseline.
            canvas.DrawText(label, canvas.Width / 2.0f + (-stupidOffset), canvas.Height / 2.0f + textBounds.Height() / 2.0f, _textPaint);
        }

        //this method will enforce label based on value instead default Value% 
        protected override string GetLabelText(DataPoint dataPoint)
        {
            // Any index above 0 means a slice after the first.
            if (dataPoint.Index() > 0)
            {
                return string.Empty;
            }

            var pieDataPoint = dataPoint as PieDataPoint;
            // Returns the raw value instead of a percentage. It returns null when the point is not
            // a PieDataPoint, and RenderLabel then skips drawing.
            return pieDataPoint?.Value.ToString();
        }
    }

}
