// Stand-in for the chart of Telerik UI for Xamarin.Android (Com.Telerik.Widget.Chart, Com.Telerik.Widget.Palettes),
// which no registry serves here. It keeps the chart's series, their bound data points, palettes and
// selection; a tap on the chart goes to its behaviours. Nothing is drawn or measured.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

using Com.Telerik.Widget.Chart.Engine.ChartAreas;
using Com.Telerik.Widget.Chart.Engine.DataPoints;
using Com.Telerik.Widget.Chart.Engine.Databinding;
using Com.Telerik.Widget.Chart.Engine.ElementTree;
using Com.Telerik.Widget.Chart.Engine.View;
using Com.Telerik.Widget.Chart.Visualization.Behaviors;
using Com.Telerik.Widget.Chart.Visualization.Common;
using Com.Telerik.Widget.Chart.Visualization.Common.Renderers;
using Com.Telerik.Widget.Palettes;

namespace Com.Telerik.Widget.Palettes
{
	public class PaletteEntry : Java.Lang.Object
	{
		public PaletteEntry(int fill, int stroke, float strokeWidth)
		{
			Fill = fill;
			Stroke = stroke;
			StrokeWidth = strokeWidth;
		}

		public int Fill { get; set; }
		public int Stroke { get; set; }
		public float StrokeWidth { get; set; }

		public PaletteEntry Clone() => new PaletteEntry(Fill, Stroke, StrokeWidth);
	}

	/// <summary>Colour entries by family ("Pie", "Line", ...); an index past the end wraps round.</summary>
	public class ChartPalette : Java.Lang.Object
	{
		static readonly int[] DefaultFills =
		{
			unchecked((int)0xFF4FB1E5), unchecked((int)0xFFF56100), unchecked((int)0xFF5ECE3C), unchecked((int)0xFFFFBF00),
			unchecked((int)0xFF9558A0), unchecked((int)0xFF00A79C), unchecked((int)0xFFE83B3B), unchecked((int)0xFF8A8A8A)
		};

		readonly Dictionary<string, List<PaletteEntry>> _families = new Dictionary<string, List<PaletteEntry>>();

		public ChartPalette()
		{
		}

		/// <summary>The palette a chart starts with: the same eight colours for every family.</summary>
		internal static ChartPalette CreateDefault()
		{
			var palette = new ChartPalette();
			foreach (var family in new[] { "Pie", "Bar", "Line", "Area", "Point" })
				palette._families[family] = DefaultFills.Select(fill => new PaletteEntry(fill, fill, 2.0f)).ToList();
			return palette;
		}

		public ChartPalette ClonePalette()
		{
			var clone = new ChartPalette();
			foreach (var family in _families)
				clone._families[family.Key] = family.Value.Select(entry => entry.Clone()).ToList();
			return clone;
		}

		public PaletteEntry GetEntry(string family, int index)
		{
			if (family == null || !_families.TryGetValue(family, out var entries) || entries.Count == 0)
				return null;
			return entries[index % entries.Count];
		}
	}
}

namespace Com.Telerik.Widget.Chart.Engine.View
{
	public interface IChartView : IJavaObject
	{
	}
}

namespace Com.Telerik.Widget.Chart.Engine.ChartAreas
{
	public class ChartAreaModel : ChartNode
	{
		internal ChartAreaModel(IChartView view)
		{
			View = view;
		}

		public IChartView View { get; }

		public override ChartAreaModel ChartArea() => this;
	}

	/// <summary>Where the slices start and how far round they go, in degrees.</summary>
	public class AngleRange : Java.Lang.Object
	{
		public AngleRange(double startAngle, double sweepAngle)
		{
			StartAngle = startAngle;
			SweepAngle = sweepAngle;
		}

		public double StartAngle { get; set; }
		public double SweepAngle { get; set; }
	}
}

namespace Com.Telerik.Widget.Chart.Engine.ElementTree
{
	public class ChartNode : Java.Lang.Object
	{
		public ChartNode()
		{
		}

		internal ChartNode ParentNode { get; set; }

		/// <summary>The area of the chart this node belongs to; null while it is in no chart.</summary>
		public virtual ChartAreaModel ChartArea() => ParentNode?.ChartArea();
	}
}

namespace Com.Telerik.Widget.Chart.Engine.DataPoints
{
	public class DataPoint : ChartNode
	{
		internal int IndexValue = -1;

		public DataPoint()
		{
		}

		/// <summary>Position of the point in its series, -1 while it is in none.</summary>
		public int Index() => IndexValue;

		public Java.Lang.Object DataItem { get; internal set; }

		public virtual bool IsSelected { get; set; }

		public virtual string Label { get; set; }
	}

	public class SingleValueDataPoint : DataPoint
	{
		public SingleValueDataPoint(double value)
		{
			Value = value;
		}

		public virtual double Value { get; set; }
	}

	public class PieDataPoint : SingleValueDataPoint
	{
		public PieDataPoint(double value) : base(value)
		{
		}

