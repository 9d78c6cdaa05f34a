// Stand-in for the chart of System.Windows.Forms.DataVisualization, which Mono does not implement
// (it throws NotImplementedException as soon as a chart area, series, title or legend is added).
// It is not the real renderer: it holds only the members FormHistory calls, draws each series as a
// line with markers over the X axis view, keeps the view's zoom and scroll, maps pixels to values
// and hit-tests points. Built instead of the framework assembly where Mono runs the program.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line }
    public enum MarkerStyle { None, Circle }
    public enum Docking { Top, Right, Bottom, Left }
    public enum DateTimeIntervalType { Auto }
    public enum ChartElementType { Nothing, PlottingArea, DataPoint }
    public enum ScrollBarButtonStyles { None, All }

    /// <summary>A list that tells its owner when an element is added.</summary>
    public class ElementCollection<T> : Collection<T>
    {
        private readonly Action<T> added;
        internal ElementCollection(Action<T> added) { this.added = added; }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added(item);
        }
    }

    public class Chart : Control
    {
        private const int MarginLeft = 60, MarginRight = 20, MarginTop = 40, MarginBottom = 80;

        public ElementCollection<ChartArea> ChartAreas { get; }
        public ElementCollection<Series> Series { get; }
        public ElementCollection<Title> Titles { get; }
        public ElementCollection<Legend> Legends { get; }

        public Chart()
        {
            ChartAreas = new ElementCollection<ChartArea>(a => { a.AxisX.Owner = this; a.AxisY.Owner = this; Invalidate(); });
            Series = new ElementCollection<Series>(s => Invalidate());
            Titles = new ElementCollection<Title>(t => Invalidate());
            Legends = new ElementCollection<Legend>(l => Invalidate());
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        internal Rectangle PlotArea => new Rectangle(MarginLeft, MarginTop,
            Math.Max(1, Width - MarginLeft - MarginRight), Math.Max(1, Height - MarginTop - MarginBottom));

        // The wheel goes to the focused control, so the chart takes focus when the pointer enters.
        protected override void OnMouseEnter(EventArgs e)
        {
            Focus();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// The Y range always includes zero and adds 10% headroom, taken from every non-empty point
        /// of all series, even outside the X view; AxisY Minimum, Maximum and IsStartedFromZero are
        /// never read, whereas the library honours a set Minimum or Maximum.
        /// </summary>
        private void YRange(out double min, out double max)
        {
            var values = Series.SelectMany(s => s.Points).Where(p => !p.IsEmpty).Select(p => p.YValues[0]).ToList();
            min = Math.Min(0, values.Count > 0 ? values.Min() : 0);
            max = values.Count > 0 ? values.Max() : 1;
            if (max <= min) max = min + 1;
            max += (max - min) * 0.1;
        }

        internal PointF ToPixel(DataPoint p, Axis x, double yMin, double yMax)
        {
            Rectangle plot = PlotArea;
            double vx = (p.XValue - x.ScaleView.ViewMinimum) / (x.ScaleView.ViewMaximum - x.ScaleView.ViewMinimum);
            double vy = (p.YValues[0] - yMin) / (yMax - yMin);
            return new PointF((float)(plot.Left + vx * plot.Width), (float)(plot.Bottom - vy * plot.Height));
        }

        public HitTestResult HitTest(int x, int y)
        {
            var result = new HitTestResult();
            if (ChartAreas.Count == 0) return result;
            ChartArea area = ChartAreas[0];
            YRange(out double yMin, out double yMax);
            foreach (Series series in Series)
            {
                for (int i = 0; i < series.Points.Count; i++)
                {
                    DataPoint p = series.Points[i];
                    if (p.IsEmpty || p.XValue < area.AxisX.ScaleView.ViewMinimum || p.XValue > area.AxisX.ScaleView.ViewMaximum) continue;
                    PointF pixel = ToPixel(p, area.AxisX, yMin, yMax);
                    float reach = Math.Max(series.MarkerSize / 2f, 3f) + 2f;
                    if (Math.Abs(pixel.X - x) <= reach && Math.Abs(pixel.Y - y) <= reach)
                    {
                        result.ChartElementType = ChartElementType.DataPoint;
                        result.ChartArea = area;
                        result.Series = series;
                        result.PointIndex = i;
                        return result;
                    }
                }
            }
            if (PlotArea.Contains(x, y))
            {
                result.ChartElementType = ChartElementType.PlottingArea;
                result.ChartArea = area;
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Every title is drawn in the same band at the top centre, whatever its Docking,
            // unlike the library, which places titles by docking.
            foreach (Title title in Titles)
                TextRenderer.DrawText(g, title.Text, title.Font ?? Font, new Rectangle(0, 5, Width, MarginTop - 10), title.ForeColor, TextFormatFlags.HorizontalCenter);
            if (ChartAreas.Count == 0) return;

            ChartArea area = ChartAreas[0];
            Axis axisX = area.AxisX;
            Rectangle plot = PlotArea;
            YRange(out double yMin, out double yMax);
            double xMin = axisX.ScaleView.ViewMinimum, xMax = axisX.ScaleView.ViewMaximum;

            using (var gridPen = new Pen(axisX.MajorGrid.LineColor))
            using (var yGridPen = new Pen(area.AxisY.MajorGrid.LineColor))
            {
                for (int i = 0; i <= 5; i++)
                {
                    int px = plot.Left + plot.Width * i / 5;
                    g.DrawLine(gridPen, px, plot.Top, px, plot.Bottom);
                    // X labels are always formatted as dates from OLE automation values, at
                    // exactly five even steps, whereas the library picks its intervals from the
                    // axis settings.
                    string label = DateTime.FromOADate(xMin + (xMax - xMin) * i / 5).ToString(axisX.LabelStyle.Format);
                    TextRenderer.DrawText(g, label, Font, new Rectangle(px - 60, plot.Bottom + 4, 120, 34), ForeColor, TextFormatFlags.HorizontalCenter);

                    int py = plot.Bottom - plot.Height * i / 5;
                    g.DrawLine(yGridPen, plot.Left, py, plot.Right, py);
                    TextRenderer.DrawText(g, (yMin + (yMax - yMin) * i / 5).ToString("0.##"), Font, new Rectangle(0, py - 8, MarginLeft - 4, 16), ForeColor, TextFormatFlags.Right);
                }
            }
            g.DrawRectangle(Pens.Black, plot);
            TextRenderer.DrawText(g, axisX.Title, Font, new Rectangle(plot.Left, plot.Bottom + 38, plot.Width, 18), ForeColor, TextFormatFlags.HorizontalCenter);

            g.SetClip(plot);
            foreach (Series series in Series)
            {
                using (var pen = new Pen(series.Color, series.BorderWidth))
                using (var marker = new SolidBrush(series.MarkerColor))
                {
                    PointF? last = null;
                    foreach (DataPoint p in series.Points)
                    {
                        if (p.IsEmpty) { last = null; continue; }
                        PointF pixel = ToPixel(p, axisX, yMin, yMax);
                        if (last.HasValue) g.DrawLine(pen, last.Value, pixel);
                        if (series.MarkerStyle != MarkerStyle.None)
                            g.FillEllipse(marker, pixel.X - series.MarkerSize / 2f, pixel.Y - series.MarkerSize / 2f, series.MarkerSize, series.MarkerSize);
                        last = pixel;
                    }
                }
            }
            g.ResetClip();

            // The legend is drawn centred along the bottom edge, whatever its Docking and
            // Alignment, where the library places it by docking.
            if (Legends.Count == 0) return;
            int left = plot.Left + plot.Width / 2 - Series.Count * 40;
            foreach (Series series in Series)
            {
                using (var brush = new SolidBrush(series.Color))
                    g.FillRectangle(brush, left, Height - 18, 20, 8);
                TextRenderer.DrawText(g, series.Name, Legends[0].Font ?? Font, new Point(left + 24, Height - 22), ForeColor);
                left += 80;
            }
        }
    }

    public class ChartArea
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class Axis
    {
        internal Chart Owner;
        public Axis() { ScaleView = new AxisScaleView(this); }
        public bool IsStartedFromZero { get; set; } = true;
        public bool IsMarginVisible { get; set; } = true;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public DateTimeIntervalType IntervalType { get; set; }
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public Grid MajorGrid { get; } = new Grid();
        public AxisScaleView ScaleView { get; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public string Title { get; set; } = string.Empty;

        /// <summary>The axis value under a pixel of the chart, in the current view.</summary>
        public double PixelPositionToValue(double position)
        {
            Rectangle plot = Owner?.PlotArea ?? new Rectangle(0, 0, 1, 1);
            return ScaleView.ViewMinimum + (position - plot.Left) / plot.Width * (ScaleView.ViewMaximum - ScaleView.ViewMinimum);
        }
    }

    public class AxisScaleView
    {
        private readonly Axis axis;
        private double viewMin = double.NaN, viewMax = double.NaN;
        internal AxisScaleView(Axis axis) { this.axis = axis; }
        public bool Zoomable { get; set; }
        /// <summary>
        /// With no zoom, the view falls back to Minimum and Maximum, which stay NaN unless set; the
        /// library instead derives an automatic range from the data.
        /// </summary>
        public double ViewMinimum => double.IsNaN(viewMin) ? axis.Minimum : viewMin;
        public double ViewMaximum => double.IsNaN(viewMax) ? axis.Maximum : viewMax;

        public void Zoom(double viewStart, double viewEnd)
        {
            viewMin = viewStart;
            viewMax = viewEnd;
            axis.Owner?.Invalidate();
        }

        /// <summary>Moves the view to start at newPosition, keeping its size.</summary>
        public void Scroll(double newPosition)
        {
            Zoom(newPosition, newPosition + (ViewMaximum - ViewMinimum));
        }
    }

    public class LabelStyle { public string Format { get; set; } = string.Empty; }
    public class Grid { public Color LineColor { get; set; } = Color.Black; }

    /// <summary>
    /// These settings are only stored: this stub draws no scroll bar, while the library shows one
    /// on a zoomed axis when Enabled is set.
    /// </summary>
    public class AxisScrollBar
    {
        public bool Enabled { get; set; }
        public ScrollBarButtonStyles ButtonStyle { get; set; }
        public Color BackColor { get; set; }
        public Color ButtonColor { get; set; }
    }

    public class Title
    {
        public Title(string text, Docking docking, Font font, Color color)
        {
            Text = text;
            Docking = docking;
            Font = font;
            ForeColor = color;
        }
        public string Text { get; set; }
        public Docking Docking { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
    }

    public class Legend
    {
        public Docking Docking { get; set; } = Docking.Right;
        public StringAlignment Alignment { get; set; }
        public Font Font { get; set; }
        public Color BorderColor { get; set; }
    }

    public class Series
    {
        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
        /// <summary>
        /// Every series is blue by default here, and an unset MarkerColor fills markers
        /// transparent; the library gives series palette colours and draws markers in the series
        /// colour.
        /// </summary>
        public Color Color { get; set; } = Color.Blue;
        public int BorderWidth { get; set; } = 1;
        public int ShadowOffset { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; }
        /// <summary>
        /// ShadowOffset and IsXValueIndexed are stored but never read here; in the library an
        /// indexed series is spaced by point index rather than by X value.
        /// </summary>
        public bool IsXValueIndexed { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>Adds a point; a DateTime X value is stored as an OLE date, as the axis reads it.</summary>
        public DataPoint AddXY(object xValue, double yValue)
        {
            double x = xValue is DateTime time ? time.ToOADate() : Convert.ToDouble(xValue);
            var point = new DataPoint(x, yValue);
            Add(point);
            return point;
        }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public bool IsEmpty { get; set; }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; set; }
        public ChartArea ChartArea { get; set; }
        public Series Series { get; set; }
        public int PointIndex { get; set; }
    }
}
