/*
 * Dashboard view switching: my apps, template chooser, or one template's details.
 */
namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    interface IDashboardViewModel
    {
        void SwitchToMyApps();
        void SwitchToTemplateChooser();
        void SwitchToTemplateDetails(NewAppTemplate template);
    }
}
