// Zenranix.Modeler.Utility.Units: imported by VersionControl/RevMerger.cs and
// VersionControl/RevStoriesEditController.cs, which use no type from it; declared here so that the
// using directives resolve.
namespace Zenranix.Modeler.Utility.Units
{
}
