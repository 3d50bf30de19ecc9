// Zenranix.Modeler.WindowsGui.Properties: imported by the App Store navigation bar (NavBarControl), which uses
// nothing from it. Declared here so that the using directive resolves.
namespace Zenranix.Modeler.WindowsGui.Properties
{
}
