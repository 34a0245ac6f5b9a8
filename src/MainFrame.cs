/*
 * Reads a tab-separated chart description file from the common application data folder and draws
 * one slice of its data in a Dundas chart, with a list box on the right for choosing which group,
 * period or sub-column is shown. Header lines before "[DATA]" set the title, axis, headers, chart
 * types, periods and colors through ReadChartParameters, but only until the first load sets init.
 * The rows after "[DATA]" become series in LoadData, which rereads the whole file whenever
 * OnSelChanged stores a new selection. With command-line arguments the constructor steps the list
 * through every entry, so each reload saves a numbered JPEG, and no window is shown. Dragging on
 * the chart rotates the 3D view, and a double-click either toggles the legend or opens the chart
 * wizard.
 */
using System;
using System.Runtime;
using System.Drawing;
using System.Windows.Forms;

using Dundas.Charting.WinControl;
using Dundas.Charting.Wizard;
using System.Resources;
using System.IO;
using System.Drawing.Imaging;


namespace novaCHART
{
	public partial class MainFrame : System.Windows.Forms.Form
	{
		private Dundas.Charting.WinControl.Chart m_chart;
		private System.Windows.Forms.ListBox m_group;
		/// <summary>
		/// First field of the data row to show. It is null on the first load, which takes the first
		/// data row and then stores that row's name here.
		/// </summary>
		private string selectedGroup;
		/// <summary>
		/// Title from CHARTNAME=. Each load sets the chart title to this text plus the current
		/// group, period or sub-column in parentheses.
		/// </summary>
		private string orgTitle;
		/// <summary>
		/// Set by Main when any argument is given. Every LoadData call then saves the chart as an
		/// image.
		/// </summary>
		static bool storechart;
		private System.Windows.Forms.MainMenu m_mainMenu;
		private System.Windows.Forms.MenuItem m_mFile;
		private System.Windows.Forms.MenuItem m_mSave;
		private System.Windows.Forms.MenuItem m_mPrint;
		private System.Windows.Forms.MenuItem mRotate;
		/// <summary>
		/// False until the first LoadData reaches its end. It limits header parsing to the first
		/// load, and it makes OnSelChanged ignore the selections made while that load fills the
		/// list.
		/// </summary>
		private bool init = false;
		private bool mouseOverLegend = false;
		private int colsum = 0;
		private int rowsum = 0;
		/// <summary>
		/// Number of values per period, from SUBCOLS=. It bounds the loops over subcolheader and
		/// chartType, which hold 10 entries.
		/// </summary>
		private int subcols = 0;
		/// <summary>
		/// Count of PERIODS= entries. It is only counted during the first load because
		/// ReadChartParameters runs only then.
		/// </summary>
		private int noPeriods = 0;
		/// <summary>
		/// Layout from CHARTOPTIONS=. 0 lists groups, 1 lists periods, and 2 lists sub-columns in
		/// the list box.
		/// </summary>
		private int valueOrientation = 0;
		private string[] subcolheader = new string[10];
		/// <summary>
		/// Holds index strings into chartTypes, one for each sub-column, converted with
		/// Convert.ToInt16 wherever they are used.
		/// </summary>
		private string[] chartType = new string[10];
		/// <summary>
		/// Period labels in file order. Their positions match the period blocks inside each data
		/// row.
		/// </summary>
		private string[] periods = new string[1000];
		private string[] chartTypes = new string[15];
		private bool showPointLabels = false;

