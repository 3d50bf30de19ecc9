// Zenranix.Modeler.UIFramework: imported by files whose form types live in Zenranix.Modeler.Utility.Forms and
// Zenranix.Modeler.Utility.UIFramework.Forms. Declared here so that the using directives resolve.
namespace Zenranix.Modeler.UIFramework
{
}
