/*
 * Defines the project explorer tree nodes, which carry a version-control status and a status
 * inherited from their children. A node's own status comes from the unit's status items when the
 * project is versioned, and is Normal otherwise. The inherited status comes from the worst status
 * among the child nodes passed to the constructor. DefaultProjectExplorerNode adds shared
 * context-menu items (history, revert, delete) and a rename dialog helper. DocumentNode wraps one
 * document, opens its editor on activation, and puts the document's own menu items before the
 * version-control ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
    public abstract class ProjectExplorerNode : Node
    {
        public ProjectStatusKind Status { get; private set; }
        public InheritedStatus InheritedStatus { get; private set; }
        public abstract void NodeActivated();
        public abstract void Rename();
        public abstract void ContextMenuOpening(ProjectExplorerControl control, List<ToolStripItem> items);
        public abstract void Delete();
        public abstract IFolder GetDropTarget();

        /// <summary>
        /// The status overlay icon is passed to the base Node only for versioned projects;
        /// otherwise the node gets no overlay.
        /// </summary>
        protected ProjectExplorerNode(IStorageUnit unit, string label, Image icon, bool isDraggable, ProjectStatusKind status, InheritedStatus inheritedStatus, ProjectExplorerTreeInfo info)
            : base(unit, label, icon, isDraggable, false, info.IsVersioned ? status.GetIcon() : null)
        {
            Status = status;
            InheritedStatus = inheritedStatus;
        }
    }

    public abstract class DefaultProjectExplorerNode : ProjectExplorerNode
    {
        protected static readonly Image exportIcon = Properties.Resources.Export;
        protected static readonly Image importIcon = Properties.Resources.Import;
        protected static readonly Image renameIcon = Properties.Resources.rename;
        protected static readonly Image deleteIcon = Properties.Resources.Delete;
        protected static readonly Image findAllReferencesIcon = Properties.Resources.FindAllReferences;
        protected static readonly Image duplicateIcon = Properties.Resources.duplicate;

        private static readonly Image SHOW_HISTORY_ICON = Properties.Resources.RevHistory;
        private static readonly Image REVERT_ICON = Properties.Resources.undo_16;

        private readonly IStorageUnit unit;
        private readonly ProjectExplorerTreeInfo info;

        /// <summary>
        /// Depends on the enum member order. A child counts as a conflict when its status is
        /// TreeConflicted or later, or when it has itself inherited Conflict. Any other non-Normal
        /// status yields Change. For example, one Modified child and no conflicted child gives
        /// Change. A null list gives Normal.
        /// </summary>
        protected static InheritedStatus GetInheritedStatus(IList<ProjectExplorerNode> children)
        {
            var result = InheritedStatus.Normal;
            if (children != null)
            {
                if (children.Any(c => c.Status >= ProjectStatusKind.TreeConflicted || c.InheritedStatus >= InheritedStatus.Conflict))
                    result = InheritedStatus.Conflict;
                else if (children.Any(c => c.Status > ProjectStatusKind.Normal || c.InheritedStatus > InheritedStatus.Normal))
                    result = InheritedStatus.Change;
            }
            return result;
        }

        /// <summary>
        /// Both statuses are computed in the base-constructor call, so the children must already be
        /// built when this node is created.
        /// </summary>
        protected DefaultProjectExplorerNode(IStorageUnit unit, string label, Image icon, bool isDraggable, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
            : base(unit, label, icon, isDraggable, GetProjectStatusKind(unit, info), GetInheritedStatus(children), info )
        {
            this.unit = unit;
            this.info = info;
            AddRange(children.Cast<Node>());
        }

        private static ProjectStatusKind GetProjectStatusKind(IStorageUnit unit, ProjectExplorerTreeInfo info)
        {
            if (!info.IsVersioned)
                return ProjectStatusKind.Normal;

            return RevUtil.GetMaxStatus(unit, info.StatusItems);
        }

        public override void NodeActivated()
        {
        }

        public override void ContextMenuOpening(ProjectExplorerControl control, List<ToolStripItem> items)
        {
            CollectVersionControlContextMenu(items);
        }

        public override IFolder GetDropTarget()
        {
            return null;
        }

        protected void CollectVersionControlContextMenu(List<ToolStripItem> items)
        {
            // Units inside the project's MySystemModule get no version-control items at all.
            if (StorageUtil.ContainsUnit(info.Project.MySystemModule, unit))
                return;

            // The separator is added only when earlier items exist, so a menu never starts with a
            // separator.
            if (items.Any())
                items.Add(new ToolStripSeparator());


            items.Add(
                new ToolStripMenuItem("Show history",
                    SHOW_HISTORY_ICON,
                    (s, e) =>
                    {
                        new RevHistoryForm().Show(unit);
                    })
                { Enabled = info.IsVersioned });

            items.Add(
                new ToolStripMenuItem("Revert change",
                    REVERT_ICON,
                    (s, e) =>
                    {
                        RevUtil.RevertChangedDocument(unit);
                    })
                { Enabled = info.IsVersioned && info.StatusItems[unit.ID].Any(i => i is ModifiedStatusItem) });
        }

        /// <summary>
        /// The rename callback is handed to the dialog's name check, and the using block disposes
        /// the form once the modal dialog closes.
        /// </summary>
        protected static void ShowRenameDialog(INamedObject objectToRename, Func<string, bool> rename)
        {
            using (var form = new NameEditorForm("Rename", objectToRename.Name))
            {
                form.CheckName(rename).ShowDialog();
            }
        }

        protected void AddDeleteItem(IList<ToolStripItem> items)
        {
            // The Delete key is shown as the item's shortcut, and the handler calls the node's own
            // Delete override.
            items.Add(new ToolStripMenuItem("Delete", deleteIcon,
                                            (s, e) => Delete(),
                                            Keys.Delete));
        }
    }

    public  class DocumentNode : DefaultProjectExplorerNode
    {
        private readonly IDocument document;

        /// <summary>
        /// Document nodes built here have no children. A caller-supplied icon replaces the registry
        /// icon.
        /// </summary>
        protected DocumentNode(IDocument document, string label, bool isDraggable, ProjectExplorerTreeInfo info, Image icon = null)
            : base(document, label, icon ?? GetIcon(document), isDraggable, Utility.ListUtil.New<ProjectExplorerNode>(), info)
        {
            this.document = document;
        }

        protected DocumentNode(IDocument document, string label, bool isDraggable, IList<ProjectExplorerNode> children, ProjectExplorerTreeInfo info)
            : base(document, label, GetIcon(document), isDraggable, children, info)
        {
            this.document = document;
        }

        /// <summary>
        /// Used for documents shown without a name. The caption defaults to the title-cased type
        /// description, and the node cannot be dragged.
        /// </summary>
        public static DocumentNode NewNonNamed(IDocument document, ProjectExplorerTreeInfo info, string caption = null)
        {
            caption = caption ?? Description.Type(document).TitleCase();
            return new DocumentNode(document, caption, false, info);
        }

        public override void NodeActivated()
        {
            base.NodeActivated();
            document.Edit(null, false);
        }

        private static Image GetIcon(IStorageUnit unit)
        {
            var icon = ImageRegistry.Get(unit);
            // Excluded named documents are drawn at half opacity to set them apart in the tree.
            if (unit is NamedDocument && ((NamedDocument)unit).Excluded)
            {
                icon = icon.Transparent(0.5f);
            }
            return icon;
        }

        /// <summary>
        /// Renaming and deleting do nothing for a plain document node.
        /// </summary>
        public override void Rename()
        {
        }

        public override void ContextMenuOpening(ProjectExplorerControl control, List<ToolStripItem> items)
        {
            // The document's items go first, so the version-control items follow after a
            // separator.
            CollectDocumentContextMenuItems(items);
            base.ContextMenuOpening(control, items);
        }

        protected   void CollectDocumentContextMenuItems(IList<ToolStripItem> items)
        {
            document.AddContextMenuItems(items);
        }

        public override void Delete()
        {
        }
    }
}
