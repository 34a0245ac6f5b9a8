/*
 * Offers four spin boxes, for the X angle (-90 to 90), the Y angle (-180 to 180) and the point and
 * gap depths (0 to 1000), all wired to one handler that passes each change on to the owner. A
 * loaded value outside a box's range is refused, because NumericUpDown throws when Value is set
 * beyond Minimum or Maximum.
 */
using System;
using System.Windows.Forms;

namespace novaCHART
{
	/// <summary>
	/// Dialog for the 3D angles and depths of the chart. MainFrame loads the values before it is
	/// shown, and reads them back through RotationValueChanged whenever the user changes one.
	/// </summary>
	public class CRotation : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be set before the dialog is shown, since every change made while it is visible
		/// calls it.
		/// </summary>
		public MainFrame myParent;
		public System.Windows.Forms.NumericUpDown xAngle;
		public System.Windows.Forms.NumericUpDown yAngle;
		public System.Windows.Forms.NumericUpDown numericUpDownPointDepth;
		public System.Windows.Forms.NumericUpDown numericUpDownPointGapDepth;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Erforderliche Designervariable
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CRotation()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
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

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.xAngle = new System.Windows.Forms.NumericUpDown();
			this.yAngle = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownPointDepth = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownPointGapDepth = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.xAngle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yAngle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointGapDepth)).BeginInit();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(16, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 20);
			this.label1.Text = "X-Winkel";
			this.xAngle.Location = new System.Drawing.Point(144, 16);
			this.xAngle.Maximum = new decimal(90);
			this.xAngle.Minimum = new decimal(-90);
			this.xAngle.Name = "xAngle";
			this.xAngle.TabIndex = 0;
			this.xAngle.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.label2.Location = new System.Drawing.Point(16, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 20);
			this.label2.Text = "Y-Winkel";
			this.yAngle.Location = new System.Drawing.Point(144, 48);
			this.yAngle.Maximum = new decimal(180);
			this.yAngle.Minimum = new decimal(-180);
			this.yAngle.Name = "yAngle";
			this.yAngle.TabIndex = 1;
			this.yAngle.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.label3.Location = new System.Drawing.Point(16, 82);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 20);
			this.label3.Text = "Punkttiefe";
			this.numericUpDownPointDepth.Location = new System.Drawing.Point(144, 80);
			this.numericUpDownPointDepth.Maximum = new decimal(1000);
			this.numericUpDownPointDepth.Name = "numericUpDownPointDepth";
			this.numericUpDownPointDepth.TabIndex = 2;
			this.numericUpDownPointDepth.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.label4.Location = new System.Drawing.Point(16, 114);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 20);
			this.label4.Text = "Punktabstandstiefe";
			this.numericUpDownPointGapDepth.Location = new System.Drawing.Point(144, 112);
			this.numericUpDownPointGapDepth.Maximum = new decimal(1000);
			this.numericUpDownPointGapDepth.Name = "numericUpDownPointGapDepth";
			this.numericUpDownPointGapDepth.TabIndex = 3;
			this.numericUpDownPointGapDepth.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(280, 152);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.xAngle,
																		  this.label2,
																		  this.yAngle,
																		  this.label3,
																		  this.numericUpDownPointDepth,
																		  this.label4,
																		  this.numericUpDownPointGapDepth});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CRotation";
			this.Text = "Rotieren";
			((System.ComponentModel.ISupportInitialize)(this.xAngle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yAngle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointGapDepth)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void OnValueChanged(object sender, System.EventArgs e)
		{
			// The values that MainFrame loads before showing the dialog are not written back.
			if (this.Visible)
				myParent.RotationValueChanged();
		}
	}
}
