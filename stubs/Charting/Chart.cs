// Stands in for System.Windows.Forms.DataVisualization.Charting (Mono's is unimplemented); ZedGraph draws the chart.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ZedGraph;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line }

    public class ChartElement
    {
        internal Chart chart;
        internal ChartElement parent;
        internal Chart Owner { get { return chart ?? (parent == null ? null : parent.Owner); } }
        internal void Changed() { Chart c = Owner; if (c != null) c.Changed(); }
    }

    public class ChartNamedElement : ChartElement
    {
        private string name = "";
        public string Name { get { return name; } set { name = value; Changed(); } }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartElement
    {
        private readonly Chart chart;
        internal ChartNamedElementCollection(Chart chart) { this.chart = chart; }
        /// <summary>
        /// Any name is accepted here, duplicates included, and there is no indexer by name; the
        /// library's named-element collections throw an ArgumentException when an element with a
        /// name already in the collection is added and let elements be looked up by name.
        /// </summary>
        protected override void InsertItem(int index, T item) { item.chart = chart; base.InsertItem(index, item); chart.Changed(); }
        protected override void SetItem(int index, T item) { this[index].chart = null; item.chart = chart; base.SetItem(index, item); chart.Changed(); }
        protected override void RemoveItem(int index) { this[index].chart = null; base.RemoveItem(index); chart.Changed(); }
        protected override void ClearItems() { foreach (T item in this) item.chart = null; base.ClearItems(); chart.Changed(); }
    }

    public class Grid : ChartElement
    {
        private bool enabled;
        internal Grid(bool enabled) { this.enabled = enabled; }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
    }

    public class TickMark : ChartElement
    {
        private float size = 1;
        private double interval = double.NaN;
        public float Size { get { return size; } set { size = value; Changed(); } }
        public double Interval { get { return interval; } set { interval = value; Changed(); } }
    }

    public class Axis : ChartElement
    {
        private string title = "";
        private double minimum = double.NaN, maximum = double.NaN, interval;
        public Axis()
        {
            MajorGrid = new Grid(true) { parent = this };
            MinorGrid = new Grid(false) { parent = this };
            MajorTickMark = new TickMark { parent = this };
        }
        public string Title { get { return title; } set { title = value; Changed(); } }
        public double Minimum { get { return minimum; } set { minimum = value; Changed(); } }
        public double Maximum { get { return maximum; } set { maximum = value; Changed(); } }
        public double Interval { get { return interval; } set { interval = value; Changed(); } }
        public Grid MajorGrid { get; private set; }
        public Grid MinorGrid { get; private set; }
        public TickMark MajorTickMark { get; private set; }

        // NaN bounds and a zero interval are automatic, as in the original.
        internal void ApplyTo(ZedGraph.Axis z)
        {
            z.Title.Text = title;
            z.Title.IsVisible = !string.IsNullOrEmpty(title);
            z.Scale.MinAuto = double.IsNaN(minimum);
            if (!z.Scale.MinAuto) z.Scale.Min = minimum;
            z.Scale.MaxAuto = double.IsNaN(maximum);
            if (!z.Scale.MaxAuto) z.Scale.Max = maximum;
            // ZedGraph ties ticks, labels and grid to one step: the axis interval, else the tick interval.
            double step = interval > 0 ? interval : MajorTickMark.Interval;
            z.Scale.MajorStepAuto = !(step > 0);
            if (step > 0) z.Scale.MajorStep = step;
            z.MajorTic.IsAllTics = false;
            z.MajorTic.IsOutside = MajorTickMark.Size > 0;
            z.MajorTic.Size = MajorTickMark.Size * 3;
            z.MinorTic.IsAllTics = false;
            z.MajorGrid.IsVisible = MajorGrid.Enabled;
            z.MinorGrid.IsVisible = MinorGrid.Enabled;
        }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis { parent = this };
            AxisY = new Axis { parent = this };
        }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class Legend : ChartNamedElement { }

    public class Title : ChartNamedElement
    {
        private string text = "";
        public string Text { get { return text; } set { text = value; Changed(); } }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }
        public int AddXY(double xValue, double yValue) { Add(new DataPoint(xValue, yValue)); return Count - 1; }
        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); series.Changed(); }
        protected override void SetItem(int index, DataPoint item) { base.SetItem(index, item); series.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); series.Changed(); }
        protected override void ClearItems() { base.ClearItems(); series.Changed(); }
    }

    public class Series : ChartNamedElement
    {
        /// <summary>
        /// Line is the default type here and Point and Line are the only types; the library's
        /// Series defaults to Column.
        /// </summary>
        private SeriesChartType chartType = SeriesChartType.Line;
        private Color color, borderColor, shadowColor = Color.FromArgb(128, 0, 0, 0);
        private int borderWidth = 1, markerBorderWidth = 1, shadowOffset;
        private bool isVisibleInLegend = true, isValueShownAsLabel;
        private string chartArea = "", legend = "";

        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }
        public DataPointCollection Points { get; private set; }
        public SeriesChartType ChartType { get { return chartType; } set { chartType = value; Changed(); } }
        public Color Color { get { return color; } set { color = value; Changed(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Changed(); } }
        public int BorderWidth { get { return borderWidth; } set { borderWidth = value; Changed(); } }
        public int MarkerBorderWidth { get { return markerBorderWidth; } set { markerBorderWidth = value; Changed(); } }
        public Color ShadowColor { get { return shadowColor; } set { shadowColor = value; Changed(); } }
        public int ShadowOffset { get { return shadowOffset; } set { shadowOffset = value; Changed(); } }
        public bool IsVisibleInLegend { get { return isVisibleInLegend; } set { isVisibleInLegend = value; Changed(); } }
        public bool IsValueShownAsLabel { get { return isValueShownAsLabel; } set { isValueShownAsLabel = value; Changed(); } }
        /// <summary>
        /// ChartArea, Legend, ShadowColor, ShadowOffset and BorderColor are stored and raise
        /// Changed, but Rebuild never reads them. Every series is drawn in the first chart area
        /// with no shadow, whereas the library places a series in the chart area its ChartArea
        /// names and draws a shadow when ShadowOffset is positive.
        /// </summary>
        public string ChartArea { get { return chartArea; } set { chartArea = value; Changed(); } }
        public string Legend { get { return legend; } set { legend = value; Changed(); } }
        public string ToolTip { get; set; }
    }

    /// <summary>
    /// Only Series and PointIndex are filled in here; the library's HitTestResult also carries
    /// members such as ChartElementType and Object.
    /// </summary>
    public class HitTestResult
    {
        public HitTestResult() { PointIndex = -1; }
        public Series Series { get; set; }
        public int PointIndex { get; set; }
    }

    public class Chart : ZedGraphControl, ISupportInitialize
    {
        /// <summary>
        /// These match the first four colors of the library's default palette. Series with no color
        /// set cycle through just these four here, while the library's default palette goes on with
        /// more colors.
        /// </summary>
        private static readonly Color[] palette = { Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10), Color.FromArgb(5, 100, 146) };
        private bool dirty = true, initializing;

        public Chart()
        {
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
            Series = new ChartNamedElementCollection<Series>(this);
            Titles = new ChartNamedElementCollection<Title>(this);
            IsEnableZoom = IsEnableHPan = IsEnableVPan = IsEnableWheelZoom = IsShowContextMenu = false;
            IsShowPointValues = true;
            PointValueEvent += (sender, pane, curve, iPt) => curve.Tag is Series ? ((Series)curve.Tag).ToolTip : null;
            GraphPane.Border.IsVisible = false;
            GraphPane.Fill = new Fill(Color.White);
            GraphPane.Chart.Fill = new Fill(Color.White);
            GraphPane.Legend.Position = LegendPos.Right;
        }

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; private set; }
        public ChartNamedElementCollection<Legend> Legends { get; private set; }
        public ChartNamedElementCollection<Series> Series { get; private set; }
        public ChartNamedElementCollection<Title> Titles { get; private set; }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Changed(); }

        internal void Changed()
        {
            dirty = true;
            if (!initializing) Invalidate();
        }

        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult result = new HitTestResult();
            if (dirty) Rebuild();
            CurveItem curve;
            int index;
            if (GraphPane.FindNearestPoint(new PointF(x, y), out curve, out index) && curve.Tag is Series)
            {
                result.Series = (Series)curve.Tag;
                result.PointIndex = index;
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (dirty) Rebuild();
            base.OnPaint(e);
        }

        // Maps the chart model onto the ZedGraph pane: the first chart area gives the axes, each series a curve.
        private void Rebuild()
        {
            dirty = false;
            GraphPane pane = GraphPane;
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            pane.Title.Text = string.Join("\n", Titles.Select(t => t.Text).ToArray());
            pane.Title.IsVisible = Titles.Count > 0;
            pane.Legend.IsVisible = Legends.Count > 0;
            if (ChartAreas.Count > 0)
            {
                ChartAreas[0].AxisX.ApplyTo(pane.XAxis);
                ChartAreas[0].AxisY.ApplyTo(pane.YAxis);
                for (int i = 0; i < Series.Count; i++)
                {
                    Series s = Series[i];
                    Color color = s.Color.IsEmpty ? palette[i % palette.Length] : s.Color;
                    PointPairList points = new PointPairList();
                    foreach (DataPoint p in s.Points) points.Add(p.XValue, p.YValues[0]);
                    bool line = s.ChartType == SeriesChartType.Line;
                    LineItem curve = pane.AddCurve(s.Name, points, color, line ? SymbolType.None : SymbolType.Circle);
                    curve.Tag = s;
                    curve.Line.IsVisible = line;
                    curve.Line.Width = s.BorderWidth;
                    curve.Symbol.Fill = new Fill(color);
                    curve.Symbol.Border.Width = s.MarkerBorderWidth;
                    curve.Label.IsVisible = s.IsVisibleInLegend;
                    if (s.IsValueShownAsLabel)
                        foreach (PointPair p in points)
                            pane.GraphObjList.Add(new TextObj(p.Y.ToString(), p.X, p.Y, CoordType.AxisXYScale, AlignH.Center, AlignV.Bottom));
                }
            }
            AxisChange();
        }
    }
}
