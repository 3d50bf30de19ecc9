#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Zenranix.Modeler.Utility;

#endregion

namespace Zenranix.Modeler.WindowsGui {
    public partial class AboutWindow {
        public AboutWindow(string version) {
            InitializeComponent();
            this.txtVersion.Text = "Version " + version;
            this.txtCopyright.Text = string.Format("Copyright © 2005-{0} Zenranix bv", DateTime.Now.Year);
        }

        private void lnkZenranix_Click(object sender, RoutedEventArgs e) {
            BrowserUtil.OpenUrlWithModelerQuery("http://www.zenranix.com/");
        }

        /// <summary>
        /// Any mouse button release on the window closes it, so a click anywhere dismisses the
        /// dialog.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Any key closes the dialog, not just Escape or Enter.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e) {
            this.Close();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void lnkCredits_Click(object sender, RoutedEventArgs e) {
            // The credits are shown in a separate information dialog through Dialogs.Info.
            Dialogs.Info("This product includes software developed by Jan Jansen\r\n(jan.jansen@example.com, http://www.devsite.example).\r\n\r\nThis product includes software developed by Taro Yamada\r\nand Hanako Suzuki (http://relaxngcc.sf.net/).");
        }
    }
}
