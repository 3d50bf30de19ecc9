/*
 * Shows a chosen template's details and reports the user's choice through events. The back action
 * raises BackToTemplateChooserClicked. The use action turns the bound NewAppTemplate into an
 * AppTemplate, either the blank one or one built from the App Store version ID and Zenranix
 * version, and raises TemplateActivated. TemplateDetailsViewModel holds the template the view
 * binds to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.ProjectHandling.Creators;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	public partial class TemplateDetailsView : UserControl
	{
		public TemplateDetailsView()
		{
			InitializeComponent();
			DashboardControl.DisableFocusVisualStyle(this);
		}

		private TemplateDetailsViewModel ViewModel => (TemplateDetailsViewModel) DataContext;

		public event Action BackToTemplateChooserClicked;
		public event Action<AppTemplate> TemplateActivated;

		private void OnBackToTemplatesClicked(object sender, MouseButtonEventArgs e)
		{
			BackToTemplateChooserClicked?.Invoke();
		}

		private void OnUseThisTemplateClicked(object sender, RoutedEventArgs e)
		{
			var viewModelTemplate = ViewModel.Template;
			var appTemplate = viewModelTemplate.IsBlankTemplate ? AppTemplate.Blank : AppTemplate.ForApp(viewModelTemplate.AppVersionId, viewModelTemplate.AppZenranixVersion);
			TemplateActivated?.Invoke(appTemplate);
		}
	}

	internal class TemplateDetailsViewModel : ViewModel
	{
		private NewAppTemplate _template;

		public NewAppTemplate Template
		{
			get { return _template; }
			set { SetField(ref _template, value); }
		}
	}
}
