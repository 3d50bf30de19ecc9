/*
 * Shows one app action's name, documentation, parameter grid and return value: the constructor
 * blanks every field, and UpdateFrom fills them from the given action and keeps that action in a
 * field.
 */
using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public partial class AppActionView : UserControl
    {
        private MxAppAction mxAppAction;

        public AppActionView()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            txtName.Text = string.Empty;
            txtDocumentation.Text = string.Empty;
            dgdParameters.ItemsSource = null;
            txtReturnValue.Text = string.Empty;
        }

        public void UpdateFrom(MxAppAction mxAppAction)
        {
            this.mxAppAction = mxAppAction;

            txtName.Text = mxAppAction.Name;
            txtDocumentation.Text = mxAppAction.Documentation;
            // The grid takes the action's parameter collection as its item source as is, so each
            // row is one element of that collection.
            dgdParameters.ItemsSource = mxAppAction.Parameters;
            txtReturnValue.Text = mxAppAction.ReturnValue;
        }
    }
}
