/*
 * Dashboard controller: it receives a DashboardControl through Initialize and switches between the
 * my-apps and template-chooser views.
 */
namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    public interface IDashboardManager
    {
        void Initialize(DashboardControl dashboardControl);
        void SwitchToMyApps();
        void SwitchToTemplateChooser();
    }
}