		/// <summary>Share of the series total, 0 to 100.</summary>
		public double Percent { get; internal set; }

		/// <summary>Sweep of the slice in degrees, within the series' angle range.</summary>
		public double SweepAngle { get; internal set; }

		public double StartAngle { get; internal set; }
	}
}

namespace Com.Telerik.Widget.Chart.Engine.Databinding
{
	/// <summary>Reads one value from a data item, to build a data point.</summary>
	public abstract class DataPointBinding : Java.Lang.Object
	{
		protected DataPointBinding()
		{
		}

		public abstract Java.Lang.Object GetValue(Java.Lang.Object instance);
	}
}

namespace Com.Telerik.Widget.Chart.Visualization.Common
{
	public enum SeriesSelectionMode
	{
		Series,
		DataPoint
	}

	/// <summary>The chart's series or behaviours; adding one hands it the chart.</summary>
	public class ChartCollection<T> : Collection<T> where T : class
	{
		readonly Action<T> _attach;
		readonly Action<T> _detach;

		internal ChartCollection(Action<T> attach, Action<T> detach)
		{
			_attach = attach;
			_detach = detach;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			_attach(item);
		}

		protected override void SetItem(int index, T item)
		{
			_detach(this[index]);
			base.SetItem(index, item);
			_attach(item);
		}

		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			_detach(item);
		}

		protected override void ClearItems()
		{
			var items = this.ToList();
			base.ClearItems();
			foreach (var item in items)
				_detach(item);
		}
	}

	public abstract class RadChartViewBase : FrameLayout, IChartView
	{
		ChartPalette _palette;

		protected RadChartViewBase(Context context) : base(context)
		{
			Init();
		}

		protected RadChartViewBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Init();
		}

		void Init()
		{
			ChartAreaModel = new ChartAreaModel(this);
			_palette = ChartPalette.CreateDefault();
			Series = new ChartCollection<ChartSeries>(series => series.AttachTo(this), series => series.AttachTo(null));
			Behaviors = new ChartCollection<ChartBehavior>(behavior => behavior.Chart = this, behavior => behavior.Chart = null);
			// Without coordinates a tap on the chart is a tap on its first series (its first slice).
			Click += (sender, e) => OnTapped();
		}

		internal ChartAreaModel ChartAreaModel { get; private set; }

		public ChartPalette Palette
		{
			get => _palette;
			set
			{
				_palette = value;
				Invalidate();
			}
		}

		public ChartCollection<ChartSeries> Series { get; private set; }

		public ChartCollection<ChartBehavior> Behaviors { get; private set; }

		void OnTapped()
		{
			var series = Series.FirstOrDefault();
			if (series == null)
				return;
			var point = series.DataPoints.FirstOrDefault();
			foreach (var behavior in Behaviors.ToList())
				behavior.OnTap(series, point);
		}
	}

	public abstract class ChartSeries : ChartNode
	{
		bool _isSelected;
		IEnumerable _data;

		protected ChartSeries()
		{
		}

		public RadChartViewBase Chart { get; private set; }

		internal void AttachTo(RadChartViewBase chart)
		{
			Chart = chart;
			ParentNode = chart?.ChartAreaModel;
		}

		public SeriesSelectionMode SelectionMode { get; set; } = SeriesSelectionMode.DataPoint;

		public bool ShowLabels { get; set; }

		public IChartLabelRenderer LabelRenderer { get; set; }

		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				if (_isSelected == value)
					return;
				_isSelected = value;
				OnIsSelectedChanged();
			}
		}

		protected virtual void OnIsSelectedChanged()
		{
			RequestLayout();
		}

		/// <summary>The items the points are bound from; setting it rebuilds every point.</summary>
		public IEnumerable Data
		{
			get => _data;
			set
			{
				_data = value;
				Rebind();
			}
		}

		public abstract IReadOnlyList<DataPoint> DataPoints { get; }

		protected abstract void Rebind();

		/// <summary>Asks the chart to lay out again; the chart keeps no layout of its own here.</summary>
		public void RequestLayout()
		{
			Chart?.Invalidate();
		}
	}
}

namespace Com.Telerik.Widget.Chart.Visualization.Common.Renderers
{
	public interface IChartLabelRenderer
	{
	}

	public abstract class BaseLabelRenderer : Java.Lang.Object, IChartLabelRenderer
	{
		protected BaseLabelRenderer()
		{
		}

		public abstract void RenderLabel(Canvas canvas, ChartNode relatedLabelNode);

		protected abstract string GetLabelText(DataPoint dataPoint);

		/// <summary>Bounds of the text from the paint's text size (no font metrics without drawing).</summary>
		protected virtual Rect GetTextBounds(string text, Paint paint)
		{
			int height = (int)Math.Ceiling(paint.TextSize);
			int width = (int)Math.Ceiling(paint.TextSize * 0.6f * (text?.Length ?? 0));
			return new Rect(0, -height, width, 0);
		}
	}
}

