/*
 * Plain holder for the values the app settings dialog collects.
 */
using Zenranix.Modeler.Settings;

namespace Zenranix.Modeler.WindowsGui.ProjectManagement {
    internal class AppSettings {
        public string AppName { get; set; }
        public bool IsSprintrProject { get; set; }
        public string ProjectDirectory { get; set; }
        public Language DefaultLanguage { get; set; }
    }
}
