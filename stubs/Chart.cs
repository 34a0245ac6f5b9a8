// Stand-in for the charting control of the outside charting library, which no registry here
// serves. It keeps the chart model that the program sets, with only the members that the program
// calls, and draws that model in 2D through ZedGraph. The 3D settings are kept as values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ZedGraph;

namespace Dundas.Charting.WinControl
{
	public enum BorderSkinStyle { None, Emboss, Raised, Sunken, FrameThin1, FrameThin2, FrameThin3, FrameThin4, FrameThin5, FrameThin6, FrameTitle1, FrameTitle2, FrameTitle3, FrameTitle4, FrameTitle5, FrameTitle6, FrameTitle7, FrameTitle8 }
	public enum GradientType { DiagonalLeft, TopBottom, LeftRight }
	public enum LightStyle { Realistic }
	public enum DateTimeIntervalType { Auto }
	public enum ChartDashStyle { Dash, Solid }
	public enum ChartColorPalette { Default, BrightPastel, Heat, Pastel, SemiTransparent, Grayscale, Excel }

	/// <summary>
	/// Unlike the real control, which paints border skins, gradients and the chosen palette, this
	/// stub only stores Palette, ChartData, BorderSkin and the gradient and border colors and never
	/// draws them.
	/// </summary>
	public class Chart : Control, ISupportInitialize
	{
		private static readonly Color[] m_colors = { Color.SteelBlue, Color.Orange, Color.SeaGreen, Color.Firebrick, Color.MediumPurple, Color.Goldenrod, Color.Teal, Color.HotPink, Color.SlateGray, Color.YellowGreen };
		private string m_title = "";
		private GraphPane m_pane;