		/// <summary>
		/// Kept for the form's lifetime, so OnRotate reuses one dialog instance.
		/// </summary>
		private CRotation rotationDlg = new CRotation();
		static string[] chartdest = new string[3];
		/// <summary>
		/// Point.Empty means no drag is in progress. OnChartMouseDown sets it and OnChartMouseUp
		/// clears it.
		/// </summary>
		private System.Drawing.Point mouseDownPoint = System.Drawing.Point.Empty;
		/// <summary>
		/// Angles at the moment of the press. OnChartMouseMove adds the drag offset to these and
		/// not to the current angles.
		/// </summary>
		private int origYAngle = 0;
		private int origXAngle = 0;
		/// <summary>
		/// Index of the list entry being saved in batch mode. LoadData turns it into the
		/// three-digit prefix of the file name.
		/// </summary>
		private int currentgroup = 0;
		/// <summary>
		/// Erforderliche Designervariable
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainFrame()
		{
			//
			// Erforderlich für die Unterstützung des Windows Form-Designer
			//
			InitializeComponent();
			// The first load shows the first data row. In batch mode it also saves that row as
			// number 001, because currentgroup is still 0.
			LoadData();

			if (storechart == true)
			{
				// all chart types in the definition file are going to be saved
				currentgroup = 1;
				// Each SetSelected(true) fires OnSelChanged, which reloads and saves with prefix
				// currentgroup+1. The increment comes after the selection, so selecting index 1
				// saves "002". Clearing the previous entry first leaves no selected item, and
				// OnSelChanged ignores that state.
				while (currentgroup < m_group.Items.Count)
				{
					m_group.SetSelected(currentgroup - 1, false);
					m_group.SetSelected(currentgroup, true);
					currentgroup++;
				}
			}

			rotationDlg.myParent = this;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here. The chart and the list box are form
			// controls and go with base.Dispose.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
			Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainFrame));
			this.m_chart = new Dundas.Charting.WinControl.Chart();
			this.m_group = new System.Windows.Forms.ListBox();
			this.m_mainMenu = new System.Windows.Forms.MainMenu();
			this.m_mFile = new System.Windows.Forms.MenuItem();
			this.m_mPrint = new System.Windows.Forms.MenuItem();
			this.m_mSave = new System.Windows.Forms.MenuItem();
			this.mRotate = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.m_chart)).BeginInit();
			this.SuspendLayout();
			this.m_chart.BackColor = System.Drawing.Color.CornflowerBlue;
			this.m_chart.BackGradientEndColor = System.Drawing.Color.WhiteSmoke;
			this.m_chart.BorderLineColor = System.Drawing.Color.Gray;
			this.m_chart.BorderSkin.FrameBackColor = System.Drawing.Color.RoyalBlue;
			this.m_chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.WhiteSmoke;
			this.m_chart.BorderSkin.PageColor = System.Drawing.SystemColors.Control;
			this.m_chart.BorderSkin.SkinStyle = Dundas.Charting.WinControl.BorderSkinStyle.FrameThin3;
			this.m_chart.BackGradientType = Dundas.Charting.WinControl.GradientType.DiagonalLeft;
			this.m_chart.BorderSkin.FrameBackGradientType = Dundas.Charting.WinControl.GradientType.DiagonalLeft;
			chartArea1.Area3DStyle.Clustered = true;
			chartArea1.Area3DStyle.Light = Dundas.Charting.WinControl.LightStyle.Realistic;
			chartArea1.AxisX.LabelStyle.Interval = 0D;
			chartArea1.AxisX.LabelStyle.IntervalOffset = 0D;
			chartArea1.AxisX.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(120)), ((System.Byte)(184)), ((System.Byte)(134)), ((System.Byte)(11)));
			chartArea1.AxisX.MajorGrid.Interval = 0D;
			chartArea1.AxisX.MajorGrid.IntervalOffset = 0D;
			chartArea1.AxisX.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
			chartArea1.AxisX.MajorGrid.LineStyle = Dundas.Charting.WinControl.ChartDashStyle.Dash;
			chartArea1.AxisX.MajorTickMark.Interval = 0D;
			chartArea1.AxisX.MajorTickMark.IntervalOffset = 0D;
			chartArea1.AxisX.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX.Title = "Periode";
			chartArea1.AxisX2.LabelStyle.Interval = 0D;
			chartArea1.AxisX2.LabelStyle.IntervalOffset = 0D;
			chartArea1.AxisX2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX2.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(120)), ((System.Byte)(184)), ((System.Byte)(134)), ((System.Byte)(11)));
			chartArea1.AxisX2.MajorGrid.Interval = 0D;
			chartArea1.AxisX2.MajorGrid.IntervalOffset = 0D;
			chartArea1.AxisX2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX2.MajorTickMark.Interval = 0D;
			chartArea1.AxisX2.MajorTickMark.IntervalOffset = 0D;
			chartArea1.AxisX2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisX2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.LabelStyle.Interval = 0D;
			chartArea1.AxisY.LabelStyle.IntervalOffset = 0D;
			chartArea1.AxisY.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(120)), ((System.Byte)(184)), ((System.Byte)(134)), ((System.Byte)(11)));
			chartArea1.AxisY.MajorGrid.Interval = 0D;
			chartArea1.AxisY.MajorGrid.IntervalOffset = 0D;
			chartArea1.AxisY.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gray;
			chartArea1.AxisY.MajorGrid.LineStyle = Dundas.Charting.WinControl.ChartDashStyle.Dash;
			chartArea1.AxisY.MajorTickMark.Interval = 0D;
			chartArea1.AxisY.MajorTickMark.IntervalOffset = 0D;
			chartArea1.AxisY.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY.Title = "Wert";
			chartArea1.AxisY2.LabelStyle.Interval = 0D;
			chartArea1.AxisY2.LabelStyle.IntervalOffset = 0D;
			chartArea1.AxisY2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY2.LineColor = System.Drawing.Color.FromArgb(((System.Byte)(120)), ((System.Byte)(184)), ((System.Byte)(134)), ((System.Byte)(11)));
			chartArea1.AxisY2.MajorGrid.Interval = 0D;
			chartArea1.AxisY2.MajorGrid.IntervalOffset = 0D;
			chartArea1.AxisY2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY2.MajorTickMark.Interval = 0D;
			chartArea1.AxisY2.MajorTickMark.IntervalOffset = 0D;
			chartArea1.AxisY2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.AxisY2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea1.BackColor = System.Drawing.Color.IndianRed;
			chartArea1.BackGradientEndColor = System.Drawing.Color.Gainsboro;
			chartArea1.BorderColor = System.Drawing.Color.Transparent;
			chartArea1.BorderStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
			chartArea1.Name = "Default";
			chartArea1.BackGradientType = Dundas.Charting.WinControl.GradientType.TopBottom;
			this.m_chart.ChartAreas.Add(chartArea1);
			this.m_chart.ChartData = "";
			this.m_chart.Legend.Alignment = System.Drawing.StringAlignment.Far;
			this.m_chart.Legend.BackColor = System.Drawing.Color.WhiteSmoke;
			this.m_chart.Legend.BackGradientEndColor = System.Drawing.Color.Transparent;
			this.m_chart.Legend.BackGradientType = Dundas.Charting.WinControl.GradientType.LeftRight;
			this.m_chart.Legend.BorderColor = System.Drawing.Color.Black;
			this.m_chart.Name = "m_chart";
			this.m_chart.Palette = Dundas.Charting.WinControl.ChartColorPalette.BrightPastel;
			this.m_chart.RightToLeft = System.Windows.Forms.RightToLeft.No;
			series1.BackGradientEndColor = System.Drawing.Color.Khaki;
			series1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			series1.BorderStyle = Dundas.Charting.WinControl.ChartDashStyle.Dash;
			series1.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(128)), ((System.Byte)(0)));
			series1.CustomAttributes = "DrawingStyle=Cylinder";
			series1.Name = "Default";
			series1.ShadowOffset = 5;
			this.m_chart.Series.Add(series1);
			this.m_chart.Size = new System.Drawing.Size(800, 640);
			this.m_chart.TabIndex = 0;
			this.m_chart.Title = "Title";
			this.m_chart.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold);
			this.m_chart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnChartMouseDown);
			this.m_chart.DoubleClick += new System.EventHandler(this.OnChartDClicked);
			this.m_chart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnChartMouseUp);
			this.m_chart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnChartMouseMove);
			this.m_group.BackColor = System.Drawing.Color.RoyalBlue;
			this.m_group.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_group.Location = new System.Drawing.Point(800, 0);
			this.m_group.Name = "m_group";
			this.m_group.Size = new System.Drawing.Size(192, 589);
			this.m_group.TabIndex = 1;
			this.m_group.SelectedIndexChanged += new System.EventHandler(this.OnSelChanged);
			this.m_mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.m_mFile,
																					   this.mRotate});
			this.m_mFile.Index = 0;
			this.m_mFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.m_mPrint,
																					  this.m_mSave});
			this.m_mFile.Text = "Datei";
			this.m_mPrint.Index = 0;
			this.m_mPrint.Text = "Drucken";
			this.m_mPrint.Click += new System.EventHandler(this.m_mPrint_Click);
			this.m_mSave.Index = 1;
			this.m_mSave.Text = "Grafik speichern";
			this.m_mSave.Click += new System.EventHandler(this.menuSave_Click);
			this.mRotate.Index = 1;
			this.mRotate.Text = "Rotieren";
			this.mRotate.Click += new System.EventHandler(this.OnRotate);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(992, 637);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_group,
																		  this.m_chart});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.m_mainMenu;
			this.Name = "MainFrame";
			this.Text = "novaCHART";
			this.Resize += new System.EventHandler(this.OnWindResize);
			((System.ComponentModel.ISupportInitialize)(this.m_chart)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Rebuilds the chart from scratch on every call. It opens the file, passes each line to
		/// ReadChartParameters during the first load, and on "[DATA]" parses the rest by
		/// valueOrientation. Every value in a row must be followed by a tab, the last included,
		/// because each field ends at the next tab.
		/// </summary>
		private void LoadData()
		{
			FileStream fileStream;
			string appDataPath;
			string file;
			try
			{
				//Create a file stream to open the tab deliminated text file.
				appDataPath =
					Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				// The description file sits at a fixed path below the machine-wide application
				// data folder.
				file = appDataPath + "\\talroza\\ncdatabase\\ncchart.txt";
				fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
			}
			catch (Exception)
			{
				// On failure init stays false. The list selection then never reloads, and in batch
				// mode nothing is saved.
				MessageBox.Show("Chart description file could not be found!");
				return;
			}
			//Create a stream reader that can read in the content of the file that is already opened
			//as a file stream.
			StreamReader fileReader = new StreamReader(fileStream);
			//Start at the beginning of the staemreader that contains the text
			fileReader.BaseStream.Seek(0, SeekOrigin.Begin);
			// CHARTTYPES= values index this table, so "8" selects "Pie". Entries 13 and 14 stay
			// null.
			chartTypes[0] = "Column";
			chartTypes[1] = "Bar";
			chartTypes[2] = "Area";
			chartTypes[3] = "Line";
			chartTypes[4] = "StepLine";
			chartTypes[5] = "Spline";
			chartTypes[6] = "Point";
			chartTypes[7] = "Stock";
			chartTypes[8] = "Pie";
			chartTypes[9] = "Doughnut";
			chartTypes[10] = "StackedColumn";
			chartTypes[11] = "StackedBar";
			chartTypes[12] = "StackedArea";

			string line;
			Dundas.Charting.WinControl.Series series;

			int j;
			double ymax, ymin;
			int index1;
			int index2;
			int rescan, size;
			bool valueIsPresent;
			string legend;
			double num;

			bool groupFound;
			double colvalue;
			int period;
			string entry;
			int kk;
			double temp;
			int dummy;

			// Most branches below read the rest of the file themselves. The outer loop then ends
			// after the "[DATA]" line.
			while (fileReader.Peek() > -1)
			{
				line = fileReader.ReadLine();
				// enter chart-title, axis-name and so on
				if (init == false)
					ReadChartParameters(line);

				// Everything after this marker is a data row: a group name, a tab, then the
				// values.
				if (line == "[DATA]")
				{
					valueIsPresent = false;
					m_chart.ChartAreas["Default"].AxisX.CustomLabels.Clear();
					switch (valueOrientation)
					{
						// Each row holds noPeriods blocks of subcols values, one row per group.
						// With subcols 2, the row "A\t1\t2\t3\t4\t" has periods 0:(1,2) and
						// 1:(3,4).
						case 0:
							// orientation for chart, gap + labelling
							// 2-dimensional chart and only a single value - this is a special case
							if (noPeriods == 1 & (chartTypes[Convert.ToInt16(chartType[0])] == "Pie" | chartTypes[Convert.ToInt16(chartType[0])] == "Doughnut"))
							{
								//clear the chart area
								while (m_chart.Series.Count > 0)
									m_chart.Series.RemoveAt(0);

								// With a single period, the pie gets one slice for each sub-column
								// of the selected row.
								series = m_chart.Series.Add("Default");
								m_chart.Series["Default"]["LabelStyle"] = "Inside";
								series.ChartType = chartTypes[Convert.ToInt16(chartType[0])];
								series.ShowInLegend = showPointLabels;

								j = 0;
								period = 0;

								// scan up to the provided group
								if (selectedGroup == null)
									line = fileReader.ReadLine();
								else
								{
									groupFound = false;
									while (!groupFound & fileReader.Peek() > -1)
									{
										line = fileReader.ReadLine();
										index2 = line.IndexOf("\t");
										if (selectedGroup == line.Substring(0, index2)) groupFound = true;
									}
								}

								index2 = line.IndexOf("\t");
								// Overwritten from the row actually used, so the first load
								// records the first group's name.
								selectedGroup = line.Substring(0, index2);

								// skip group name
								index2 = index2 + 1;
								//  set the chart title
								m_chart.Title = orgTitle + " (" + selectedGroup + ")";

								series.LegendToolTip = "Wert: #VAL - #PERCENT";
								do
								{
									//find next val
									index1 = line.IndexOf("\t", index2 + 1);

									// get the val for that group
									num = Convert.ToDouble(line.Substring(index2, index1 - index2));
									// #PERCENT is a chart keyword that the library replaces with
									// the slice's share.
									legend = subcolheader[j] + "  #PERCENT";

									//at least one non-negative value!
									if (num > 0) valueIsPresent = true;

									// add val to pie chart
									series.Points.AddXY(legend, num);

									index2 = index1 + 1;
									j++;
								} while (!(index2 >= line.Length));
								// end add graph

								if (valueIsPresent == false)
								{
									// When no value is above zero, a single placeholder slice of
									// 100 is drawn, so the pie is never empty.
									legend = "Keine darstellbaren Werte!  #PERCENT";
									series.Points.AddXY(legend, 100);
								}
							}
							else
							{
								//clear all series
								while (m_chart.Series.Count > 0)
									m_chart.Series.RemoveAt(0);

								// check for charttype
								// add series and label it with the provided values
								for (j = 0; j < subcols; j++)
								{
									// One series for each sub-column. The values of a row are
									// dealt to them in turn: j runs 0..subcols-1 and then wraps to
									// the next period.
									series = m_chart.Series.Add(subcolheader[j]);
									series.ChartType = chartTypes[Convert.ToInt16(chartType[j])];
									series["DrawingStyle"] = "Cylinder";
									series.ShowLabelAsValue = showPointLabels;
									series.ToolTip = "#SER";
								}

								j = 0;
								period = 0;

								// scan up to the provided group
								if (selectedGroup == null)
									line = fileReader.ReadLine();
								else
								{
									groupFound = false;
									while (!groupFound & fileReader.Peek() > -1)
									{
										line = fileReader.ReadLine();
										index2 = line.IndexOf("\t");
										if (selectedGroup == line.Substring(0, index2)) groupFound = true;
									}
								}

								index2 = line.IndexOf("\t");
								selectedGroup = line.Substring(0, index2);
								ymax = 0;
								ymin = 0;
								colvalue = 0;

								// Labels every rescan-th period, giving about 10 labels. With 35
								// periods, rescan is 3, so periods 0, 3, 6 … 33 get labels.
								if (noPeriods < 10)
									rescan = 1;
								else
									rescan = noPeriods / 10;

								// skip group name
								index2 = index2 + 1;
								// set the chart title
								m_chart.Title = orgTitle + " (" + selectedGroup + ")";

								do
								{
									series = m_chart.Series[j];
									// start add graph
									index1 = line.IndexOf("\t", index2 + 1);

									// get the val for that group
									temp = Convert.ToDouble(line.Substring(index2, index1 - index2));

									if (temp > ymax) ymax = temp;
									if (temp < ymin) ymin = temp;

									series.Points.Add(temp);

									// colvalue sums one period's values, and that sum also raises
									// ymax. This keeps stacked types inside the axis: values 3 and
									// 4 give a total of 7, so the maximum becomes 12 after the +5.
									colvalue = colvalue + temp;
									index2 = index1 + 1;
									j++;
									if (j % subcols == 0)
									{
										if ((period % rescan) == 0)
											m_chart.ChartAreas["Default"].AxisX.CustomLabels.Add(period + 0.5, period + 1.5, periods[period]);
										j = 0;
										period++;
										if (colvalue > ymax) ymax = colvalue;
										colvalue = 0;
									}
								} while (!(index2 >= line.Length));
								// end add graph

								// add some space on the top
								ymax = ymax + 5;

								m_chart.ChartAreas["Default"].AxisY.Maximum = ymax;
								m_chart.ChartAreas["Default"].AxisY.Minimum = ymin;
							}
							break;

						// The list box holds the periods. size is the selected period, and each
						// data row becomes one x position.
						case 1:
							// orientation for chart is switched
							// ********* period is x-axis
							//put the values in the listbox first
							if (m_group.Items.Count == 0)
							{
								for (j = 0; j < noPeriods; j++)
								{
									// Filled only on the first load. SetSelected then runs while
									// init is false, so it does not reload.
									m_group.Items.Add(periods[j]);
								};
								m_group.SetSelected(0, true);
							}

							size = m_group.SelectedIndex;
							//  set the chart title
							m_chart.Title = orgTitle + " (" + periods[size] + ")";

							// 2-dimensional chart and only a single value - this is a special case
							if (subcols == 1 & (chartTypes[Convert.ToInt16(chartType[0])] == "Pie" | chartTypes[Convert.ToInt16(chartType[0])] == "Doughnut"))
							{
								//clear the chart area
								while (m_chart.Series.Count > 0)
									m_chart.Series.RemoveAt(0);

								series = m_chart.Series.Add("Default");
								m_chart.Series["Default"]["LabelStyle"] = "Inside";
								series.ChartType = chartTypes[Convert.ToInt16(chartType[0])];
								series.ShowInLegend = showPointLabels;
								series.LegendToolTip = "Wert: #VAL - #PERCENT";

								// scan up to the provided group
								legend = "";
								while (fileReader.Peek() > -1)
								{
									legend = "";
									line = fileReader.ReadLine();
									index2 = line.IndexOf("\t");
									legend = line.Substring(0, index2);
									// skip group name
									index2 = index2 + 1;
									// Skips size fields to reach the value of the selected period.
									// This is one value per period, because this branch requires
									// subcols == 1.
									for (rescan = 0; rescan < size; rescan++)
									{
										index1 = line.IndexOf("\t", index2);
										index2 = index1 + 1;
									}

									index1 = line.IndexOf("\t", index2);
									num = Convert.ToDouble(line.Substring(index2, index1 - index2));

									//at least one non-negative value!
									if (num > 0) valueIsPresent = true;

									// add val to pie chart
									legend = legend + "  #PERCENT";
									series.Points.AddXY(legend, num);
								}

								if (valueIsPresent == false)
								{
									legend = "Keine darstellbaren Werte!  #PERCENT";
									series.Points.AddXY(legend, 100);
								}
							}
							else
							{
								//clear all series
								while (m_chart.Series.Count > 0)
									m_chart.Series.RemoveAt(0);

								// check for charttype
								// add series and label it with the provided values
								for (j = 0; j < subcols; j++)
								{
									series = m_chart.Series.Add(subcolheader[j]);
									series.ChartType = chartTypes[Convert.ToInt16(chartType[j])];
									series["DrawingStyle"] = "Cylinder";
									series.ShowLabelAsValue = showPointLabels;
								}

								j = 0;
								rescan = 0;
								ymax = 0;
								ymin = 0;

								while (fileReader.Peek() > -1)
								{
									// start add graph
									line = fileReader.ReadLine();
									index2 = line.IndexOf("\t");
									// The label is the row's group name, centred on the row's x
									// position.
									m_chart.ChartAreas["Default"].AxisX.CustomLabels.Add(j + 0.5, j + 1.5, line.Substring(0, index2));

									// Skips size*subcols fields, the blocks of the earlier
									// periods. With subcols 2 and size 3, six fields are skipped
									// and the next two are read.
									for (kk = 0; kk < size; kk++)
									{
										rescan = 0;
										while (rescan < subcols)
										{
											index1 = line.IndexOf("\t", index2 + 1);
											index2 = index1 + 1;
											rescan++;
										}
									}

									rescan = 0;
									while (rescan < subcols)
									{
										series = m_chart.Series[rescan];
										index1 = line.IndexOf("\t", index2 + 1);

										// get the val for that group
										temp = Convert.ToDouble(line.Substring(index2, index1 - index2));
										series.Points.Add(temp);

										index2 = index1 + 1;
										if (temp > ymax) ymax = temp;
										if (temp < ymin) ymin = temp;
										rescan++;
									}
									j++;
								}

								// end add graph

								// add some space on the top
								ymax = ymax + 5;

								m_chart.ChartAreas["Default"].AxisY.Maximum = ymax;
								m_chart.ChartAreas["Default"].AxisY.Minimum = ymin;
							}
							break;

						// The list box holds the sub-column headers. size is the selected
						// sub-column, and each data row becomes its own series across all periods.
						case 2:
							// ordientation for chart is switched
							// switch period and value axis but not 2D with 1 Value
							// ********* subcol is x-axis

							//put the values in the listbox first
							while (m_chart.Series.Count > 0)
								m_chart.Series.RemoveAt(0);

							if (m_group.Items.Count == 0)
							{
								for (j = 0; j < subcols; j++)
								{
									m_group.Items.Add(subcolheader[j]);
								}
								m_group.SetSelected(0, true);
							}

							size = m_group.SelectedIndex;
							ymax = 0;
							ymin = 0;

							//  set the chart title
							m_chart.Title = orgTitle + " (" + subcolheader[size] + ")";

							j = 0;
							rescan = 0;

							// 2-dimensional chart and only a single value - this is a special case
							if (noPeriods == 1 & (chartTypes[Convert.ToInt16(chartType[size])] == "Pie" | chartTypes[Convert.ToInt16(chartType[size])] == "Doughnut"))
							{
								series = m_chart.Series.Add("Default");
								m_chart.Series["Default"]["LabelStyle"] = "Inside";
								series.ChartType = chartTypes[Convert.ToInt16(chartType[size])];
								series.ShowInLegend = showPointLabels;
								series.LegendToolTip = "Wert: #VAL - #PERCENT";

								while (fileReader.Peek() > -1)
								{
									// scan up to the provided group and add val to pie chart
									legend = "";
									line = fileReader.ReadLine();
									index2 = line.IndexOf("\t");
									legend = line.Substring(0, index2);
									// skip group name
									index2 = index2 + 1;
									for (dummy = 0; dummy < size; dummy++)
									{
										index1 = line.IndexOf("\t", index2 + 1);
										index2 = index1 + 1;
									}

									index1 = line.IndexOf("\t", index2);
									num = Convert.ToDouble(line.Substring(index2, index1 - index2));

									//at least one non-negative value!
									if (num > 0) valueIsPresent = true;

									legend = legend + "  #PERCENT";
									series.Points.AddXY(legend, num);
								}

								if (valueIsPresent == false)
								{
									legend = "Keine darstellbaren Werte!  #PERCENT";
									series.Points.AddXY(legend, 100);
								}
							}
							else
							{
								while (fileReader.Peek() > -1)
								{
									// start add graph
									line = fileReader.ReadLine();
									index1 = line.IndexOf("\t");
									series = m_chart.Series.Add(line.Substring(0, index1));
									series.ChartType = chartTypes[Convert.ToInt16(chartType[size])];
									series["DrawingStyle"] = "Cylinder";
									series.ShowLabelAsValue = showPointLabels;

									// Keeps about 20 period labels. The labels are added only
									// while the first row is read (j == 0), so later rows do not
									// duplicate them.
									if (noPeriods < 20)
										rescan = 1;
									else
										rescan = noPeriods / 20;

									for (kk = 0; kk < noPeriods; kk++)
									{
										if (j == 0 & (kk % rescan) == 0)
											m_chart.ChartAreas["Default"].AxisX.CustomLabels.Add(kk + 0.5, kk + 1.5, periods[kk]);

										// For each period, skips size fields, reads one, then
										// skips the remaining subcols-size-1. With subcols 3 and
										// size 1, one field is skipped, one read and one skipped.
										for (dummy = 0; dummy < size; dummy++)
										{
											index2 = line.IndexOf("\t", index1 + 1);
											index1 = index2 + 1;
										}

										index2 = line.IndexOf("\t", index1 + 1);

										// get the val for that group
										temp = Convert.ToDouble(line.Substring(index1, index2 - index1));
										series.Points.Add(temp);

										index1 = index2 + 1;
										if (temp > ymax) ymax = temp;
										if (temp < ymin) ymin = temp;

										for (dummy = size + 1; dummy < subcols; dummy++)
										{
											index2 = line.IndexOf("\t", index1 + 1);
											index1 = index2 + 1;
										}

									};
									j++;
								};
								// end add graph

								// add some space on the top
								ymax = ymax + 5;

								m_chart.ChartAreas["Default"].AxisY.Maximum = ymax;
								m_chart.ChartAreas["Default"].AxisY.Minimum = ymin;
							}
							break;
					}

					//fill the group list box only at the beginning
					if (m_group.Items.Count == 0)
					{
						index2 = line.IndexOf("\t");
						m_group.Items.Add(line.Substring(0, index2));

						while (fileReader.Peek() > -1)
						{

							line = fileReader.ReadLine();
							index2 = line.IndexOf("\t");
							m_group.Items.Add(line.Substring(0, index2));
						}
					}
				}
			}
			fileReader.Close();
			// Set even when no "[DATA]" line was found, which stops header parsing for all later
			// loads.
			init = true;

			//
			//      save the chart
			//
			if (storechart == true)
			{
				string strcurrentgroup = "";
				//insert leading zeros
				if (currentgroup + 1 < 100) strcurrentgroup += "0";
				if (currentgroup + 1 < 10) strcurrentgroup += "0";
				strcurrentgroup += String.Format("{0:d}", currentgroup + 1);

				// In command-line mode the first argument is the target folder, and the group's
				// number goes in front of the second, the file name: 001chart.jpg, 002chart.jpg, ...
				entry = chartdest[0];
				// save in the project folder
				if (entry[entry.Length - 1] != '\\')
					entry = entry + '/';

				// With arguments "out" and "chart.jpg", group 2 is written to out/002chart.jpg.
				entry = entry + strcurrentgroup + chartdest[1];

				SaveChart(entry);
			}
		}


		/// <summary>
		/// Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main(string[] cmdLine)
		{
			storechart = false;
			// Any argument switches to batch mode, and cmdLine needs at least two entries for
			// chartdest[0] and chartdest[1]. The constructor then does all the saving, and the
			// form is never run.
			if (cmdLine.Length != 0)
			{
				chartdest = cmdLine;
				storechart = true;
			}
			Form mainframe = new MainFrame();

			if (storechart == false)
				Application.Run(mainframe);
		}

		/// <summary>
		/// Reloads the whole file for the newly selected list entry. The entry's meaning depends on
		/// valueOrientation.
		/// </summary>
		private void OnSelChanged(object sender, System.EventArgs e)
		{
			if (init)
			{
				// The text is empty when nothing is selected, and then no reload happens. Mono's
				// GetItemText throws for no item, so the entry, a string, is converted directly.
				selectedGroup = Convert.ToString(this.m_group.SelectedItem);
				if (selectedGroup != "") LoadData();
			}
		}

		private void m_mPrint_Click(object sender, System.EventArgs e)
		{
			// Opens the chart library's print preview, from which the user can print.
			this.m_chart.Printing.PrintPreview();
		}

		private void menuSave_Click(object sender, System.EventArgs e)
		{
			// Saves only after OK with a non-empty name. The image is always JPEG, whatever
			// extension is chosen.
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.InitialDirectory = "c:\\" ;
			saveFileDialog.Filter = "Bild-Dateien (*.jpg)|*.jpg|Alle Dateien (*.*)|*.*" ;
			saveFileDialog.FilterIndex = 1 ;
			saveFileDialog.RestoreDirectory = true ;
        
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
				if (saveFileDialog.FileName != "")
					SaveChart(saveFileDialog.FileName);
		} 

		private void SaveChart (string fileName)
		{
			// FileMode.Create replaces an existing file of the same name.
			FileStream stream = new FileStream(fileName,FileMode.Create,FileAccess.Write);
			this.m_chart.SaveAsImage(stream,System.Drawing.Imaging.ImageFormat.Jpeg);
			stream.Close();  
		}

		private void OnWindResize(object sender, System.EventArgs e)
		{
			// The chart fills the width left of the list box, and the list box is kept on the
			// right edge. Both are 40 pixels shorter than the form.
			this.m_chart.Width = this.Width - this.m_group.Width;
			this.m_chart.Height = this.Height - 40;
			Rectangle r = m_group.Bounds;
			r.X = this.Width - this.m_group.Width;
			m_group.Bounds = r;
			this.m_group.Height = this.Height - 40;
		}
		private void OnRotate(object sender, System.EventArgs e)
		{
			// Fills the dialog with the current 3D settings of the "Default" area before showing
			// it modally.
			rotationDlg.xAngle.Value = this.m_chart.ChartAreas["Default"].Area3DStyle.XAngle;
			rotationDlg.yAngle.Value = this.m_chart.ChartAreas["Default"].Area3DStyle.YAngle;
			rotationDlg.numericUpDownPointDepth.Value = this.m_chart.ChartAreas["Default"].Area3DStyle.PointDepth;
			rotationDlg.numericUpDownPointGapDepth.Value = this.m_chart.ChartAreas["Default"].Area3DStyle.PointGapDepth;
			rotationDlg.ShowDialog();
		}

		/// <summary>
		/// Copies the four dialog values back to the "Default" area. The decimal values are
		/// truncated to int by the casts.
		/// </summary>
		public void RotationValueChanged()
		{
			this.m_chart.ChartAreas["Default"].Area3DStyle.XAngle = (int)rotationDlg.xAngle.Value;
			this.m_chart.ChartAreas["Default"].Area3DStyle.YAngle = (int)rotationDlg.yAngle.Value;
			this.m_chart.ChartAreas["Default"].Area3DStyle.PointDepth = (int)rotationDlg.numericUpDownPointDepth.Value;
			this.m_chart.ChartAreas["Default"].Area3DStyle.PointGapDepth = (int)rotationDlg.numericUpDownPointGapDepth.Value;
		}

		private void OnChartMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A drag rotates from the angles at the press point. A press on the legend lets a
			// double-click move the legend.
			mouseOverLegend = m_chart.HitTest(e.X, e.Y);
			// Stores the press point and the current angles. Each move then applies its offset
			// from this point to these starting angles.
			mouseDownPoint = new System.Drawing.Point(e.X, e.Y);
			origXAngle = m_chart.ChartAreas[0].Area3DStyle.XAngle;
			origYAngle = m_chart.ChartAreas[0].Area3DStyle.YAngle;
			this.m_chart.Cursor = Cursors.SizeAll;
		}

		private void OnChartMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)	
		{  
			// Acts only between press and release. Each pixel of drag turns the view by one
			// degree.
			if (!mouseDownPoint.IsEmpty)	
			{
				// YAngle
				int deltaX = mouseDownPoint.X - e.X;
				int yAngle = origYAngle;
				int delta = 0;
				// Steps one degree per pixel and wraps past ±180. Starting at 178 and dragging 5
				// pixels left gives 179, 180, -179, -178, -177.
				while (delta != deltaX)
				{
					if (deltaX > 0)
					{
						if (yAngle >= 180) 
							yAngle = -180;
						yAngle++;
					}
					else
					{
						if (yAngle <= -180) 
							yAngle = 180;
						yAngle--;
					}
					delta = delta + ((deltaX > 0) ? 1 : -1);
				}
				m_chart.ChartAreas[0].Area3DStyle.YAngle = yAngle;		// XAngle

				int deltaY = e.Y - mouseDownPoint.Y;
				int xAngle = origXAngle;
				delta = 0;
				// Vertical drag steps XAngle in the same way but wraps past ±90. Moving down
				// increases the angle.
				while (delta != deltaY)
				{
					if (deltaY > 0)
					{
						if (xAngle >= 90) 
							xAngle = -90;
						xAngle++;
					}
					else
					{
						if (xAngle <= -90) 
							xAngle = 90;
						xAngle--;
					}
					delta = delta + ((deltaY > 0) ? 1 : -1);
				}
				m_chart.ChartAreas[0].Area3DStyle.XAngle = xAngle;
				// Invalidate followed by Update repaints at once, so the view follows the mouse
				// during the drag.
				m_chart.Invalidate();
				m_chart.Update();
			}
		} 

		private void OnChartMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.m_chart.Cursor = Cursors.Hand;
			// Clearing the point ends the drag, so later moves no longer rotate.
			mouseDownPoint = System.Drawing.Point.Empty;
		}

		private void OnChartDClicked(object sender, System.EventArgs e)
		{
			// Uses the hit test stored at the last press. On the legend it switches the legend
			// between inside the "Default" area and not inside any area.
			if (mouseOverLegend) 
			{
				if (m_chart.Legend.InsideChartArea == "NotSet")
					m_chart.Legend.InsideChartArea = "Default";
				else
					m_chart.Legend.InsideChartArea = "";
			}
			else 
			{
				// Elsewhere on the chart the wizard edits this chart control, and it is shown
				// modally over the form.
				DundasChartWizardForm wizard = new DundasChartWizardForm();
				wizard.SetChartControl(m_chart, true);
				wizard.ShowDialog(this);
			}
		}

		/// <summary>
		/// Each key is found anywhere in the line, but its value is cut from a fixed offset equal
		/// to the key's length, so keys must start their lines. SUBCOLHEADER= and CHARTTYPES= read
		/// subcols entries, so they must come after SUBCOLS=.
		/// </summary>
		private void ReadChartParameters(string line)
		{
			int pos, pos1, pos2;

			// short chart title
			if (line.IndexOf("CHARTNAME=") >= 0)
				orgTitle = line.Substring(10);

			// axis title
			if (line.IndexOf("AXIS=") >= 0)
				m_chart.ChartAreas["Default"].AxisY.Title = line.Substring(5);

			// number of vals in a group
			if (line.IndexOf("SUBCOLS=") >= 0)
				subcols = Convert.ToInt16(line.Substring(8));

			//summary present?
			if (line.IndexOf("SUMMARY=") >= 0)
			{
				// Two single-digit flags, right after "SUMMARY=".
				rowsum = Convert.ToInt16(line.Substring(8, 1));
				colsum = Convert.ToInt16(line.Substring(9, 1));
			}

			if (line.IndexOf("SUBCOLHEADER=") >= 0)
			{
				// Entries end with ';'. With subcols 2, "SUBCOLHEADER=Ist;Plan;" yields "Ist" and
				// "Plan".
				pos1 = 13;
				pos = 0;
				while (pos < subcols)
				{
					pos2 = line.IndexOf(";", pos1 + 1);
					subcolheader[pos] = line.Substring(pos1, pos2 - pos1);
					pos1 = pos2 + 1;
					pos++;
				}
			}

			if (line.IndexOf("CHARTOPTIONS=") >= 0)
			{
				// CHARTOPTIONS= is fixed-width. Digits at 13, 14 and 15 are the 3D, clustered and
				// point-label flags, and the digit at 16 is the orientation.
				if (Convert.ToInt16(line.Substring(13, 1)) == 1)
					m_chart.ChartAreas["Default"].Area3DStyle.Enable3D = true;
				else
					m_chart.ChartAreas["Default"].Area3DStyle.Enable3D = false;

				if (Convert.ToInt16(line.Substring(14, 1)) == 1)
					m_chart.ChartAreas["Default"].Area3DStyle.Clustered = true;
				else
					m_chart.ChartAreas["Default"].Area3DStyle.Clustered = false;

				// This flag can only switch point labels on. A 0 leaves the earlier value.
				if (Convert.ToInt16(line.Substring(15, 1)) == 1)
					showPointLabels = true;

				valueOrientation = Convert.ToInt16(line.Substring(16, 1));

				// Two-digit border code at 26. Codes 0-17 map to skins, and anything else gives
				// None.
				switch (Convert.ToInt16(line.Substring(26, 2)))
				{
					case 0: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.None; break;
					case 1: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss; break;
					case 2: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.Raised; break;
					case 3: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.Sunken; break;
					case 4: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin1; break;
					case 5: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin2; break;
					case 6: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin3; break;
					case 7: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin4; break;
					case 8: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin5; break;
					case 9: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin6; break;
					case 10: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle1; break;
					case 11: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle2; break;
					case 12: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle3; break;
					case 13: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle4; break;
					case 14: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle5; break;
					case 15: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle6; break;
					case 16: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle7; break;
					case 17: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.FrameTitle8; break;
					default: m_chart.BorderSkin.SkinStyle = BorderSkinStyle.None; break;  // default: None
				}

				// Two-digit palette code at 28. 0, 1 and unknown codes all give the default
				// palette.
				switch (Convert.ToInt16(line.Substring(28, 2)))
				{
					case 0: m_chart.Palette = ChartColorPalette.Default; break;
					case 1: m_chart.Palette = ChartColorPalette.Default; break;
					case 2: m_chart.Palette = ChartColorPalette.BrightPastel; break;
					case 3: m_chart.Palette = ChartColorPalette.Heat; break;
					case 4: m_chart.Palette = ChartColorPalette.Pastel; break;
					case 5: m_chart.Palette = ChartColorPalette.SemiTransparent; break;
					case 6: m_chart.Palette = ChartColorPalette.Grayscale; break;
					case 7: m_chart.Palette = ChartColorPalette.Excel; break;
					default: m_chart.Palette = ChartColorPalette.Default; break;
				};

				// Three RGB triples of three decimal digits each, from offset 30 onward, color the
				// frame, the chart and the area. "255000000" gives (255,0,0).
				m_chart.BorderSkin.FrameBackColor = Color.FromArgb(Convert.ToInt32(line.Substring(30, 3)), Convert.ToInt32(line.Substring(33, 3)), Convert.ToInt32(line.Substring(36, 3)));
				m_chart.BackColor = Color.FromArgb(Convert.ToInt32(line.Substring(39, 3)), Convert.ToInt32(line.Substring(42, 3)), Convert.ToInt32(line.Substring(45, 3)));
				m_chart.ChartAreas["Default"].BackColor = Color.FromArgb(Convert.ToInt32(line.Substring(48, 3)), Convert.ToInt32(line.Substring(51, 3)), Convert.ToInt32(line.Substring(54, 3)));
			}

			// chart types for first and second val
			if (line.IndexOf("CHARTTYPES=") >= 0)
			{
				pos1 = 11;
				pos = 0;
				while (pos < subcols)
				{
					pos2 = line.IndexOf(";", pos1 + 1);
					chartType[pos] = line.Substring(pos1, pos2 - pos1);
					pos1 = pos2 + 1;
					pos++;
				}
			}

			if (line.IndexOf("PERIODS=") >= 0)
			{
				pos1 = 8;
				// Reads ';'-terminated entries to the end of the line, appending them at
				// noPeriods. There are 1000 slots.
				do
				{
					pos2 = line.IndexOf(";", pos1 + 1);
					periods[noPeriods] = line.Substring(pos1, pos2 - pos1);
					pos1 = pos2 + 1;
					noPeriods++;
				} while (pos1 < line.Length);
			}
		}

		/// <summary>
		/// Writes a thumbnail only when the source exceeds the given height or width.
		/// </summary>
		public void CreateThumbNail(string chartname, string thumbname, int ThumbImageHeight, int ThumbImageWidth)
		{
			Image photo, thumb;
			int height, width;

			// Image.FromFile keeps the file open until the image is disposed, which happens at the
			// end of this method.
			photo = Image.FromFile(chartname);
			height = photo.Height;
			width = photo.Width;

			if (height > ThumbImageHeight || width > ThumbImageWidth)
			{
				int difHeight = height - ThumbImageHeight;
				int difWidth = width - ThumbImageWidth;
				double r;
				if (difHeight > difWidth)
					r = ThumbImageHeight / height;
				else
					r = ThumbImageWidth / width;

				height = height * Convert.ToInt32(r);
				width = width * Convert.ToInt32(r);

				// The thumbnail always has exactly the requested width and height.
				thumb = photo.GetThumbnailImage(ThumbImageWidth, ThumbImageHeight, null, IntPtr.Zero);
				thumb.Save(thumbname);
				thumb.Dispose();
			}
			photo.Dispose();
		}
	}
}
