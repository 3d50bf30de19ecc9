/*
 * Code-behind for the template chooser. Clicks on pager items and categories update the
 * TemplateChooserViewModel in DataContext, while the back link and a click on a template are
 * raised as events for the containing control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.ProjectHandling.Creators;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    public partial class TemplateChooserView
    {
        public event Action BackToDashboardClicked;
        public event Action<NewAppTemplate> TemplateSelected;

        public TemplateChooserView()
        {
            this.InitializeComponent();
            DashboardControl.DisableFocusVisualStyle(this);
        }

        private TemplateChooserViewModel ViewModel
        {
            get { return (TemplateChooserViewModel) DataContext; }
        }

        private void OnBackToDashboardClicked(object sender, MouseButtonEventArgs e)
        {
            if (BackToDashboardClicked != null)
                BackToDashboardClicked.Invoke();
        }

        private void OnPagerItemClicked(object sender, MouseButtonEventArgs e)
        {
            // Each clicked element carries its PagerItem as DataContext, and only its Index
            // reaches the view model.
            var pagerItem = (PagerItem) ((FrameworkElement) sender).DataContext;
            ViewModel.SetActivePagerItem(pagerItem.Index);

        }

        private void OnTemplateClicked(object sender, MouseButtonEventArgs e)
        {
            // The cast requires the clicked element's DataContext to be a NewAppTemplate, or it
            // throws.
            var template = (NewAppTemplate) ((FrameworkElement) sender).DataContext;
            if (TemplateSelected != null)
                TemplateSelected.Invoke(template);
        }

        private void OnCategoryClicked(object sender, MouseButtonEventArgs e)
        {
            // Selecting a category passes only its name, because the view model works from
            // ActiveCategoryName.
            var category = (Category) ((FrameworkElement) sender).DataContext;
            ViewModel.ActiveCategoryName = category.Name;
        }
        
    }
}
