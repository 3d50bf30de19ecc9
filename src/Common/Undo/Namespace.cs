// Zenranix.Modeler.Common.Undo: imported by files that take their undo types (UndoManager, UndoAware,
// UndoAwareList) from Zenranix.Modeler.Utility; declared here so that their using directives resolve.
namespace Zenranix.Modeler.Common.Undo
{
}
