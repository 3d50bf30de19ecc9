// Zenranix.Modeler.UIFramework.Dialogs: imported by the App Store views (AppDetails), whose dialog calls go to the
// static Zenranix.Modeler.Utility.Dialogs. Declared here so that the using directive resolves.
namespace Zenranix.Modeler.UIFramework.Dialogs
{
}