		public Chart()
		{
			ChartAreas = new ElementCollection<ChartArea>();
			Series = new SeriesCollection();
			Legend = new Legend(this);
			BorderSkin = new BorderSkin();
			Printing = new PrintingManager(this);
			TitleFont = Font;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public Color BackGradientEndColor { get; set; }
		public GradientType BackGradientType { get; set; }
		public Color BorderLineColor { get; set; }
		public BorderSkin BorderSkin { get; private set; }
		public string ChartData { get; set; }
		public ChartColorPalette Palette { get; set; }
		public Font TitleFont { get; set; }
		public ElementCollection<ChartArea> ChartAreas { get; private set; }
		public SeriesCollection Series { get; private set; }
		public Legend Legend { get; private set; }
		public PrintingManager Printing { get; private set; }

		/// <summary>
		/// Every load of the program sets the title, so setting it redraws the chart.
		/// </summary>
		public string Title
		{
			get { return m_title; }
			set
			{
				m_title = value;
				Invalidate();
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// True when the point lies on the legend as last drawn.
		/// </summary>
		public bool HitTest(int x, int y)
		{
			// The real HitTest returns a result object naming the element under the point; this
			// one gives a bool, knows only the legend, and is false until the first paint sets
			// m_pane.
			return m_pane != null && m_pane.Legend.IsVisible && m_pane.Legend.Rect.Contains(x, y);
		}

		/// <summary>
		/// Writes the chart as drawn at the control's size; the control need not be shown.
		/// </summary>
		public void SaveAsImage(Stream stream, ImageFormat format)
		{
			using (Bitmap bitmap = new Bitmap(Width, Height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
					Draw(graphics, new Rectangle(0, 0, Width, Height));
				bitmap.Save(stream, format);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			m_pane = Draw(e.Graphics, ClientRectangle);
		}

		internal GraphPane Draw(Graphics graphics, Rectangle bounds)
		{
			ChartArea area = ChartAreas[0];
			GraphPane pane = new GraphPane(bounds, m_title, "", "");
			pane.IsFontsScaled = false;
			pane.Title.FontSpec = new FontSpec(TitleFont.Name, TitleFont.Size, Color.Black, TitleFont.Bold, TitleFont.Italic, TitleFont.Underline);
			pane.Title.FontSpec.Border.IsVisible = false;
			pane.Title.FontSpec.Fill.IsVisible = false;
			pane.Fill = new Fill(BackColor);
			pane.Chart.Fill = new Fill(area.BackColor);
			pane.Legend.Position = (Legend.InsideChartArea == area.Name) ? LegendPos.InsideTopRight : LegendPos.Right;

			// Bar and StackedBar lay the categories on the vertical axis.
			ZedGraph.Axis categoryAxis = pane.XAxis;
			ZedGraph.Axis valueAxis = pane.YAxis;
			int count = 0;
			foreach (Series series in Series)
			{
				count = Math.Max(count, series.Points.Count);
				if (series.ChartType == "Bar" || series.ChartType == "StackedBar")
				{
					pane.BarSettings.Base = BarBase.Y;
					categoryAxis = pane.YAxis;
					valueAxis = pane.XAxis;
				}
			}
			categoryAxis.Title.Text = area.AxisX.Title;
			valueAxis.Title.Text = area.AxisY.Title;

			int front = 0;
			for (int s = 0; s < Series.Count; s++)
			{
				Series series = Series[s];
				// The fixed list takes the place of the palette: Palette is never read, so series
				// without their own color get these in order.
				Color color = series.Color.IsEmpty ? m_colors[s % m_colors.Length] : series.Color;
				double[] positions = new double[series.Points.Count];
				double[] values = new double[series.Points.Count];
				double total = 0;
				for (int k = 0; k < values.Length; k++)
				{
					positions[k] = k + 1;
					values[k] = series.Points[k].YValue;
					total += values[k];
				}

				CurveItem curve;
				switch (series.ChartType)
				{
					case "Pie":
					case "Doughnut":
						for (int k = 0; k < values.Length; k++)
						{
							string label = series.Points[k].Label.Replace("#PERCENT", (values[k] / total).ToString("P1"));
							pane.AddPieSlice(values[k], m_colors[k % m_colors.Length], 0, label);
						}
						pane.Legend.IsVisible = series.ShowInLegend;
						continue;
					case "Line":
					case "StepLine":
					case "Spline":
					case "Area":
					case "StackedArea":
						LineItem line = pane.AddCurve(series.Name, positions, values, color, SymbolType.None);
						line.Line.Width = 2;
						line.Line.IsSmooth = series.ChartType == "Spline";
						if (series.ChartType == "StepLine")
							line.Line.StepType = StepType.ForwardStep;
						if (series.ChartType.EndsWith("Area"))
							line.Line.Fill = new Fill(color);
						if (series.ChartType == "StackedArea")
							pane.LineType = LineType.Stack;
						curve = line;
						break;
					// Stock series get only their single Y value drawn as bare points, not the
					// high, low, open and close marks of the real chart.
					case "Point":
					case "Stock":
						LineItem points = pane.AddCurve(series.Name, positions, values, color, SymbolType.Circle);
						points.Line.IsVisible = false;
						points.Symbol.Fill = new Fill(color);
						curve = points;
						break;
					default:
						// Column, StackedColumn, Bar and StackedBar.
						if (pane.BarSettings.Base == BarBase.Y)
							curve = pane.AddBar(series.Name, values, positions, color);
						else
							curve = pane.AddBar(series.Name, positions, values, color);
						((BarItem)curve).Bar.Fill = new Fill(color);
						if (series.ChartType != null && series.ChartType.StartsWith("Stacked"))
							pane.BarSettings.Type = BarType.Stack;
						break;
				}
				curve.Label.IsVisible = series.ShowInLegend;
				// ZedGraph draws the first curve on top, so lines and points go before bars and areas.
				if (curve is LineItem && !((LineItem)curve).Line.Fill.IsVisible)
				{
					pane.CurveList.Remove(curve);
					pane.CurveList.Insert(front++, curve);
				}
			}

			// Each custom label names the position in the middle of its range.
			if (area.AxisX.CustomLabels.Count > 0)
			{
				foreach (double position in area.AxisX.CustomLabels.Keys)
					count = Math.Max(count, (int)position);
				string[] labels = new string[count];
				for (int k = 0; k < count; k++)
				{
					string text;
					area.AxisX.CustomLabels.TryGetValue(k + 1, out text);
					labels[k] = text ?? "";
				}
				categoryAxis.Type = AxisType.Text;
				categoryAxis.Scale.TextLabels = labels;
			}
			if (!double.IsNaN(area.AxisY.Maximum))
				valueAxis.Scale.Max = area.AxisY.Maximum;
			if (!double.IsNaN(area.AxisY.Minimum))
				valueAxis.Scale.Min = area.AxisY.Minimum;

			pane.AxisChange(graphics);
			pane.Draw(graphics);
			return pane;
		}
	}

	public class ChartElement
	{
		public string Name { get; set; }
	}

	public class ElementCollection<T> : List<T> where T : ChartElement
	{
		public T this[string name]
		{
			get { return Find(element => element.Name == name); }
		}
	}

	public class SeriesCollection : ElementCollection<Series>
	{
		public Series Add(string name)
		{
			Series series = new Series();
			series.Name = name;
			Add(series);
			return series;
		}
	}

	public class ChartArea : ChartElement
	{
		public ChartArea()
		{
			Area3DStyle = new ChartArea3DStyle();
			AxisX = new Axis();
			AxisY = new Axis();
			AxisX2 = new Axis();
			AxisY2 = new Axis();
		}

		public ChartArea3DStyle Area3DStyle { get; private set; }
		public Axis AxisX { get; private set; }
		public Axis AxisY { get; private set; }
		public Axis AxisX2 { get; private set; }
		public Axis AxisY2 { get; private set; }
		public Color BackColor { get; set; }
		public Color BackGradientEndColor { get; set; }
		public GradientType BackGradientType { get; set; }
		public Color BorderColor { get; set; }
		public ChartDashStyle BorderStyle { get; set; }
	}

	public class ChartArea3DStyle
	{
		public ChartArea3DStyle()
		{
			XAngle = 30;
			YAngle = 30;
			PointDepth = 100;
			PointGapDepth = 100;
		}

		public bool Enable3D { get; set; }
		public bool Clustered { get; set; }
		public LightStyle Light { get; set; }
		public int XAngle { get; set; }
		public int YAngle { get; set; }
		public int PointDepth { get; set; }
		public int PointGapDepth { get; set; }
	}

	public class Axis
	{
		public Axis()
		{
			LabelStyle = new AxisElement();
			MajorGrid = new AxisElement();
			MajorTickMark = new AxisElement();
			CustomLabels = new CustomLabelsCollection();
			Maximum = double.NaN;
			Minimum = double.NaN;
		}

		public string Title { get; set; }
		public Color LineColor { get; set; }
		public AxisElement LabelStyle { get; private set; }
		public AxisElement MajorGrid { get; private set; }
		public AxisElement MajorTickMark { get; private set; }
		public CustomLabelsCollection CustomLabels { get; private set; }
		public double Maximum { get; set; }
		public double Minimum { get; set; }
	}

	/// <summary>
	/// The interval and line settings of an axis' labels, grid or tick marks.
	/// </summary>
	public class AxisElement
	{
		public double Interval { get; set; }
		public double IntervalOffset { get; set; }
		public DateTimeIntervalType IntervalOffsetType { get; set; }
		public DateTimeIntervalType IntervalType { get; set; }
		public Color LineColor { get; set; }
		public ChartDashStyle LineStyle { get; set; }
	}

	/// <summary>
	/// Label texts by the position in the middle of their range. A later label for the same
	/// position replaces the earlier one.
	/// </summary>
	public class CustomLabelsCollection : Dictionary<double, string>
	{
		public void Add(double from, double to, string text)
		{
			this[(from + to) / 2] = text;
		}
	}

	public class Series : ChartElement
	{
		private Dictionary<string, string> m_attributes = new Dictionary<string, string>();

		public Series()
		{
			ChartType = "Column";
			ShowInLegend = true;
			Points = new DataPointCollection();
		}

		public string ChartType { get; set; }
		public Color BackGradientEndColor { get; set; }
		public Color BorderColor { get; set; }
		public ChartDashStyle BorderStyle { get; set; }
		public Color Color { get; set; }
		public string CustomAttributes { get; set; }
		public int ShadowOffset { get; set; }
		public bool ShowInLegend { get; set; }
		/// <summary>
		/// Like ShadowOffset and the tool tips, this is stored but never drawn here, while the real
		/// chart shows point values as labels when it is true.
		/// </summary>
		public bool ShowLabelAsValue { get; set; }
		public string ToolTip { get; set; }
		public string LegendToolTip { get; set; }
		public DataPointCollection Points { get; private set; }

		public string this[string attribute]
		{
			// The real indexer can also be read, and its attributes change how a series is drawn;
			// here they are only stored and never used.
			set { m_attributes[attribute] = value; }
		}
	}

	public class DataPoint
	{
		public string Label;
		public double YValue;
	}

	/// <summary>
	/// The k-th point added stands at x = k + 1.
	/// </summary>
	public class DataPointCollection : List<DataPoint>
	{
		public void Add(double y)
		{
			AddXY("", y);
		}

		public void AddXY(string label, double y)
		{
			DataPoint point = new DataPoint();
			point.Label = label;
			point.YValue = y;
			Add(point);
		}
	}

	public class Legend
	{
		private Chart m_chart;
		private string m_insideChartArea = "NotSet";

		internal Legend(Chart chart)
		{
			m_chart = chart;
		}

		public StringAlignment Alignment { get; set; }
		public Color BackColor { get; set; }
		public Color BackGradientEndColor { get; set; }
		public GradientType BackGradientType { get; set; }
		public Color BorderColor { get; set; }

		/// <summary>
		/// The name of the chart area that holds the legend, or "NotSet" when it stands outside.
		/// </summary>
		public string InsideChartArea
		{
			get { return m_insideChartArea; }
			set
			{
				m_insideChartArea = String.IsNullOrEmpty(value) ? "NotSet" : value;
				m_chart.Invalidate();
			}
		}
	}

	public class BorderSkin
	{
		public Color FrameBackColor { get; set; }
		public Color FrameBackGradientEndColor { get; set; }
		public GradientType FrameBackGradientType { get; set; }
		public Color PageColor { get; set; }
		public BorderSkinStyle SkinStyle { get; set; }
	}

	public class PrintingManager
	{
		private Chart m_chart;

		internal PrintingManager(Chart chart)
		{
			m_chart = chart;
		}

		public void PrintPreview()
		{
			PrintDocument document = new PrintDocument();
			document.PrintPage += new PrintPageEventHandler(OnPrintPage);
			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = document;
			dialog.ShowDialog();
			dialog.Dispose();
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			m_chart.Draw(e.Graphics, e.MarginBounds);
		}
	}
}
