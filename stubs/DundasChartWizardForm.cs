// Stand-in for the chart wizard of the outside charting library, which no registry here serves.
// A plain dialog that shows the chart's properties in a PropertyGrid, so the user can change them.
using System;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Dundas.Charting.Wizard
{
	public class DundasChartWizardForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid m_properties;
		private Chart m_chart;
		private bool m_liveUpdate;
		private System.ComponentModel.Container components = null;

		public DundasChartWizardForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_properties = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			this.m_properties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_properties.Name = "m_properties";
			this.m_properties.TabIndex = 0;
			this.m_properties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyValueChanged);
			this.ClientSize = new System.Drawing.Size(400, 560);
			this.Controls.Add(this.m_properties);
			this.Name = "DundasChartWizardForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Diagramm bearbeiten";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// With liveUpdate the chart shows each change at once, else when the dialog closes.
		/// </summary>
		public void SetChartControl(Chart chart, bool liveUpdate)
		{
			m_chart = chart;
			m_liveUpdate = liveUpdate;
			m_properties.SelectedObject = chart;
		}

		private void OnPropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (m_liveUpdate)
				m_chart.Invalidate();
		}

		protected override void OnClosed(EventArgs e)
		{
			m_chart.Invalidate();
			base.OnClosed(e);
		}
	}
}
