/*
 * Two kinds of dashboard template: themes and sample apps.
 */
namespace Zenranix.Modeler.WindowsGui.Dashboard {
    public enum DashboardTemplateCategory {
        Theme,
        SampleApp,
    }
}
