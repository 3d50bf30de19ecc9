using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.WindowsGui.Controls;
using System.Windows.Forms.Integration;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// Hosts the WPF DashboardControl inside this Windows Forms tab through an ElementHost that
	/// fills the whole tab.
	/// </summary>
	public class DashboardTab : ModelerTab
	{
		private System.ComponentModel.IContainer components;
		ElementHost elementHost1;
		DashboardControl dashboardControl;
		/// <summary>
		/// Gives callers the hosted WPF control. It is created in InitializeComponent, so it is set
		/// once the constructor returns.
		/// </summary>
		public DashboardControl DashboardControl
        {
            get { return this.dashboardControl; }
		}

		public DashboardTab()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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
			// The base class is always disposed, even when disposing is false.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.dashboardControl = new Zenranix.Modeler.WindowsGui.Dashboard.DashboardControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(1100, 600);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.dashboardControl;
            // 
            // DashboardTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.elementHost1);
            this.Name = "DashboardTab";
            this.Size = new System.Drawing.Size(1100, 600);
            this.Text = "My Apps";
            this.ResumeLayout(false);
		}

        #endregion
	}
}
