using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Gui;
using Newtonsoft.Json;

namespace Zenranix.Modeler.DockControls
{
	partial class BreakpointsControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Grid grdBreakpoints;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grdBreakpoints = new Zenranix.Modeler.Utility.Grids.Grid();
			this.SuspendLayout();
			// 
			// grdBreakpoints
			// 
			this.grdBreakpoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdBreakpoints.Location = new System.Drawing.Point(0, 0);
			this.grdBreakpoints.Name = "grdBreakpoints";
			this.grdBreakpoints.Size = new System.Drawing.Size(631, 263);
			this.grdBreakpoints.TabIndex = 11;
			// 
			// BreakpointsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grdBreakpoints);
			this.Name = "BreakpointsControl";
			this.Size = new System.Drawing.Size(631, 263);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
