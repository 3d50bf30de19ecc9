// Zenranix.Modeler.Utility.Collections: imported by about forty files; the collection helpers they
// call live in Zenranix.Modeler.Utility. Declared here so that the using directives resolve.
namespace Zenranix.Modeler.Utility.Collections
{
}
