/*
 * Docked tab hosting a browser control that fills it; the tab shows a loading title until the page
 * finishes, then takes the page's title.
 */
using System;
using System.Windows.Forms;

namespace Zenranix.Modeler
{
	public class WebBrowserTab : TD.SandDock.UserTabbedDocument
	{
		private System.ComponentModel.IContainer components;
		private WebBrowser webBrowser;

		public WebBrowserTab()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The url must be absolute, or the Uri constructor throws before navigation starts.
		/// </summary>
		public WebBrowserTab(string url) : this()
		{
			webBrowser.Url = new Uri(url);
			Text = "Loading...";
		}

		private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			Text = webBrowser.DocumentTitle;
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.IsWebBrowserContextMenuEnabled = false;
			this.webBrowser.Location = new System.Drawing.Point(0, 0);
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Size = new System.Drawing.Size(550, 400);
			this.webBrowser.TabIndex = 0;
			this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
			// 
			// BrowserTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.webBrowser);
			this.Name = "BrowserTab";
			this.ResumeLayout(false);

		}
	}
}
