/*
 * Drives MainFrame end to end: each test writes or copies the description file first, since
 * MainFrame reads it while being constructed, then creates the frame and inspects its private
 * chart and list through reflection. Input is simulated by calling the chart's protected Control
 * handlers or clicking menu items. Any dialog this opens is caught and closed by OpenDuring, so a
 * modal window cannot block a test.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Dundas.Charting.Wizard;
using Xunit;

// Every test reads the one description file that the program reads, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace novaCHART.Tests
{
	public class MainFrameTests : IDisposable
	{
		/// <summary>
		/// Private and static members must be reached: m_chart, m_group and the menu items are
		/// instance fields, while Main and storechart are static.
		/// </summary>
		private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		private static readonly string m_descriptionFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talroza", "ncdatabase", "ncchart.txt");
		private MainFrame m_frame;

		/// <summary>
		/// xUnit makes a new instance for each test and calls Dispose after it, even when an
		/// assertion failed.
		/// </summary>
		public void Dispose()
		{
			if (m_frame != null)
				m_frame.Dispose();
		}

		private Chart Chart
		{
			get { return (Chart)typeof(MainFrame).GetField("m_chart", Hidden).GetValue(m_frame); }
		}

		private ListBox Groups
		{
			get { return (ListBox)typeof(MainFrame).GetField("m_group", Hidden).GetValue(m_frame); }
		}

		/// <summary>
		/// Writes the description file: the value column headers, one chart type index per column,
		/// the periods and the data rows, each row a group name and its values.
		/// </summary>
		private static void Describe(int orientation, string headers, string types, string periods, params string[] rows)
		{
			// The folder may not exist on a fresh machine, and WriteAllText does not create it.
			Directory.CreateDirectory(Path.GetDirectoryName(m_descriptionFile));
			// SUBCOLS is the number of semicolons in headers, so "A;B;" gives 2; CHARTOPTIONS puts
			// the orientation digit fourth, so orientation 2 gives "0002" followed by 40 zeros.
			File.WriteAllText(m_descriptionFile, "CHARTNAME=Umsatz\nAXIS=Euro\nSUBCOLS=" + headers.Count(c => c == ';') + "\nSUMMARY=00\nSUBCOLHEADER=" + headers
				+ "\nCHARTOPTIONS=000" + orientation + new string('0', 40) + "\nCHARTTYPES=" + types + "\nPERIODS=" + periods + "\n[DATA]\n"
				+ String.Join("\n", rows) + "\n");
		}

		private static string Row(string group, params int[] values)
		{
			// Row("G1", 4, 5) gives "G1\t4\t5\t": every value, the last one too, is followed by a
			// tab.
			return group + "\t" + String.Concat(values.Select(value => value + "\t"));
		}

		private static double[] Values(Series series)
		{
			return series.Points.Select(point => point.YValue).ToArray();
		}

		private void Raise(string handler, object args)
		{
			// GetMethod finds the protected On... method of Control, and calling it raises the
			// matching event, so any handlers attached to the chart run as on real input.
			typeof(Control).GetMethod(handler, Hidden).Invoke(Chart, new object[] { args });
		}

		private void Press(Point point)
		{
			Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
		}

		/// <summary>
		/// Runs action, checks the first form that opens meanwhile, and closes every form that
		/// opens. Returns that first form, or null when none opened.
		/// </summary>
		private static Form OpenDuring(Action action, Action<Form> check)
		{
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			Form found = null;
			Exception failure = null;
			// A Windows Forms timer ticks on the UI thread through a running message loop, so it
			// gets control while a modal dialog inside action blocks; if action runs no message
			// loop, nothing ticks and null comes back.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// ToArray copies the list first, because closing a form removes it from OpenForms.
				foreach (Form form in Application.OpenForms.Cast<Form>().Except(before).ToArray())
				{
					if (found == null)
					{
						found = form;
						try
						{
							check(found);
						}
						catch (Exception e)
						{
							// Kept and rethrown after action returns, so a failed check fails the
							// test instead of escaping from the timer's handler.
							failure = e;
						}
					}
					// Closing ends the dialog's modal loop, which lets action return.
					form.Close();
				}
			};
			timer.Start();
			action();
			timer.Stop();
			if (failure != null)
				throw failure;
			return found;
		}

		[Fact]
		public void OpeningTheWindowDrawsTheFirstGroupAndListsAllGroups()
		{
			// ncchart.txt is taken from the test's working directory and overwrites any earlier
			// description.
			File.Copy("ncchart.txt", m_descriptionFile, true);
			// The file is only read, so neither another reader nor missing write rights stop it.
			using (new FileStream(m_descriptionFile, FileMode.Open, FileAccess.Read, FileShare.Read))
				Assert.Null(OpenDuring(delegate { m_frame = new MainFrame(); }, delegate { }));

			Assert.Equal(new object[] { "Nord", "Sued", "West", "Ost" }, Groups.Items.Cast<object>());
			Assert.Equal("Umsatz (Nord)", Chart.Title);
			Assert.Equal(new[] { "Inland", "Export" }, Chart.Series.Select(series => series.Name));
			Assert.Equal(new[] { "Column", "Line" }, Chart.Series.Select(series => series.ChartType));
			Assert.Equal(new double[] { 12, 15, 14, 18, 16, 20 }, Values(Chart.Series[0]));
			Assert.Equal(new double[] { 8, 9, 11, 10, 12, 13 }, Values(Chart.Series[1]));
			Axis axisX = Chart.ChartAreas["Default"].AxisX;
			Assert.Equal(new[] { "Jan", "Feb", "Mrz", "Apr", "Mai", "Jun" }, Enumerable.Range(1, 6).Select(k => axisX.CustomLabels[k]));
			// The largest period sum, 20 + 13, lies above the largest value.
			Assert.Equal(38, Chart.ChartAreas["Default"].AxisY.Maximum);
			Assert.Equal(0, Chart.ChartAreas["Default"].AxisY.Minimum);
			Assert.Equal("Tsd. Euro", Chart.ChartAreas["Default"].AxisY.Title);
		}

		[Fact]
		public void PickingAnEntryDrawsItsChartInEachOrientation()
		{
			string[] rows = { Row("G1", 1, 2, 3, 4, 5, 6), Row("G2", 7, 8, 9, 10, 11, -12) };

			Describe(0, "A;B;", "0;3;", "P1;P2;P3;", rows);
			m_frame = new MainFrame();
			Groups.SetSelected(1, true);
			Assert.Equal("Umsatz (G2)", Chart.Title);
			// Each row gives, period by period, one value per column: G2's 7 and 8 are A and B of
			// P1, 9 and 10 of P2, 11 and -12 of P3.
			Assert.Equal(new double[] { 7, 9, 11 }, Values(Chart.Series["A"]));
			Assert.Equal(new double[] { 8, 10, -12 }, Values(Chart.Series["B"]));
			Assert.Equal(-12, Chart.ChartAreas[0].AxisY.Minimum);
			Assert.Equal(24, Chart.ChartAreas[0].AxisY.Maximum);
			m_frame.Dispose();

			// The periods are listed; each group's values of the chosen period are drawn.
			Describe(1, "A;B;", "0;1;", "P1;P2;P3;", rows);
			m_frame = new MainFrame();
			Assert.Equal(new object[] { "P1", "P2", "P3" }, Groups.Items.Cast<object>());
			Groups.SetSelected(2, true);
			Assert.Equal("Umsatz (P3)", Chart.Title);
			Assert.Equal(new double[] { 5, 11 }, Values(Chart.Series["A"]));
			Assert.Equal(new double[] { 6, -12 }, Values(Chart.Series["B"]));
			// Category positions count from 1, so the second group, G2, labels position 2.
			Assert.Equal("G2", Chart.ChartAreas[0].AxisX.CustomLabels[2]);
			m_frame.Dispose();

			// The value columns are listed; each group is a series of the chosen column's values.
			Describe(2, "A;B;", "0;3;", "P1;P2;P3;", rows);
			m_frame = new MainFrame();
			Assert.Equal(new object[] { "A", "B" }, Groups.Items.Cast<object>());
			Groups.SetSelected(1, true);
			Assert.Equal("Umsatz (B)", Chart.Title);
			Assert.Equal(new[] { "G1", "G2" }, Chart.Series.Select(series => series.Name));
			Assert.Equal("Line", Chart.Series[0].ChartType);
			Assert.Equal(new double[] { 2, 4, 6 }, Values(Chart.Series["G1"]));
			Assert.Equal(new double[] { 8, 10, -12 }, Values(Chart.Series["G2"]));
		}

		[Fact]
		public void PieChartsGetOneSlicePerValueOrAPlaceholder()
		{
			// Type index 8 makes a pie and 9 a doughnut; the labels end in the #PERCENT keyword,
			// which the chart fills in when drawing.
			Describe(0, "A;B;", "8;8;", "P1;", Row("G1", 3, 1), Row("G2", 0, -2));
			m_frame = new MainFrame();
			Series pie = Chart.Series["Default"];
			Assert.Equal("Pie", pie.ChartType);
			Assert.Equal(new[] { "A  #PERCENT", "B  #PERCENT" }, pie.Points.Select(point => point.Label));
			Assert.Equal(new double[] { 3, 1 }, Values(pie));

			Groups.SetSelected(1, true);
			pie = Chart.Series["Default"];
			// G2 holds only 0 and -2, so a third point of 100 carrying the message label is added
			// after them.
			Assert.Equal(new double[] { 0, -2, 100 }, Values(pie));
			Assert.Equal("Keine darstellbaren Werte!  #PERCENT", pie.Points[2].Label);
			m_frame.Dispose();

			// Orientation 1 with a single value column: one slice per group for the chosen period.
			Describe(1, "A;", "9;", "P1;P2;", Row("G1", 4, 5), Row("G2", 6, 7));
			m_frame = new MainFrame();
			// P2 is chosen, so the slices are the second values of G1 and G2: 5 and 7.
			Groups.SetSelected(1, true);
			pie = Chart.Series["Default"];
			Assert.Equal("Doughnut", pie.ChartType);
			Assert.Equal(new[] { "G1  #PERCENT", "G2  #PERCENT" }, pie.Points.Select(point => point.Label));
			Assert.Equal(new double[] { 5, 7 }, Values(pie));
		}

		[Fact]
		public void SavingWritesAJpegOfTheChart()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();
			string file = Path.Combine(Path.GetTempPath(), "novaCHART-save.jpg");

			typeof(MainFrame).GetMethod("SaveChart", Hidden).Invoke(m_frame, new object[] { file });

			using (Image image = Image.FromFile(file))
			{
				Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
				// The image has the chart control's size even though the frame was never shown.
				Assert.Equal(Chart.Size, image.Size);
			}
		}

		[Fact]
		public void PrintingOpensThePreviewOfTheChart()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();
			MenuItem print = (MenuItem)typeof(MainFrame).GetField("m_mPrint", Hidden).GetValue(m_frame);

			// PerformClick runs the menu's Click handler, which shows the preview modally until
			// OpenDuring closes it.
			Form preview = OpenDuring(print.PerformClick, delegate { });

			Assert.NotNull(((PrintPreviewDialog)preview).Document);
		}

		[Fact]
		public void ResizingKeepsTheListAtTheRightEdge()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();

			m_frame.Size = new Size(1200, 700);

			// With the form at 1200 by 700, the list ends at x = 1200 and the chart fills the
			// width left of it; both are 660 high, 40 less than the form.
			Assert.Equal(1200 - Groups.Width, Chart.Width);
			Assert.Equal(1200, Groups.Right);
			Assert.Equal(660, Chart.Height);
			Assert.Equal(660, Groups.Height);
		}

		[Fact]
		public void CreateThumbNailWritesOnlyForLargerImages()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();
			string large = Path.Combine(Path.GetTempPath(), "novaCHART-large.png");
			string small = Path.Combine(Path.GetTempPath(), "novaCHART-small.png");
			string thumb = Path.Combine(Path.GetTempPath(), "novaCHART-thumb.png");
			new Bitmap(300, 200).Save(large, ImageFormat.Png);
			new Bitmap(20, 20).Save(small, ImageFormat.Png);
			// Removes a thumb from an earlier run, so the first check sees only what this call
			// writes.
			File.Delete(thumb);

			m_frame.CreateThumbNail(small, thumb, 50, 80);
			// A 20 by 20 source is smaller than 50 by 80, so no thumbnail is written.
			Assert.False(File.Exists(thumb));

			m_frame.CreateThumbNail(large, thumb, 50, 80);
			using (Image image = Image.FromFile(thumb))
				Assert.Equal(new Size(80, 50), image.Size);
		}

		[Fact]
		public void AMissingDescriptionFileShowsTheProgramsMessage()
		{
			File.Delete(m_descriptionFile);

			Form message = OpenDuring(delegate { m_frame = new MainFrame(); }, delegate { });

			// The window that opened is the program's message form; its text is read from its
			// private msgbox_text field.
			Assert.Equal("Chart description file could not be found!", message.GetType().GetField("msgbox_text", Hidden).GetValue(message));
			Assert.Empty(Groups.Items);
		}

		[Fact]
		public void RotatingShowsTheAnglesAndAChangeLandsInTheChartAtOnce()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();
			ChartArea3DStyle style = Chart.ChartAreas["Default"].Area3DStyle;
			// Set before the menu click, so the dialog must show these values when it opens.
			style.XAngle = 10;
			style.YAngle = 20;
			style.PointDepth = 50;
			style.PointGapDepth = 60;
			MenuItem rotate = (MenuItem)typeof(MainFrame).GetField("mRotate", Hidden).GetValue(m_frame);

			Form dialog = OpenDuring(rotate.PerformClick, delegate(Form form)
			{
				CRotation rotation = (CRotation)form;
				Assert.Equal(new decimal[] { 10, 20, 50, 60 }, new[] { rotation.xAngle.Value, rotation.yAngle.Value, rotation.numericUpDownPointDepth.Value, rotation.numericUpDownPointGapDepth.Value });
				// The dialog is visible now, so this change reaches the chart at once, while the
				// other values keep theirs.
				rotation.yAngle.Value = 45;
				Assert.Equal(45, style.YAngle);
				Assert.Equal(10, style.XAngle);
				Assert.Equal(50, style.PointDepth);
			});

			Assert.IsType<CRotation>(dialog);
		}

		[Fact]
		public void DraggingRotatesTheChartAndWrapsTheAngles()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();
			ChartArea3DStyle style = Chart.ChartAreas[0].Area3DStyle;
			style.XAngle = 30;
			style.YAngle = 30;

			// Left raises YAngle by the horizontal distance, down raises XAngle by the vertical one.
			Press(new Point(100, 100));
			Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 90, 120, 0));
			Assert.Equal(50, style.XAngle);
			Assert.Equal(40, style.YAngle);
			Raise("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 90, 120, 0));
			// After the button is released, moving no longer rotates.
			Raise("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
			Assert.Equal(50, style.XAngle);

			// XAngle wraps from 90 to -89, YAngle from -180 to 179.
			style.XAngle = 85;
			style.YAngle = -175;
			Press(new Point(100, 100));
			// 10 right and 10 down: XAngle 85 + 10 = 95 wraps to 95 - 180 = -85, YAngle -175 - 10
			// = -185 wraps to -185 + 360 = 175.
			Raise("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 110, 110, 0));
			Assert.Equal(-85, style.XAngle);
			Assert.Equal(175, style.YAngle);
		}

		[Fact]
		public void DoubleClickMovesTheLegendOrOpensTheWizard()
		{
			File.Copy("ncchart.txt", m_descriptionFile, true);
			m_frame = new MainFrame();
			// Shown so that Refresh in LegendPoint really paints and HitTest has a drawn legend.
			m_frame.Show();

			// Each double-click follows a press at the point it is meant for; the first one on the
			// legend moves it into the Default area, the second moves it back out.
			Press(LegendPoint());
			Assert.Null(DoubleClick());
			Assert.Equal("Default", Chart.Legend.InsideChartArea);

			Press(LegendPoint());
			Assert.Null(DoubleClick());
			Assert.Equal("NotSet", Chart.Legend.InsideChartArea);

			// Away from the legend a double-click opens the chart wizard instead and leaves the
			// legend where it is.
			Press(new Point(300, 300));
			Assert.IsType<DundasChartWizardForm>(DoubleClick());
			Assert.Equal("NotSet", Chart.Legend.InsideChartArea);
		}

		/// <summary>
		/// Double-clicks the chart. Returns the dialog that opened, or null.
		/// </summary>
		private Form DoubleClick()
		{
			return OpenDuring(delegate { Raise("OnDoubleClick", EventArgs.Empty); }, delegate { });
		}

		/// <summary>
		/// A point on the legend as the chart draws it now.
		/// </summary>
		private Point LegendPoint()
		{
			Chart.Refresh();
			// Scans every fourth pixel, row by row, so it returns the first hit from the top left.
			for (int y = 0; y < Chart.Height; y += 4)
				for (int x = 0; x < Chart.Width; x += 4)
					if (Chart.HitTest(x, y))
						return new Point(x, y);
			throw new InvalidOperationException("no legend drawn");
		}

		[Fact]
		public void TheCommandLineSavesEachGroupsChartUnderItsNumber()
		{
			// Ten groups G1 to G10 with values k and 20 - k, so every group's chart differs.
			Describe(0, "A;", "0;", "P1;P2;", Enumerable.Range(1, 10).Select(k => Row("G" + k, k, 20 - k)).ToArray());
			string folder = Path.Combine(Path.GetTempPath(), "novaCHART-charts");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			FieldInfo storechart = typeof(MainFrame).GetField("storechart", Hidden);

			try
			{
				// Main gets the target folder and the file name suffix; it is static and private,
				// so it is invoked with a null target.
				typeof(MainFrame).GetMethod("Main", Hidden).Invoke(null, new object[] { new[] { folder, "chart.jpg" } });
			}
			finally
			{
				// The static storechart is set back to false even if Main throws, so its value
				// does not carry into later tests in this process.
				storechart.SetValue(null, false);
			}

			Assert.Empty(Application.OpenForms.OfType<MainFrame>());
			string[] files = Directory.GetFiles(folder).OrderBy(file => file).ToArray();
			// Each file name is the group's number in three digits before the suffix: 001chart.jpg
			// up to 010chart.jpg.
			Assert.Equal(Enumerable.Range(1, 10).Select(k => Path.Combine(folder, k.ToString("000") + "chart.jpg")), files);
			// Every file starts with the JPEG start-of-image marker.
			Assert.All(files, file => Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(file).Take(2)));
			// Ten different contents show that each group's own chart was saved.
			Assert.Equal(10, files.Select(file => Convert.ToBase64String(File.ReadAllBytes(file))).Distinct().Count());
		}
	}
}
