/*
 * Builds a doughnut chart view that prepares two palettes from the default one: a full-color
 * palette and a faded one in which the first slice's color is at alpha 127 and the grey remaining
 * slice is at alpha 127. The starting palette is picked from isSelected.
 * StateChangeableDoughnutSeries later assigns EnabledStatePalette or DisabledStatePalette to
 * Palette when its selection flips, so both palettes must exist before that happens. A selection
 * behavior allowing one series and one data point at a time is attached, so taps can change
 * selection.
 */
using Com.Telerik.Widget.Chart.Visualization.Common;
using Com.Telerik.Widget.Chart.Visualization.PieChart;
using Com.Telerik.Widget.Palettes;
using Android.Graphics;
using ChartBehavior = Com.Telerik.Widget.Chart.Visualization.Behaviors.ChartBehavior;
using ChartSelectionBehavior = Com.Telerik.Widget.Chart.Visualization.Behaviors.ChartSelectionBehavior;
using ChartSelectionMode = Com.Telerik.Widget.Chart.Visualization.Behaviors.ChartSelectionMode;


namespace VehicleAppraisal.Android.Implementations.UIComponents.Chart
{
    public sealed class StateChangeableDoughnutChartView : RadPieChartView
    {
        /// <summary>
        /// Both palettes are built only in InitChart, so they stay null on a view created through
        /// the JNI-handle constructor.
        /// </summary>
        public ChartPalette EnabledStatePalette { get; private set; }
        public ChartPalette DisabledStatePalette { get; private set; }

        /// <summary>
        /// Used when the runtime wraps an existing Java object; InitChart is not run here, so
        /// neither palette is built.
        /// </summary>
        public StateChangeableDoughnutChartView(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StateChangeableDoughnutChartView(global::Android.Content.Context context, Color primarySliceColor, bool isSelected = true) : base(context)
        {
            InitChart(primarySliceColor, isSelected);
        }

        void InitChart(Color primarySliceColor, bool isSelected = true)
        {
            // Each palette is a clone of the current default palette, so edits touch only the
            // copy. In the "Pie" family, entry 0 styles the primary slice and entry 1 the slice
            // for the rest of the ring.
            EnabledStatePalette = Palette.ClonePalette();
            var sliceEntry = EnabledStatePalette.GetEntry("Pie", 0);
            sliceEntry.Fill = primarySliceColor;
            sliceEntry.Stroke = Color.Transparent;
            sliceEntry.StrokeWidth = 0.0f;

            var remindingSlice = EnabledStatePalette.GetEntry("Pie", 1);
            remindingSlice.Fill = Color.Argb(255, 230, 230, 230);
            remindingSlice.Stroke = Color.Transparent;
            remindingSlice.StrokeWidth = 0.0f;

            DisabledStatePalette = Palette.ClonePalette();
            var sliceEntry2 = DisabledStatePalette.GetEntry("Pie", 0);
            // ChangeAlpha with 0.5 gives alpha (int)(255 * 0.5) = 127, the same alpha used for the
            // grey slice below.
            sliceEntry2.Fill = ChangeAlpha(primarySliceColor, 0.5);
            sliceEntry2.Stroke = Color.Transparent;
            sliceEntry2.StrokeWidth = 0.0f;

            var remindingSlice2 = DisabledStatePalette.GetEntry("Pie", 1);
            remindingSlice2.Fill = Color.Argb(127, 230, 230, 230);
            remindingSlice2.Stroke = Color.Transparent;
            remindingSlice2.StrokeWidth = 0.0f;

            Palette = isSelected ? EnabledStatePalette : DisabledStatePalette;

            var selctionChartBehavior = new ChartSelectionBehavior
            {
                SeriesSelectionMode = ChartSelectionMode.Single,
                DataPointsSelectionMode = ChartSelectionMode.Single
            };
            Behaviors.Add(selctionChartBehavior as ChartBehavior);
        }

        /// <summary>
        /// Builds a color with the same red, green and blue and an alpha of 255 × alphaFactor,
        /// truncated. Any alpha the input had is discarded, so 1.0 gives 255 and 0.5 gives 127.
        /// </summary>
        private static Color ChangeAlpha(int argbColor, double alphaFactor)
        {
            return Color.Argb((int)(255 * alphaFactor), Color.GetRedComponent(argbColor),
                Color.GetGreenComponent(argbColor), Color.GetBlueComponent(argbColor));
        }
    }
}
