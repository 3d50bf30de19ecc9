// Zenranix.Modeler.Common.UndoRedo: imported by XPathConstraints/XPathConstraint.cs, which takes its
// undo types from Zenranix.Modeler.Utility; declared here so that the using directive resolves.
namespace Zenranix.Modeler.Common.UndoRedo
{
}
