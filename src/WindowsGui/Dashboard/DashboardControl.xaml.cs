/*
 * Code-behind for a WPF dashboard control that turns clicks from its XAML and from nested views
 * into one of two outcomes. One is a view switch asked of the IDashboardViewModel in DataContext:
 * My Apps, template chooser or template details. The other is a public event for the hosting code
 * to act on, such as opening an app or signing in. The control keeps no state beyond DataContext,
 * and its static helper removes focus rectangles from a whole logical tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.ProjectHandling.Creators;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    public partial class DashboardControl : UserControl
    {
        /// <summary>
        /// Each event is raised with ?.Invoke, so a click with no subscriber does nothing.
        /// </summary>
        public event Action AppStoreClicked;
        public event Action DeveloperPortalClicked;
        public event Action<AppTemplate> AppTemplateActivated;
        public event Action OpenAppClicked;
        public event Action SignInClicked;
        public event Action<AppInfo> AppHovered;
        public event Action<AppInfo> AppActivated;
        public event Action<string> ProjectDashboardActivated;

        public DashboardControl()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the children built from XAML already exist and are
            // reached by the recursive walk.
            DashboardControl.DisableFocusVisualStyle(this);
        }

        /// <summary>
        /// This is a hard cast, so handlers that use it need DataContext to implement
        /// IDashboardViewModel or they throw.
        /// </summary>
        private IDashboardViewModel ViewModel
        {
            get { return (IDashboardViewModel)DataContext; }
        }

        private void OnMyAppsLinkClicked(object sender, MouseButtonEventArgs e)
        {
            ViewModel.SwitchToMyApps();
        }

        private void OnAppStoreLinkClicked(object sender, MouseButtonEventArgs e)
        {
            AppStoreClicked?.Invoke();
        }

        private void OnDeveloperPortalLinkClicked(object sender, MouseButtonEventArgs e)
        {
            DeveloperPortalClicked?.Invoke();
        }

        private void OnBackToDashboardClicked()
        {          
            ViewModel.SwitchToMyApps();
        }

        private void OnTemplateSelected(NewAppTemplate template)
        {
            ViewModel.SwitchToTemplateDetails(template);
        }

        private void OnBackToTemplateChooserClicked()
        {
            ViewModel.SwitchToTemplateChooser();
        }

        private void OnNewAppClicked()
        {
            ViewModel.SwitchToTemplateChooser();
        }

        private void OnOpenAppClicked()
        {
            OpenAppClicked?.Invoke();
        }

        private void OnSignInClicked()
        {
            SignInClicked?.Invoke();
        }

        private void ActivateTemplate(AppTemplate appTemplate)
        {
            AppTemplateActivated?.Invoke(appTemplate);
        }

        private void OnAppHovered(AppInfo appInfo)
        {
            AppHovered?.Invoke(appInfo);
        }

        private void OnAppActivated(AppInfo appInfo)
        {
            AppActivated?.Invoke(appInfo);
        }

        private void OnProjectDashboardActivated(string sprintrProjectId)
        {
            ProjectDashboardActivated?.Invoke(sprintrProjectId);
        }

        /// <summary>
        /// Make sure no control in the logical tree has the focus visual style.
        /// </summary>
        public static void DisableFocusVisualStyle(object root)
        {
            // Any Control loses its focus rectangle, while objects that are not controls pass
            // through to the next check.
            Control control = root as Control;
            if (control != null)
            {
                control.FocusVisualStyle = null;
            }

            // Only a DependencyObject has logical children, so strings or other plain data items
            // end the recursion here.
            DependencyObject dob = root as DependencyObject;
            if (dob == null)
            {
                return;
            }

            foreach (object c in LogicalTreeHelper.GetChildren(dob))
            {
                DisableFocusVisualStyle(c);
            }
        }

        /// <summary>
        /// Marking the bubbling request handled keeps ancestors, such as a ScrollViewer, from
        /// scrolling to whichever element asked to be shown.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }
    }
}
