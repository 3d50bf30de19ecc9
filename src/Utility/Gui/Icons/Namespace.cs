// Zenranix.Modeler.Utility.Gui.Icons: imported by DomainModels/Entity.cs, which takes its images from
// Zenranix.Modeler.Properties.Resources and Zenranix.Modeler.Images. Declared here so that the using directive resolves.
namespace Zenranix.Modeler.Utility.Gui.Icons
{
}