namespace Com.Telerik.Widget.Chart.Visualization.PieChart
{
	public class RadPieChartView : RadChartViewBase
	{
		public RadPieChartView(Context context) : base(context)
		{
		}

		public RadPieChartView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}

	public class PieSeries : ChartSeries
	{
		readonly List<DataPoint> _points = new List<DataPoint>();
		AngleRange _angleRange = new AngleRange(0.0, 360.0);

		public PieSeries()
		{
			LabelRenderer = new PieSeriesLabelRenderer(this);
		}

		public DataPointBinding ValueBinding { get; set; }

		public AngleRange AngleRange
		{
			get => _angleRange;
			set
			{
				_angleRange = value ?? new AngleRange(0.0, 360.0);
				UpdateAngles();
			}
		}

		public double SliceOffset { get; set; }

		public override IReadOnlyList<DataPoint> DataPoints => _points;

		protected override void Rebind()
		{
			_points.Clear();
			if (Data != null)
			{
				if (ValueBinding == null)
					throw new Java.Lang.IllegalStateException("The ValueBinding of the series is not set.");
				foreach (var item in Data)
				{
					var dataItem = Java.Lang.Object.FromObject(item);
					var point = new PieDataPoint((double)ValueBinding.GetValue(dataItem))
					{
						DataItem = dataItem,
						ParentNode = this,
						IndexValue = _points.Count
					};
					_points.Add(point);
				}
			}
			UpdateAngles();
			RequestLayout();
		}

		void UpdateAngles()
		{
			double total = _points.OfType<PieDataPoint>().Sum(point => Math.Abs(point.Value));
			double angle = _angleRange.StartAngle;
			foreach (PieDataPoint point in _points)
			{
				point.Percent = total > 0 ? Math.Abs(point.Value) / total * 100.0 : 0.0;
				point.StartAngle = angle;
				point.SweepAngle = _angleRange.SweepAngle * point.Percent / 100.0;
				angle += point.SweepAngle;
			}
		}
	}

	public class DoughnutSeries : PieSeries
	{
		public DoughnutSeries()
		{
		}

		/// <summary>Inner radius as a part of the outer one, 0 to 1.</summary>
		public float InnerRadiusFactor { get; set; } = 0.5f;
	}

	public class PieSeriesLabelRenderer : BaseLabelRenderer
	{
		public PieSeriesLabelRenderer(PieSeries owner)
		{
			Owner = owner;
		}

		protected PieSeries Owner { get; }

		/// <summary>No drawing here: the label is worked out, nothing is painted.</summary>
		public override void RenderLabel(Canvas canvas, ChartNode relatedLabelNode)
		{
			if (relatedLabelNode is DataPoint point)
				point.Label = GetLabelText(point);
		}

		/// <summary>The slice's share of the whole, as "25%".</summary>
		protected override string GetLabelText(DataPoint dataPoint)
		{
			var pieDataPoint = dataPoint as PieDataPoint;
			return pieDataPoint == null ? string.Empty : Math.Round(pieDataPoint.Percent).ToString(CultureInfo.InvariantCulture) + "%";
		}
	}
}

namespace Com.Telerik.Widget.Chart.Visualization.Behaviors
{
	public enum ChartSelectionMode
	{
		None,
		Single
	}

	public abstract class ChartBehavior : Java.Lang.Object
	{
		protected ChartBehavior()
		{
		}

		public RadChartViewBase Chart { get; internal set; }

		/// <summary>A tap on the chart that hit the given series and point (point may be null).</summary>
		internal protected virtual bool OnTap(ChartSeries series, DataPoint point) => false;
	}

	/// <summary>
	/// Selects what a tap hits: a whole series when the series selects by series, else the data point.
	/// Single mode deselects the others first; a tap on a selected item deselects it.
	/// </summary>
	public class ChartSelectionBehavior : ChartBehavior
	{
		public ChartSelectionMode SeriesSelectionMode { get; set; } = ChartSelectionMode.Single;

		public ChartSelectionMode DataPointsSelectionMode { get; set; } = ChartSelectionMode.Single;

		internal protected override bool OnTap(ChartSeries series, DataPoint point)
		{
			if (series.SelectionMode == Common.SeriesSelectionMode.Series)
			{
				if (SeriesSelectionMode == ChartSelectionMode.None)
					return false;
				bool select = !series.IsSelected;
				if (select && SeriesSelectionMode == ChartSelectionMode.Single && Chart != null)
					foreach (var other in Chart.Series.Where(s => s != series))
						other.IsSelected = false;
				series.IsSelected = select;
				return true;
			}

			if (series.SelectionMode == Common.SeriesSelectionMode.DataPoint && point != null)
			{
				if (DataPointsSelectionMode == ChartSelectionMode.None)
					return false;
				bool select = !point.IsSelected;
				if (select && DataPointsSelectionMode == ChartSelectionMode.Single && Chart != null)
					foreach (var other in Chart.Series.SelectMany(s => s.DataPoints).Where(p => p != point))
						other.IsSelected = false;
				point.IsSelected = select;
				return true;
			}

			return false;
		}
	}
}
