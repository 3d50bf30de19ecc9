#region

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System;

#endregion

namespace Zenranix.Modeler.WindowsGui {
    public partial class SplashWindow {
        public SplashWindow(string version) {
            InitializeComponent();
            this.txtVersion.Text = "Version " + version;
            this.txtCopyright.Text = string.Format("Copyright © 2005-{0} Zenranix bv", DateTime.Now.Year);
        }

        /// <summary>
        /// This stays false until ForceClose is called. While it is false, the Closing handler
        /// cancels every close.
        /// </summary>
        private bool forceClose = false;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void SplashWindow_Closing(object sender, CancelEventArgs e) {
            // Prevent the user from closing the splash window (e.g. Alt+F4)
            e.Cancel = !this.forceClose;
        }

        /// <summary>
        /// The flag is set before Close so the Closing handler lets this particular close go
        /// through.
        /// </summary>
        public void ForceClose() {
            this.forceClose = true;
            this.Close();
        }
    }
}
