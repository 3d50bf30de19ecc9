/*
 * A top-level model document: a storage unit and document object that exposes an undo manager, can
 * be saved, raises a contents-changed notification and adds its own context-menu items.
 */
namespace Zenranix.Modeler.Common
{
    using System.Collections.Generic;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;
    using System.Windows.Forms;

    public interface IDocument : IStorageUnit, IDocumentObject, IUndoManagerProvider,
      IStorageObject, IHelpPageNameProvider, IHasContext, IHasUsages {
        UndoManager UndoManager { get; }
        bool AllowUpdateRunningProject { get; }
        void Save();
        void RaiseContentsChanged();
        void AddContextMenuItems(IList<ToolStripItem> items);
    }
}
